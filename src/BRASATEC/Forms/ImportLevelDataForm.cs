/*
 * A fixed dialog that asks for a file path, either typed or picked with a browse button. OK is
 * enabled only while the text names an existing file, and this is checked again on every
 * application idle. The idle handler is detached when the form closes, and ImportFile returns the
 * text exactly as it stands.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms
{
    /// <summary>
    /// Asks for the file of level labels and values to import.
    /// </summary>
    public class ImportLevelDataForm : Form
    {
        /// <summary>
        /// The path box that the browse button fills and that the idle check reads.
        /// </summary>
        private TextBox txFile = new TextBox() { Location = new Point(12, 30), Width = 360 };

        public ImportLevelDataForm()
        {
            Text = "Import Level Labels and Values";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(470, 100);

            Button btBrowse = BrowseButton.Create(txFile, "CSV Files (*.csv)|*.csv|All Files (*.*)|*.*", null);
            btBrowse.Location = new Point(380, 29);
            Button btOK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(299, 65) };
            Button btCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(380, 65) };
            Controls.AddRange(new Control[] { new Label() { Text = "Level labels file:", Location = new Point(12, 12), AutoSize = true }, txFile, btBrowse, btOK, btCancel });
            AcceptButton = btOK;
            CancelButton = btCancel;
            // Idle runs after each batch of messages, so OK follows typing and browsing without a
            // TextChanged handler.
            System.Windows.Forms.Application.Idle += new EventHandler(Application_Idle);
            FormClosed += delegate { System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle); };
        }

        public string ImportFile
        {
            get { return txFile.Text; }
        }

        /// <summary>
        /// AcceptButton is the OK button set in the constructor, so the cast holds.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            ((Button)AcceptButton).Enabled = System.IO.File.Exists(txFile.Text);
        }
    }
}
