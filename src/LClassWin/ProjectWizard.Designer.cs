namespace LClassWin
{
    partial class ProjectWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.viewLegacyCho = new BRASATEC.Forms.Controls.CBC.LegacyChoiceFileView();
            this.tabStripFileTypes = new BRASATEC.Forms.Controls.TabStrip();
            this.tabStripLegacyCho = new BRASATEC.Forms.Controls.TabStripItem();
            this.tabStripSingleCSV = new BRASATEC.Forms.Controls.TabStripItem();
            this.viewSingleCSVFile = new BRASATEC.Forms.Controls.CBC.SingleCSVFileView();
            this.tabStripDualCSV = new BRASATEC.Forms.Controls.TabStripItem();
            this.viewDualCSVFile = new BRASATEC.Forms.Controls.CBC.DualCSVFileView();
            this.rdpCreateNew.SuspendLayout();
            this.rdpOpenExisting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabStripFileTypes)).BeginInit();
            this.tabStripFileTypes.SuspendLayout();
            this.tabStripLegacyCho.SuspendLayout();
            this.tabStripSingleCSV.SuspendLayout();
            this.tabStripDualCSV.SuspendLayout();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(602, 537);
            // 
            // btContinue
            // 
            this.btContinue.Enabled = false;
            this.btContinue.Location = new System.Drawing.Point(683, 537);
            // 
            // rdpCreateNew
            // 
            this.rdpCreateNew.Controls.Add(this.tabStripFileTypes);
            this.rdpCreateNew.Padding = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.rdpCreateNew.Size = new System.Drawing.Size(766, 242);
            // 
            // rdpOpenExisting
            // 
            this.rdpOpenExisting.Location = new System.Drawing.Point(9, 284);
            this.rdpOpenExisting.Size = new System.Drawing.Size(766, 240);
            // 
            // viewRecentFiles
            // 
            this.viewRecentFiles.Size = new System.Drawing.Size(766, 220);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 542);
            // 
            // cbStartupOption
            // 
            this.cbStartupOption.Location = new System.Drawing.Point(77, 539);
            // 
            // viewLegacyCho
            // 
            this.viewLegacyCho.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewLegacyCho.Location = new System.Drawing.Point(0, 0);
            this.viewLegacyCho.Margin = new System.Windows.Forms.Padding(5);
            this.viewLegacyCho.Name = "viewLegacyCho";
            this.viewLegacyCho.Padding = new System.Windows.Forms.Padding(5);
            this.viewLegacyCho.RenameImportFiles = false;
            this.viewLegacyCho.Size = new System.Drawing.Size(758, 201);
            this.viewLegacyCho.TabIndex = 0;
            this.viewLegacyCho.FileNameChanged += new BRASATEC.Application.FileOperationHandler(this.viewLegacyCho_FileNameChanged);
            this.viewLegacyCho.MouseClick += new System.Windows.Forms.MouseEventHandler(this.groupCreateNew_MouseClick);
            // 
            // tabStripFileTypes
            // 
            this.tabStripFileTypes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabStripFileTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tabStripFileTypes.Items.AddRange(new BRASATEC.Forms.Controls.TabStripItem[] {
            this.tabStripLegacyCho,
            this.tabStripSingleCSV,
            this.tabStripDualCSV});
            this.tabStripFileTypes.Location = new System.Drawing.Point(3, 20);
            this.tabStripFileTypes.Name = "tabStripFileTypes";
            this.tabStripFileTypes.Size = new System.Drawing.Size(760, 222);
            this.tabStripFileTypes.TabBackColor = System.Drawing.SystemColors.Window;
            this.tabStripFileTypes.TabIndex = 2;
            this.tabStripFileTypes.Text = "File Types";
            this.tabStripFileTypes.MouseClick += new System.Windows.Forms.MouseEventHandler(this.groupCreateNew_MouseClick);
            // 
            // tabStripLegacyCho
            // 
            this.tabStripLegacyCho.Controls.Add(this.viewLegacyCho);
            this.tabStripLegacyCho.Name = "tabStripLegacyCho";
            this.tabStripLegacyCho.Size = new System.Drawing.Size(758, 201);
            this.tabStripLegacyCho.TabIndex = 0;
            this.tabStripLegacyCho.Title = "CHO/CHS";
            // 
            // tabStripSingleCSV
            // 
            this.tabStripSingleCSV.Controls.Add(this.viewSingleCSVFile);
            this.tabStripSingleCSV.Name = "tabStripSingleCSV";
            this.tabStripSingleCSV.Size = new System.Drawing.Size(758, 201);
            this.tabStripSingleCSV.TabIndex = 1;
            this.tabStripSingleCSV.Title = "Single CSV";
            // 
            // viewSingleCSVFile
            // 
            this.viewSingleCSVFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewSingleCSVFile.Location = new System.Drawing.Point(0, 0);
            this.viewSingleCSVFile.Margin = new System.Windows.Forms.Padding(5);
            this.viewSingleCSVFile.Name = "viewSingleCSVFile";
            this.viewSingleCSVFile.Padding = new System.Windows.Forms.Padding(5);
            this.viewSingleCSVFile.Size = new System.Drawing.Size(758, 201);
            this.viewSingleCSVFile.TabIndex = 0;
            this.viewSingleCSVFile.FileNameChanged += new BRASATEC.Application.FileOperationHandler(this.viewSingleCSVFile_FileNameChanged);
            this.viewSingleCSVFile.MouseClick += new System.Windows.Forms.MouseEventHandler(this.groupCreateNew_MouseClick);
            // 
            // tabStripDualCSV
            // 
            this.tabStripDualCSV.Controls.Add(this.viewDualCSVFile);
            this.tabStripDualCSV.Name = "tabStripDualCSV";
            this.tabStripDualCSV.Size = new System.Drawing.Size(758, 201);
            this.tabStripDualCSV.TabIndex = 2;
            this.tabStripDualCSV.Title = "Dual CSV";
            // 
            // viewDualCSVFile
            // 
            this.viewDualCSVFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewDualCSVFile.Location = new System.Drawing.Point(0, 0);
            this.viewDualCSVFile.Margin = new System.Windows.Forms.Padding(5);
            this.viewDualCSVFile.Name = "viewDualCSVFile";
            this.viewDualCSVFile.Padding = new System.Windows.Forms.Padding(5);
            this.viewDualCSVFile.Size = new System.Drawing.Size(758, 201);
            this.viewDualCSVFile.TabIndex = 0;
            this.viewDualCSVFile.FileNameChanged += new BRASATEC.Application.FileOperationHandler(this.viewDualCSVFile_FileNameChanged);
            this.viewDualCSVFile.MouseClick += new System.Windows.Forms.MouseEventHandler(this.groupCreateNew_MouseClick);
            // 
            // ProjectWizard
            // 
            this.ClientSize = new System.Drawing.Size(784, 566);
            this.Name = "ProjectWizard";
            this.Text = "Latent Class Project Wizard";
            this.rdpCreateNew.ResumeLayout(false);
            this.rdpOpenExisting.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabStripFileTypes)).EndInit();
            this.tabStripFileTypes.ResumeLayout(false);
            this.tabStripLegacyCho.ResumeLayout(false);
            this.tabStripSingleCSV.ResumeLayout(false);
            this.tabStripDualCSV.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private BRASATEC.Forms.Controls.CBC.LegacyChoiceFileView viewLegacyCho;
        private BRASATEC.Forms.Controls.TabStrip tabStripFileTypes;
        private BRASATEC.Forms.Controls.TabStripItem tabStripLegacyCho;
        private BRASATEC.Forms.Controls.TabStripItem tabStripSingleCSV;
        private BRASATEC.Forms.Controls.TabStripItem tabStripDualCSV;
        private BRASATEC.Forms.Controls.CBC.SingleCSVFileView viewSingleCSVFile;
        private BRASATEC.Forms.Controls.CBC.DualCSVFileView viewDualCSVFile;
    }
}
