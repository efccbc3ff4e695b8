/*
 * This newest settings format is the one ApplicationSettings holds and saves. It adds the INDV and
 * LAY switches and drops the memory-scheme and file-size fields. Explicit operators accept every
 * older format by chaining 4.0.0 → 4.0.4 → 4.1.0 → 4.2.0, so only the 4.1.0 conversion copies
 * fields directly.
 */
using System;
using System.Xml.Serialization;
using BRASATEC.Application;
using System.Drawing;
using System.Globalization;

namespace LClassWin
{
	public partial class ApplicationSettings
	{
		public class ApplicationSettings_v4_2_0
        {
            public string ProjectFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            public string[] MostRecentlyUsed = { string.Empty, string.Empty, string.Empty, string.Empty };
            public BRASATEC.Application.FormStateManager FormStateManager = new BRASATEC.Application.FormStateManager();
            public SerializableFont DataEditorFont = (SerializableFont)new Font("Courier New", 8f);
            public WebUpdateCheckOptions UpdateCheckOption;
            public StartupOption StartupOption;

            public bool CSV = true;
            public bool PROB = true;
            /// <summary>
            /// Older formats lack these two switches, so converted settings keep the default of
            /// true.
            /// </summary>
            public bool INDV = true;
            public bool LAY = true;
            public bool LCU = true;
            public bool ID = true;
            public bool Pxx = true;
            public bool LOG = true;

            /// <summary>
            /// The culture reaches the file only through CurrentCultureName below.
            /// </summary>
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


			public static explicit operator ApplicationSettings_v4_2_0(ApplicationSettings_v4_0_0 oOldSettings)
			{
				return (ApplicationSettings_v4_2_0)(ApplicationSettings_v4_0_4)oOldSettings;
			}
			public static explicit operator ApplicationSettings_v4_2_0(ApplicationSettings_v4_0_4 oOldSettings)
            {
                return (ApplicationSettings_v4_2_0)(ApplicationSettings_v4_1_0)oOldSettings;
			}
			public static explicit operator ApplicationSettings_v4_2_0(ApplicationSettings_v4_1_0 oOldSettings)
			{
                // Starting from a default object means any field not assigned below, such as
                // FormStateManager, INDV and LAY, keeps its default.
                ApplicationSettings_v4_2_0 oNewSettings = new ApplicationSettings_v4_2_0();

                oNewSettings.ProjectFolder = oOldSettings.ProjectFolder;
                oNewSettings.MostRecentlyUsed = oOldSettings.MostRecentlyUsed;
                oNewSettings.DataEditorFont = oOldSettings.DataEditorFont;
                oNewSettings.StartupOption = oOldSettings.StartupOption;

                oNewSettings.CSV = oOldSettings.CSV;
                oNewSettings.PROB = oOldSettings.PROB;
                oNewSettings.LCU = oOldSettings.LCU;
                oNewSettings.ID = oOldSettings.ID;
                oNewSettings.Pxx = oOldSettings.Pxx;
                oNewSettings.LOG = oOldSettings.LOG;
                oNewSettings.UpdateCheckOption = oOldSettings.UpdateCheckOption;
                // Unlike the earlier conversions, this one keeps the old culture instead of
                // resetting it; MemoryScheme and FileSize have no counterpart here and are
                // dropped.
                oNewSettings.CurrentCulture = oOldSettings.CurrentCulture;

                return oNewSettings;
			}
		}
	}
}
