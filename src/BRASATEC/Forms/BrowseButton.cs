using System;
using System.Windows.Forms;

namespace BRASATEC.Forms
{
    /// <summary>
    /// A Browse... button that puts the file chosen in a file dialog into a text box.
    /// </summary>
    public static class BrowseButton
    {
        /// <param name="fnFolder">Gives the folder the dialog starts in when it opens; may be null.</param>
        /// <param name="bSave">A save dialog instead of an open dialog.</param>
        public static Button Create(TextBox txFile, string strFilter, Func<string> fnFolder, bool bSave = false)
        {
            Button btBrowse = new Button() { Text = "Browse..." };
            btBrowse.Click += delegate
            {
                using (FileDialog oDialog = bSave ? (FileDialog)new SaveFileDialog() : new OpenFileDialog())
                {
                    oDialog.Filter = strFilter;
                    if (fnFolder != null)
                    {
                        oDialog.InitialDirectory = fnFolder();
                    }
                    if (oDialog.ShowDialog(btBrowse.FindForm()) == DialogResult.OK)
                    {
                        txFile.Text = oDialog.FileName;
                    }
                }
            };
            return btBrowse;
        }
    }
}
