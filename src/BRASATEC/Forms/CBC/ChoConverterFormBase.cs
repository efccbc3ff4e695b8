using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace BRASATEC.Forms.CBC
{
    public delegate void ReportToUserHandler(string strReport);

    /// <summary>
    /// What the CHO converters share: the .cho or .chs file to read, the file to write, a Convert
    /// button, and the report of each conversion handed to ReportToUser.
    /// </summary>
    public abstract class ChoConverterFormBase : Form
    {
        protected TextBox txInputFile;
        protected TextBox txOutputFile;
        private string strDefaultFolder = string.Empty;
        private int iNextTop = 12;

        public event ReportToUserHandler ReportToUser;

        public string DefaultFolder
        {
            set { strDefaultFolder = value; }
        }

        /// <summary>
        /// The culture of the CSV files written or read.
        /// </summary>
        public CultureInfo CurrentCulture { protected get; set; }

        protected ChoConverterFormBase(string strTitle, string strOutputFilter, string strOutputExtension)
        {
            Text = strTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            HelpButton = true;
            StartPosition = FormStartPosition.CenterParent;
            CurrentCulture = CultureInfo.CurrentCulture;
            txInputFile = AddFileRow("Choice data file:", "Choice Data (*.cho;*.chs)|*.cho;*.chs", false);
            txOutputFile = AddFileRow("Output file:", strOutputFilter, true);
            txInputFile.TextChanged += delegate { txOutputFile.Text = txInputFile.Text.Length > 0 ? Path.ChangeExtension(txInputFile.Text, strOutputExtension) : string.Empty; };
        }

        /// <summary>
        /// Adds the Convert and Close buttons under the rows; a derived form calls it last.
        /// </summary>
        protected void AddButtons()
        {
            Button btConvert = new Button() { Text = "Convert", Location = new Point(400, iNextTop + 8) };
            Button btClose = new Button() { Text = "Close", DialogResult = DialogResult.Cancel, Location = new Point(485, iNextTop + 8) };
            btConvert.Click += delegate
            {
                Cursor = Cursors.WaitCursor;
                string strReport = Convert(txInputFile.Text, txOutputFile.Text);
                Cursor = Cursors.Default;
                if (ReportToUser != null)
                    ReportToUser(strReport);
            };
            Controls.AddRange(new Control[] { btConvert, btClose });
            CancelButton = btClose;
            ClientSize = new Size(572, btClose.Bottom + 12);
        }

        /// <summary>
        /// Converts the input file into the output file and returns the report.
        /// </summary>
        public abstract string Convert(string strInputFile, string strOutputFile);

        protected TextBox AddFileRow(string strLabel, string strFilter, bool bSave)
        {
            TextBox txFile = new TextBox() { Location = new Point(130, iNextTop), Width = 340 };
            Button btBrowse = BrowseButton.Create(txFile, strFilter, () => strDefaultFolder, bSave);
            btBrowse.Location = new Point(485, iNextTop - 1);
            AddRow(new Label() { Text = strLabel, AutoSize = true }, txFile, btBrowse);
            return txFile;
        }

        protected void AddRow(params Control[] aControls)
        {
            aControls[0].Location = new Point(12, iNextTop + 3);
            Controls.AddRange(aControls);
            iNextTop += 30;
        }
    }
}
