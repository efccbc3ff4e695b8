namespace BRASATEC.Application
{
    /// <summary>
    /// Whether the application looks for a newer version on its own.
    /// </summary>
    public enum WebUpdateCheckOptions
    {
        Automatic,
        Disabled
    }
}
