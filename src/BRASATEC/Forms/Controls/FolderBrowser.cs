/*
 * Pairs a folder path text box with a browse button. A click on the button opens a folder dialog
 * that starts at the typed folder if it exists on disk, and otherwise at DefaultFolder. On OK, the
 * chosen path is written back into the text box. Folder reads and writes the text box directly, so
 * the control keeps no path of its own.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A folder path field with a browse button that opens a folder dialog at the field's folder,
    /// or at DefaultFolder while the field names no existing folder.
    /// </summary>
    public class FolderBrowser : UserControl
    {
        #region Variables

        private readonly TextBox txtFolder = new TextBox();
        private readonly Button btBrowse = new Button();

        #endregion
        #region Properties

        /// <summary>
        /// Typed edits show up here at once, with no check that the folder exists.
        /// </summary>
        [DefaultValue("")]
        public string Folder
        {
            get { return txtFolder.Text; }
            set { txtFolder.Text = value; }
        }

        [DefaultValue("")]
        public string DefaultFolder { get; set; } = string.Empty;

        public string BrowseButtonText
        {
            get { return btBrowse.Text; }
            set { btBrowse.Text = value; }
        }

        public string BrowseDialogTitle { get; set; } = string.Empty;

        #endregion
        #region Construction and layout

        public FolderBrowser()
        {
            btBrowse.Text = "Browse...";
            btBrowse.Width = 75;
            btBrowse.Dock = DockStyle.Right;
            btBrowse.Click += BtBrowse_Click;
            txtFolder.Dock = DockStyle.Fill;
            Controls.Add(txtFolder);
            Controls.Add(btBrowse);
        }

        private void BtBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.Description = BrowseDialogTitle;
                // An empty path, or one naming no existing folder, falls back to DefaultFolder,
                // which may itself be empty.
                dlg.SelectedPath = Directory.Exists(Folder) ? Folder : DefaultFolder;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // On Cancel the field keeps its text.
                    Folder = dlg.SelectedPath;
                }
            }
        }

        #endregion
    }
}
