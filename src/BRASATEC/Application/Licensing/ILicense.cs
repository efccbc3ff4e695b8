namespace BRASATEC.Application.Licensing
{
    /// <summary>
    /// The kinds of licence an application can run under.
    /// </summary>
    public enum LicenseTypes
    {
        Demo,
        Academic,
        AcademicResearch
    }

    /// <summary>
    /// The licence the application runs under.
    /// </summary>
    public interface ILicense
    {
        LicenseTypes LicenseType { get; }
    }

    /// <summary>
    /// The caller's side of the key exchange that pairs two modules of one product.
    /// </summary>
    public interface IRequireUnlock
    {
        void RequestUnlockA(ref int[] aiKey);

        bool ReturnUnlockA(bool bSuccess, int[] aiKey);

        void RequestUnlockB(ref int[] aiKey);

        void ReturnUnlockB(bool bSuccess);
    }
}
