/*
 * Lays out a design-file row and a response-file row, each with a Browse button, then the
 * response-type and none-option lists, which the user sets. The host reads the file names, their
 * validity and the two choices through the properties. The base class stacks the rows in the order
 * they are added, each 30 pixels under the one before.
 */
using System.Windows.Forms;
using BRASATEC.Data.CBC;

namespace BRASATEC.Forms.Controls.CBC
{
    /// <summary>
    /// The wizard's view for a design file and a response file in CSV; the user chooses the
    /// response type and the none option. FileNameChanged tells of the design file.
    /// </summary>
    public class DualCSVFileView : ChoiceFileViewBase
    {
        private TextBox txDesignFile;
        private TextBox txResponseFile;
        private ComboBox cbResponseType = new ComboBox() { Left = 110, Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        private ComboBox cbNoneOption = new ComboBox() { Left = 110, Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };

        public DualCSVFileView()
        {
            txDesignFile = AddFileRow("Design file:", "CSV Files (*.csv)|*.csv|All Files (*.*)|*.*");
            txResponseFile = AddFileRow("Response file:", "CSV Files (*.csv)|*.csv|All Files (*.*)|*.*");
            // Only edits to the design file raise FileNameChanged; a change of the response file
            // raises nothing.
            txDesignFile.TextChanged += delegate { OnFileNameChanged(txDesignFile.Text); };
            AddRow(new Label() { Text = "Response type:", Left = 8, AutoSize = true }, cbResponseType);
            AddRow(new Label() { Text = "None option:", Left = 8, AutoSize = true }, cbNoneOption);
            // Each list is filled with every value of its enumeration, once AddRow has placed the
            // boxes in the view.
            ComboBoxHelper<ChoiceTaskResponseType>.CreateHelpers(ref cbResponseType, EnumerationExtensions.GetValues<ChoiceTaskResponseType>());
            ComboBoxHelper<ChoiceTaskNoneOption>.CreateHelpers(ref cbNoneOption, EnumerationExtensions.GetValues<ChoiceTaskNoneOption>());
        }

        public string DesignFile
        {
            get { return txDesignFile.Text; }
        }

        public string ResponseFile
        {
            get { return txResponseFile.Text; }
        }

        /// <summary>
        /// True only for an existing file whose extension is .csv in any letter case, so a file
        /// picked through the All Files filter with another extension fails.
        /// </summary>
        public bool IsValidDesignFile
        {
            get { return IsValidFile(DesignFile, ".csv"); }
        }

        public bool IsValidResponseFile
        {
            get { return IsValidFile(ResponseFile, ".csv"); }
        }

        public ChoiceTaskResponseType ResponseType
        {
            get { return (ChoiceTaskResponseType)cbResponseType.SelectedValue; }
            set { cbResponseType.SelectedValue = value; }
        }

        public ChoiceTaskNoneOption NoneOption
        {
            get { return (ChoiceTaskNoneOption)cbNoneOption.SelectedValue; }
            set { cbNoneOption.SelectedValue = value; }
        }
    }
}
