using System;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Data.CBC;

namespace BRASATEC.Forms.CBC
{
    /// <summary>
    /// Tools > Convert CHO to CHS: writes a .cho data file as a .chs file, taking the allocations
    /// from the tasks' responses or from a response file of "respondent value value ..." lines.
    /// </summary>
    public class ChoToChsConverterForm : ChoConverterFormBase
    {
        private TextBox txResponseFile;
        private TextBox txDelimiters = new TextBox() { Text = ",;", Width = 60 };

        public ChoToChsConverterForm()
            : base("Convert CHO to CHS", "Allocation Data (*.chs)|*.chs", ".chs")
        {
            txResponseFile = AddFileRow("Response file:", "All Files (*.*)|*.*", false);
            txDelimiters.Location = new Point(130, txResponseFile.Bottom + 8);
            AddRow(new Label() { Text = "Delimiters:", AutoSize = true }, txDelimiters);
            AddButtons();
        }

        /// <summary>
        /// The response file; empty when the allocations are the tasks' own responses.
        /// </summary>
        public string ResponseFile
        {
            get { return txResponseFile.Text; }
            set { txResponseFile.Text = value; }
        }

        /// <summary>
        /// Space and tab always separate values; these characters also do.
        /// </summary>
        public string Delimiters
        {
            set { txDelimiters.Text = value; }
        }

        public override string Convert(string strInputFile, string strOutputFile)
        {
            string strResults = string.Empty;
            try
            {
                if (ChoToChsConverter.Convert(strOutputFile, strInputFile, txResponseFile.Text.Trim(), (" \t" + txDelimiters.Text).ToCharArray(), ref strResults))
                {
                    return string.Format("'{0}' was converted to '{1}'.\n{2}", strInputFile, strOutputFile, strResults);
                }
            }
            catch (Exception e)
            {
                // The converter lets an error in opening the output file through.
                strResults = e.Message;
            }
            return string.Format("'{0}' could not be converted to '{1}'.\n{2}", strInputFile, strOutputFile, strResults);
        }
    }
}
