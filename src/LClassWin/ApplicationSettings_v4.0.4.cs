/*
 * The second settings format is the first one plus a culture setting, with an explicit conversion
 * from the first. The culture is stored as its name because XmlSerializer does not write
 * CultureInfo: the XmlIgnore field holds the object, and the CurrentCultureName property moves it
 * to and from the file.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using System.Globalization;
using BRASATEC.Application;

namespace LClassWin
{
	public partial class ApplicationSettings
	{
		public class ApplicationSettings_v4_0_4
		{
            public string ProjectFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            public string[] MostRecentlyUsed = { string.Empty, string.Empty, string.Empty, string.Empty };
            public FormWindowState ScreenState;
            public Size ScreenSize = new Size(800, 600);
            public Point ScreenLocation = new Point(100, 100);
            public SerializableFont DataEditorFont = (SerializableFont)new Font("Courier New", 8f);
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
                    // An empty name falls back to the culture of the running thread; otherwise
                    // CreateSpecificCulture turns a neutral name such as "en" into a specific
                    // culture such as "en-US".
                    if (value.Length > 0)
                        CurrentCulture = CultureInfo.CreateSpecificCulture(value);
                    else
                        CurrentCulture = CultureInfo.CurrentCulture;
                }
            }

            public MemoryManagementScheme MemoryScheme;
            public int FileSize = 128 * 1024 * 1024;
            public bool WebUpdates = true;

			public static explicit operator ApplicationSettings_v4_0_4(ApplicationSettings_v4_0_0 oOldSettings)
			{
                ApplicationSettings_v4_0_4 oNewSettings = new ApplicationSettings_v4_0_4();
                oNewSettings.ProjectFolder = oOldSettings.ProjectFolder;
                // Assigns the same array, so the old and new objects share it rather than holding
                // copies.
                oNewSettings.MostRecentlyUsed = oOldSettings.MostRecentlyUsed;
                oNewSettings.ScreenSize = oOldSettings.ScreenSize;
                oNewSettings.ScreenLocation = oOldSettings.ScreenLocation;
                oNewSettings.ScreenState = oOldSettings.ScreenState;
                oNewSettings.DataEditorFont = oOldSettings.DataEditorFont;
                oNewSettings.CSV = oOldSettings.CSV;
                oNewSettings.PROB = oOldSettings.PROB;
                oNewSettings.LCU = oOldSettings.LCU;
                oNewSettings.ID = oOldSettings.ID;
                oNewSettings.Pxx = oOldSettings.Pxx;
                oNewSettings.LOG = oOldSettings.LOG;
                oNewSettings.MemoryScheme = oOldSettings.MemoryScheme;
                oNewSettings.FileSize = oOldSettings.FileSize;
                oNewSettings.WebUpdates = oOldSettings.WebUpdates;
                // The old format has no culture, so the converted settings take the culture of the
                // running thread.
                oNewSettings.CurrentCulture = CultureInfo.CurrentCulture;

                return oNewSettings;
			}
		}
	}
}
