/*
 * Shows latent class estimation results in a report grid docked under a one-button toolbar,
 * passing each IReportGrid member shown here straight to that grid. Callers record the project
 * folder with Initialize and fill the grid with BeginWriting, Write, LineFeed and AddTab. They
 * then call FinishedWriting, which reorders the tabs and shows the form. The Save button exports
 * the grid to an Excel workbook.
 */
namespace BRASATEC.Forms.CBC.LatentClass
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using BRASATEC.Analysis.CBC.LatentClass;
    using BRASATEC.Analysis;

    public class EstimationResultsForm : Form, IReportGrid
    {
        /// <summary>
        /// Starts empty; Initialize sets it, and the save dialog opens in this folder.
        /// </summary>
        private string strProjectFolder = string.Empty;
        private IContainer components;
        private BRASATEC.Forms.Controls.Analysis.ReportGrid gridReport;
        private ToolStrip tools;
        private ToolStripButton tsbtSave;

        public EstimationResultsForm()
        {
            this.InitializeComponent();
            // Set after InitializeComponent because the grid is only created there; the Precision
            // property reads this value back.
            this.gridReport.Precision = 5;
        }

        /// <summary>
        /// Call this before saving so that the save dialog starts in the project folder.
        /// </summary>
        public void Initialize(ILClassProject project)
        {
            this.strProjectFolder = project.GetProjectPath();
        }

        /// <summary>
        /// Asks for an .xlsx path that defaults to Estimation Results.xlsx, then writes the grid
        /// there under a wait cursor and offers to open the file.
        /// </summary>
        private void tsbtSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog fileDlg = new SaveFileDialog();
            fileDlg.Title = "Save as";
            fileDlg.Filter = "Microsoft Excel (*.xlsx)|*.xlsx";
            fileDlg.FileName = "Estimation Results.xlsx";
            fileDlg.InitialDirectory = this.strProjectFolder;

            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                this.Cursor = Cursors.WaitCursor;
                this.gridReport.SaveExcel(fileDlg.FileName);
                this.Cursor = Cursors.Default;

                // The open prompt appears only when the file exists on disk after the export.
                if (File.Exists(fileDlg.FileName) &&
                    MessageBox.Show("The file saved successfully.  Would you like to open it?",
                    "Export successful", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    System.Diagnostics.Process.Start(fileDlg.FileName);
                }
            }
        }

        public int Precision
        {
            get { return this.gridReport.Precision; }
        }

        public void Clear()
        {
            this.gridReport.Clear();
        }

        public void BeginWriting(bool bAddTab, string strTitle = "")
        {
            this.gridReport.BeginWriting(bAddTab, strTitle);
        }

        public void AddTab(string strTitle = "")
        {
            this.gridReport.AddTab(strTitle);
        }

        public void Write(object obj, StringAlignment alignment = StringAlignment.Near,
            FontStyle fstyle = FontStyle.Regular,
            BRASATEC.Analysis.ReportGridCellStyles cstyle = BRASATEC.Analysis.ReportGridCellStyles.None)
        {
            this.gridReport.Write(obj, alignment, fstyle, cstyle);
        }

        public void Write()
        {
            this.gridReport.Write();
        }

        public void LineFeed(int iNumRows = 1)
        {
            this.gridReport.LineFeed(iNumRows);
        }

        public void FinishedWriting()
        {
            this.gridReport.FinishedWriting();
            // Moves the second-to-last tab to the front; with four tabs, the tab at index 2
            // becomes index 0, and SetActiveSheet then selects it.
            this.gridReport.MoveTab(this.gridReport.TabCount - 2, 0);
            this.gridReport.SetActiveSheet(0);
            // Shows the form modelessly, and only once the report is complete.
            this.Show();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EstimationResultsForm));
            this.gridReport = new BRASATEC.Forms.Controls.Analysis.ReportGrid();
            this.tools = new System.Windows.Forms.ToolStrip();
            this.tsbtSave = new System.Windows.Forms.ToolStripButton();
            this.tools.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridReport
            // 
            this.gridReport.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.gridReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridReport.Location = new System.Drawing.Point(0, 25);
            this.gridReport.Name = "gridReport";
            this.gridReport.ShowRowHeader = false;
            this.gridReport.Size = new System.Drawing.Size(784, 537);
            this.gridReport.TabIndex = 10;
            // 
            // tools
            // 
            this.tools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtSave});
            this.tools.Location = new System.Drawing.Point(0, 0);
            this.tools.Name = "tools";
            this.tools.Size = new System.Drawing.Size(784, 25);
            this.tools.TabIndex = 11;
            this.tools.Text = "toolStrip1";
            // 
            // tsbtSave
            // 
            this.tsbtSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbtSave.Image")));
            this.tsbtSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtSave.Name = "tsbtSave";
            this.tsbtSave.Size = new System.Drawing.Size(100, 22);
            this.tsbtSave.Text = "Save Results...";
            this.tsbtSave.ToolTipText = "Save the results of estimation";
            this.tsbtSave.Click += new System.EventHandler(this.tsbtSave_Click);
            // 
            // EstimationResultsForm
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.gridReport);
            this.Controls.Add(this.tools);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EstimationResultsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Latent Class Estimation Results";
            this.tools.ResumeLayout(false);
            this.tools.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
