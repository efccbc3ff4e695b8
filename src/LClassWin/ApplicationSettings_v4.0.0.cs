/*
 * The oldest settings format, kept so that a file whose root element is ApplicationSettings_v4_0_0
 * can still be deserialized and then converted forward. XmlSerializer reads its public fields, and
 * their initial values remain when an element is absent from the file.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using BRASATEC.Application;

namespace LClassWin
{
	public partial class ApplicationSettings
	{
        public class ApplicationSettings_v4_0_0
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
            public MemoryManagementScheme MemoryScheme;
            /// <summary>
            /// 128 × 1024 × 1024 = 134,217,728.
            /// </summary>
            public int FileSize = 128 * 1024 * 1024;
            public bool WebUpdates = true;

            public ApplicationSettings_v4_0_0()
            {
            }
		}
	}
}
