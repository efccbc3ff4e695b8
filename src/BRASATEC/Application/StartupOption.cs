namespace BRASATEC.Application
{
    /// <summary>
    /// What the application does when it starts without a project on the command line.
    /// </summary>
    public enum StartupOption
    {
        ShowWindow,
        OpenMostRecent,
        NewProject
    }
}
