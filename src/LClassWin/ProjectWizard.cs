using System;
using BRASATEC.Application;
using BRASATEC.Application.Licensing;
using BRASATEC.Data.CBC;
using BRASATEC.Forms;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Analysis.CBC;
using BRASATEC.Forms.Controls.CBC;
using BRASATEC.Forms.Controls;

namespace LClassWin
{
    public partial class ProjectWizard : BRASATEC.Forms.ProjectWizard
    {
        /// <summary>
        /// Write-only. Sets the browse start folder of all three file views and of the recent-files
        /// list.
        /// </summary>
        public string DefaultFolder {
            set {
                viewLegacyCho.DefaultFolder = value;
                viewSingleCSVFile.DefaultFolder = value;
                viewDualCSVFile.DefaultFolder = value;

                viewRecentFiles.BrowseDefaultFolder = value;
            }
        }

        /// <summary>
        /// Maps the selected tab to a file type. It throws when no tab, or a tab other than these
        /// three, is selected.
        /// </summary>
        public DataFileTypes DataType {
            get {
                if (tabStripLegacyCho == tabStripFileTypes.SelectedItem) {
                    return DataFileTypes.CHO;
                } else if (tabStripSingleCSV == tabStripFileTypes.SelectedItem) {
                    return DataFileTypes.SingleCSV;
                } else if (tabStripDualCSV == tabStripFileTypes.SelectedItem) {
                    return DataFileTypes.DualCSV;
                }
                
                throw new Exception("Internal error: Report this to Northwind Labs.  Somebody really screwed up.");
            }
        }

        /// <summary>
        /// For the dual CSV tab this is the design file; the response file comes from ResponseFile.
        /// </summary>
        public string DataFile {
            get {
                if (tabStripLegacyCho == tabStripFileTypes.SelectedItem) {
                    return viewLegacyCho.DataFile;
                } else if (tabStripSingleCSV == tabStripFileTypes.SelectedItem) {
                    return viewSingleCSVFile.DataFile;
                } else if (tabStripDualCSV == tabStripFileTypes.SelectedItem) {
                    return viewDualCSVFile.DesignFile;
                }

                throw new Exception("Internal error: Report this to Northwind Labs.  Somebody really screwed up.");
            }     
        }

        /// <summary>
        /// ResponseFile, NoneOption and ResponseType exist only for the dual CSV tab and throw
        /// otherwise, so callers must check DataType first.
        /// </summary>
        public string ResponseFile {
            get {
                if (tabStripDualCSV == tabStripFileTypes.SelectedItem) {
                    return viewDualCSVFile.ResponseFile;
                }

                throw new Exception("Internal error: Report this to Northwind Labs.  Somebody really screwed up.");
            }
        }

        /// <summary>
        /// Reads the legacy view whatever tab is selected.
        /// </summary>
        public bool BackupLegacyImportFiles {
            get {
                return viewLegacyCho.RenameImportFiles;
            }
        }

        /// <summary>
        /// The legacy tab gives the selected files. Single CSV gives null, not an empty array, so
        /// callers must check for null. Dual CSV gives just the response file.
        /// </summary>
        public string[] ImportFiles {
            get {
                if (tabStripLegacyCho == tabStripFileTypes.SelectedItem) {
                    List<string> finalFileList = new List<string>();

                    foreach (LegacyChoiceAdditionalImportFileInfo importFileInfo in viewLegacyCho.ImportFiles) {
                        if (importFileInfo.Selected) {
                            // Strips the display marker added in viewLegacyCho_FileNameChanged to
                            // get the path back; "C:\data\study.x (Required)" becomes
                            // "C:\data\study.x".
                            finalFileList.Add(importFileInfo.FileName.Replace(" (Required)", ""));
                        }
                    }
                    return finalFileList.ToArray();
                } else if (tabStripSingleCSV == tabStripFileTypes.SelectedItem) {
                    return null;
                } else if (tabStripDualCSV == tabStripFileTypes.SelectedItem) {
                    return new string[] { viewDualCSVFile.ResponseFile };
                }

                throw new Exception("Internal error: Report this to Northwind Labs.  Somebody really screwed up.");
            }
        }

        public ChoiceTaskNoneOption NoneOption {
            get {
                if (tabStripDualCSV == tabStripFileTypes.SelectedItem) {
                    return viewDualCSVFile.NoneOption;
                }

                throw new Exception("Internal error: Report this to Northwind Labs.  Somebody really screwed up.");
            }
        }

        public ChoiceTaskResponseType ResponseType {
            get {
                if (tabStripDualCSV == tabStripFileTypes.SelectedItem) {
                    return viewDualCSVFile.ResponseType;
                }

                throw new Exception("Internal error: Report this to Northwind Labs.  Somebody really screwed up.");
            }
        }

        public ProjectWizard()
        {
            InitializeComponent();

            viewRecentFiles.FileFilter = "Latent Class Project (*.lclass)|*.lclass||";
            // Continue is re-evaluated on every idle pass instead of on each control's change
            // event.
            Application.Idle += new EventHandler(Application_Idle);

            // These are the dual CSV defaults before any file is chosen. Choosing a design file
            // later updates only NoneOption.
            viewDualCSVFile.ResponseType = ChoiceTaskResponseType.Choice;
            viewDualCSVFile.NoneOption = ChoiceTaskNoneOption.NotPresent;
        }

        /// <summary>
        /// Any exception from the checks, such as DataType throwing with no tab selected, counts as
        /// not ready and disables Continue instead of surfacing. With neither option checked,
        /// Continue stays disabled.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e) {
            bool isContinueOk = false;
            try {
                if (rdpCreateNew.Checked) {
                    if (DataType == DataFileTypes.CHO) {
                        isContinueOk = viewLegacyCho.IsValidDataFile;
                    } else if (tabStripSingleCSV == tabStripFileTypes.SelectedItem) {
                        isContinueOk = viewSingleCSVFile.IsValidDataFile;
                    } else if (tabStripDualCSV == tabStripFileTypes.SelectedItem) {
                        // The design file and the response file must both be valid.
                        isContinueOk = viewDualCSVFile.IsValidDesignFile && viewDualCSVFile.IsValidResponseFile;
                    }
                } else if (rdpOpenExisting.Checked) {
                    // Only a non-empty name is required here; the file's existence is not checked.
                    isContinueOk = !string.IsNullOrEmpty(viewRecentFiles.FileName);
                }
            } catch {
                isContinueOk = false;
            }
            btContinue.Enabled = isContinueOk;
        }

        /// <summary>
        /// Lists the files that share the chosen file's path and base name, required extensions
        /// first, then optional ones, skipping those that don't exist. "C:\data\study.cho" with
        /// extension e becomes "C:\data\study.e".
        /// </summary>
        private void viewLegacyCho_FileNameChanged(string strFileName) {
            this.Cursor = Cursors.WaitCursor;
            // For a name that doesn't exist, the previous import list is left in place rather than
            // cleared.
            if (File.Exists(strFileName)) {
                List<LegacyChoiceAdditionalImportFileInfo> importFiles = new List<LegacyChoiceAdditionalImportFileInfo>();
                foreach (string requiredExtension in BRASATEC.Analysis.CBC.LatentClass.ImportFileInfo.RequiredExtensions) {
                    string file = Path.ChangeExtension(strFileName, requiredExtension);
                    if (File.Exists(file)) {
                        // The " (Required)" suffix is display text only; ImportFiles strips it
                        // again.
                        importFiles.Add(new LegacyChoiceAdditionalImportFileInfo(file + " (Required)", true, true));
                    }
                }
                foreach (string optionalExtension in BRASATEC.Analysis.CBC.LatentClass.ImportFileInfo.OptionalExtensions) {
                    string file = Path.ChangeExtension(strFileName, optionalExtension);
                    if (File.Exists(file)) {
                        importFiles.Add(new LegacyChoiceAdditionalImportFileInfo(file, false, true));
                    }
                }
                viewLegacyCho.ImportFiles = importFiles.ToArray();
            }
            this.Cursor = Cursors.Default;
        }

        private void viewSingleCSVFile_FileNameChanged(string strFileName) {
            this.Cursor = Cursors.WaitCursor;
            if (File.Exists(strFileName)) {
                // Response type and none option are detected from the file itself, read with the
                // culture from the preferences.
                viewSingleCSVFile.ResponseType = CSVChoiceFile.GetResponseType(strFileName, BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings.CurrentCulture);
                viewSingleCSVFile.NoneOption = CSVChoiceFile.GetQuickNoneOption(strFileName, BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings.CurrentCulture);
            }
            this.Cursor = Cursors.Default;
        }

        private void viewDualCSVFile_FileNameChanged(string strFileName) {
            this.Cursor = Cursors.WaitCursor;
            if (File.Exists(strFileName)) {
                // Only the none option is detected for dual CSV; the response type keeps whatever
                // is set in the view.
                viewDualCSVFile.NoneOption = DualCSVChoiceFile.DesignHasNoneOption(strFileName, BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.AppSettings.CurrentCulture) ? ChoiceTaskNoneOption.Present : ChoiceTaskNoneOption.NotPresent;
            }
            this.Cursor = Cursors.Default;
        }

        private void groupCreateNew_MouseClick(object sender, MouseEventArgs e) {
            base.groupCreateNew_MouseClick(sender, e);
        }
    }
}
