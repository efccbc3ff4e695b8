// Stand-in for the outside licence service. No licence service exists here, so every request is
// refused and the program runs under its demonstration licence. It makes and accepts no keys.
namespace BRASATEC.Application.Licensing
{
    /// <summary>
    /// The client of a licence service.
    /// </summary>
    public interface ILicenseManager
    {
        /// <summary>
        /// Asks the service for the product's licence; true with the licence type's name when one
        /// is granted.
        /// </summary>
        bool RequestLicense(string strProduct, out string strLicenseType);
    }

    /// <summary>
    /// Always refuses.
    /// </summary>
    public sealed class LicenseManagerSingleton : ILicenseManager
    {
        public bool RequestLicense(string strProduct, out string strLicenseType)
        {
            strLicenseType = null;
            return false;
        }
    }
}
