using System;
using System.Diagnostics;
using System.Windows.Forms;
using BRASATEC.Application.Licensing;

namespace BRASATEC.Application
{
    /// <summary>
    /// The application shell shared by every part of one program: its settings, its licence, and
    /// the help, website, support and update commands.
    /// </summary>
    public static class BRASATECApplication<TAppInfo, TLicense, TLicenseManager, TSettingsInterface, TSettings, TMainForm>
        where TAppInfo : IApplicationInfo, new()
        where TLicense : ILicense
        where TLicenseManager : ILicenseManager, new()
        where TSettings : TSettingsInterface, new()
        where TMainForm : Form
    {
        private static TAppInfo oAppInfo = new TAppInfo();
        private static TSettings oSettings = new TSettings();
        private static TLicense oLicense;

        /// <summary>
        /// The settings the program loads at start and saves on exit.
        /// </summary>
        public static TSettings AppSettings
        {
            get { return oSettings; }
        }

        /// <summary>
        /// The licence the licence service grants; without one, the demonstration licence. TLicense
        /// is made through its constructor that takes the LicenseTypes.
        /// </summary>
        public static TLicense LicenseInfo
        {
            get
            {
                if (oLicense == null)
                {
                    string strType;
                    LicenseTypes eType = LicenseTypes.Demo;
                    if (new TLicenseManager().RequestLicense(oAppInfo.ProductName, out strType))
                    {
                        eType = (LicenseTypes)Enum.Parse(typeof(LicenseTypes), strType);
                    }
                    oLicense = (TLicense)Activator.CreateInstance(typeof(TLicense), eType);
                }
                return oLicense;
            }
        }

        /// <summary>
        /// No update service exists for this program: a check the user asks for says so, and the
        /// check at start does nothing.
        /// </summary>
        public static void CheckForUpdates(bool bUserRequested)
        {
            if (bUserRequested)
            {
                MessageBox.Show("No update service is available for this installation.", oAppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// No help file is installed with this program, so the user is told so.
        /// </summary>
        public static void ShowHelpTopic(Form owner, string strTopic)
        {
            MessageBox.Show(owner, string.Format("No help file is installed, so the topic '{0}' cannot be shown.", strTopic), oAppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void ShowManual()
        {
            MessageBox.Show("No product manual is installed.", oAppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void ShowWebsite()
        {
            Start(oAppInfo.Website);
        }

        public static void EmailSupport()
        {
            Start("mailto:" + oAppInfo.SupportEmail);
        }

        public static void ShowAcademicUseRestriction()
        {
            MessageBox.Show("This licence permits academic use only.", oAppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Tells the licence in force. Keys are entered through the licence service, which is not
        /// installed here, so none is accepted.
        /// </summary>
        public static void ShowLicenseManager()
        {
            MessageBox.Show(string.Format("{0} runs under the {1} licence.\n\nNo licence service is available here, so no licence key can be entered.", oAppInfo.ProductName, LicenseInfo.LicenseType), oAppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private static void Start(string strTarget)
        {
            try
            {
                Process.Start(strTarget);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format("'{0}' could not be opened.\n{1}", strTarget, e.Message), oAppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
