using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BRASATEC.Forms
{
    /// <summary>
    /// Views and edits a text data file; Save writes it back. Closing with unsaved changes asks
    /// whether to save them.
    /// </summary>
    public class TextFileEditor : DataFileEditor
    {
        private TextBox txData = new TextBox() { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, MaxLength = 0 };

        public TextFileEditor()
        {
            AddEditor(txData);
            txData.TextChanged += delegate { bModified = true; };
        }

        /// <summary>
        /// The file shown; setting it reads the file.
        /// </summary>
        public string DataFile
        {
            get { return strDataFile; }
            set
            {
                strDataFile = value;
                txData.Text = File.ReadAllText(value).Replace("\r\n", "\n").Replace("\n", "\r\n");
                txData.Select(0, 0);
                Text = Path.GetFileName(value);
                bModified = false;
            }
        }

        public Font DataFont
        {
            get { return txData.Font; }
            set { txData.Font = value; }
        }

        protected override void WriteFile()
        {
            File.WriteAllText(strDataFile, txData.Text);
        }
    }
}
