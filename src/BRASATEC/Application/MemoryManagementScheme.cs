namespace BRASATEC.Application
{
    /// <summary>
    /// Memory setting of older settings files; read so that they still load.
    /// </summary>
    public enum MemoryManagementScheme
    {
        Automatic,
        Manual
    }
}
