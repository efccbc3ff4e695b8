/*
 * Shows a .cho or .chs data-file row, a checked list of the import files offered with it and a
 * rename option. The host reads back the chosen data file, its validity, the import-file objects
 * and the rename choice. The host fills the list through ImportFiles, and each check goes straight
 * to the Selected flag of that item's info object, so a required file cannot be unchecked.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls.CBC
{
    /// <summary>
    /// An import file offered beside a legacy choice file: its name, whether the import needs it,
    /// and whether it is chosen.
    /// </summary>
    public class LegacyChoiceAdditionalImportFileInfo
    {
        public LegacyChoiceAdditionalImportFileInfo(string strFileName, bool bRequired, bool bSelected)
        {
            FileName = strFileName;
            Required = bRequired;
            Selected = bSelected;
        }

        public string FileName { get; private set; }

        public bool Required { get; private set; }

        /// <summary>
        /// Settable so the view can record the user's check; FileName and Required keep their
        /// constructed values.
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// The list box shows each item by this text, so the rows read as file names.
        /// </summary>
        public override string ToString()
        {
            return FileName;
        }
    }

    /// <summary>
    /// The wizard's view for a legacy .cho or .chs data file and the import files beside it; a
    /// required file stays chosen.
    /// </summary>
    public class LegacyChoiceFileView : ChoiceFileViewBase
    {
        private TextBox txDataFile;
        private CheckedListBox lbImportFiles = new CheckedListBox() { Left = 110, Size = new Size(480, 100), CheckOnClick = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        private CheckBox ckRename = new CheckBox() { Left = 110, Text = "Rename the import files to .bak after the import", AutoSize = true };

        public LegacyChoiceFileView()
        {
            txDataFile = AddFileRow("Data file:", "Choice Data (*.cho;*.chs)|*.cho;*.chs");
            txDataFile.TextChanged += delegate { OnFileNameChanged(txDataFile.Text); };
            AddRow(new Label() { Text = "Import files:", Left = 8, AutoSize = true }, lbImportFiles);
            // The list is 100 pixels tall, more than the 30-pixel row step, so the check box is
            // placed under it here, and AddRow keeps a Top that is not zero; with the list at 38
            // its bottom is 138 and the box goes to 144.
            ckRename.Top = lbImportFiles.Bottom + 6;
            AddRow(ckRename);
            lbImportFiles.ItemCheck += delegate(object o, ItemCheckEventArgs e)
            {
                // ItemCheck comes before the check changes, so forcing NewValue keeps a required
                // file checked, and Selected then takes the value that will stand.
                LegacyChoiceAdditionalImportFileInfo oInfo = (LegacyChoiceAdditionalImportFileInfo)lbImportFiles.Items[e.Index];
                if (oInfo.Required)
                {
                    e.NewValue = CheckState.Checked;
                }
                oInfo.Selected = e.NewValue == CheckState.Checked;
            };
        }

        public string DataFile
        {
            get { return txDataFile.Text; }
        }

        public bool IsValidDataFile
        {
            get { return IsValidFile(DataFile, ".cho", ".chs"); }
        }

        public bool RenameImportFiles
        {
            get { return ckRename.Checked; }
            set { ckRename.Checked = value; }
        }

        public LegacyChoiceAdditionalImportFileInfo[] ImportFiles
        {
            // Returns the list's own info objects, so their Selected flags show the current
            // checks.
            get { return lbImportFiles.Items.Cast<LegacyChoiceAdditionalImportFileInfo>().ToArray(); }
            set
            {
                lbImportFiles.Items.Clear();
                foreach (LegacyChoiceAdditionalImportFileInfo oInfo in value)
                {
                    lbImportFiles.Items.Add(oInfo, oInfo.Selected);
                }
            }
        }
    }
}
