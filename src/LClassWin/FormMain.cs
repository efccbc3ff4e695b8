/*
 * Runs the application's main window, which holds project windows as MDI children and sends menu
 * commands to dialogs and shared application services. At load, after the window has appeared, it
 * applies license-based menu items and title text, fills the File menu's recent slots from
 * settings, and opens a project named on the command line or taken from the recent list. The
 * recent list lives only in the texts of the four recent menu items while the program runs.
 * UpdateMRU moves a path to the front of that list and RemoveMRU drops one, and closing the form
 * copies the four texts back into settings. The Open dialog and recent-item clicks both check the
 * open child windows for the same project file before opening through the project factory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Application.Licensing;
using BRASATEC.Application;
using BRASATEC.Forms;

using LClassWin.LClassProject;

namespace LClassWin
{
	/// <summary>
	/// MDI container for project windows. It owns the four-entry recent-projects menu and applies
	/// license-dependent menu items and title suffixes at startup.
	/// </summary>
	public class FormMain : Form
	{
        /// <summary>
        /// File, Edit and Analysis and Tools are set to MergeItems, so a child window's menus with
        /// matching MergeOrder combine with them; Window and Help keep the default merge behaviour.
        /// </summary>
        private MainMenu menuMain;
        private MenuItem menuItemFile;
        /// <summary>
        /// Bound to Ctrl+O, and also called directly from the deferred startup code when the
        /// startup option asks for the Open prompt.
        /// </summary>
        private MenuItem menuItemFileOpen;
        /// <summary>
        /// The recent block and its separator share merge order 98, and Exit with its separator
        /// share 99. File items merged in from a child therefore sort around them by their own
        /// MergeOrder.
        /// </summary>
        private MenuItem menuItemFileSep98;
        /// <summary>
        /// Each recent item's Text is the project path itself. An empty Text means an unused slot,
        /// which is hidden.
        /// </summary>
        private MenuItem menuItemFileMRU1;
        /// <summary>
        /// Slots two to four run from more recent to less recent; UpdateMRU and RemoveMRU always
        /// rewrite all four slots together rather than editing one.
        /// </summary>
        private MenuItem menuItemFileMRU2;
        private MenuItem menuItemFileMRU3;
        private MenuItem menuItemFileMRU4;
        private MenuItem menuItemFileExit;
        private MenuItem menuItemFileSep99;
		private MenuItem menuItemEdit;
		/// <summary>
		/// Its handler reads the data editor font back from settings after OK and applies it to
		/// open editors and text reports.
		/// </summary>
		private MenuItem menuItemEditPreferences;
        private MenuItem menuItemAnalysis;
        /// <summary>
        /// Bound to Ctrl+B; opens the batch estimation dialog modally with the shared settings
        /// object.
        /// </summary>
        private MenuItem menuItemAnalysisBatchEstimation;
        private MenuItem menuItemTools;
        /// <summary>
        /// Opens the conversion dialog starting in the stored project folder.
        /// </summary>
        private MenuItem menuItemToolsConvert;
        /// <summary>
        /// MdiList is set, so Windows Forms appends a list of the open child windows below these
        /// commands.
        /// </summary>
        private MenuItem menuItemWindow;
        private MenuItem menuItemWindowCascade;
        private MenuItem menuItemWindowTileHorizontally;
        private MenuItem menuItemWindowTileVertically;
        private MenuItem menuItemWindowArrangeIcons;
        private MenuItem menuItemWindowSep1;
        private MenuItem menuItemWindowMinimizeAll;
        private MenuItem menuItemWindowRestoreAll;
        private MenuItem menuItemWindowCloseAll;
        private MenuItem menuItemHelp;
        /// <summary>
        /// Opens the Introduction topic, the same topic F1 shows when no child window is open.
        /// </summary>
        private MenuItem menuItemHelpOnlineHelp;
        private MenuItem menuItemHelpProductManual;
        private MenuItem menuItemHelpSep1;
        /// <summary>
        /// This item and the next two only forward to application-wide services; the form holds no
        /// state for them.
        /// </summary>
        private MenuItem menuItemHelpValletecSoftware;
        private MenuItem menuItemHelpRequestSupport;
        private MenuItem menuItemHelpCheckNewVersion;
        private MenuItem menuItemHelpSep2;
        /// <summary>
        /// This item and its separator start hidden and are shown at load only for an Academic
        /// license.
        /// </summary>
        private MenuItem menuItemHelpAcadUse;
        private MenuItem menuItemHelpSep3;
        private MenuItem menuItemHelpAbout;
        /// <summary>
        /// The last Help item, shown for every license type.
        /// </summary>
        private MenuItem menuItemHelpLicenseManager;

        /// <summary>
        /// Only the first argument is used, as a project file to open at startup.
        /// </summary>
        private string[] astrArguments;

        /// <summary>
        /// Designer container that owns components such as the main menu; it is released in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Builds the menus and keeps the arguments; nothing is opened here, since opening waits
		/// until the window has loaded.
		/// </summary>
		public FormMain(string[] astrArguments)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // May be null or empty; the startup code checks both before reading the first element.
            this.astrArguments = astrArguments;
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.menuMain = new System.Windows.Forms.MainMenu(this.components);
            this.menuItemFile = new System.Windows.Forms.MenuItem();
            this.menuItemFileOpen = new System.Windows.Forms.MenuItem();
            this.menuItemFileSep98 = new System.Windows.Forms.MenuItem();
            this.menuItemFileMRU1 = new System.Windows.Forms.MenuItem();
            this.menuItemFileMRU2 = new System.Windows.Forms.MenuItem();
            this.menuItemFileMRU3 = new System.Windows.Forms.MenuItem();
            this.menuItemFileMRU4 = new System.Windows.Forms.MenuItem();
            this.menuItemFileSep99 = new System.Windows.Forms.MenuItem();
            this.menuItemFileExit = new System.Windows.Forms.MenuItem();
            this.menuItemEdit = new System.Windows.Forms.MenuItem();
            this.menuItemEditPreferences = new System.Windows.Forms.MenuItem();
            this.menuItemAnalysis = new System.Windows.Forms.MenuItem();
            this.menuItemAnalysisBatchEstimation = new System.Windows.Forms.MenuItem();
            this.menuItemTools = new System.Windows.Forms.MenuItem();
            this.menuItemToolsConvert = new System.Windows.Forms.MenuItem();
            this.menuItemWindow = new System.Windows.Forms.MenuItem();
            this.menuItemWindowCascade = new System.Windows.Forms.MenuItem();
            this.menuItemWindowTileHorizontally = new System.Windows.Forms.MenuItem();
            this.menuItemWindowTileVertically = new System.Windows.Forms.MenuItem();
            this.menuItemWindowArrangeIcons = new System.Windows.Forms.MenuItem();
            this.menuItemWindowSep1 = new System.Windows.Forms.MenuItem();
            this.menuItemWindowMinimizeAll = new System.Windows.Forms.MenuItem();
            this.menuItemWindowRestoreAll = new System.Windows.Forms.MenuItem();
            this.menuItemWindowCloseAll = new System.Windows.Forms.MenuItem();
            this.menuItemHelp = new System.Windows.Forms.MenuItem();
            this.menuItemHelpOnlineHelp = new System.Windows.Forms.MenuItem();
            this.menuItemHelpProductManual = new System.Windows.Forms.MenuItem();
            this.menuItemHelpSep1 = new System.Windows.Forms.MenuItem();
            this.menuItemHelpValletecSoftware = new System.Windows.Forms.MenuItem();
            this.menuItemHelpRequestSupport = new System.Windows.Forms.MenuItem();
            this.menuItemHelpCheckNewVersion = new System.Windows.Forms.MenuItem();
            this.menuItemHelpSep2 = new System.Windows.Forms.MenuItem();
            this.menuItemHelpAcadUse = new System.Windows.Forms.MenuItem();
            this.menuItemHelpSep3 = new System.Windows.Forms.MenuItem();
            this.menuItemHelpAbout = new System.Windows.Forms.MenuItem();
            this.menuItemHelpLicenseManager = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();

            //menuMain
            this.menuMain.MenuItems.AddRange(new MenuItem[] {
            this.menuItemFile,
            this.menuItemEdit,
            this.menuItemAnalysis,
            this.menuItemTools,
            this.menuItemWindow,
            this.menuItemHelp});

            //menuItemFile
            this.menuItemFile.Index = 0;
            this.menuItemFile.MenuItems.AddRange(new MenuItem[] {
            this.menuItemFileOpen,
            this.menuItemFileSep98,
            this.menuItemFileMRU1,
            this.menuItemFileMRU2,
            this.menuItemFileMRU3,
            this.menuItemFileMRU4,
            this.menuItemFileSep99,
            this.menuItemFileExit});
            this.menuItemFile.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
            this.menuItemFile.Text = "&File";
            
            //menuItemFileOpen
            this.menuItemFileOpen.Index = 0;
            this.menuItemFileOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.menuItemFileOpen.Text = "&Open...";
            this.menuItemFileOpen.Click += new System.EventHandler(this.menuItemFileOpen_Click);

            //menuItemFileSep98
            this.menuItemFileSep98.Index = 1;
            this.menuItemFileSep98.MergeOrder = 98;
            this.menuItemFileSep98.Text = "-";

            //menuItemFileMRU1
            this.menuItemFileMRU1.Index = 2;
            this.menuItemFileMRU1.MergeOrder = 98;
            this.menuItemFileMRU1.Text = "MRU1";
            this.menuItemFileMRU1.Click += new System.EventHandler(this.menuItemFileMRU1_Click);

            //menuItemFileMRU2
            this.menuItemFileMRU2.Index = 3;
            this.menuItemFileMRU2.MergeOrder = 98;
            this.menuItemFileMRU2.Text = "MRU2";
            this.menuItemFileMRU2.Click += new System.EventHandler(this.menuItemFileMRU2_Click);

            //menuItemFileMRU3
            this.menuItemFileMRU3.Index = 4;
            this.menuItemFileMRU3.MergeOrder = 98;
            this.menuItemFileMRU3.Text = "MRU3";
            this.menuItemFileMRU3.Click += new System.EventHandler(this.menuItemFileMRU3_Click);

            //menuItemFileMRU4
            this.menuItemFileMRU4.Index = 5;
            this.menuItemFileMRU4.MergeOrder = 98;
            this.menuItemFileMRU4.Text = "MRU4";
            this.menuItemFileMRU4.Click += new System.EventHandler(this.menuItemFileMRU4_Click);

            //menuItemFileSep99
            this.menuItemFileSep99.Index = 6;
            this.menuItemFileSep99.MergeOrder = 99;
            this.menuItemFileSep99.Text = "-";

            //menuItemFileExit
            this.menuItemFileExit.Index = 7;
            this.menuItemFileExit.MergeOrder = 99;
            this.menuItemFileExit.Text = "&Exit";
            this.menuItemFileExit.Click += new System.EventHandler(this.menuItemFileExit_Click);

            //menuItemEdit
            this.menuItemEdit.Index = 1;
            this.menuItemEdit.MenuItems.AddRange(new MenuItem[] {
            this.menuItemEditPreferences});
            this.menuItemEdit.MergeOrder = 1;
            this.menuItemEdit.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
            this.menuItemEdit.Text = "&Edit";
			
			//menuItemEditPreferences
            this.menuItemEditPreferences.Index = 0;
            this.menuItemEditPreferences.MergeOrder = 99;
            this.menuItemEditPreferences.Text = "P&references...";
            this.menuItemEditPreferences.Click += new System.EventHandler(this.menuItemEditPreferences_Click);

            //menuItemAnalysis
            this.menuItemAnalysis.Index = 2;
            this.menuItemAnalysis.MenuItems.AddRange(new MenuItem[] {
            this.menuItemAnalysisBatchEstimation});
            this.menuItemAnalysis.MergeOrder = 2;
            this.menuItemAnalysis.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
            this.menuItemAnalysis.Text = "&Analysis";

            //menuItemAnalysisBatchEstimation
            this.menuItemAnalysisBatchEstimation.Index = 0;
            this.menuItemAnalysisBatchEstimation.MergeOrder = 1;
            this.menuItemAnalysisBatchEstimation.Shortcut = System.Windows.Forms.Shortcut.CtrlB;
            this.menuItemAnalysisBatchEstimation.Text = "&Batch Estimation...";
            this.menuItemAnalysisBatchEstimation.Click += new System.EventHandler(this.menuItemAnalysisBatchEstimation_Click);

            //menuItemTools
            this.menuItemTools.Index = 3;
            this.menuItemTools.MenuItems.AddRange(new MenuItem[] {
            this.menuItemToolsConvert});
            this.menuItemTools.MergeOrder = 3;
            this.menuItemTools.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
            this.menuItemTools.Text = "&Tools";

            //menuItemToolsConvert
            this.menuItemToolsConvert.Index = 0;
            this.menuItemToolsConvert.Text = "&Convert CHO to CHS...";
            this.menuItemToolsConvert.Click += new System.EventHandler(this.menuItemToolsConvert_Click);

            //menuItemWindow
            this.menuItemWindow.Index = 4;
            this.menuItemWindow.MdiList = true;
            this.menuItemWindow.MenuItems.AddRange(new MenuItem[] {
            this.menuItemWindowCascade,
            this.menuItemWindowTileHorizontally,
            this.menuItemWindowTileVertically,
            this.menuItemWindowArrangeIcons,
            this.menuItemWindowSep1,
            this.menuItemWindowMinimizeAll,
            this.menuItemWindowRestoreAll,
            this.menuItemWindowCloseAll});
            this.menuItemWindow.MergeOrder = 4;
            this.menuItemWindow.Text = "&Window";

            //menuItemWindowCascade
            this.menuItemWindowCascade.Index = 0;
            this.menuItemWindowCascade.Text = "&Cascade";
            this.menuItemWindowCascade.Click += new System.EventHandler(this.menuItemWindowCascade_Click);

            //menuItemWindowTileHorizontally
            this.menuItemWindowTileHorizontally.Index = 1;
            this.menuItemWindowTileHorizontally.Text = "Tile &Horizontally";
            this.menuItemWindowTileHorizontally.Click += new System.EventHandler(this.menuItemWindowTileHorizontally_Click);

            //menuItemWindowTileVertically
            this.menuItemWindowTileVertically.Index = 2;
            this.menuItemWindowTileVertically.Text = "Tile &Vertically";
            this.menuItemWindowTileVertically.Click += new System.EventHandler(this.menuItemWindowTileVertically_Click);

            //menuItemWindowArrangeIcons
            this.menuItemWindowArrangeIcons.Index = 3;
            this.menuItemWindowArrangeIcons.Text = "&Arrange Icons";
            this.menuItemWindowArrangeIcons.Click += new System.EventHandler(this.menuItemWindowArrangeIcons_Click);

            //menuItemWindowSep1
            this.menuItemWindowSep1.Index = 4;
            this.menuItemWindowSep1.Text = "-";

            //menuItemWindowMinimizeAll
            this.menuItemWindowMinimizeAll.Index = 5;
            this.menuItemWindowMinimizeAll.Text = "&Minimize All";
            this.menuItemWindowMinimizeAll.Click += new System.EventHandler(this.menuItemWindowMinimizeAll_Click);

            //menuItemWindowRestoreAll
            this.menuItemWindowRestoreAll.Index = 6;
            this.menuItemWindowRestoreAll.Text = "&Restore All";
            this.menuItemWindowRestoreAll.Click += new System.EventHandler(this.menuItemWindowRestoreAll_Click);

            //menuItemWindowCloseAll
            this.menuItemWindowCloseAll.Index = 7;
            this.menuItemWindowCloseAll.Text = "C&lose All";
            this.menuItemWindowCloseAll.Click += new System.EventHandler(this.menuItemWindowCloseAll_Click);

            //menuItemHelp
            this.menuItemHelp.Index = 5;
            this.menuItemHelp.MenuItems.AddRange(new MenuItem[] {
            this.menuItemHelpOnlineHelp,
            this.menuItemHelpProductManual,
            this.menuItemHelpSep1,
            this.menuItemHelpValletecSoftware,
            this.menuItemHelpRequestSupport,
            this.menuItemHelpCheckNewVersion,
            this.menuItemHelpSep2,
            this.menuItemHelpAcadUse,
            this.menuItemHelpSep3,
            this.menuItemHelpAbout,
            this.menuItemHelpLicenseManager});
            this.menuItemHelp.MergeOrder = 5;
            this.menuItemHelp.Text = "&Help";

            //menuItemHelpOnlineHelp
            this.menuItemHelpOnlineHelp.Index = 0;
            this.menuItemHelpOnlineHelp.Text = "&Online Help";
            this.menuItemHelpOnlineHelp.Click += new System.EventHandler(this.menuItemHelpOnlineHelp_Click);

            //menuItemHelpProductManual
            this.menuItemHelpProductManual.Index = 1;
            this.menuItemHelpProductManual.Shortcut = System.Windows.Forms.Shortcut.CtrlF1;
            this.menuItemHelpProductManual.Text = "&Product Manual (PDF)";
            this.menuItemHelpProductManual.Click += new System.EventHandler(this.menuItemHelpProductManual_Click);

            //menuItemHelpSep1
            this.menuItemHelpSep1.Index = 2;
            this.menuItemHelpSep1.Text = "-";

            //menuItemHelpValletecSoftware
            this.menuItemHelpValletecSoftware.Index = 3;
            this.menuItemHelpValletecSoftware.Text = "&Valletec Software on the Web...";
            this.menuItemHelpValletecSoftware.Click += new System.EventHandler(this.menuItemHelpValletecSoftware_Click);

            //menuItemHelpRequestSupport
            this.menuItemHelpRequestSupport.Index = 4;
            this.menuItemHelpRequestSupport.Text = "&Request Support via Email...";
            this.menuItemHelpRequestSupport.Click += new System.EventHandler(this.menuItemHelpRequestSupport_Click);

            //menuItemHelpCheckNewVersion
            this.menuItemHelpCheckNewVersion.Index = 5;
            this.menuItemHelpCheckNewVersion.Text = "&Check for Newer Version...";
            this.menuItemHelpCheckNewVersion.Click += new System.EventHandler(this.menuItemCheckNewVersion_Click);

            //menuItemHelpSep2
            this.menuItemHelpSep2.Index = 6;
            this.menuItemHelpSep2.Text = "-";

            //menuItemHelpAcadUse
            this.menuItemHelpAcadUse.Index = 7;
            this.menuItemHelpAcadUse.Text = "Academic Use Restriction...";
            this.menuItemHelpAcadUse.Visible = false;
            this.menuItemHelpAcadUse.Click += new System.EventHandler(this.menuItemHelpAcadUse_Click);

            //menuItemHelpSep3
            this.menuItemHelpSep3.Index = 8;
            this.menuItemHelpSep3.Text = "-";
            this.menuItemHelpSep3.Visible = false;

            //menuItemHelpAbout
            this.menuItemHelpAbout.Index = 9;
            this.menuItemHelpAbout.Text = "&About Latent Class...";
            this.menuItemHelpAbout.Click += new System.EventHandler(this.menuItemHelpAbout_Click);

            //menuItemHelpLicenseManager
            this.menuItemHelpLicenseManager.Index = 10;
            this.menuItemHelpLicenseManager.Text = "&License Information...";
            this.menuItemHelpLicenseManager.Click += new System.EventHandler(this.menuItemHelpLicenseManager_Click);

            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 566);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.Menu = this.menuMain;
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "FormMain";
			this.Text = "Valletec Software Latent Class";
            this.Closed += new System.EventHandler(this.frmMain_Closed);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyUp);
            this.ResumeLayout(false);
		}

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Order matters here: window placement is restored at once, while the license display,
        /// update check, recent-list load and startup open all run later in one queued callback.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            // Size, position and state come from the saved settings; a stored Minimized state is
            // corrected just below.
            LClassApplication.AppSettings.FormStateManager.Restore(this);
            // A restored minimized state would start the app as an icon, so it is forced back to
            // Normal.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }

            // BeginInvoke runs this after Load returns, so the main window is up before any dialog
            // opens. DoEvents then processes pending messages so it paints first.
            this.BeginInvoke(new Action(() =>
            {
                System.Windows.Forms.Application.DoEvents();

                // The Academic item and its separator both follow the license type, so they show
                // or hide together.
                this.menuItemHelpAcadUse.Visible = LClassApplication.LicenseInfo.LicenseType == LicenseTypes.Academic;
                this.menuItemHelpSep3.Visible = LClassApplication.LicenseInfo.LicenseType == LicenseTypes.Academic;
                // Academic appends " (Academic)" and Demo appends " (Demonstration)"; any other
                // license type leaves the title unchanged.
                if (LClassApplication.LicenseInfo.LicenseType == LicenseTypes.Academic)
                {
                    this.Text += " (Academic)";
                }
                else if (LClassApplication.LicenseInfo.LicenseType == LicenseTypes.Demo)
                {
                    this.Text += " (Demonstration)";
                }
                // The update check runs before the recent list is loaded and before any startup
                // project opens.
                LClassApplication.CheckForUpdates(); 
                // Stored entries are trimmed, so a blank or all-space entry leaves its slot
                // hidden. Example: "  " trims to "" and MRU1 is hidden.
                this.menuItemFileMRU1.Text = LClassApplication.AppSettings.MostRecentlyUsed[0].Trim();
                this.menuItemFileMRU1.Visible = this.menuItemFileMRU1.Text.Length > 0;
                this.menuItemFileMRU2.Text = LClassApplication.AppSettings.MostRecentlyUsed[1].Trim();
                this.menuItemFileMRU2.Visible = this.menuItemFileMRU2.Text.Length > 0;
                this.menuItemFileMRU3.Text = LClassApplication.AppSettings.MostRecentlyUsed[2].Trim();
                this.menuItemFileMRU3.Visible = this.menuItemFileMRU3.Text.Length > 0;
                this.menuItemFileMRU4.Text = LClassApplication.AppSettings.MostRecentlyUsed[3].Trim();
                this.menuItemFileMRU4.Visible = this.menuItemFileMRU4.Text.Length > 0;
                // The separator above the recent list shows only while at least one entry is
                // visible.
                this.menuItemFileSep98.Visible = this.menuItemFileMRU1.Visible || this.menuItemFileMRU2.Visible || this.menuItemFileMRU3.Visible || this.menuItemFileMRU4.Visible;

                // Empty means no project is requested. It stays empty when there is no argument
                // and either the startup option is not ShowMRU or the first recent entry is empty.
                string strFile = string.Empty;
                // A file passed on the command line wins over the recent list. MRU[0] is used only
                // when there is no argument and StartupOption is ShowMRU.
                if (this.astrArguments != null && this.astrArguments.Length > 0)
                {
                    strFile = this.astrArguments[0];
                }
                if (string.IsNullOrEmpty(strFile) && LClassApplication.AppSettings.StartupOption == StartupOption.ShowMRU && !string.IsNullOrEmpty(LClassApplication.AppSettings.MostRecentlyUsed[0]))
                {
                    strFile = LClassApplication.AppSettings.MostRecentlyUsed[0];
                }
                // File.Exists is false for an empty string. With no file requested, neither branch
                // runs and no message is shown.
                if (File.Exists(strFile))
                {
                    try
                    {
                        // If OpenProject or the window constructor throws, the catch below reports
                        // it and drops the path; on success the path moves to the top of the
                        // recent list.
                        FormProject child = new FormProject(LClassProjectFactory.OpenProject(strFile));
                        child.MdiParent = this;
                        child.Show();
                        this.UpdateMRU(strFile);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("The requested project could not be opened.  Please check the location and use File | Open to open the project.", "Project could not open", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // A file that fails to open or cannot be found is taken off the recent
                        // list, so the error is not repeated at the next start.
                        this.RemoveMRU(strFile);
                    }
                }
                else if (strFile != string.Empty)
                {
                    MessageBox.Show("The requested project could not be found.  Please check the location and use File | Open to open the project.", "Project not found", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.RemoveMRU(strFile);
                }
                // The Open dialog is offered at start only when no file was requested. A requested
                // file that failed does not lead to the prompt.
                if (LClassApplication.AppSettings.StartupOption == StartupOption.ShowPrompt && string.IsNullOrEmpty(strFile))
                {
                    // Calls the Open handler directly, exactly as choosing File | Open would, so
                    // the startup option may be changed there too.
                    this.menuItemFileOpen_Click(this, EventArgs.Empty);
                }
            }));
        }

        /// <summary>
        /// Saves the window placement first, then the recent list; unused slots are stored as empty
        /// text.
        /// </summary>
        private void frmMain_Closed(object sender, EventArgs e)
        {
            LClassApplication.AppSettings.FormStateManager.Save(this);
            // During a session the menu texts are the working copy of the recent list. They are
            // written back here, in menu order, on close.
            LClassApplication.AppSettings.MostRecentlyUsed[0] = this.menuItemFileMRU1.Text;
            LClassApplication.AppSettings.MostRecentlyUsed[1] = this.menuItemFileMRU2.Text;
            LClassApplication.AppSettings.MostRecentlyUsed[2] = this.menuItemFileMRU3.Text;
            LClassApplication.AppSettings.MostRecentlyUsed[3] = this.menuItemFileMRU4.Text;
        }

        /// <summary>
        /// The four recent handlers differ only in which item's text they pass to MRUClicked.
        /// </summary>
        private void menuItemFileMRU1_Click(object sender, EventArgs e)
        {
            this.MRUClicked(this.menuItemFileMRU1.Text.Trim());
        }

        private void menuItemFileMRU2_Click(object sender, EventArgs e)
        {
            this.MRUClicked(this.menuItemFileMRU2.Text.Trim());
        }

        private void menuItemFileMRU3_Click(object sender, EventArgs e)
        {
            this.MRUClicked(this.menuItemFileMRU3.Text.Trim());
        }

        private void menuItemFileMRU4_Click(object sender, EventArgs e)
        {
            this.MRUClicked(this.menuItemFileMRU4.Text.Trim());
        }

        /// <summary>
        /// Runs the open-or-create loop. The dialog supplies a data file and an open type, and the
        /// data file is mapped to a project file name. A project already shown in a child window is
        /// refused. The project is then opened or created in a new child window. The dialog starts
        /// with the stored project folder and startup option.
        /// </summary>
        private void menuItemFileOpen_Click(object sender, EventArgs e)
        {
            FormOpenProject frmOpen = new FormOpenProject();
            frmOpen.ProjectFolder = LClassApplication.AppSettings.ProjectFolder;
            frmOpen.StartupOption = LClassApplication.AppSettings.StartupOption;
            // The dialog is shown again after every refusal or failure, and the loop ends only on
            // Cancel or a completed open or create. The same frmOpen is reused, so its fields
            // persist between tries.
            while (true)
            {
                if (frmOpen.ShowDialog() == DialogResult.Cancel) break;
                string strSrc = frmOpen.DataFile;
                // The duplicate check and the open both use the project file name derived from the
                // chosen data file, not the data file itself.
                string strProject = LClassProjectInfo.CreateProjectFileName(strSrc);
                bool bInterrupt = false;
                // A match sets bInterrupt, which skips the switch, so control returns to the top
                // of the loop and the dialog appears again.
                foreach (Form frm in this.MdiChildren)
                {
                    FormProject frmProject = frm as FormProject;
                    // Only FormProject windows are compared. Editors and reports never block
                    // opening a project.
                    if (frmProject != null && string.Compare(frmProject.ProjectFileName, strProject, true) == 0)
                    {
                        MessageBox.Show("A project using the same file is already open", "Cannot create project", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        bInterrupt = true;
                        break;
                    }
                }
                if (!bInterrupt)
                {
                    // OpenExisting and CreateNew are handled; any other value falls to default and
                    // ends the loop without opening anything.
                    switch (frmOpen.OpenType)
                    {
                        case FormOpenProject.OpenTypes.OpenExisting:
                            this.Cursor = Cursors.WaitCursor;
                            try
                            {
                                // Every failure path resets the cursor before continue. A new path
                                // should do the same or the wait cursor stays.
                                ILClassProject prj = LClassProjectFactory.OpenProject(strProject);
                                // OpenProject may return null or throw; both count as failure and
                                // send the user back to the dialog.
                                if (prj != null)
                                {
                                    FormProject child = new FormProject(prj);
                                    if (child != null)
                                    {
                                        child.MdiParent = this;
                                        child.Show();
                                    }
                                    this.Cursor = Cursors.Default;
                                }
                                else
                                {
                                    MessageBox.Show("The project could not be opened.  Please make sure your project and data files are valid.", "Project not opened", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    this.Cursor = Cursors.Default;
                                    continue;
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("The project could not be opened.  Please make sure your project and data files are valid.\n" + ex.Message, "Project not opened", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                this.Cursor = Cursors.Default;
                                continue;
                            }
                            // Reached only after a successful open, so a failed open never enters
                            // the recent list.
                            this.UpdateMRU(strProject);
                            break;
                        case FormOpenProject.OpenTypes.CreateNew:
                            // Answering No returns to the Open dialog instead of leaving the
                            // handler.
                            if (File.Exists(strProject))
                            {
                                if (MessageBox.Show("A project with this name already exists.  Would you like to replace it?", "Project already exists", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                {
                                    continue;
                                }
                            }
                            // The import dialog starts from the chosen data file; its ImportFiles
                            // and AddBakExtensions values are what CreateProject receives.
                            FormImport frmImport = new FormImport();
                            frmImport.DataFile = strSrc;
                            if (frmImport.ShowDialog() == DialogResult.OK)
                            {
                                this.Cursor = Cursors.WaitCursor;
                                try
                                {
                                    // The import dialog decides the files, so the project comes
                                    // from frmImport.ImportFiles rather than strSrc.
                                    ILClassProject prj = LClassProjectFactory.CreateProject(frmImport.ImportFiles, frmImport.AddBakExtensions, null);
                                    if (prj != null)
                                    {
                                        FormProject child = new FormProject(prj);
                                        if (child != null)
                                        {
                                            child.MdiParent = this;
                                            child.Show();
                                        }
                                        this.Cursor = Cursors.Default;
                                    }
                                    else
                                    {
                                        MessageBox.Show("The project could not be created.  Please make sure your data file or other import files are valid.", "Project not created", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        this.Cursor = Cursors.Default;
                                        continue;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show("The project could not be created.  Please make sure your data file or other import files are valid.\n" + ex.Message, "Project not created", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    this.Cursor = Cursors.Default;
                                    continue;
                                }
                                this.Cursor = Cursors.Default;
                                // The recent list gets the project file name derived from the data
                                // file, not the data file's path.
                                this.UpdateMRU(strProject);
                            }
                            else
                            {
                                // Cancelling the import returns to the Open dialog rather than
                                // closing it.
                                continue;
                            }
                            break;
                        default:
                            break;
                    }
                    // This is reached after any handled open type, including default, and ends the
                    // loop.
                    break;
                }
            }
            // This is written back even after Cancel, since the dialog lets the user change the
            // startup option without opening anything.
            LClassApplication.AppSettings.StartupOption = frmOpen.StartupOption;
        }

        /// <summary>
        /// Close raises Closed, where the window placement and the recent list are saved.
        /// </summary>
        private void menuItemFileExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

		/// <summary>
		/// Only the data editor font is read back from settings after OK; Cancel leaves every open
		/// child untouched.
		/// </summary>
		private void menuItemEditPreferences_Click(object sender, EventArgs e)
		{
			FormPreferences frm = new FormPreferences();
			if (frm.ShowDialog() == DialogResult.OK)
			{
				// After OK, the shared data editor font is pushed into open editors and text
				// reports. Other child windows are left as they are.
				foreach (Form frmChild in this.MdiChildren)
				{
					if (frmChild is FormFileEditor)
					{
						((FormFileEditor)frmChild).DataFont = LClassApplication.AppSettings.DataEditorFont;
					}
					else if (frmChild is TextReportForm)
					{
						((TextReportForm)frmChild).ReportFont = LClassApplication.AppSettings.DataEditorFont;
					}
				} 
			}
		}

		/// <summary>
		/// Runs modally with no owner passed; its result is not checked.
		/// </summary>
		private void menuItemAnalysisBatchEstimation_Click(object sender, EventArgs e)
		{
			FormBatchEstimation frm = new FormBatchEstimation(LClassApplication.AppSettings);
			frm.ShowDialog();
		}

        /// <summary>
        /// The conversion dialog starts in the stored project folder; its result is not checked and
        /// nothing is opened afterwards.
        /// </summary>
        private void menuItemToolsConvert_Click(object sender, EventArgs e)
        {
            FormChoToChs frm = new FormChoToChs();
            frm.ProjectFolder = LClassApplication.AppSettings.ProjectFolder;
            frm.ShowDialog();
        }

        /// <summary>
        /// The four layout commands map one-to-one onto LayoutMdi; ArrangeIcons only arranges
        /// minimized children.
        /// </summary>
        private void menuItemWindowCascade_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.Cascade);
        }

        private void menuItemWindowTileHorizontally_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void menuItemWindowTileVertically_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileVertical);
        }

        private void menuItemWindowArrangeIcons_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.ArrangeIcons);
        }

        /// <summary>
        /// Sets each child's state directly, including children that are already minimized.
        /// </summary>
        private void menuItemWindowMinimizeAll_Click(object sender, EventArgs e)
        {
            foreach (Form frm in this.MdiChildren)
            {
                frm.WindowState = FormWindowState.Minimized;
            }
        }

        /// <summary>
        /// Returns every child to Normal, so maximized children are un-maximized as well.
        /// </summary>
        private void menuItemWindowRestoreAll_Click(object sender, EventArgs e)
        {
            foreach (Form frm in this.MdiChildren)
            {
                frm.WindowState = FormWindowState.Normal;
            }
        }

        private void menuItemWindowCloseAll_Click(object sender, EventArgs e)
        {
            // MdiChildren returns an array snapshot, so closing children while iterating does not
            // disturb the loop.
            foreach (Form frm in this.MdiChildren)
            {
                frm.Close();
            }
        }
        
        private void menuItemHelpOnlineHelp_Click(object sender, EventArgs e)
		{
            LClassApplication.ShowHelpTopic(this, "Introduction");
		}

        private void menuItemHelpProductManual_Click(object sender, EventArgs e)
        {
            LClassApplication.ShowManual();
        }

        private void menuItemHelpValletecSoftware_Click(object sender, EventArgs e)
        {
            LClassApplication.ShowWebsite();
        }

        private void menuItemHelpRequestSupport_Click(object sender, EventArgs e)
        {
            LClassApplication.EmailSupport();
        }

        private void menuItemCheckNewVersion_Click(object sender, EventArgs e)
        {
            LClassApplication.ShowUpdates();
        }

        /// <summary>
        /// Reachable only when Load has made the item visible, which happens only for an Academic
        /// license.
        /// </summary>
        private void menuItemHelpAcadUse_Click(object sender, EventArgs e)
        {
            LClassApplication.ShowAcademicUseRestriction();
        }

        private void menuItemHelpAbout_Click(object sender, EventArgs e)
		{
			// Shown modally with this form as owner, so it stays above the main window until
			// closed.
			AboutForm frmAbout = new AboutForm();
			frmAbout.ShowDialog(this);
		}

        private void menuItemHelpLicenseManager_Click(object sender, System.EventArgs e)
        {
            LClassApplication.ShowLicenseManager();
        }

        private void FormMain_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyPreview lets this form see keys first. F1 is handled here only when no child
            // window is open; otherwise it is left unhandled.
            if (e.KeyCode == Keys.F1)
            {
                if (this.MdiChildren == null || this.MdiChildren.Length == 0)
                {
                    LClassApplication.ShowHelpTopic(this, "Introduction");
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Opens a project chosen from the recent list, or brings its window forward if a child
        /// already shows it. Unlike the Open dialog, it uses the path as given without deriving a
        /// project file name, and it shows no wait cursor.
        /// </summary>
        private void MRUClicked(string strProject)
        {
            //look to see if this project is already open
            foreach (Form frm in this.MdiChildren)
            {
                FormProject frmProject = frm as FormProject;
                // The comparison ignores case. An already open project is brought forward rather
                // than opened twice, and its place in the recent list does not change.
                if (frmProject != null && string.Compare(frmProject.ProjectFileName, strProject, true) == 0)
                {
                    frmProject.BringToFront();
                    return;
                }
            }
            // These are the same open and failure rules as at startup, so a missing or broken
            // entry is dropped from the list.
            if (File.Exists(strProject))
            {
                try
                {
                    FormProject child = new FormProject(LClassProjectFactory.OpenProject(strProject));
                    child.MdiParent = this;
                    child.Show();
                    // Success moves this entry to the top of the recent list.
                    this.UpdateMRU(strProject);
                }
                catch (Exception)
                {
                    MessageBox.Show("The requested project could not be opened.  Please check the location and use File | Open to open the project.", "Project could not open", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.RemoveMRU(strProject);
                }
            }
            else
            {
                MessageBox.Show("The requested project could not be found.  Please check the location and use File | Open to open the project.", "Project not found", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.RemoveMRU(strProject);
            }
        }

        /// <summary>
        /// Places strProject at the head of the recent menu, shifts the older distinct entries
        /// down, and then refreshes visibility and the separator. Called after each successful open
        /// or create.
        /// </summary>
        private void UpdateMRU(string strProject)
        {
            // The buffer holds the new path plus up to four older entries. Only slots 0 to 3 are
            // read back, so a fifth entry falls off. Example: A,B,C,D then opening C gives
            // C,A,B,D; opening E gives E,A,B,C and D is dropped. This assumes MostRecentlyUsed has
            // at least four entries, as Load also reads indices 0 to 3.
            string[] astrProjects = new string[LClassApplication.AppSettings.MostRecentlyUsed.Length + 1];
            int nPrj = 0;
            astrProjects[nPrj++] = strProject;
            // The match against an existing entry is exact and case-sensitive, unlike the
            // case-insensitive open-window checks. A path that differs only in case stays in the
            // list twice.
            if (this.menuItemFileMRU1.Text.Length > 0 && this.menuItemFileMRU1.Text != strProject)
            {
                astrProjects[nPrj++] = this.menuItemFileMRU1.Text;
            }
            if (this.menuItemFileMRU2.Text.Length > 0 && this.menuItemFileMRU2.Text != strProject)
            {
                astrProjects[nPrj++] = this.menuItemFileMRU2.Text;
            }
            if (this.menuItemFileMRU3.Text.Length > 0 && this.menuItemFileMRU3.Text != strProject)
            {
                astrProjects[nPrj++] = this.menuItemFileMRU3.Text;
            }
            if (this.menuItemFileMRU4.Text.Length > 0 && this.menuItemFileMRU4.Text != strProject)
            {
                astrProjects[nPrj++] = this.menuItemFileMRU4.Text;
            }
            // Unfilled buffer slots are null and become empty, hidden items. Example: with only A
            // in the list, opening B gives B,A with slots three and four empty.
            this.menuItemFileMRU1.Text = astrProjects[0] == null ? string.Empty : astrProjects[0].Trim();
            this.menuItemFileMRU1.Visible = this.menuItemFileMRU1.Text.Length > 0;
            this.menuItemFileMRU2.Text = astrProjects[1] == null ? string.Empty : astrProjects[1].Trim();
            this.menuItemFileMRU2.Visible = this.menuItemFileMRU2.Text.Length > 0;
            this.menuItemFileMRU3.Text = astrProjects[2] == null ? string.Empty : astrProjects[2].Trim();
            this.menuItemFileMRU3.Visible = this.menuItemFileMRU3.Text.Length > 0;
            this.menuItemFileMRU4.Text = astrProjects[3] == null ? string.Empty : astrProjects[3].Trim();
            this.menuItemFileMRU4.Visible = this.menuItemFileMRU4.Text.Length > 0;
            this.menuItemFileSep98.Visible = this.menuItemFileMRU1.Visible || this.menuItemFileMRU2.Visible || this.menuItemFileMRU3.Visible || this.menuItemFileMRU4.Visible;
        }

        /// <summary>
        /// Called when a requested or recent path cannot be found or opened, so that path stops
        /// appearing in the File menu.
        /// </summary>
        private void RemoveMRU(string strProject)
        {
            // This compacts the list in its current order and drops every entry equal to
            // strProject. Freed slots at the end become empty and are hidden. Example: A,B,C,D
            // minus B gives A,C,D and a hidden fourth item.
            string[] astrProjects = new string[LClassApplication.AppSettings.MostRecentlyUsed.Length + 1];
            int nPrj = 0;
            
            // Uses the same filter as UpdateMRU but inserts no new head. A path that is not in the
            // list leaves the order as it was, although the entries are still trimmed.
            if (this.menuItemFileMRU1.Text.Length > 0 && this.menuItemFileMRU1.Text != strProject)
            {
                astrProjects[nPrj++] = this.menuItemFileMRU1.Text;
            }
            if (this.menuItemFileMRU2.Text.Length > 0 && this.menuItemFileMRU2.Text != strProject)
            {
                astrProjects[nPrj++] = this.menuItemFileMRU2.Text;
            }
            if (this.menuItemFileMRU3.Text.Length > 0 && this.menuItemFileMRU3.Text != strProject)
            {
                astrProjects[nPrj++] = this.menuItemFileMRU3.Text;
            }
            if (this.menuItemFileMRU4.Text.Length > 0 && this.menuItemFileMRU4.Text != strProject)
            {
                astrProjects[nPrj++] = this.menuItemFileMRU4.Text;
            }
            this.menuItemFileMRU1.Text = astrProjects[0] == null ? string.Empty : astrProjects[0].Trim();
            this.menuItemFileMRU1.Visible = this.menuItemFileMRU1.Text.Length > 0;
            this.menuItemFileMRU2.Text = astrProjects[1] == null ? string.Empty : astrProjects[1].Trim();
            this.menuItemFileMRU2.Visible = this.menuItemFileMRU2.Text.Length > 0;
            this.menuItemFileMRU3.Text = astrProjects[2] == null ? string.Empty : astrProjects[2].Trim();
            this.menuItemFileMRU3.Visible = this.menuItemFileMRU3.Text.Length > 0;
            this.menuItemFileMRU4.Text = astrProjects[3] == null ? string.Empty : astrProjects[3].Trim();
            this.menuItemFileMRU4.Visible = this.menuItemFileMRU4.Text.Length > 0;
            this.menuItemFileSep98.Visible = this.menuItemFileMRU1.Visible || this.menuItemFileMRU2.Visible || this.menuItemFileMRU3.Visible || this.menuItemFileMRU4.Visible;
        }

        /// <summary>
        /// Returns the shared data editor font from settings, the same value that Preferences
        /// pushes to open editors and reports.
        /// </summary>
        public Font GetDataEditorFont()
        {
            return LClassApplication.AppSettings.DataEditorFont;
        }
    }
}
