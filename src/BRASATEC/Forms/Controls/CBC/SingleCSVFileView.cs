/*
 * Shows one CSV data-file row and, read-only beneath it, the response type and none option as
 * text. The host writes those two after reading the file, and reads back the file name and whether
 * it is an existing .csv file; FileNameChanged follows the data-file box.
 */
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Data.CBC;

namespace BRASATEC.Forms.Controls.CBC
{
    /// <summary>
    /// The wizard's view for a single CSV data file; it shows the response type and none option
    /// found in the file.
    /// </summary>
    public class SingleCSVFileView : ChoiceFileViewBase
    {
        private TextBox txDataFile;
        private Label lbResponseType = new Label() { Left = 110, AutoSize = true };
        private Label lbNoneOption = new Label() { Left = 110, AutoSize = true };

        public SingleCSVFileView()
        {
            txDataFile = AddFileRow("Data file:", "CSV Files (*.csv)|*.csv|All Files (*.*)|*.*");
            txDataFile.TextChanged += delegate { OnFileNameChanged(txDataFile.Text); };
            AddRow(new Label() { Text = "Response type:", Left = 8, AutoSize = true }, lbResponseType);
            AddRow(new Label() { Text = "None option:", Left = 8, AutoSize = true }, lbNoneOption);
        }

        public string DataFile
        {
            get { return txDataFile.Text; }
        }

        public bool IsValidDataFile
        {
            get { return IsValidFile(DataFile, ".csv"); }
        }

        /// <summary>
        /// Write-only: the label shows the value's enumeration name, and nothing here reads it
        /// back.
        /// </summary>
        public ChoiceTaskResponseType ResponseType
        {
            set { lbResponseType.Text = value.ToString(); }
        }

        public ChoiceTaskNoneOption NoneOption
        {
            set { lbNoneOption.Text = value.ToString(); }
        }
    }
}
