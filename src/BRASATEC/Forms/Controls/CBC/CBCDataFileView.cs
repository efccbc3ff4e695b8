using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Application;
using BRASATEC.Data.CBC;
using BRASATEC.Data.IO;

namespace BRASATEC.Forms.Controls.CBC
{
    /// <summary>
    /// The project's choice data: the data file (for dual CSV data the design file and the
    /// response file), each chosen with Browse and opened with View, the response type and the
    /// none option, which the user sets only for dual CSV data (the other files tell them), and
    /// the summary and, for .cho/.chs files, the extraction of the demographics. The commands are
    /// raised as events with the file they concern.
    /// </summary>
    public class CBCDataFileView : ChoiceFileViewBase
    {
        #region Variables

        private ComboBox cbResponseType = new ComboBox() { Left = 110, Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        private ComboBox cbNoneOption = new ComboBox() { Left = 110, Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        private CBCData oData;

        #endregion
        #region Events

        public event FileOperationHandler EditDataFile;
        public event FileOperationHandler EditResponseFile;
        public event FileOperationHandler SummaryDataFile;
        public event FileOperationHandler ExtractDemographics;

        /// <summary>
        /// Occurs when Initialize has fitted the height to the rows of the file type.
        /// </summary>
        public event HeightChangedHandler HeightChanged;

        #endregion

        public CBCDataFileView()
        {
            Size = new Size(756, 150);
        }

        /// <summary>
        /// Shows the files of the data (a CBCData) with the rows its file type needs.
        /// </summary>
        public void Initialize(ICBCData data)
        {
            oData = (CBCData)data;
            bool bDual = oData.FileType == DataFileTypes.DualCSV;
            string strFilter = oData.FileType == DataFileTypes.CHO ? "Choice Data (*.cho;*.chs)|*.cho;*.chs" : CSVFile.FileFilter;
            if (oData.DataFile.Length > 0)
            {
                DefaultFolder = Path.GetDirectoryName(oData.DataFile);
            }

            AddFileRow(bDual ? "Design file:" : "Data file:", strFilter, oData.DataFile, s => oData.SetDataFile(s), () => EditDataFile);
            if (bDual)
            {
                AddFileRow("Response file:", strFilter, oData.RespondentFile, s => oData.SetRespondentFile(s), () => EditResponseFile);
            }
            AddRow(new Label() { Text = "Response type:", Left = 8, AutoSize = true }, cbResponseType);
            AddRow(new Label() { Text = "None option:", Left = 8, AutoSize = true }, cbNoneOption);
            // The boxes are filled once they have a parent, which binds them even while hidden.
            ComboBoxHelper<ChoiceTaskResponseType>.CreateHelpers(ref cbResponseType, EnumerationExtensions.GetValues<ChoiceTaskResponseType>());
            ComboBoxHelper<ChoiceTaskNoneOption>.CreateHelpers(ref cbNoneOption, EnumerationExtensions.GetValues<ChoiceTaskNoneOption>());
            cbResponseType.Enabled = cbNoneOption.Enabled = bDual;
            ShowOptions();
            cbResponseType.SelectedIndexChanged += delegate { if (bDual) oData.SetResponseType((ChoiceTaskResponseType)cbResponseType.SelectedValue); };
            cbNoneOption.SelectedIndexChanged += delegate { if (bDual) oData.SetNoneOption((ChoiceTaskNoneOption)cbNoneOption.SelectedValue); };

            Button btSummary = new Button() { Text = "Summary...", Left = 110, Width = 100 };
            btSummary.Click += delegate { Raise(SummaryDataFile, oData.DataFile); };
            Button btExtract = new Button() { Text = "Extract demographics...", Left = 220, Width = 160, Visible = oData.FileType == DataFileTypes.CHO };
            btExtract.Click += delegate { Raise(ExtractDemographics, oData.DataFile); };
            AddRow(btSummary, btExtract);

            int iOldHeight = Height;
            Height = btSummary.Bottom + 8;
            if (HeightChanged != null)
            {
                HeightChanged(this, Height - iOldHeight);
            }
        }

        /// <summary>
        /// Adds a file row with a View button; a file chosen with Browse goes to the data.
        /// </summary>
        private void AddFileRow(string strLabel, string strFilter, string strFile, Action<string> fnSet, Func<FileOperationHandler> fnEdit)
        {
            TextBox txFile = AddFileRow(strLabel, strFilter);
            txFile.ReadOnly = true;
            txFile.Text = strFile;
            txFile.TextChanged += delegate
            {
                fnSet(txFile.Text);
                ShowOptions();
            };
            Button btView = new Button() { Text = "View...", Location = new Point(680, txFile.Top - 1), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            btView.Click += delegate { Raise(fnEdit(), txFile.Text); };
            Controls.Add(btView);
        }

        private void ShowOptions()
        {
            cbResponseType.SelectedValue = oData.GetResponseType();
            cbNoneOption.SelectedValue = oData.GetNoneOption();
        }

        private void Raise(FileOperationHandler fnHandler, string strFile)
        {
            if (fnHandler != null)
            {
                fnHandler(strFile);
            }
        }
    }
}
