/*
 * Checks three things about the per-user settings file. Every setting must survive a save and a
 * load. Files written by the 4.0.0, 4.0.4 and 4.1.0 settings classes must load into the current
 * class with the expected upgrades. Unknown file option names must be refused. The file path is
 * taken from a private static field, and old formats are produced by serializing the old classes
 * straight over that path, so the saving and writing tests change the one file the application
 * reads.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BRASATEC.Application;
using LClassWin;
using Xunit;

namespace LClassWin.Tests
{
    /// <summary>
    /// The settings file is one per user, so these tests run one at a time.
    /// </summary>
    [Collection("Settings file")]
    public class ApplicationSettingsTests
    {
        /// <summary>
        /// Reads the private static field strSettingsFile by reflection. If that field is renamed,
        /// GetField gives null and every use of this property fails with a null reference.
        /// </summary>
        private static string SettingsFile
        {
            get
            {
                return (string)typeof(ApplicationSettings).GetField("strSettingsFile", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            }
        }

        /// <summary>
        /// Creates the folder if needed and writes an instance of an older settings class over the
        /// current settings file, so the next Load has to read an old format. The serializer gets
        /// "ApplicationSettings" as its default XML namespace.
        /// </summary>
        private static void WriteOldSettings<T>(T oSettings)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            using (XmlTextWriter oWriter = new XmlTextWriter(SettingsFile, Encoding.UTF8))
            {
                new XmlSerializer(typeof(T), "ApplicationSettings").Serialize(oWriter, oSettings);
            }
        }

        /// <summary>
        /// Saves one instance and loads a fresh one, so every asserted value has to come from the
        /// file. Options are set as ".pxx" and "Indv" and read back as "PXX" and ".indv", so option
        /// names must match whatever their case and whether or not they have a leading dot. "csv"
        /// is never set and is expected to be on.
        /// </summary>
        [Fact]
        public void SavedSettingsLoadWithEveryValue()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            ApplicationSettings oSettings = new ApplicationSettings();
            oSettings.ProjectFolder = "/tmp/projects";
            oSettings.MostRecentlyUsed = new string[] { "/tmp/a.lclass", "/tmp/b.lclass" };
            oSettings.StartupOption = StartupOption.OpenMostRecent;
            oSettings.DataEditorFont = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold);
            oSettings.SetFileOption(".pxx", false);
            oSettings.SetFileOption("Indv", false);
            oSettings.CurrentCulture = CultureInfo.CreateSpecificCulture("de-DE");
            oSettings.UpdateCheckOption = WebUpdateCheckOptions.Disabled;
            Assert.True(oSettings.Save());

            ApplicationSettings oLoaded = new ApplicationSettings();
            Assert.True(oLoaded.Load());
            Assert.Equal("/tmp/projects", oLoaded.ProjectFolder);
            Assert.Equal(new string[] { "/tmp/a.lclass", "/tmp/b.lclass" }, oLoaded.MostRecentlyUsed);
            Assert.Equal(StartupOption.OpenMostRecent, oLoaded.StartupOption);
            Assert.Equal(11f, oLoaded.DataEditorFont.Size);
            Assert.Equal(FontStyle.Bold, oLoaded.DataEditorFont.Style);
            Assert.False(oLoaded.GetFileOption("PXX"));
            Assert.False(oLoaded.GetFileOption(".indv"));
            Assert.True(oLoaded.GetFileOption("csv"));
            Assert.Equal("de-DE", oLoaded.CurrentCulture.Name);
            Assert.Equal(WebUpdateCheckOptions.Disabled, oLoaded.UpdateCheckOption);
            // The culture is also read by name through GetSetting, which has to return a
            // CultureInfo object and not a string.
            Assert.Equal("de-DE", ((CultureInfo)oLoaded.GetSetting("CurrentCulture")).Name);
        }

        [Fact]
        public void OlderSettingsFilesAreUpgraded()
        {
            // Each older format is written over the same file and read by a new instance. From
            // 4.0.0, LCU false turns the lcu option off and WebUpdates false disables update
            // checks. Options the old class lacks, such as indv and lay, are expected on, the
            // startup option NewProject and the culture the running one.
            ApplicationSettings.ApplicationSettings_v4_0_0 oV400 = new ApplicationSettings.ApplicationSettings_v4_0_0();
            oV400.ProjectFolder = "/tmp/v400";
            oV400.LCU = false;
            oV400.WebUpdates = false;
            oV400.MemoryScheme = MemoryManagementScheme.Manual;
            WriteOldSettings(oV400);
            ApplicationSettings oSettings = new ApplicationSettings();
            Assert.True(oSettings.Load());
            Assert.Equal("/tmp/v400", oSettings.ProjectFolder);
            Assert.False(oSettings.GetFileOption("lcu"));
            Assert.True(oSettings.GetFileOption("indv"));
            Assert.True(oSettings.GetFileOption("lay"));
            Assert.Equal(StartupOption.NewProject, oSettings.StartupOption);
            Assert.Equal(WebUpdateCheckOptions.Disabled, oSettings.UpdateCheckOption);
            Assert.Equal(CultureInfo.CurrentCulture.Name, oSettings.CurrentCulture.Name);

            // The 4.0.4 file sets no update flag, and the load gives Automatic, while the recently
            // used list is kept as written.
            ApplicationSettings.ApplicationSettings_v4_0_4 oV404 = new ApplicationSettings.ApplicationSettings_v4_0_4();
            oV404.MostRecentlyUsed = new string[] { "/tmp/c.lclass" };
            oV404.CurrentCulture = CultureInfo.CreateSpecificCulture("fr-FR");
            WriteOldSettings(oV404);
            oSettings = new ApplicationSettings();
            Assert.True(oSettings.Load());
            Assert.Equal(new string[] { "/tmp/c.lclass" }, oSettings.MostRecentlyUsed);
            Assert.Equal(WebUpdateCheckOptions.Automatic, oSettings.UpdateCheckOption);
            // The 4.1.0 upgrade takes the running culture, not the one in the 4.0.4 file.
            Assert.Equal(CultureInfo.CurrentCulture.Name, oSettings.CurrentCulture.Name);

            // From 4.1.0 the startup option, culture, font size and Pxx flag are all kept. The
            // font is stored through the SerializableFont conversion.
            ApplicationSettings.ApplicationSettings_v4_1_0 oV410 = new ApplicationSettings.ApplicationSettings_v4_1_0();
            oV410.StartupOption = StartupOption.OpenMostRecent;
            oV410.CurrentCulture = CultureInfo.CreateSpecificCulture("fr-FR");
            oV410.DataEditorFont = (SerializableFont)new Font(FontFamily.GenericMonospace, 12f);
            oV410.Pxx = false;
            WriteOldSettings(oV410);
            oSettings = new ApplicationSettings();
            Assert.True(oSettings.Load());
            Assert.Equal(StartupOption.OpenMostRecent, oSettings.StartupOption);
            Assert.Equal("fr-FR", oSettings.CurrentCulture.Name);
            Assert.Equal(12f, oSettings.DataEditorFont.Size);
            Assert.False(oSettings.GetFileOption("pxx"));
            Assert.True(oSettings.GetFileOption("indv"));
        }

        /// <summary>
        /// Unknown names throw a plain Exception for both reading and setting; Assert.Throws checks
        /// the exact type. A known name in capitals without a dot works on a fresh instance that
        /// was never loaded.
        /// </summary>
        [Fact]
        public void UnknownFileOptionIsRefused()
        {
            ApplicationSettings oSettings = new ApplicationSettings();
            Assert.Throws<Exception>(() => oSettings.GetFileOption(".xyz"));
            Assert.Throws<Exception>(() => oSettings.SetFileOption("xyz", true));
            Assert.True(oSettings.GetFileOption("LOG"));
        }
    }
}
