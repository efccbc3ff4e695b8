using BRASATEC.Application;
using BRASATEC.Application.Licensing;

namespace LClassWin
{
    /// <summary>
    /// Facts about this product for the application shell. The website and support address are
    /// placeholders in the reserved example.com domain.
    /// </summary>
    public class LClassAppInfo : IApplicationInfo
    {
        public string ProductName
        {
            get { return "Latent Class"; }
        }

        public string Website
        {
            get { return "https://www.example.com/"; }
        }

        public string SupportEmail
        {
            get { return "support@example.com"; }
        }
    }

    /// <summary>
    /// The licence of version 4 of this program.
    /// </summary>
    public class LClassv4License : ILicense
    {
        public LClassv4License(LicenseTypes eLicenseType)
        {
            LicenseType = eLicenseType;
        }

        public LicenseTypes LicenseType { get; private set; }
    }
}
