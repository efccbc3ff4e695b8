namespace BRASATEC.Analysis.CBC.LatentClass
{
    /// <summary>
    /// ILClassProject does not inherit this, so an implementer must declare it separately.
    /// </summary>
    public interface IExportLogFile
    {
        // save log file
        void SaveLog(string strFile);
    }
}
