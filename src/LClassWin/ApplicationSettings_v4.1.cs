/*
 * The third settings format drops window size, position and state in favour of a FormStateManager,
 * turns the web-update flag into an option value and adds a startup option. Explicit operators
 * convert both earlier formats, and the oldest is first passed through the 4.0.4 class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Globalization;
using BRASATEC.Application;

namespace LClassWin
{
	public partial class ApplicationSettings
	{
		public class ApplicationSettings_v4_1_0
        {
            public string ProjectFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            public string[] MostRecentlyUsed = { string.Empty, string.Empty, string.Empty, string.Empty };
            /// <summary>
            /// Created fresh here, and the conversions below leave it that way, so window layouts
            /// from older files are not carried over.
            /// </summary>
            public BRASATEC.Application.FormStateManager FormStateManager = new BRASATEC.Application.FormStateManager();
            public SerializableFont DataEditorFont = (SerializableFont)new Font("Courier New", 8f);
            public WebUpdateCheckOptions UpdateCheckOption;
            public StartupOption StartupOption;

            public bool CSV = true;
            public bool PROB = true;
            public bool LCU = true;
            public bool ID = true;
            public bool Pxx = true;
            public bool LOG = true;

            [XmlIgnore]
            public CultureInfo CurrentCulture = CultureInfo.CurrentCulture;
            public string CurrentCultureName
            {
                get { return CurrentCulture.Name; }
                set
                {
                    if (value.Length > 0)
                        CurrentCulture = CultureInfo.CreateSpecificCulture(value);
                    else
                        CurrentCulture = CultureInfo.CurrentCulture;
                }
            }

            public MemoryManagementScheme MemoryScheme;
            public int FileSize = 128 * 1024 * 1024;




			public static explicit operator ApplicationSettings_v4_1_0(ApplicationSettings_v4_0_0 oOldSettings)
			{
				// Chains 4.0.0 → 4.0.4 → 4.1.0, so only the 4.0.4 conversion needs to know both
				// field layouts.
				return (ApplicationSettings_v4_1_0)(ApplicationSettings_v4_0_4)oOldSettings;
			}

			public static explicit operator ApplicationSettings_v4_1_0(ApplicationSettings_v4_0_4 oOldSettings)
			{
                ApplicationSettings_v4_1_0 oNewSettings = new ApplicationSettings_v4_1_0();
                oNewSettings.ProjectFolder = oOldSettings.ProjectFolder;
                oNewSettings.MostRecentlyUsed = oOldSettings.MostRecentlyUsed;
                oNewSettings.DataEditorFont = oOldSettings.DataEditorFont;
                // Older formats have no startup option, so converted settings always start with a
                // new project.
                oNewSettings.StartupOption = StartupOption.NewProject;

                oNewSettings.CSV = oOldSettings.CSV;
                oNewSettings.PROB = oOldSettings.PROB;
                oNewSettings.LCU = oOldSettings.LCU;
                oNewSettings.ID = oOldSettings.ID;
                oNewSettings.Pxx = oOldSettings.Pxx;
                oNewSettings.LOG = oOldSettings.LOG;
                oNewSettings.MemoryScheme = oOldSettings.MemoryScheme;
                oNewSettings.FileSize = oOldSettings.FileSize;
                // The old bool maps to the enum: true gives Automatic and false gives Disabled.
                if (oOldSettings.WebUpdates)
                    oNewSettings.UpdateCheckOption = WebUpdateCheckOptions.Automatic;
                else
                    oNewSettings.UpdateCheckOption = WebUpdateCheckOptions.Disabled;
                // The old culture is not copied; the running thread's culture is used instead.
                oNewSettings.CurrentCulture = CultureInfo.CurrentCulture;

                return oNewSettings;
			}
		}
	}
}
