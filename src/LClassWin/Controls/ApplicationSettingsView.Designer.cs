namespace LClassWin.Controls
{
    partial class ApplicationSettingsView
    {
        /// <summary> Required designer variable. </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> Clean up any resources being used. </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.groupProjectFolder = new BRASATEC.Forms.Controls.GroupPanel();
            this.folderProject = new BRASATEC.Forms.Controls.FolderBrowser();
            this.lblProjectFolder = new System.Windows.Forms.Label();
            this.groupOutput = new BRASATEC.Forms.Controls.GroupPanel();
            this.ckLOG = new System.Windows.Forms.CheckBox();
            this.ckLCU = new System.Windows.Forms.CheckBox();
            this.ckPROB = new System.Windows.Forms.CheckBox();
            this.ckPxx = new System.Windows.Forms.CheckBox();
            this.ckID = new System.Windows.Forms.CheckBox();
            this.ckCSV = new System.Windows.Forms.CheckBox();
            this.lblOutputFiles = new System.Windows.Forms.Label();
            this.groupLocale = new BRASATEC.Forms.Controls.GroupPanel();
            this.pickLocale = new BRASATEC.Forms.Controls.CSVCulturePicker();
            this.lblCSVData = new System.Windows.Forms.Label();
            this.groupStartup = new BRASATEC.Forms.Controls.GroupPanel();
            this.viewUpdateCheckOption = new BRASATEC.Forms.Controls.VersionUpdateOptionView();
            this.label1 = new System.Windows.Forms.Label();
            this.cbStartupOption = new System.Windows.Forms.ComboBox();
            this.groupFont = new BRASATEC.Forms.Controls.GroupPanel();
            this.viewFontSelector = new BRASATEC.Forms.Controls.FontSelectionView();
            this.ckINDV = new System.Windows.Forms.CheckBox();
            this.ckLAY = new System.Windows.Forms.CheckBox();
            this.groupProjectFolder.SuspendLayout();
            this.groupOutput.SuspendLayout();
            this.groupLocale.SuspendLayout();
            this.groupStartup.SuspendLayout();
            this.groupFont.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupProjectFolder
            // 
            this.groupProjectFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupProjectFolder.BackColor = System.Drawing.SystemColors.Window;
            this.groupProjectFolder.Controls.Add(this.folderProject);
            this.groupProjectFolder.Controls.Add(this.lblProjectFolder);
            this.groupProjectFolder.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupProjectFolder.Location = new System.Drawing.Point(0, 0);
            this.groupProjectFolder.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupProjectFolder.Name = "groupProjectFolder";
            this.groupProjectFolder.ShowClose = false;
            this.groupProjectFolder.Size = new System.Drawing.Size(500, 65);
            this.groupProjectFolder.StartColor = System.Drawing.SystemColors.Control;
            this.groupProjectFolder.TabIndex = 1;
            this.groupProjectFolder.TabStop = false;
            this.groupProjectFolder.Text = "Project Folder";
            // 
            // folderProject
            // 
            this.folderProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.folderProject.BrowseButtonText = "Browse...";
            this.folderProject.BrowseDialogTitle = "Select default project folder";
            this.folderProject.DefaultFolder = "";
            this.folderProject.Folder = "";
            this.folderProject.Location = new System.Drawing.Point(8, 39);
            this.folderProject.Name = "folderProject";
            this.folderProject.Size = new System.Drawing.Size(489, 20);
            this.folderProject.TabIndex = 1;
            // 
            // lblProjectFolder
            // 
            this.lblProjectFolder.Location = new System.Drawing.Point(0, 20);
            this.lblProjectFolder.Name = "lblProjectFolder";
            this.lblProjectFolder.Size = new System.Drawing.Size(288, 16);
            this.lblProjectFolder.TabIndex = 0;
            this.lblProjectFolder.Text = "Use this folder as the default for new projects:";
            // 
            // groupOutput
            // 
            this.groupOutput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupOutput.BackColor = System.Drawing.SystemColors.Window;
            this.groupOutput.Controls.Add(this.ckLAY);
            this.groupOutput.Controls.Add(this.ckINDV);
            this.groupOutput.Controls.Add(this.ckLOG);
            this.groupOutput.Controls.Add(this.ckLCU);
            this.groupOutput.Controls.Add(this.ckPROB);
            this.groupOutput.Controls.Add(this.ckPxx);
            this.groupOutput.Controls.Add(this.ckID);
            this.groupOutput.Controls.Add(this.ckCSV);
            this.groupOutput.Controls.Add(this.lblOutputFiles);
            this.groupOutput.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupOutput.Location = new System.Drawing.Point(0, 70);
            this.groupOutput.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupOutput.Name = "groupOutput";
            this.groupOutput.ShowClose = false;
            this.groupOutput.Size = new System.Drawing.Size(500, 230);
            this.groupOutput.StartColor = System.Drawing.SystemColors.Control;
            this.groupOutput.TabIndex = 2;
            this.groupOutput.TabStop = false;
            this.groupOutput.Text = "Estimation Output Files";
            // 
            // ckLOG
            // 
            this.ckLOG.AutoSize = true;
            this.ckLOG.Location = new System.Drawing.Point(8, 200);
            this.ckLOG.Name = "ckLOG";
            this.ckLOG.Size = new System.Drawing.Size(182, 17);
            this.ckLOG.TabIndex = 10;
            this.ckLOG.Text = "Estimation history log (text format)";
            // 
            // ckLCU
            // 
            this.ckLCU.AutoSize = true;
            this.ckLCU.Location = new System.Drawing.Point(8, 131);
            this.ckLCU.Name = "ckLCU";
            this.ckLCU.Size = new System.Drawing.Size(248, 17);
            this.ckLCU.TabIndex = 1;
            this.ckLCU.Text = "Group part-worth estimates (legacy LCU format)";
            // 
            // ckPROB
            // 
            this.ckPROB.AutoSize = true;
            this.ckPROB.Location = new System.Drawing.Point(8, 62);
            this.ckPROB.Name = "ckPROB";
            this.ckPROB.Size = new System.Drawing.Size(240, 17);
            this.ckPROB.TabIndex = 6;
            this.ckPROB.Text = "Respondent membership && probabilities (CSV)";
            // 
            // ckPxx
            // 
            this.ckPxx.AutoSize = true;
            this.ckPxx.Location = new System.Drawing.Point(8, 177);
            this.ckPxx.Name = "ckPxx";
            this.ckPxx.Size = new System.Drawing.Size(234, 17);
            this.ckPxx.TabIndex = 5;
            this.ckPxx.Text = "Respondent probabilities (legacy Pxx format)";
            // 
            // ckID
            // 
            this.ckID.AutoSize = true;
            this.ckID.Location = new System.Drawing.Point(8, 154);
            this.ckID.Name = "ckID";
            this.ckID.Size = new System.Drawing.Size(259, 17);
            this.ckID.TabIndex = 3;
            this.ckID.Text = "Respondent group membership (legacy ID format)";
            // 
            // ckCSV
            // 
            this.ckCSV.AutoSize = true;
            this.ckCSV.Location = new System.Drawing.Point(8, 39);
            this.ckCSV.Name = "ckCSV";
            this.ckCSV.Size = new System.Drawing.Size(182, 17);
            this.ckCSV.TabIndex = 2;
            this.ckCSV.Text = "Group part-worth estimates (CSV)";
            // 
            // lblOutputFiles
            // 
            this.lblOutputFiles.Location = new System.Drawing.Point(0, 20);
            this.lblOutputFiles.Name = "lblOutputFiles";
            this.lblOutputFiles.Size = new System.Drawing.Size(428, 16);
            this.lblOutputFiles.TabIndex = 0;
            this.lblOutputFiles.Text = "Create the following files during/after estimation:";
            // 
            // groupLocale
            // 
            this.groupLocale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupLocale.BackColor = System.Drawing.SystemColors.Window;
            this.groupLocale.Controls.Add(this.pickLocale);
            this.groupLocale.Controls.Add(this.lblCSVData);
            this.groupLocale.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupLocale.Location = new System.Drawing.Point(0, 305);
            this.groupLocale.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupLocale.Name = "groupLocale";
            this.groupLocale.ShowClose = false;
            this.groupLocale.Size = new System.Drawing.Size(500, 100);
            this.groupLocale.StartColor = System.Drawing.SystemColors.Control;
            this.groupLocale.TabIndex = 3;
            this.groupLocale.TabStop = false;
            this.groupLocale.Text = "CSV Data Format";
            // 
            // pickLocale
            // 
            this.pickLocale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pickLocale.CurrentCulture = null;
            this.pickLocale.Location = new System.Drawing.Point(8, 36);
            this.pickLocale.Name = "pickLocale";
            this.pickLocale.Size = new System.Drawing.Size(489, 60);
            this.pickLocale.TabIndex = 1;
            // 
            // lblCSVData
            // 
            this.lblCSVData.AutoSize = true;
            this.lblCSVData.Location = new System.Drawing.Point(0, 20);
            this.lblCSVData.Name = "lblCSVData";
            this.lblCSVData.Size = new System.Drawing.Size(405, 13);
            this.lblCSVData.TabIndex = 0;
            this.lblCSVData.Text = "Read/write CSV data using this locale (See Windows Control Panel for regional info):";
            // 
            // groupStartup
            // 
            this.groupStartup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupStartup.BackColor = System.Drawing.SystemColors.Window;
            this.groupStartup.Controls.Add(this.viewUpdateCheckOption);
            this.groupStartup.Controls.Add(this.label1);
            this.groupStartup.Controls.Add(this.cbStartupOption);
            this.groupStartup.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupStartup.Location = new System.Drawing.Point(0, 410);
            this.groupStartup.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupStartup.Name = "groupStartup";
            this.groupStartup.ShowClose = false;
            this.groupStartup.Size = new System.Drawing.Size(500, 75);
            this.groupStartup.StartColor = System.Drawing.SystemColors.Control;
            this.groupStartup.TabIndex = 7;
            this.groupStartup.TabStop = false;
            this.groupStartup.Text = "Startup Options";
            // 
            // viewUpdateCheckOption
            // 
            this.viewUpdateCheckOption.Location = new System.Drawing.Point(8, 50);
            this.viewUpdateCheckOption.Name = "viewUpdateCheckOption";
            this.viewUpdateCheckOption.Size = new System.Drawing.Size(281, 21);
            this.viewUpdateCheckOption.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "When the software starts,";
            // 
            // cbStartupOption
            // 
            this.cbStartupOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartupOption.FormattingEnabled = true;
            this.cbStartupOption.Location = new System.Drawing.Point(139, 23);
            this.cbStartupOption.Name = "cbStartupOption";
            this.cbStartupOption.Size = new System.Drawing.Size(247, 21);
            this.cbStartupOption.TabIndex = 2;
            // 
            // groupFont
            // 
            this.groupFont.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupFont.BackColor = System.Drawing.SystemColors.Window;
            this.groupFont.Controls.Add(this.viewFontSelector);
            this.groupFont.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupFont.Location = new System.Drawing.Point(0, 490);
            this.groupFont.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupFont.Name = "groupFont";
            this.groupFont.ShowClose = false;
            this.groupFont.Size = new System.Drawing.Size(500, 65);
            this.groupFont.StartColor = System.Drawing.SystemColors.Control;
            this.groupFont.TabIndex = 8;
            this.groupFont.TabStop = false;
            this.groupFont.Text = "Text Window Font";
            // 
            // viewFontSelector
            // 
            this.viewFontSelector.Location = new System.Drawing.Point(3, 23);
            this.viewFontSelector.Name = "viewFontSelector";
            this.viewFontSelector.Size = new System.Drawing.Size(500, 23);
            this.viewFontSelector.TabIndex = 0;
            // 
            // ckINDV
            // 
            this.ckINDV.AutoSize = true;
            this.ckINDV.Location = new System.Drawing.Point(8, 85);
            this.ckINDV.Name = "ckINDV";
            this.ckINDV.Size = new System.Drawing.Size(261, 17);
            this.ckINDV.TabIndex = 11;
            this.ckINDV.Text = "Pseudo individual-level part-worth estimates (CSV)";
            // 
            // ckLAY
            // 
            this.ckLAY.AutoSize = true;
            this.ckLAY.Location = new System.Drawing.Point(8, 108);
            this.ckLAY.Name = "ckLAY";
            this.ckLAY.Size = new System.Drawing.Size(195, 17);
            this.ckLAY.TabIndex = 12;
            this.ckLAY.Text = "Layout file for online simulator (XML)";
            // 
            // ApplicationSettingsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupFont);
            this.Controls.Add(this.groupStartup);
            this.Controls.Add(this.groupLocale);
            this.Controls.Add(this.groupOutput);
            this.Controls.Add(this.groupProjectFolder);
            this.Name = "ApplicationSettingsView";
            this.Size = new System.Drawing.Size(500, 555);
            this.groupProjectFolder.ResumeLayout(false);
            this.groupOutput.ResumeLayout(false);
            this.groupOutput.PerformLayout();
            this.groupLocale.ResumeLayout(false);
            this.groupLocale.PerformLayout();
            this.groupStartup.ResumeLayout(false);
            this.groupStartup.PerformLayout();
            this.groupFont.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private BRASATEC.Forms.Controls.GroupPanel groupProjectFolder;
        private BRASATEC.Forms.Controls.FolderBrowser folderProject;
        private System.Windows.Forms.Label lblProjectFolder;
        private BRASATEC.Forms.Controls.GroupPanel groupOutput;
        private System.Windows.Forms.CheckBox ckLOG;
        private System.Windows.Forms.CheckBox ckLCU;
        private System.Windows.Forms.CheckBox ckPROB;
        private System.Windows.Forms.CheckBox ckPxx;
        private System.Windows.Forms.CheckBox ckID;
        private System.Windows.Forms.CheckBox ckCSV;
        private System.Windows.Forms.Label lblOutputFiles;
        private BRASATEC.Forms.Controls.GroupPanel groupLocale;
        private BRASATEC.Forms.Controls.CSVCulturePicker pickLocale;
        private System.Windows.Forms.Label lblCSVData;
        private BRASATEC.Forms.Controls.GroupPanel groupStartup;
        private BRASATEC.Forms.Controls.VersionUpdateOptionView viewUpdateCheckOption;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbStartupOption;
        private BRASATEC.Forms.Controls.GroupPanel groupFont;
        private BRASATEC.Forms.Controls.FontSelectionView viewFontSelector;
        private System.Windows.Forms.CheckBox ckLAY;
        private System.Windows.Forms.CheckBox ckINDV;
    }
}
