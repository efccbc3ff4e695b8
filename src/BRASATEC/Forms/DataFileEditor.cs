using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms
{
    /// <summary>
    /// What the data file editors share: a Save command that writes the file back, and a question
    /// whether to save unsaved changes when the window closes.
    /// </summary>
    public abstract class DataFileEditor : Form
    {
        protected string strDataFile;
        protected bool bModified;

        protected DataFileEditor()
        {
            ToolStrip tsCommands = new ToolStrip();
            tsCommands.Items.Add("Save", null, delegate { Save(); });
            Controls.Add(tsCommands);
            Size = new Size(720, 520);
            FormClosing += new FormClosingEventHandler(DataFileEditor_FormClosing);
        }

        /// <summary>
        /// Writes the shown data to strDataFile.
        /// </summary>
        protected abstract void WriteFile();

        /// <summary>
        /// Shows the editing control under the Save command, filling the window.
        /// </summary>
        protected void AddEditor(Control oEditor)
        {
            oEditor.Dock = DockStyle.Fill;
            Controls.Add(oEditor);
            oEditor.BringToFront();
        }

        protected bool Save()
        {
            try
            {
                WriteFile();
                bModified = false;
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, "Could not save the file", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        private void DataFileEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bModified)
            {
                DialogResult eAnswer = MessageBox.Show(this, string.Format("Save the changes to '{0}'?", strDataFile), Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                e.Cancel = eAnswer == DialogResult.Cancel || (eAnswer == DialogResult.Yes && !Save());
            }
        }
    }
}
