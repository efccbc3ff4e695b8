namespace LClassWin
{
    partial class ApplicationForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationForm));
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileOpenRecent = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorFileExit = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEditPreferences = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAnalysis = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAnalysisBatchEstimation = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemTools = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemToolsConvertToCsv = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemToolsConvertToChs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemWindowCascade = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemWindowTileHorizontally = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemWindowTileVertically = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemWindowArrangeIcons = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorWindow = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemWindowMinimizeAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemWindowRestoreAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemWindowCloseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelpOnlineHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelpProductManual = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorHelpLinks = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemHelpValletecSoftware = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelpRequestSupport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelpCheckNewVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorAcademic = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemHelpAcadUse = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorAbout = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelpLicense = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile,
            this.menuItemEdit,
            this.menuItemAnalysis,
            this.menuItemTools,
            this.menuItemWindow,
            this.menuItemHelp});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.MdiWindowListItem = this.menuItemWindow;
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(1008, 24);
            this.menuMain.TabIndex = 2;
            this.menuMain.Text = "menuMain";
            // 
            // menuItemFile
            // 
            this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFileOpen,
            this.menuItemFileOpenRecent,
            this.toolStripSeparatorFileExit,
            this.menuItemFileExit});
            this.menuItemFile.Name = "menuItemFile";
            this.menuItemFile.Size = new System.Drawing.Size(37, 20);
            this.menuItemFile.Text = "&File";
            // 
            // menuItemFileOpen
            // 
            this.menuItemFileOpen.Name = "menuItemFileOpen";
            this.menuItemFileOpen.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
            this.menuItemFileOpen.Size = new System.Drawing.Size(155, 22);
            this.menuItemFileOpen.Text = "&Open...";
            this.menuItemFileOpen.Click += new System.EventHandler(this.menuItemFileOpen_Click);
            // 
            // menuItemFileOpenRecent
            // 
            this.menuItemFileOpenRecent.Name = "menuItemFileOpenRecent";
            this.menuItemFileOpenRecent.Size = new System.Drawing.Size(155, 22);
            this.menuItemFileOpenRecent.Text = "Open &Recent";
            // 
            // toolStripSeparatorFileExit
            // 
            this.toolStripSeparatorFileExit.Name = "toolStripSeparatorFileExit";
            this.toolStripSeparatorFileExit.Size = new System.Drawing.Size(152, 6);
            // 
            // menuItemFileExit
            // 
            this.menuItemFileExit.Name = "menuItemFileExit";
            this.menuItemFileExit.Size = new System.Drawing.Size(155, 22);
            this.menuItemFileExit.Text = "&Exit";
            this.menuItemFileExit.Click += new System.EventHandler(this.menuItemFileExit_Click);
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemEditPreferences});
            this.menuItemEdit.Name = "menuItemEdit";
            this.menuItemEdit.Size = new System.Drawing.Size(39, 20);
            this.menuItemEdit.Text = "&Edit";
            // 
            // menuItemEditPreferences
            // 
            this.menuItemEditPreferences.Name = "menuItemEditPreferences";
            this.menuItemEditPreferences.Size = new System.Drawing.Size(144, 22);
            this.menuItemEditPreferences.Text = "P&references...";
            this.menuItemEditPreferences.Click += new System.EventHandler(this.menuItemEditPreferences_Click);
            // 
            // menuItemAnalysis
            // 
            this.menuItemAnalysis.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAnalysisBatchEstimation});
            this.menuItemAnalysis.Name = "menuItemAnalysis";
            this.menuItemAnalysis.Size = new System.Drawing.Size(62, 20);
            this.menuItemAnalysis.Text = "&Analysis";
            // 
            // menuItemAnalysisBatchEstimation
            // 
            this.menuItemAnalysisBatchEstimation.Name = "menuItemAnalysisBatchEstimation";
            this.menuItemAnalysisBatchEstimation.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B;
            this.menuItemAnalysisBatchEstimation.Size = new System.Drawing.Size(213, 22);
            this.menuItemAnalysisBatchEstimation.Text = "&Batch Estimation...";
            this.menuItemAnalysisBatchEstimation.Click += new System.EventHandler(this.menuItemAnalysisBatchEstimation_Click);
            // 
            // menuItemTools
            // 
            this.menuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemToolsConvertToCsv,
            this.menuItemToolsConvertToChs});
            this.menuItemTools.Name = "menuItemTools";
            this.menuItemTools.Size = new System.Drawing.Size(48, 20);
            this.menuItemTools.Text = "&Tools";
            // 
            // menuItemToolsConvertToCsv
            // 
            this.menuItemToolsConvertToCsv.Name = "menuItemToolsConvertToCsv";
            this.menuItemToolsConvertToCsv.Size = new System.Drawing.Size(194, 22);
            this.menuItemToolsConvertToCsv.Text = "&Convert CHO to CSV...";
            this.menuItemToolsConvertToCsv.Click += new System.EventHandler(this.menuItemToolsConvertToCsv_Click);
            // 
            // menuItemToolsConvertToChs
            // 
            this.menuItemToolsConvertToChs.Name = "menuItemToolsConvertToChs";
            this.menuItemToolsConvertToChs.Size = new System.Drawing.Size(194, 22);
            this.menuItemToolsConvertToChs.Text = "&Convert CHO to CHS...";
            this.menuItemToolsConvertToChs.Click += new System.EventHandler(this.menuItemToolsConvertToChs_Click);
            // 
            // menuItemWindow
            // 
            this.menuItemWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemWindowCascade,
            this.menuItemWindowTileHorizontally,
            this.menuItemWindowTileVertically,
            this.menuItemWindowArrangeIcons,
            this.toolStripSeparatorWindow,
            this.menuItemWindowMinimizeAll,
            this.menuItemWindowRestoreAll,
            this.menuItemWindowCloseAll});
            this.menuItemWindow.Name = "menuItemWindow";
            this.menuItemWindow.Size = new System.Drawing.Size(63, 20);
            this.menuItemWindow.Text = "&Window";
            // 
            // menuItemWindowCascade
            // 
            this.menuItemWindowCascade.Name = "menuItemWindowCascade";
            this.menuItemWindowCascade.Size = new System.Drawing.Size(160, 22);
            this.menuItemWindowCascade.Text = "&Cascade";
            this.menuItemWindowCascade.Click += new System.EventHandler(this.menuItemWindowCascade_Click);
            // 
            // menuItemWindowTileHorizontally
            // 
            this.menuItemWindowTileHorizontally.Name = "menuItemWindowTileHorizontally";
            this.menuItemWindowTileHorizontally.Size = new System.Drawing.Size(160, 22);
            this.menuItemWindowTileHorizontally.Text = "Tile &Horizontally";
            this.menuItemWindowTileHorizontally.Click += new System.EventHandler(this.menuItemWindowTileHorizontally_Click);
            // 
            // menuItemWindowTileVertically
            // 
            this.menuItemWindowTileVertically.Name = "menuItemWindowTileVertically";
            this.menuItemWindowTileVertically.Size = new System.Drawing.Size(160, 22);
            this.menuItemWindowTileVertically.Text = "Tile &Vertically";
            this.menuItemWindowTileVertically.Click += new System.EventHandler(this.menuItemWindowTileVertically_Click);
            // 
            // menuItemWindowArrangeIcons
            // 
            this.menuItemWindowArrangeIcons.Name = "menuItemWindowArrangeIcons";
            this.menuItemWindowArrangeIcons.Size = new System.Drawing.Size(160, 22);
            this.menuItemWindowArrangeIcons.Text = "&Arrange Icons";
            this.menuItemWindowArrangeIcons.Click += new System.EventHandler(this.menuItemWindowArrangeIcons_Click);
            // 
            // toolStripSeparatorWindow
            // 
            this.toolStripSeparatorWindow.Name = "toolStripSeparatorWindow";
            this.toolStripSeparatorWindow.Size = new System.Drawing.Size(157, 6);
            // 
            // menuItemWindowMinimizeAll
            // 
            this.menuItemWindowMinimizeAll.Name = "menuItemWindowMinimizeAll";
            this.menuItemWindowMinimizeAll.Size = new System.Drawing.Size(160, 22);
            this.menuItemWindowMinimizeAll.Text = "&Minimize All";
            this.menuItemWindowMinimizeAll.Click += new System.EventHandler(this.menuItemWindowMinimizeAll_Click);
            // 
            // menuItemWindowRestoreAll
            // 
            this.menuItemWindowRestoreAll.Name = "menuItemWindowRestoreAll";
            this.menuItemWindowRestoreAll.Size = new System.Drawing.Size(160, 22);
            this.menuItemWindowRestoreAll.Text = "&Restore All";
            this.menuItemWindowRestoreAll.Click += new System.EventHandler(this.menuItemWindowRestoreAll_Click);
            // 
            // menuItemWindowCloseAll
            // 
            this.menuItemWindowCloseAll.Name = "menuItemWindowCloseAll";
            this.menuItemWindowCloseAll.Size = new System.Drawing.Size(160, 22);
            this.menuItemWindowCloseAll.Text = "C&lose All";
            this.menuItemWindowCloseAll.Click += new System.EventHandler(this.menuItemWindowCloseAll_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemHelpOnlineHelp,
            this.menuItemHelpProductManual,
            this.toolStripSeparatorHelpLinks,
            this.menuItemHelpValletecSoftware,
            this.menuItemHelpRequestSupport,
            this.menuItemHelpCheckNewVersion,
            this.toolStripSeparatorAcademic,
            this.menuItemHelpAcadUse,
            this.toolStripSeparatorAbout,
            this.menuItemHelpAbout,
            this.menuItemHelpLicense});
            this.menuItemHelp.Name = "menuItemHelp";
            this.menuItemHelp.Size = new System.Drawing.Size(44, 20);
            this.menuItemHelp.Text = "&Help";
            // 
            // menuItemHelpOnlineHelp
            // 
            this.menuItemHelpOnlineHelp.Name = "menuItemHelpOnlineHelp";
            this.menuItemHelpOnlineHelp.Size = new System.Drawing.Size(246, 22);
            this.menuItemHelpOnlineHelp.Text = "&Online Help";
            this.menuItemHelpOnlineHelp.Click += new System.EventHandler(this.menuItemHelpOnlineHelp_Click);
            // 
            // menuItemHelpProductManual
            // 
            this.menuItemHelpProductManual.Name = "menuItemHelpProductManual";
            this.menuItemHelpProductManual.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F1;
            this.menuItemHelpProductManual.Size = new System.Drawing.Size(246, 22);
            this.menuItemHelpProductManual.Text = "&Product Manual (PDF)";
            this.menuItemHelpProductManual.Click += new System.EventHandler(this.menuItemHelpProductManual_Click);
            // 
            // toolStripSeparatorHelpLinks
            // 
            this.toolStripSeparatorHelpLinks.Name = "toolStripSeparatorHelpLinks";
            this.toolStripSeparatorHelpLinks.Size = new System.Drawing.Size(243, 6);
            // 
            // menuItemHelpValletecSoftware
            // 
            this.menuItemHelpValletecSoftware.Name = "menuItemHelpValletecSoftware";
            this.menuItemHelpValletecSoftware.Size = new System.Drawing.Size(246, 22);
            this.menuItemHelpValletecSoftware.Text = "&Valletec Software on the Web...";
            this.menuItemHelpValletecSoftware.Click += new System.EventHandler(this.menuItemHelpValletecSoftware_Click);
            // 
            // menuItemHelpRequestSupport
            // 
            this.menuItemHelpRequestSupport.Name = "menuItemHelpRequestSupport";
            this.menuItemHelpRequestSupport.Size = new System.Drawing.Size(246, 22);
            this.menuItemHelpRequestSupport.Text = "&Request Support via Email...";
            this.menuItemHelpRequestSupport.Click += new System.EventHandler(this.menuItemHelpRequestSupport_Click);
            // 
            // menuItemHelpCheckNewVersion
            // 
            this.menuItemHelpCheckNewVersion.Name = "menuItemHelpCheckNewVersion";
            this.menuItemHelpCheckNewVersion.Size = new System.Drawing.Size(246, 22);
            this.menuItemHelpCheckNewVersion.Text = "&Check for Newer Version...";
            this.menuItemHelpCheckNewVersion.Click += new System.EventHandler(this.menuItemHelpCheckNewVersion_Click);
            // 
            // toolStripSeparatorAcademic
            // 
            this.toolStripSeparatorAcademic.Name = "toolStripSeparatorAcademic";
            this.toolStripSeparatorAcademic.Size = new System.Drawing.Size(243, 6);
            // 
            // menuItemHelpAcadUse
            // 
            this.menuItemHelpAcadUse.Name = "menuItemHelpAcadUse";
            this.menuItemHelpAcadUse.Size = new System.Drawing.Size(246, 22);
            this.menuItemHelpAcadUse.Text = "Academic &Use Restriction...";
            this.menuItemHelpAcadUse.Click += new System.EventHandler(this.menuItemHelpAcadUse_Click);
            // 
            // toolStripSeparatorAbout
            // 
            this.toolStripSeparatorAbout.Name = "toolStripSeparatorAbout";
            this.toolStripSeparatorAbout.Size = new System.Drawing.Size(243, 6);
            // 
            // menuItemHelpAbout
            // 
            this.menuItemHelpAbout.Name = "menuItemHelpAbout";
            this.menuItemHelpAbout.Size = new System.Drawing.Size(246, 22);
            this.menuItemHelpAbout.Text = "&About Latent Class...";
            this.menuItemHelpAbout.Click += new System.EventHandler(this.menuItemHelpAbout_Click);
            // 
            // menuItemHelpLicense
            // 
            this.menuItemHelpLicense.Name = "menuItemHelpLicense";
            this.menuItemHelpLicense.Size = new System.Drawing.Size(246, 22);
            this.menuItemHelpLicense.Text = "&License Information...";
            this.menuItemHelpLicense.Click += new System.EventHandler(this.menuItemHelpLicense_Click);
            // 
            // ApplicationForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.menuMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuMain;
            this.MinimumSize = new System.Drawing.Size(1024, 768);
            this.Name = "ApplicationForm";
            this.Text = "Valletec Software Latent Class";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ApplicationForm_FormClosed);
            this.Load += new System.EventHandler(this.ApplicationForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ApplicationForm_HelpRequested);
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.ToolStripMenuItem menuItemFile;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileOpen;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileOpenRecent;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorFileExit;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileExit;
        private System.Windows.Forms.ToolStripMenuItem menuItemEdit;
        private System.Windows.Forms.ToolStripMenuItem menuItemEditPreferences;
        private System.Windows.Forms.ToolStripMenuItem menuItemAnalysis;
        private System.Windows.Forms.ToolStripMenuItem menuItemAnalysisBatchEstimation;
        private System.Windows.Forms.ToolStripMenuItem menuItemTools;
        private System.Windows.Forms.ToolStripMenuItem menuItemToolsConvertToChs;
        private System.Windows.Forms.ToolStripMenuItem menuItemWindow;
        private System.Windows.Forms.ToolStripMenuItem menuItemWindowCascade;
        private System.Windows.Forms.ToolStripMenuItem menuItemWindowTileHorizontally;
        private System.Windows.Forms.ToolStripMenuItem menuItemWindowTileVertically;
        private System.Windows.Forms.ToolStripMenuItem menuItemWindowArrangeIcons;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorWindow;
        private System.Windows.Forms.ToolStripMenuItem menuItemWindowMinimizeAll;
        private System.Windows.Forms.ToolStripMenuItem menuItemWindowRestoreAll;
        private System.Windows.Forms.ToolStripMenuItem menuItemWindowCloseAll;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelp;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpOnlineHelp;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpProductManual;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorHelpLinks;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpValletecSoftware;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpRequestSupport;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpCheckNewVersion;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorAcademic;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpAcadUse;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorAbout;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpAbout;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpLicense;
        private System.Windows.Forms.ToolStripMenuItem menuItemToolsConvertToCsv;
    }
}
