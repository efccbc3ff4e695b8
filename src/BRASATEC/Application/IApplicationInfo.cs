namespace BRASATEC.Application
{
    /// <summary>
    /// Facts about a product that its application shell shows or opens.
    /// </summary>
    public interface IApplicationInfo
    {
        string ProductName { get; }

        string Website { get; }

        string SupportEmail { get; }
    }
}
