using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Application;

namespace BRASATEC.Forms.Controls.CBC
{
    /// <summary>
    /// What the wizard's data-file views share: rows of a file name with a Browse button, the
    /// default folder to browse from, and a click anywhere in the view passed on as MouseClick.
    /// </summary>
    public class ChoiceFileViewBase : UserControl
    {
        private string strDefaultFolder = string.Empty;
        private int iNextTop = 8;

        /// <summary>
        /// The rows are laid out for this size; anchored rows follow when the host resizes it.
        /// </summary>
        public ChoiceFileViewBase()
        {
            Size = new Size(700, 200);
        }

        public string DefaultFolder
        {
            set { strDefaultFolder = value; }
        }

        /// <summary>
        /// Raised when the (first) data file's name changes.
        /// </summary>
        public event FileOperationHandler FileNameChanged;

        protected void OnFileNameChanged(string strFileName)
        {
            if (FileNameChanged != null)
            {
                FileNameChanged(strFileName);
            }
        }

        protected static bool IsValidFile(string strFile, params string[] astrExtensions)
        {
            return File.Exists(strFile) && Array.Exists(astrExtensions, e => string.Compare(Path.GetExtension(strFile), e, true) == 0);
        }

        /// <summary>
        /// Adds a labelled row of a file name and a Browse button under the rows already added.
        /// </summary>
        protected TextBox AddFileRow(string strLabel, string strFilter)
        {
            TextBox txFile = new TextBox() { Location = new Point(110, iNextTop), Width = 480, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            Button btBrowse = BrowseButton.Create(txFile, strFilter, () => strDefaultFolder);
            btBrowse.Location = new Point(600, iNextTop - 1);
            btBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            AddRow(new Label() { Text = strLabel, Location = new Point(8, iNextTop + 3), AutoSize = true }, txFile, btBrowse);
            return txFile;
        }

        /// <summary>
        /// Adds controls as the next row.
        /// </summary>
        protected void AddRow(params Control[] aControls)
        {
            foreach (Control oControl in aControls)
            {
                if (oControl.Top == 0)
                {
                    oControl.Top = iNextTop;
                }
                oControl.Enter += delegate { OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)); };
                Controls.Add(oControl);
            }
            iNextTop += 30;
        }
    }
}
