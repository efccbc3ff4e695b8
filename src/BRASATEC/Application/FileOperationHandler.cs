namespace BRASATEC.Application
{
    /// <summary>
    /// Tells that an operation concerns the named file, e.g. that a view's file name changed.
    /// </summary>
    public delegate void FileOperationHandler(string strFileName);
}
