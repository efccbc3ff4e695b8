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
    public class TextFileEditor : Form
    {
        private TextBox txData = new TextBox() { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, MaxLength = 0 };
        private string strDataFile;
        private bool bModified;

        public TextFileEditor()
        {
            ToolStrip tsCommands = new ToolStrip();
            tsCommands.Items.Add("Save", null, delegate { Save(); });
            Controls.Add(txData);
            Controls.Add(tsCommands);
            Size = new Size(720, 520);
            txData.TextChanged += delegate { bModified = true; };
            FormClosing += new FormClosingEventHandler(TextFileEditor_FormClosing);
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

        private bool Save()
        {
            try
            {
                File.WriteAllText(strDataFile, txData.Text);
                bModified = false;
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, "Could not save the file", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        private void TextFileEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bModified)
            {
                DialogResult eAnswer = MessageBox.Show(this, string.Format("Save the changes to '{0}'?", strDataFile), Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                e.Cancel = eAnswer == DialogResult.Cancel || (eAnswer == DialogResult.Yes && !Save());
            }
        }
    }
}
