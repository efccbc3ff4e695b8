/*
 * Acts as the MDI main window: it restores saved window state, loads a project at startup and runs
 * the project wizard, conversion tools and help actions from the menu. Nearly every setting,
 * license check and help action goes through one static generic application class, so all handlers
 * share its AppSettings object. Startup work is queued from Load and runs after the handler
 * returns. The recent-files manager is filled from the settings during that startup work, updated
 * each time a project opens or fails, and written back to the settings when the form closes. The
 * form also answers message and choice requests through IInterfaceRequest, and passes itself to
 * the LClassProject factory methods.
 */
using System;
using System.Windows.Forms;
using System.IO;
using BRASATEC.Application;
using BRASATEC.Application.Licensing;
using BRASATEC.Data.CBC;
using BRASATEC.Analysis.CBC.LatentClass;
using BRASATEC.Forms;
using BRASATEC.Forms.CBC;

namespace LClassWin
{
    public partial class ApplicationForm : Form, IInterfaceRequest
    {
        /// <summary>
        /// Command-line arguments from the first constructor; only the first element is read, and
        /// the parameterless constructor leaves this null, which disables the command-line path in
        /// the startup work.
        /// </summary>
        private string[] astrArguments;
        /// <summary>
        /// Recent-files list shared by startup, the wizard, the Open Recent submenu and shutdown,
        /// which saves it back to AppSettings.MostRecentlyUsed.
        /// </summary>
        private MRUMenuManager oMRUManager = new MRUMenuManager();

        /// <summary>
        /// Chains to the parameterless constructor, so the menus are built and the recent-files
        /// limit is set before the arguments are stored.
        /// </summary>
        public ApplicationForm(string[] astrArguments)
            : this()
        {
            this.astrArguments = astrArguments;
        }

        public ApplicationForm()
        {
            InitializeComponent();
            // Caps the recent-files list at 10 entries. It is set before Initialize loads the
            // saved list during startup.
            oMRUManager.MaxMRUEntries = 10;
        }

        /// <summary>
        /// Restores the saved window geometry first, then defers the rest of startup so the main
        /// window is on screen before any message box, wizard or project window appears.
        /// </summary>
        private void ApplicationForm_Load(object sender, EventArgs e)
        {   
           BRASATECApplication<LClassAppInfo,LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings.FormStateManager.Restore(this);
            // A restored Minimized state would hide the main window at launch, so it is forced
            // back to Normal.
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }

            // BeginInvoke posts the lambda to the UI thread's message queue, so it runs only after
            // Load has returned.
            this.BeginInvoke(new Action(() =>
            {
                // The academic-use item shows only for the Academic and AcademicResearch licenses.
                // The separator above it uses the same test, so it appears and hides together with
                // the item.
                menuItemHelpAcadUse.Visible =
                BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.LicenseInfo.LicenseType == LicenseTypes.Academic ||
                BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.LicenseInfo.LicenseType == LicenseTypes.AcademicResearch;

                toolStripSeparatorAcademic.Visible = BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.LicenseInfo.LicenseType == LicenseTypes.Academic ||
                           BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.LicenseInfo.LicenseType == LicenseTypes.AcademicResearch;

                // Adds a license suffix to the title; any other license type leaves the title
                // unchanged.
                if (BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.LicenseInfo.LicenseType == LicenseTypes.Academic)
                {
                    this.Text += " (Academic)";
                }
                else if (BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.LicenseInfo.LicenseType == LicenseTypes.AcademicResearch)
                {
                    this.Text += " (Academic Research)";
                }
                else if (BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.LicenseInfo.LicenseType == LicenseTypes.Demo)
                {
                    this.Text += " (Demonstration)";
                }

                // Startup passes false here, whereas the Help menu's check passes true.
                BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.CheckForUpdates(false);
                // Links MRUClicked to the Open Recent submenu and loads the saved list; this must
                // run before GetFileList below reads the list.
                oMRUManager.Initialize(MRUClicked, menuItemFileOpenRecent, BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings.MostRecentlyUsed);

                # region Load file if passed as command line argument
                // The startup file is chosen in this order: the first command-line argument;
                // failing that, the first recent entry when the startup option is OpenMostRecent.
                // For example, with no arguments and OpenMostRecent set, a list whose first entry
                // is P gives strFile = P.
                string strFile = string.Empty;
                if ((astrArguments != null) && (astrArguments.Length > 0))
                {
                    strFile = astrArguments[0];
                }
                
                if ((string.IsNullOrEmpty(strFile)) &&
                    (BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings.StartupOption == StartupOption.OpenMostRecent))
                {
                    string[] aMRU = oMRUManager.GetFileList();
                    if ((aMRU != null) && (aMRU.Length > 0))
                    {
                        strFile = aMRU[0];
                    }
                }
                // File.Exists returns false for an empty string, so when no file was chosen
                // neither branch runs and no message appears.
                if (File.Exists(strFile))
                {
                    try
                    {
                        // On success the path is added to the recent list. If OpenProject or the
                        // form throws, the catch drops the path so the list stops offering it.
                        new ProjectForm(LClassProject.OpenProject(strFile, this, BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings)) { MdiParent = this }.Show();
                        oMRUManager.Add(strFile);
                    }
                    catch
                    {
                        MessageBox.Show("The requested project could not be opened.  Please check the location and use File | Open to open the project.", "Project could not open", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        oMRUManager.Remove(strFile);
                    }
                }
                else if (!string.IsNullOrEmpty(strFile))
                {
                    // A named file that is missing is also removed from the recent list.
                    MessageBox.Show("The requested project could not be found.  Please check the location and use File | Open to open the project.", "Project not found", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    oMRUManager.Remove(strFile);
                }
                #endregion

                // The wizard opens by itself only when no file was named at all; a missing file
                // shows the message above and does not open the wizard.
                if ((BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings.StartupOption == StartupOption.ShowWindow || BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings.StartupOption == StartupOption.NewProject) && string.IsNullOrEmpty(strFile))
                {
                    menuItemFileOpen_Click(this, EventArgs.Empty);                    
                }
            }));
        }

        /// <summary>
        /// Saves the window geometry and writes the current recent-files list back into the
        /// settings.
        /// </summary>
        private void ApplicationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
           BRASATECApplication<LClassAppInfo, LClassv4License,LicenseManagerSingleton,ILClassSettings,ApplicationSettings,ApplicationForm>.AppSettings.FormStateManager.Save(this);
           BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings.MostRecentlyUsed = oMRUManager.GetFileList();
        }

        /// <summary>
        /// Opens the introduction topic only while no MDI child is open; otherwise this handler
        /// does nothing.
        /// </summary>
        private void ApplicationForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if ((MdiChildren == null) || (MdiChildren.Length == 0))
            {
               BRASATECApplication<LClassAppInfo,LClassv4License,LicenseManagerSingleton,ILClassSettings,ApplicationSettings,ApplicationForm>.ShowHelpTopic(this, "Introduction");
            }
        }

        # region Menu Handling

        /// <summary>
        /// Shows the project wizard again and again until the user cancels or a project is created
        /// or opened. Refusals and errors go back to the dialog with continue. One wizard instance
        /// is reused, and its folder, recent list and startup option are refreshed on each pass.
        /// </summary>
        private void menuItemFileOpen_Click(object sender, EventArgs e)
        {
            ProjectWizard oProjectWizard = new ProjectWizard();            
            oProjectWizard.HelpRequested += delegate(object o, HelpEventArgs args)
            {
                BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.ShowHelpTopic(this, "Projectmanagement");
            };
            while (true)
            {
                oProjectWizard.DefaultFolder = BRASATECApplication<LClassAppInfo,LClassv4License,LicenseManagerSingleton,ILClassSettings,ApplicationSettings,ApplicationForm>.AppSettings.ProjectFolder;
                oProjectWizard.RecentFiles = oMRUManager.GetFileList();
                oProjectWizard.StartupOption = BRASATECApplication<LClassAppInfo,LClassv4License,LicenseManagerSingleton,ILClassSettings,ApplicationSettings,ApplicationForm>.AppSettings.StartupOption;
                // Cancel leaves the loop, but the startup option is still saved after the loop.
                if (oProjectWizard.ShowDialog() == DialogResult.Cancel)
                {
                    break;
                }
                // Saved before the project is built, so the chosen option is kept even if creation
                // fails and the loop starts over.
                BRASATECApplication<LClassAppInfo,LClassv4License,LicenseManagerSingleton,ILClassSettings,ApplicationSettings,ApplicationForm>.AppSettings.StartupOption = oProjectWizard.StartupOption;

                if (oProjectWizard.OpenType == ProjectWizard.OpenTypes.NewProject)
                {
                    DataFileTypes eType = oProjectWizard.DataType;
                    string strDataFile = oProjectWizard.DataFile;
                    // The project path comes from the data file. The same path is compared,
                    // ignoring case, with the ProjectFileName of each open ProjectForm.
                    string strProjectFile = LClassProject.CreateProjectFileName(strDataFile);
                    bool bProjectOpen = false;
                    foreach (Form form in MdiChildren)
                    {
                        ProjectForm projectAlreadyOpen = form as ProjectForm;
                        if (projectAlreadyOpen != null && string.Compare(projectAlreadyOpen.ProjectFileName, strProjectFile, true) == 0)
                        {
                            MessageBox.Show("The project is already open.", "Cannot create project", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            bProjectOpen = true;
                            break;
                        }
                    }
                    if (bProjectOpen)
                    {
                        continue;
                    }
                    // An existing project file on disk needs a confirmation. Answering No returns
                    // to the wizard without changing anything.
                    if (File.Exists(strProjectFile))
                    {
                        if (MessageBox.Show("A project with this name already exists.  Would you like to replace it?", "Project already exists", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            continue;
                        }
                    }
                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        ILClassProject lcproj = null;
                        // The data type selects the importer. Only CHO takes the legacy import
                        // files and backup flag; DualCSV also takes the response file, none option
                        // and response type. Any other type leaves lcproj null.
                        switch (eType)
                        {
                            case DataFileTypes.CHO:
                                lcproj = LClassProject.CreateFromLegacyCho(strDataFile, oProjectWizard.ImportFiles, 
                                    oProjectWizard.BackupLegacyImportFiles, null, this,BRASATECApplication<LClassAppInfo,LClassv4License,LicenseManagerSingleton,ILClassSettings,ApplicationSettings,ApplicationForm>.AppSettings);
                                break;
                            case DataFileTypes.SingleCSV:
                                lcproj = LClassProject.CreateFromSingleCSV(strDataFile, null, this, BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings);
                                break;
                            case DataFileTypes.DualCSV:
                                lcproj = LClassProject.CreateFromDualCSV(oProjectWizard.DataFile, oProjectWizard.ResponseFile,
                                    oProjectWizard.NoneOption, oProjectWizard.ResponseType, null, this, BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings);
                                break;
                        }
                        // A null project is turned into an exception, so every failure reaches the
                        // same catch, which shows the message and reopens the wizard.
                        if (lcproj == null)
                        {
                            throw new Exception("No further information is available.");
                        }
                        ProjectForm oForm = new ProjectForm(lcproj);
                        if (oForm == null)
                        {
                            throw new Exception("No further information is available.");
                        }
                        oForm.MdiParent = this;
                        oForm.Show();
                    }
                    catch (Exception ex)
                    {
                        // The exception text follows a line break after the fixed advice. The
                        // cursor is reset before continue, because that path skips the reset
                        // below.
                        MessageBox.Show("The project could not be created.  Please make sure your data file or other import files are valid.\n" + ex.Message, "Project not created", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Cursor = Cursors.Default;
                        continue;
                    }
                    Cursor = Cursors.Default;
                    // The recent list gets the derived project path, not the data file path.
                    oMRUManager.Add(strProjectFile);
                    break;
                }
                else
                {
                    // Opens an existing project. The duplicate check matches the create branch,
                    // but the wizard opens again only when an error occurs.
                    string strProjectFile = oProjectWizard.ProjectToOpen;
                    bool bProjectOpen = false;
                    foreach (Form form in MdiChildren)
                    {
                        ProjectForm projectAlreadyOpen = form as ProjectForm;
                        if (projectAlreadyOpen != null && string.Compare(projectAlreadyOpen.ProjectFileName, strProjectFile, true) == 0)
                        {
                            MessageBox.Show("The project is already open.", "Cannot open project", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            bProjectOpen = true;
                            break;
                        }
                    }
                    // When the project is already open, the loop simply shows the wizard again.
                    if (bProjectOpen == false)
                    {
                        Cursor = Cursors.WaitCursor;
                        try
                        {
                            ILClassProject lcproj = LClassProject.OpenProject(strProjectFile, this, BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings);
                            if (lcproj == null)
                            {
                                throw new Exception("No further information is available.");
                            }
                            ProjectForm oForm = new ProjectForm(lcproj);
                            if (oForm == null)
                            {
                                throw new Exception("No further information is available.");
                            }
                            oForm.MdiParent = this;
                            oForm.Show();                                                     
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("The project could not be opened.  Please make sure your project and data files are valid.\n" + ex.Message, "Cannot open project", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            Cursor = Cursors.Default;
                            continue;
                        }
                        // Added to the recent list only on success; a failure here leaves the list
                        // as it was.
                        oMRUManager.Add(strProjectFile);
                        break;
                    }
                }
            }
            // Reset here as well, because opening a project leaves the loop without passing the other
            // resets.
            Cursor = Cursors.Default;
            // Runs after both cancel and success, so the wizard's last startup option always ends
            // up in the settings.
            BRASATECApplication<LClassAppInfo,LClassv4License,LicenseManagerSingleton,ILClassSettings,ApplicationSettings,ApplicationForm>.AppSettings.StartupOption = oProjectWizard.StartupOption;
        }

        private void menuItemFileExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void menuItemEditPreferences_Click(object sender, EventArgs e)
        {
            // On OK, the DataEditorFont setting is pushed to every open TextFileEditor and
            // TextReportForm child; both kinds get the same font, and other children are left
            // alone.
            ApplicationSettingsForm oForm = new ApplicationSettingsForm();
            if (oForm.ShowDialog() == DialogResult.OK)
            {
                foreach (Form child in this.MdiChildren)
                {
                    if (child is TextFileEditor)
                    {
                        ((TextFileEditor)child).DataFont = BRASATECApplication<LClassAppInfo,LClassv4License,LicenseManagerSingleton,ILClassSettings,ApplicationSettings,ApplicationForm>.AppSettings.DataEditorFont;
                    }
                    else if (child is TextReportForm)
                    {
                        ((TextReportForm)child).ReportFont = BRASATECApplication<LClassAppInfo,LClassv4License,LicenseManagerSingleton,ILClassSettings,ApplicationSettings,ApplicationForm>.AppSettings.DataEditorFont;
                    }
                }
            }
        }

        private void menuItemAnalysisBatchEstimation_Click(object sender, EventArgs e)
        {
            // Modal and owned by this form; its result is ignored.
            BatchEstimationForm oForm = new BatchEstimationForm();
            oForm.ShowDialog(this);
        }

        private void menuItemToolsConvertToCsv_Click(object sender, EventArgs e)
        {
            // The converter dialog is modal, but each report it raises opens as a separate MDI
            // child whose Text is the report string, so reports stay open after the dialog closes.
            ChoToCSVConverterForm oForm = new ChoToCSVConverterForm();
            oForm.HelpRequested += delegate(object o, HelpEventArgs args)
            {
                BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.ShowHelpTopic(this, "Introduction");
            };
            // Default folder and culture are copied from the settings before the dialog is shown.
            oForm.DefaultFolder = BRASATECApplication<LClassAppInfo,LClassv4License,LicenseManagerSingleton,ILClassSettings,ApplicationSettings,ApplicationForm>.AppSettings.ProjectFolder;
            oForm.CurrentCulture = BRASATECApplication<LClassAppInfo,LClassv4License,LicenseManagerSingleton,ILClassSettings,ApplicationSettings,ApplicationForm>.AppSettings.CurrentCulture;
            oForm.ReportToUser += delegate(string strReport)
            {
                new TextReportForm() { Text = strReport, MdiParent = this }.Show();
            };
            oForm.ShowDialog(this);
        }

        private void menuItemToolsConvertToChs_Click(object sender, EventArgs e)
        {
            // Set up exactly like the CSV converter: same help topic, folder, culture and report
            // handling.
            ChoToChsConverterForm oForm = new ChoToChsConverterForm();
            oForm.HelpRequested += delegate(object o, HelpEventArgs args)
            {
                BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.ShowHelpTopic(this, "Introduction");
            };
            oForm.DefaultFolder = BRASATECApplication<LClassAppInfo,LClassv4License,LicenseManagerSingleton,ILClassSettings,ApplicationSettings,ApplicationForm>.AppSettings.ProjectFolder;
            oForm.CurrentCulture = BRASATECApplication<LClassAppInfo,LClassv4License,LicenseManagerSingleton,ILClassSettings,ApplicationSettings,ApplicationForm>.AppSettings.CurrentCulture;
            oForm.ReportToUser += delegate(string strReport)
            {
                new TextReportForm() { Text = strReport, MdiParent = this }.Show();
            };
            oForm.ShowDialog(this);
        }

        /// <summary>
        /// The four layout commands hand the arrangement to LayoutMdi.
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

        private void menuItemWindowMinimizeAll_Click(object sender, EventArgs e)
        {
            // Loops over MdiChildren; with no children nothing happens.
            foreach (Form form in this.MdiChildren)
            {
                form.WindowState = FormWindowState.Minimized;
            }
        }

        private void menuItemWindowRestoreAll_Click(object sender, EventArgs e)
        {
            foreach (Form form in this.MdiChildren)
            {
                form.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// MdiChildren returns an array, so closing forms inside the loop does not change the
        /// collection being looped over.
        /// </summary>
        private void menuItemWindowCloseAll_Click(object sender, EventArgs e)
        {
            foreach (Form form in this.MdiChildren)
            {
                form.Close();
            }
        }

        /// <summary>
        /// The help, manual, website, support, update, academic-use and license items each make one
        /// call to the shared application class.
        /// </summary>
        private void menuItemHelpOnlineHelp_Click(object sender, EventArgs e)
        {
            BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.ShowHelpTopic(this, "Introduction");
        }

        private void menuItemHelpProductManual_Click(object sender, EventArgs e)
        {
            BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.ShowManual();
        }

        private void menuItemHelpValletecSoftware_Click(object sender, EventArgs e)
        {
            BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.ShowWebsite();
        }

        private void menuItemHelpRequestSupport_Click(object sender, EventArgs e)
        {
            BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.EmailSupport();
        }

        private void menuItemHelpCheckNewVersion_Click(object sender, EventArgs e)
        {
            // Passes true, whereas the startup check passes false.
            BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.CheckForUpdates(true);
        }
        private void menuItemHelpAcadUse_Click(object sender, EventArgs e)
        {
            BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.ShowAcademicUseRestriction();
        }
        private void menuItemHelpAbout_Click(object sender, EventArgs e)
        {
            // Modal About dialog owned by the main window.
            AboutForm oForm = new AboutForm();
            oForm.ShowDialog(this);
        }
        private void menuItemHelpLicense_Click(object sender, EventArgs e)
        {
            BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.ShowLicenseManager();
        }        

        #endregion

        #region MRU Clicked

        
        /// <summary>
        /// Callback for the Open Recent submenu. A project that is already open is only brought to
        /// the front. Otherwise the project is opened, and a missing or failing path is removed
        /// from the list, the same way startup handles it.
        /// </summary>
        private void MRUClicked(string strProject)
        {
            foreach (Form form in this.MdiChildren)
            {
                ProjectForm projectAlreadyOpen = form as ProjectForm;
                // The case-insensitive compare matches the duplicate checks in the wizard loop.
                if (projectAlreadyOpen != null && string.Compare(projectAlreadyOpen.ProjectFileName, strProject, true) == 0)
                {
                    projectAlreadyOpen.BringToFront();
                    return;
                }
            }
            if (File.Exists(strProject))
            {
                try
                {
                    new ProjectForm(LClassProject.OpenProject(strProject, this, BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings)) { MdiParent = this }.Show();
                    oMRUManager.Add(strProject);
                }
                catch (Exception)
                {
                    MessageBox.Show("The requested project could not be opened.  Please check the location and use File | Open to open the project.", "Project could not open", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    oMRUManager.Remove(strProject);
                }
            }
            else
            {
                MessageBox.Show("The requested project could not be found.  Please check the location and use File | Open to open the project.", "Project not found", MessageBoxButtons.OK, MessageBoxIcon.Information);
                oMRUManager.Remove(strProject);
            }
        }

        #endregion

        # region IInterfaceRequestInterface Implementation
        /// <summary>
        /// Shows a message box owned by this form and returns the button the user clicked to the
        /// caller.
        /// </summary>
        public DialogResult Request(string strText, string strCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(this, strText, strCaption, buttons, icon);
        }

        /// <summary>
        /// This overload is not supported and throws NotSupportedException on every call.
        /// </summary>
        public DialogResult Request(string strType, object objData, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shows a modal ChoiceForm with the given options and returns its Choice value to the
        /// caller.
        /// </summary>
        public int Request(string strText, string strCaption, params string[] astrChoiceOptions)
        {
            ChoiceForm oForm = new ChoiceForm() { Caption = strCaption, Description = strText, Options = astrChoiceOptions };
            oForm.ShowDialog(this);
            return oForm.Choice;
        }

        # endregion
    }
}
