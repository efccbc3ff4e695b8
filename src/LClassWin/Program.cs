using System;
using System.Windows.Forms;
using BRASATEC.Application.Licensing;

namespace LClassWin
{
    using LClassApp = BRASATEC.Application.BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>;

    internal static class Program
    {
        /// <summary>
        /// Loads the settings, runs the main window with the command line (a project file to
        /// open), and saves the settings when it closes.
        /// </summary>
        [STAThread]
        private static void Main(string[] astrArguments)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            LClassApp.AppSettings.Load();
            Application.Run(new ApplicationForm(astrArguments));
            LClassApp.AppSettings.Save();
        }
    }
}
