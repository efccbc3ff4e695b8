/*
 * Hosts one latent class project in a window: during Load it binds the project's attributes, data
 * files, task list, notes and estimation settings to tab views, and it routes menu, button and
 * view events back to the project. Project edits arrive through DirtyChanged, which raises the
 * dirty flag and marks that something changed. A fast timer shows the dirty state in the caption.
 * A 2.5-second timer re-runs the project's error query only after such a change, and that query
 * decides whether estimation may start. Closing and estimating both force a save of unsaved
 * changes first. The form also implements IInterfaceRequest with message boxes, a report dialog
 * and a choice dialog owned by this window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using BRASATEC.Analysis.CBC.LatentClass;
using BRASATEC.Analysis.CBC;
using BRASATEC.Analysis;
using BRASATEC.Application;
using BRASATEC.Application.Licensing;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Forms;
using BRASATEC.Forms.CBC.LatentClass;
using BRASATEC.Forms.Controls;
using BRASATEC.Forms.Controls.CBC;
using BRASATEC.Forms.Controls.CBC.LatentClass;
using BRASATEC.Data;
using BRASATEC.Data.IO;

namespace LClassWin
{
    using LClassApp = BRASATEC.Application.BRASATECApplication<
        LClassAppInfo,
        LClassv4License,
        BRASATEC.Application.Licensing.LicenseManagerSingleton,
        ILClassSettings,
        ApplicationSettings,
        ApplicationForm>;

    public class ProjectForm : Form, IInterfaceRequest
    {
        /// <summary>
        /// The project every view and handler works on. The parameterized constructor sets it; the
        /// parameterless one leaves it null, which ProjectFileName and the error timer check for.
        /// </summary>
        private ILClassProject Project;

        /// <summary>
        /// Null when no project is attached; used in the save prompts.
        /// </summary>
        public string ProjectFileName
        {
            get
            {
                return Project == null ? null : Project.GetProjectFileName();
            }
        }

        /// <summary>
        /// Set whenever the project or its save state may have changed, and cleared by the error
        /// timer after a check. Starting true makes the first timer tick run a check without
        /// waiting for an edit.
        /// </summary>
        private bool bEventOccurred = true;
        /// <summary>
        /// Unsaved-changes flag behind the caption asterisk and the save prompts. DirtyChanged can
        /// only raise it; the save handlers and the end of Load are what lower it.
        /// </summary>
        private bool bIsDirty;
        /// <summary>
        /// Re-entrancy guard for timerQueryError_Tick, held while a check runs and released in its
        /// finally block.
        /// </summary>
        private bool bQueryLock;

        public ProjectForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project"></param>
        public ProjectForm(ILClassProject project)
            : this()
        {
			// Grab the project and listen for changes in the IsDirty property.
			this.Project = project;
			// From here on, every DirtyChanged the project raises feeds bIsDirty and schedules an
			// error check.
			this.Project.DirtyChanged += new DirtyEventHandler(Project_DirtyChanged);

            // Set the initial dirty state
            bIsDirty = this.Project.IsDirty;
        }

        /// <summary>
        /// Initializes the display and loads the data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectForm_Load(object sender, EventArgs e)
        {
			// Only run if it's not the designer
			if (this.DesignMode)
				return;

			// Setting up the views writes back into the project; for example, assigning the notes
			// RTF raises TextChanged, which calls SetNotes. Any DirtyChanged that causes would
			// mark the project dirty, so the flag is saved here and restored at the end of Load.
			// bEventOccurred stays set, so the first error check still runs.
			bool bOldState = bIsDirty;

			// All view setup below happens between this call and UIInitialize(false) at the end of
			// Load.
			Project.UIInitialize(true);

			// This message stays until the first error-timer tick replaces it with a count or the
			// default message.
			statusProject.SetMessage("Checking for errors, please wait...");

			// Initialize notes
			richTextBoxNotes.Rtf = Project.GetNotes();
			// Initialize attributes, includes coding methods and interactions
			// and levels.
			#region Initialize Attributes

			// Add the special menu items
			ToolStripMenuItem menuBuildAttributes = new ToolStripMenuItem();
			// This item and the export item are handed to viewAttributes.Initialize as extra menu
			// entries for the attribute view.
			menuBuildAttributes.Text = "Build attribute information from data file...";
			menuBuildAttributes.Click += delegate(object o, EventArgs args)
			{
				try
				{
					// The replace prompt appears only when attributes already exist; with zero
					// attributes the build starts at once. Answering No returns from inside the
					// try, so the finally block still resets the cursor and status bar.
					if (Project.AttributeInfo.AttributeCount > 0 &&
						MessageBox.Show(
							"There are attributes currently defined in the project.  This will replace existing attributes, levels, and remove all interactions.  Do you want to continue?",
							"Replace list?",
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Question) == DialogResult.No)
					{
						return;
					}

					statusProject.SetMessage(
						"Reading attribute information from data file, please wait...");

					Cursor = Cursors.WaitCursor;

					// Replaces attributes, levels and interactions from the data file, then the
					// view is redrawn from the same AttributeInfo object.
					Project.BuildAttributesFromDataFile();

					viewAttributes.RefreshDisplay(Project.AttributeInfo);
				}
				catch (Exception exc)
				{
					MessageBox.Show(
						"There was a problem creating the attribute table: " + exc.Message,
						"Build Attribute Table",
						MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
				}
				finally
				{
					Cursor = Cursors.Default;
					statusProject.RestoreDefaultMessage();
				}
			};
			ToolStripMenuItem menuExportDesign = new ToolStripMenuItem();
			menuExportDesign.Text = "Export coded design to file...";
			menuExportDesign.Click += delegate(object o, EventArgs args)
			{
				SaveFileDialog dlgSave = new SaveFileDialog();
				dlgSave.Filter = CSVFile.FileFilter;
				dlgSave.DefaultExt = CSVFile.FileExtension;
				dlgSave.AddExtension = true;
				dlgSave.InitialDirectory = Project.GetProjectPath();
				dlgSave.RestoreDirectory = true;
				dlgSave.Title = "Save Exported Design to";
				dlgSave.FileName = "design export";

				if (dlgSave.ShowDialog() == DialogResult.OK)
				{
					try
					{
						StringBuilder sbErrors = new StringBuilder();

						// The export gets the attributes, the task list, the none option and the
						// response type, with index coding. The task weight applies only to Rating
						// responses; every other type is exported with weight 1.0, so a TaskWeight
						// of 3 only matters for Rating data. The respondent filter is passed only
						// when UseRespondentFilter is on, otherwise null.
						using (DesignExport export = DesignExport.Create(
							dlgSave.FileName,
							Project.AttributeInfo,
							Project.TaskListInfo,
							Project.DataInfo.GetNoneOption(),
							BuildRespondentOptions.InformationOnly,
							VariableCodingMethod.Index,
							Project.DataInfo.GetResponseType(),
							(Project.DataInfo.GetResponseType() ==
								ChoiceTaskResponseType.Rating) ?
								Project.TaskWeight : 1.0,
							Project.UseRespondentFilter ? Project.RespondentFilterInfo : null,
							LClassApp.AppSettings.CurrentCulture))
						{
							// Open data file
							Project.DataInfo.OpenDataFile();
							CBCRespondent resp;
							// strError is reused for every respondent. AddRespondent fills it on
							// failure, and each failure appends one line to sbErrors, so two
							// rejected respondents give a two-line report.
							string strError = string.Empty;
							while (Project.DataInfo.ReadNextRespondent(out resp))
							{
								if (!export.AddRespondent(resp, ref strError))
								{
									sbErrors.AppendLine(strError);
								}
							}
						}

						// Any collected errors open a non-modal report instead of the success
						// message. By this point the using block has already closed the export.
						if (sbErrors.Length > 0)
						{
							TextReportForm frmErrors = new TextReportForm();
							frmErrors.Title = "Design export report";
							frmErrors.Text = sbErrors.ToString();
							frmErrors.Show();
						}
						else
						{
							MessageBox.Show(
								"The design export was successful.",
								"Design Export",
								MessageBoxButtons.OK,
								MessageBoxIcon.Asterisk);
						}
					}
					catch (Exception exc)
					{
						MessageBox.Show(
							"There was a problem exporting the design matrix: " + exc.Message,
							"Design Export",
							MessageBoxButtons.OK,
							MessageBoxIcon.Asterisk);
					}
					finally
					{
						// Runs after success or after any caught exception, including one thrown
						// before the data file was opened.
						Project.DataInfo.CloseDataFile();
					}
				}
			};
			// Cannot get return value due to laziness and convenience.
			EventHandler menuImportLevelLabels = delegate(object o, EventArgs args)
			{
				try
				{
					// The dialog supplies the file to import; nothing changes unless it returns
					// OK.
					ImportLevelDataForm frmImport = new ImportLevelDataForm();

					if (frmImport.ShowDialog() == DialogResult.OK)
					{
						statusProject.SetMessage(
							"Reading level information from data file, please wait...");

						// Opens the chosen file with the application's current culture. The loop
						// below passes i and j to Query as the attribute and level indices.
						LevelLabelsFileReader reader =
							LevelLabelsFileReader.Open(
								frmImport.ImportFile, LClassApp.AppSettings.CurrentCulture);

						// Imported labels and values go to every attribute except those coded
						// Specified. When Query returns false, that level keeps its current label and
						// value.
						for (int i = 0; i < Project.AttributeInfo.AttributeCount; i++)
						{
							// Only apply it to continuous and effects type attributes
							if (Project.AttributeInfo.GetAttributeCodingMethod(i) !=
								AttributeCodingMethod.Specified)
							{
								for (int j = 0;
									j < Project.AttributeInfo.GetAttributeLevelCount(i);
									j++)
								{
									// Pull the data
									string strLevel = string.Empty;
									// Label and value start as empty and zero, but they are
									// written back only when Query returns true, so these defaults
									// never reach the project.
									double dLevelValue = 0;
									if (reader.Query(i, j, ref strLevel, ref dLevelValue))
									{
										// Set the information
										Project.AttributeInfo.SetAttributeLevelLabel(
											i, j, strLevel);
										Project.AttributeInfo.SetAttributeLevelValue(
											i, j, dLevelValue);
									}
								}
							}
						}

						// Update display
						viewAttributes.RefreshDisplay(Project.AttributeInfo);
					}
				}
				catch (Exception exc)
				{
					MessageBox.Show(
						exc.Message,
						"Import Level Information",
						MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
				}
			};

			// Initialize
			viewAttributes.Initialize(Project.AttributeInfo,
				new ToolStripItem[] { menuBuildAttributes, menuExportDesign },
				menuImportLevelLabels);

			#endregion

			// Initialize data files
			#region Initialize Data Files

			viewDataFile.Initialize(Project.DataInfo);
			// Both the data-file and the response-file edit requests open through ViewDataFile,
			// using the path the view passes.
			viewDataFile.EditDataFile += ViewDataFile;
			viewDataFile.EditResponseFile += ViewDataFile;
			viewDataFile.SummaryDataFile += SummarizeDataFile;
			viewDataFile.ExtractDemographics += ExtractDemographicsFromDataFile;

			// Initialize the demographics
			viewDemographicData.Initialize(
				Project.DemographicData,
				Project.GetProjectPath());
			// Set up the handler
			viewDemographicData.EditDemographicFile += delegate(string strFile)
			{
				// Only IOException is caught here. The editor opens under this form's MdiParent,
				// and only when LoadFile returns true.
				try
				{
					CSVEditor frmView = new CSVEditor();

					if (frmView.LoadFile(
						strFile,
						LClassApp.AppSettings.CurrentCulture,
						this.statusProject))
					{
						frmView.HelpRequested += delegate(
							object o, HelpEventArgs args)
						{
							// F1 in the CSV editor opens the Introduction help topic.
							LClassApp.ShowHelpTopic(this, "Introduction");
						};
						frmView.MdiParent = this.MdiParent;
						frmView.Show();
					}
				}
				catch (IOException exc)
				{
					MessageBox.Show(
						exc.Message,
						"Demographics file",
						MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
				}
			};

			#endregion

			// Initialize task filter
			#region Initialize Task Filter
			viewTaskList.Initialize(Project.TaskListInfo);
			// Rebuilding the task list from the data file asks first only when tasks already
			// exist; with no tasks it runs without a prompt.
			viewTaskList.BuildTaskList += delegate(object senderTaskList, EventArgs eTaskList)
			{
				if (Project.TaskListInfo.TaskCount > 0 &&
					MessageBox.Show(
					"There are tasks currently in the list.  This will replace the existing tasks, task labels and other settings.  Do you want to continue?",
					"Replace list?",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}

				statusProject.SetMessage("Reading task information from data file, please wait...");

				this.Cursor = Cursors.WaitCursor;

				// Create the task list
				Project.TaskListInfo.BuildTaskList();

				this.Cursor = Cursors.Default;
				statusProject.RestoreDefaultMessage();
			};
			#endregion

			// Initialize estimation
			#region Initialize Estimation Settings
			viewEstimationSettings.Initialize(Project);
			#endregion

			// Initialize
			Project.UIInitialize(false);
			this.bIsDirty = bOldState;
        }

        /// <summary>
        /// Prompts to save if the Project is dirty.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectForm_FormClosing(
			object sender,
			FormClosingEventArgs e)
        {
			// Only if the project is dirty, ask if they'd like to save.
            if (bIsDirty)
            {
                // Shown only for a dirty project. No falls through and lets the form close without
                // saving; Yes and Cancel are handled below.
                DialogResult result = MessageBox.Show(
					string.Format(
						"The project '{0}' has changed.  Would you like to save your changes?",
						ProjectFileName),
					"Save Project",
                    MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    try
                    {
                        menuItemFileSave_Click(this, EventArgs.Empty);
                        // The save handler reports its own errors; a project still dirty was not
                        // saved, so the window stays open.
                        e.Cancel = bIsDirty;
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(
							exc.Message,
							exc.Source,
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

						// An exception from the save path also keeps the form open.
						e.Cancel = true;
                    }
                }
                else if (result == DialogResult.Cancel)
                {
					e.Cancel = true;
                }
            }
        }

		private void Project_DirtyChanged(object sender, DirtyEventArgs e)
		{
			// Or-ing means a DirtyChanged that reports false cannot clear an unsaved state; the
			// flag goes false only through the save handlers or the restore at the end of Load.
			// Either way, the error check runs on the next tick.
			bIsDirty |= e.IsDirty;
            bEventOccurred = true;
		}

        /// <summary>
        /// Runs on the designer's timer, which keeps the default 100 ms interval, so the caption
        /// follows the dirty flag: the project file name, with " *" appended while unsaved.
        /// </summary>
        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            string strCaption = Project.GetProjectFileName();
            if (bIsDirty)
                strCaption += " *";
            this.Text = strCaption;
        }

        /// <summary>
        /// Closes the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemFileClose_Click(object sender, EventArgs e)
        {
            // Closing goes through ProjectForm_FormClosing, where unsaved changes are prompted
            // for.
            Close();
        }
		
        /// <summary>
        /// Saves the project.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemFileSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag clears only when Save reports OK; any other result leaves it as it was.
                // For example, a dirty project whose Save returns Cancel stays dirty, which the
                // closing and estimation paths read as not saved. Exceptions are shown here and
                // not rethrown, so callers see only the unchanged flag.
                bIsDirty = (Project.Save(null) !=
                    DialogResult.OK && bIsDirty);

                // Makes the next timer tick re-run the error check.
                bEventOccurred = true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(
                    exc.Message,
                    "Saving Project",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
        }

		/// <summary>
		/// Save the project to a new name.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItemFileSaveAs_Click(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog dialog = new SaveFileDialog();
				// The filter has a single .lclass entry; AddExtension with DefaultExt appends
				// .lclass when the typed name lacks it.
				dialog.Filter = "Latent Class Project (*.lclass)|*.lclass||";
				dialog.AddExtension = true;
				dialog.DefaultExt = ".lclass";
				dialog.InitialDirectory = Project.GetProjectPath();
				dialog.RestoreDirectory = true;
				dialog.Title = "Save As";

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					// The value SaveAs returns becomes the dirty flag directly, and the change
					// flag makes the next tick re-check.
					bIsDirty = Project.SaveAs(
						dialog.FileName);

                    bEventOccurred = true;
                }
			}
			catch (Exception exc)
			{
				MessageBox.Show(
					exc.Message, "Saving Project",
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk);
			}
		}

        #region TabEdit
        /// <summary>
        /// Restores the default settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemEditRestoreDefaultSettings_Click(object sender, EventArgs e)
        {
			if (MessageBox.Show(
				"This will restore the default estimation and advanced settings.  Do you want to continue?",
				"Restore Defaults",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			
			// The menu asks for confirmation before restoring and passes false. The restore button
			// passes true, so the settings view asks instead.
			viewEstimationSettings.RestoreDefaultSettings(false);
        }

		/// <summary>
		/// Restores the default settings.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void restoreSettings_Click(object sender, EventArgs e)
		{
			viewEstimationSettings.RestoreDefaultSettings(true);
		}

        /// <summary>
        /// Opens the data file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemEditViewDataFile_Click(object sender, EventArgs e)
        {
            // For the DualCSV file type the respondent file is shown; every other type
            // shows the data file.
            if (Project.DataInfo.GetFileType() ==
				DataFileTypes.DualCSV)
            {
                this.ViewDataFile(Project.DataInfo.GetRespondentFile());
            }
            else
            {
                this.ViewDataFile(Project.DataInfo.GetDataFile());
            }
        }
        #endregion

        #region TabTools
        /// <summary>
        /// Calls the create val file method of the project.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemToolsCreateValFile_Click(object sender, EventArgs e)
        {
            // The project writes the VAL file itself and is given the status bar and this form.
            Project.CreateVALFile(statusProject, this);
        }
        #endregion

        /// <summary>
        /// These three overloads implement IInterfaceRequest, and each dialog is modal and owned by
        /// this form. This one is a plain message box.
        /// </summary>
        public DialogResult Request(
			string strText,
			string strCaption,
			MessageBoxButtons buttons,
			MessageBoxIcon icon)
        {
            return MessageBox.Show(this, strText, strCaption, buttons, icon);
        }

        /// <summary>
        /// Shows objData in a modal BuildReportForm set up with the current culture, buttons and
        /// icon, and returns how that form was closed.
        /// </summary>
        public DialogResult Request(
			string strType,
			object objData,
			MessageBoxButtons buttons,
			MessageBoxIcon icon)
        {
            BuildReportForm frmReport = new BuildReportForm();
            frmReport.Initialize(LClassApp.AppSettings.CurrentCulture, objData, buttons, icon);

            return frmReport.ShowDialog(this);
        }

        /// <summary>
        /// Lists the options in a modal ChoiceForm and returns its Choice once it closes.
        /// </summary>
        public int Request(
			string strText,
			string strCaption,
			params string[] astrChoiceOptions)
        {
            ChoiceForm frmChoice = new ChoiceForm();
            frmChoice.Caption = strCaption;
            frmChoice.Description = strText;
            frmChoice.Options = astrChoiceOptions;
            frmChoice.ShowDialog(this);

            return frmChoice.Choice;
        }

        #region Threaded Check

        /// <summary>
        /// Checks whatever queries are registered.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerQueryError_Tick(object sender, EventArgs e)
        {
            // Skips a tick that arrives while an earlier check has not finished; the finally block
            // always releases the flag.
            if (bQueryLock)
                return;

            bQueryLock = true;

            try
            {
                // If an event occured, query whatever we have to
                if (bEventOccurred)
                {
                    if (Project != null)
                    {
                        statusProject.SetMessage("Checking for errors, please wait...");
                        // Only entries of type Error block estimation. One error and two warnings
                        // show "3 errors and/or warnings were found." and disable estimation;
                        // three warnings alone show the same count but leave it enabled.
                        ErrorQueryList errors = new ErrorQueryList(
							Project.QueryErrors(null));

                        bool bAnyErrors = errors.Where(x =>
							x.Type == ErrorQueryType.Error).Count() > 0;

                        // The selected row is remembered by index before the list is replaced, and
                        // reselected only if that index still exists. If the list shrinks from 5
                        // entries to 2, a selection at index 3 is lost.
                        int iCurrSelectionIndex = -1;
                        if (viewErrors.SelectedIndices != null && viewErrors.SelectedIndices.Count > 0)
                        {
                            iCurrSelectionIndex = viewErrors.SelectedIndices[0];
                        }

                        viewErrors.ErrorList = errors;

                        if (iCurrSelectionIndex > -1 && iCurrSelectionIndex < viewErrors.Items.Count)
                        {
                            viewErrors.Items[iCurrSelectionIndex].Selected = true;
                        }

						if (errors.Count > 0)
							statusProject.SetMessage(
                                String.Format("{0} errors and/or warnings were found.", errors.Count));
						else
							statusProject.RestoreDefaultMessage();

                        if (iCurrSelectionIndex > -1 && iCurrSelectionIndex < viewErrors.Items.Count)
                        {
                            viewErrors.Items[iCurrSelectionIndex].Selected = true;
                        }

                        // The Estimate button and the Analysis menu item are enabled and disabled
                        // together.
                        btEstimate.Enabled = !bAnyErrors;
                        menuItemAnalysisEstimate.Enabled = !bAnyErrors;
                    }

                    // Cleared after the check, and also when no project is attached, so later
                    // ticks do nothing until the next change.
                    bEventOccurred = false;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                bQueryLock = false;
            }
        }
        #endregion

        private void btEstimate_Click(object sender, EventArgs e)
        {
            // Estimation never starts on unsaved changes: Yes saves first, and No abandons the
            // click.
            if (bIsDirty)
            {
                DialogResult result = MessageBox.Show(
                    String.Format("The project '{0}' has changed.  You must save your changes before continuing.  Would you like to save your changes and continue?", 
                    ProjectFileName), 
                    "Save Project", 
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    try
                    {
                        menuItemFileSave_Click(this, EventArgs.Empty);
                        // A project still dirty was not saved.
                        if (bIsDirty)
                            return;
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message, exc.Source, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                else
                    return;
            }

            // Cursor wait and toolstrip disabled
            Cursor = Cursors.WaitCursor;
            // The tabs stay disabled until EstimateProject returns.
            tabStripProject.Enabled = false;
            this.statusProject.Focus();

            // project is valid, make the report window
            EstimationResultsForm resultsForm = new EstimationResultsForm();
            // The results window is initialized with the in-memory project. It is then passed to
            // EstimateProject along with the project file name, the status bar, this form, and the
            // application's license info and settings.
            resultsForm.MdiParent = this.MdiParent;
            resultsForm.Initialize(this.Project);

            // estimate the project
            LClassProject.EstimateProject(
                Project.GetProjectFileName(),
                new LClassProjectLock(),
                BRASATECApplication<
                    LClassAppInfo,
                    LClassv4License,
                    LicenseManagerSingleton,
                    ILClassSettings,
                    ApplicationSettings,
                    ApplicationForm>.LicenseInfo,
                resultsForm,
                statusProject,
                this,
                BRASATECApplication<
                    LClassAppInfo,
                    LClassv4License,
                    LicenseManagerSingleton,
                    ILClassSettings,
                    ApplicationSettings,
                    ApplicationForm>.AppSettings);
            // Flags a change so the next error-timer tick re-checks the project after estimation.
            bEventOccurred = true;

            tabStripProject.Enabled = true;
            Cursor = Cursors.Default;
        }

		/// <summary>
		/// Handles the setting of the project notes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void richTextBoxNotes_TextChanged(object sender, EventArgs e)
		{
			// Every edit pushes the whole RTF into the project; this also fires when Load assigns
			// the notes.
			Project.SetNotes(richTextBoxNotes.Rtf);
		}

        private void menuItemAnalysisEstimate_Click(object sender, EventArgs e)
        {
            btEstimate_Click(sender, e);
        }

		/// <summary>
		/// The status bar's default message is a link reading "No errors found. Click to
		/// estimate.", so clicking it goes through the same save check as the Estimate button.
		/// </summary>
		private void statusProject_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			// Was there an error that needs clicking?
			btEstimate_Click(sender, EventArgs.Empty);
		}

        private void ViewDataFile(string strFile)
        {
            // A missing file shows a message instead of opening anything.
            if (File.Exists(strFile))
            {
                // Get information
                FileInfo file = new FileInfo(strFile);

                // If the file is over 20 MB, throw up a warning for file size.
                int iWarningSize = 20 * 1048576;
                // iWarningSize is 20 × 1,048,576 = 20,971,520 bytes. A 25,000,000-byte file
                // prompts, and answering No returns before the cursor changes.
                if (file.Length > iWarningSize &&
				    MessageBox.Show(
						"The data file exceeds 20 MB in size.  While the data editor can open the file, you may experience decreased performance versus viewing it in a word processor program.  Would you like to continue?",
						"Large Data File",
					    MessageBoxButtons.YesNo,
					    MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                // Set the cursor
                Cursor = Cursors.WaitCursor;
                statusProject.SetMessage("Loading data file, please wait...");

                // Now open a window to the data
                if (Project.DataInfo.GetFileType() == DataFileTypes.CHO)
                {
					TextFileEditor frmView = new TextFileEditor();
					frmView.HelpRequested += delegate(object o, HelpEventArgs args)
					{
						LClassApp.ShowHelpTopic(this, "AppendixCCHOandCHSForm");
					};
					frmView.DataFile = Project.DataInfo.GetDataFile();
					frmView.DataFont = (Font)LClassApp.AppSettings.GetSetting("DataEditorFont");
					frmView.MdiParent = this.MdiParent;
					frmView.Show();
				}
				else
				{
					CSVEditor frmView = new CSVEditor();

					if (frmView.LoadFile(
						strFile,
						(CultureInfo)LClassApp.AppSettings.GetSetting("CurrentCulture"),
						statusProject))
					{
						frmView.HelpRequested += delegate(
							object o, HelpEventArgs args)
						{
							LClassApp.ShowHelpTopic(this, "Introduction");
						};
						frmView.MdiParent = MdiParent;
						frmView.Show();
					}
				}

				// Reset
				statusProject.RestoreDefaultMessage();
				Cursor = Cursors.Default;
            }
            else
            {
                MessageBox.Show(
					"The data file could not be found.  Please make sure you have specified the file correctly.",
					"File Not Found",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void SummarizeDataFile(string strFile)
        {
            if (File.Exists(strFile))
            {
                // Set the cursor
                Cursor = Cursors.WaitCursor;
                statusProject.SetMessage("Summarizing data file, please wait...");

                // The summary text comes from DataInfo.GetSummary, which is given the status bar;
                // the window title names the path passed in.
                TextReportForm frmReport = new TextReportForm()
				{
					Title = string.Format("Summary of '{0}'", strFile),
					Text = Project.DataInfo.GetSummary(statusProject),
					ReportFont = (Font)LClassApp.AppSettings.GetSetting("DataEditorFont"),
					MdiParent = this.MdiParent
				};
				frmReport.Show();

                // Reset
                statusProject.RestoreDefaultMessage();
                Cursor = Cursors.Default;
            }
            else
            {
                MessageBox.Show("The data file could not be found.  Please make sure you have specified the file correctly.", "File Not Found");
            }
        }

		private void ExtractDemographicsFromDataFile(string strFile)
		{
			// Make sure data file exists
			if (File.Exists(strFile))
			{
				// Make a save file dialog to export the demographics.
				string strFileName = Project.GetProjectFileName();
				// The default name comes from the project file name. For example, "Survey.lclass"
				// becomes "Survey_demographics.csv". Every ".lclass" in the path is replaced.
				strFileName = strFileName.Replace(
					".lclass", "_demographics.csv");

				// OverwritePrompt asks before replacing an existing file; nothing is extracted if
				// the dialog is cancelled.
				SaveFileDialog sdlgSave = new SaveFileDialog();
				sdlgSave.Title = "Select file for demographic data";
				sdlgSave.Filter = CSVFile.FileFilter;
				sdlgSave.FileName = strFileName;
				sdlgSave.OverwritePrompt = true;
                
				if (sdlgSave.ShowDialog() == DialogResult.OK)
				{
					// Set the cursor
					Cursor = Cursors.WaitCursor;
					statusProject.SetMessage("Extracting demographic data, please wait...");

					string strErrors = string.Empty;
					// The demographics are read from the project's data file. When Extract returns
					// false, the text it put in strErrors is shown in a message box.
					if (!ChoDemographicExtractor.Extract(
						Project.DataInfo.GetDataFile(),
						sdlgSave.FileName,
						(CultureInfo)LClassApp.AppSettings.GetSetting("CurrentCulture"),
						statusProject,
						ref strErrors))
					{
						MessageBox.Show(
							strErrors,
							"Problem extracting demographics");
					}

					// Reset
					statusProject.RestoreDefaultMessage();
					Cursor = Cursors.Default;
				}
			}
			else
			{
				MessageBox.Show(
					"The data file could not be found.  Please make sure you have specified the file correctly.",
					"File Not Found");
			}
		}

		private void viewDataFile_HeightChanged(object sender, int iNumPixels)
		{
			// Keeps the group wrapped around the data view, with the demographics group 5 pixels
			// below it. With the group at Top 5 and a view Bottom of 331, the group ends at 336
			// and the demographics group starts at 341.
			groupRespondentData.Height = viewDataFile.Bottom;
			groupDemographics.Top = groupRespondentData.Bottom + 5;
		}

		private void ProjectForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// The help topic is the Name of the selected tab item, such as "tabHome" or
			// "tabSettings".
			LClassApp.ShowHelpTopic(this, tabStripProject.SelectedItem.Name);
		}

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private BRASATEC.Forms.Controls.StatusStripEx statusProject;
        private System.Windows.Forms.MenuStrip menuProject;
        private System.Windows.Forms.ToolStripMenuItem menuItemFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorProject;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileSave;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileSaveAs;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileClose;
        private System.Windows.Forms.ToolStripMenuItem menuItemEdit;
        private System.Windows.Forms.ToolStripMenuItem menuItemEditViewDataFile;
        private System.Windows.Forms.ToolStripMenuItem menuItemAnalysis;
        private System.Windows.Forms.ToolStripMenuItem menuItemAnalysisEstimate;
        private System.Windows.Forms.ToolStripMenuItem menuItemTools;
        private System.Windows.Forms.ToolStripMenuItem menuItemToolsCreateValFile;
        private BRASATEC.Forms.FileNameTextBoxExtender fileNameTextBoxExtender;
        /// <summary>
        /// Drives the caption refresh in timerUpdate_Tick.
        /// </summary>
        private System.Windows.Forms.Timer timerUpdate;
        /// <summary>
        /// Drives the throttled error check, every 2500 ms.
        /// </summary>
        private System.Windows.Forms.Timer timerQueryError;
        private BRASATEC.Forms.Controls.TabStrip tabStripProject;
        private BRASATEC.Forms.Controls.TabStripItem tabHome;
        private BRASATEC.Forms.Controls.TabStripItem tabData;
        private BRASATEC.Forms.Controls.TabStripItem tabAttributes;
        private BRASATEC.Forms.Controls.TabStripItem tabTaskFilter;
        private BRASATEC.Forms.Controls.TabStripItem tabSettings;
        private System.Windows.Forms.Label lblEstimationSummary;
        private System.Windows.Forms.Button btEstimate;
        private System.Windows.Forms.RichTextBox richTextBoxNotes;
        private BRASATEC.Forms.Controls.CBC.CBCDataFileView viewDataFile;
        private System.Windows.Forms.Label lblRespDataFile;
        private BRASATEC.Forms.Controls.AttributeView viewAttributes;
        private BRASATEC.Forms.Controls.GroupPanel groupNotes;
        private BRASATEC.Forms.Controls.GroupPanel groupEstimation;
        private BRASATEC.Forms.Controls.GroupPanel groupDemographics;
        private BRASATEC.Forms.Controls.GroupPanel groupRespondentData;
        private BRASATEC.Data.DemographicDataView viewDemographicData;
        private BRASATEC.Forms.Controls.CBC.TaskFilterView viewTaskList;
        private System.Windows.Forms.ToolStripMenuItem menuItemEditRestoreDefaultSettings;
        private System.Windows.Forms.SplitContainer splitSettings;
        private BRASATEC.Forms.Controls.RestoreButton restoreSettings;
        private BRASATEC.Forms.Controls.ErrorChecklistView viewErrors;
        private BRASATEC.Forms.Controls.CBC.LatentClass.EstimationSettingsView viewEstimationSettings;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds both timers and the file name extender, so disposing it also stops
            // the timers.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tabs, the status bar and a hidden menu strip. The menu's top-level items use
        /// MatchOnly and their entries use Insert with a MergeIndex. When this menu is merged into
        /// a parent menu, those entries land at those positions inside the matching File, Edit,
        /// Analysis and Tools menus. The Estimate button starts disabled until the first error
        /// check.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectForm));
            this.menuProject = new System.Windows.Forms.MenuStrip();
            this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorProject = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEditViewDataFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEditRestoreDefaultSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAnalysis = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAnalysisEstimate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemTools = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemToolsCreateValFile = new System.Windows.Forms.ToolStripMenuItem();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.timerQueryError = new System.Windows.Forms.Timer(this.components);
            this.tabStripProject = new BRASATEC.Forms.Controls.TabStrip();
            this.tabHome = new BRASATEC.Forms.Controls.TabStripItem();
            this.groupEstimation = new BRASATEC.Forms.Controls.GroupPanel();
            this.viewErrors = new BRASATEC.Forms.Controls.ErrorChecklistView();
            this.lblEstimationSummary = new System.Windows.Forms.Label();
            this.btEstimate = new System.Windows.Forms.Button();
            this.groupNotes = new BRASATEC.Forms.Controls.GroupPanel();
            this.richTextBoxNotes = new System.Windows.Forms.RichTextBox();
            this.tabData = new BRASATEC.Forms.Controls.TabStripItem();
            this.groupRespondentData = new BRASATEC.Forms.Controls.GroupPanel();
            this.viewDataFile = new BRASATEC.Forms.Controls.CBC.CBCDataFileView();
            this.lblRespDataFile = new System.Windows.Forms.Label();
            this.groupDemographics = new BRASATEC.Forms.Controls.GroupPanel();
            this.viewDemographicData = new BRASATEC.Data.DemographicDataView();
            this.tabAttributes = new BRASATEC.Forms.Controls.TabStripItem();
            this.viewAttributes = new BRASATEC.Forms.Controls.AttributeView();
            this.tabTaskFilter = new BRASATEC.Forms.Controls.TabStripItem();
            this.viewTaskList = new BRASATEC.Forms.Controls.CBC.TaskFilterView();
            this.tabSettings = new BRASATEC.Forms.Controls.TabStripItem();
            this.splitSettings = new System.Windows.Forms.SplitContainer();
            this.viewEstimationSettings = new BRASATEC.Forms.Controls.CBC.LatentClass.EstimationSettingsView();
            this.restoreSettings = new BRASATEC.Forms.Controls.RestoreButton();
            this.statusProject = new BRASATEC.Forms.Controls.StatusStripEx();
            this.fileNameTextBoxExtender = new BRASATEC.Forms.FileNameTextBoxExtender(this.components);
            this.menuProject.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabStripProject)).BeginInit();
            this.tabStripProject.SuspendLayout();
            this.tabHome.SuspendLayout();
            this.groupEstimation.SuspendLayout();
            this.groupNotes.SuspendLayout();
            this.tabData.SuspendLayout();
            this.groupRespondentData.SuspendLayout();
            this.groupDemographics.SuspendLayout();
            this.tabAttributes.SuspendLayout();
            this.tabTaskFilter.SuspendLayout();
            this.tabSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitSettings)).BeginInit();
            this.splitSettings.Panel1.SuspendLayout();
            this.splitSettings.Panel2.SuspendLayout();
            this.splitSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuProject
            // 
            this.menuProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile,
            this.menuItemEdit,
            this.menuItemAnalysis,
            this.menuItemTools});
            this.menuProject.Location = new System.Drawing.Point(0, 0);
            this.menuProject.Name = "menuProject";
            this.menuProject.Size = new System.Drawing.Size(784, 24);
            this.menuProject.TabIndex = 2;
            this.menuProject.Visible = false;
            // 
            // menuItemFile
            // 
            this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparatorProject,
            this.menuItemFileSave,
            this.menuItemFileSaveAs,
            this.menuItemFileClose});
            this.menuItemFile.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.menuItemFile.Name = "menuItemFile";
            this.menuItemFile.Size = new System.Drawing.Size(37, 20);
            this.menuItemFile.Text = "&File";
            // 
            // toolStripSeparatorProject
            // 
            this.toolStripSeparatorProject.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparatorProject.MergeIndex = 2;
            this.toolStripSeparatorProject.Name = "toolStripSeparatorProject";
            this.toolStripSeparatorProject.Size = new System.Drawing.Size(135, 6);
            // 
            // menuItemFileSave
            // 
            this.menuItemFileSave.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuItemFileSave.MergeIndex = 3;
            this.menuItemFileSave.Name = "menuItemFileSave";
            this.menuItemFileSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.menuItemFileSave.Size = new System.Drawing.Size(138, 22);
            this.menuItemFileSave.Text = "&Save";
            this.menuItemFileSave.Click += new System.EventHandler(this.menuItemFileSave_Click);
            // 
            // menuItemFileSaveAs
            // 
            this.menuItemFileSaveAs.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuItemFileSaveAs.MergeIndex = 4;
            this.menuItemFileSaveAs.Name = "menuItemFileSaveAs";
            this.menuItemFileSaveAs.Size = new System.Drawing.Size(138, 22);
            this.menuItemFileSaveAs.Text = "Save &As...";
            this.menuItemFileSaveAs.Click += new System.EventHandler(this.menuItemFileSaveAs_Click);
            // 
            // menuItemFileClose
            // 
            this.menuItemFileClose.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuItemFileClose.MergeIndex = 5;
            this.menuItemFileClose.Name = "menuItemFileClose";
            this.menuItemFileClose.Size = new System.Drawing.Size(138, 22);
            this.menuItemFileClose.Text = "&Close";
            this.menuItemFileClose.Click += new System.EventHandler(this.menuItemFileClose_Click);
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemEditViewDataFile,
            this.menuItemEditRestoreDefaultSettings});
            this.menuItemEdit.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.menuItemEdit.Name = "menuItemEdit";
            this.menuItemEdit.Size = new System.Drawing.Size(39, 20);
            this.menuItemEdit.Text = "&Edit";
            // 
            // menuItemEditViewDataFile
            // 
            this.menuItemEditViewDataFile.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuItemEditViewDataFile.MergeIndex = 0;
            this.menuItemEditViewDataFile.Name = "menuItemEditViewDataFile";
            this.menuItemEditViewDataFile.Size = new System.Drawing.Size(208, 22);
            this.menuItemEditViewDataFile.Text = "&View Data File...";
            this.menuItemEditViewDataFile.Click += new System.EventHandler(this.menuItemEditViewDataFile_Click);
            // 
            // menuItemEditRestoreDefaultSettings
            // 
            this.menuItemEditRestoreDefaultSettings.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuItemEditRestoreDefaultSettings.MergeIndex = 1;
            this.menuItemEditRestoreDefaultSettings.Name = "menuItemEditRestoreDefaultSettings";
            this.menuItemEditRestoreDefaultSettings.Size = new System.Drawing.Size(208, 22);
            this.menuItemEditRestoreDefaultSettings.Text = "&Restore Default Settings...";
            this.menuItemEditRestoreDefaultSettings.Click += new System.EventHandler(this.menuItemEditRestoreDefaultSettings_Click);
            // 
            // menuItemAnalysis
            // 
            this.menuItemAnalysis.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAnalysisEstimate});
            this.menuItemAnalysis.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.menuItemAnalysis.Name = "menuItemAnalysis";
            this.menuItemAnalysis.Size = new System.Drawing.Size(62, 20);
            this.menuItemAnalysis.Text = "&Analysis";
            // 
            // menuItemAnalysisEstimate
            // 
            this.menuItemAnalysisEstimate.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuItemAnalysisEstimate.MergeIndex = 0;
            this.menuItemAnalysisEstimate.Name = "menuItemAnalysisEstimate";
            this.menuItemAnalysisEstimate.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.menuItemAnalysisEstimate.Size = new System.Drawing.Size(159, 22);
            this.menuItemAnalysisEstimate.Text = "&Estimate";
            this.menuItemAnalysisEstimate.Click += new System.EventHandler(this.menuItemAnalysisEstimate_Click);
            // 
            // menuItemTools
            // 
            this.menuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemToolsCreateValFile});
            this.menuItemTools.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.menuItemTools.Name = "menuItemTools";
            this.menuItemTools.Size = new System.Drawing.Size(48, 20);
            this.menuItemTools.Text = "&Tools";
            // 
            // menuItemToolsCreateValFile
            // 
            this.menuItemToolsCreateValFile.MergeIndex = 1;
            this.menuItemToolsCreateValFile.Name = "menuItemToolsCreateValFile";
            this.menuItemToolsCreateValFile.Size = new System.Drawing.Size(153, 22);
            this.menuItemToolsCreateValFile.Text = "&Create VAL File";
            this.menuItemToolsCreateValFile.Click += new System.EventHandler(this.menuItemToolsCreateValFile_Click);
            // 
            // timerUpdate
            // 
            this.timerUpdate.Enabled = true;
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // timerQueryError
            // 
            this.timerQueryError.Enabled = true;
            this.timerQueryError.Interval = 2500;
            this.timerQueryError.Tick += new System.EventHandler(this.timerQueryError_Tick);
            // 
            // tabStripProject
            // 
            this.tabStripProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabStripProject.Items.AddRange(new BRASATEC.Forms.Controls.TabStripItem[] {
            this.tabHome,
            this.tabData,
            this.tabAttributes,
            this.tabTaskFilter,
            this.tabSettings});
            this.tabStripProject.Location = new System.Drawing.Point(0, 0);
            this.tabStripProject.Name = "tabStripProject";
            this.tabStripProject.Size = new System.Drawing.Size(784, 542);
            this.tabStripProject.TabBackColor = System.Drawing.SystemColors.Control;
            this.tabStripProject.TabIndex = 4;
            this.tabStripProject.Text = "Project";
            // 
            // tabHome
            // 
            this.tabHome.Controls.Add(this.groupEstimation);
            this.tabHome.Controls.Add(this.groupNotes);
            this.tabHome.Name = "tabHome";
            this.tabHome.Size = new System.Drawing.Size(782, 521);
            this.tabHome.TabIndex = 0;
            this.tabHome.Title = "Home";
            // 
            // groupEstimation
            // 
            this.groupEstimation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupEstimation.BackColor = System.Drawing.SystemColors.Window;
            this.groupEstimation.Controls.Add(this.viewErrors);
            this.groupEstimation.Controls.Add(this.lblEstimationSummary);
            this.groupEstimation.Controls.Add(this.btEstimate);
            this.groupEstimation.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupEstimation.Location = new System.Drawing.Point(5, 5);
            this.groupEstimation.Margin = new System.Windows.Forms.Padding(5);
            this.groupEstimation.Name = "groupEstimation";
            this.groupEstimation.ShowClose = false;
            this.groupEstimation.Size = new System.Drawing.Size(772, 182);
            this.groupEstimation.StartColor = System.Drawing.SystemColors.Control;
            this.groupEstimation.TabIndex = 6;
            this.groupEstimation.TabStop = false;
            this.groupEstimation.Text = "Estimation";
            // 
            // viewErrors
            // 
            this.viewErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewErrors.FullRowSelect = true;
            this.viewErrors.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.viewErrors.Location = new System.Drawing.Point(3, 52);
            this.viewErrors.Margin = new System.Windows.Forms.Padding(0);
            this.viewErrors.MultiSelect = false;
            this.viewErrors.Name = "viewErrors";
            this.viewErrors.Size = new System.Drawing.Size(766, 130);
            this.viewErrors.TabIndex = 5;
            this.viewErrors.UseCompatibleStateImageBehavior = false;
            this.viewErrors.View = System.Windows.Forms.View.Details;
            // 
            // lblEstimationSummary
            // 
            this.lblEstimationSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEstimationSummary.Location = new System.Drawing.Point(3, 26);
            this.lblEstimationSummary.Margin = new System.Windows.Forms.Padding(0);
            this.lblEstimationSummary.Name = "lblEstimationSummary";
            this.lblEstimationSummary.Size = new System.Drawing.Size(587, 32);
            this.lblEstimationSummary.TabIndex = 4;
            this.lblEstimationSummary.Text = "The project is periodically checked for errors.  Any problems are displayed below.  If no problems are found, you may begin estimation.";
            // 
            // btEstimate
            // 
            this.btEstimate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btEstimate.BackColor = System.Drawing.SystemColors.Window;
            this.btEstimate.Enabled = false;
            this.btEstimate.Location = new System.Drawing.Point(593, 26);
            this.btEstimate.Name = "btEstimate";
            this.btEstimate.Size = new System.Drawing.Size(176, 23);
            this.btEstimate.TabIndex = 2;
            this.btEstimate.Text = "Estimate Parameters Now...";
            this.btEstimate.UseVisualStyleBackColor = true;
            this.btEstimate.Click += new System.EventHandler(this.btEstimate_Click);
            // 
            // groupNotes
            // 
            this.groupNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupNotes.BackColor = System.Drawing.SystemColors.Window;
            this.groupNotes.Controls.Add(this.richTextBoxNotes);
            this.groupNotes.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupNotes.Location = new System.Drawing.Point(5, 192);
            this.groupNotes.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.groupNotes.Name = "groupNotes";
            this.groupNotes.ShowClose = false;
            this.groupNotes.Size = new System.Drawing.Size(772, 325);
            this.groupNotes.StartColor = System.Drawing.SystemColors.Control;
            this.groupNotes.TabIndex = 5;
            this.groupNotes.TabStop = false;
            this.groupNotes.Text = "Project Notes";
            // 
            // richTextBoxNotes
            // 
            this.richTextBoxNotes.AcceptsTab = true;
            this.richTextBoxNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBoxNotes.Location = new System.Drawing.Point(3, 26);
            this.richTextBoxNotes.Margin = new System.Windows.Forms.Padding(0);
            this.richTextBoxNotes.Name = "richTextBoxNotes";
            this.richTextBoxNotes.Size = new System.Drawing.Size(766, 296);
            this.richTextBoxNotes.TabIndex = 0;
            this.richTextBoxNotes.Text = "";
            this.richTextBoxNotes.TextChanged += new System.EventHandler(this.richTextBoxNotes_TextChanged);
            // 
            // tabData
            // 
            this.tabData.Controls.Add(this.groupRespondentData);
            this.tabData.Controls.Add(this.groupDemographics);
            this.tabData.Name = "tabData";
            this.tabData.Size = new System.Drawing.Size(782, 521);
            this.tabData.TabIndex = 1;
            this.tabData.Title = "Data Files";
            // 
            // groupRespondentData
            // 
            this.groupRespondentData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupRespondentData.BackColor = System.Drawing.SystemColors.Window;
            this.groupRespondentData.Controls.Add(this.viewDataFile);
            this.groupRespondentData.Controls.Add(this.lblRespDataFile);
            this.groupRespondentData.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupRespondentData.Location = new System.Drawing.Point(5, 5);
            this.groupRespondentData.Margin = new System.Windows.Forms.Padding(5);
            this.groupRespondentData.Name = "groupRespondentData";
            this.groupRespondentData.ShowClose = false;
            this.groupRespondentData.Size = new System.Drawing.Size(772, 335);
            this.groupRespondentData.StartColor = System.Drawing.SystemColors.Control;
            this.groupRespondentData.TabIndex = 5;
            this.groupRespondentData.TabStop = false;
            this.groupRespondentData.Text = "Respondent Data";
            // 
            // viewDataFile
            // 
            this.viewDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewDataFile.Location = new System.Drawing.Point(8, 61);
            this.viewDataFile.Name = "viewDataFile";
            this.viewDataFile.Size = new System.Drawing.Size(756, 270);
            this.viewDataFile.TabIndex = 5;
            this.viewDataFile.HeightChanged += new BRASATEC.Forms.HeightChangedHandler(this.viewDataFile_HeightChanged);
            // 
            // lblRespDataFile
            // 
            this.lblRespDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRespDataFile.Location = new System.Drawing.Point(8, 26);
            this.lblRespDataFile.Name = "lblRespDataFile";
            this.lblRespDataFile.Size = new System.Drawing.Size(760, 32);
            this.lblRespDataFile.TabIndex = 0;
            this.lblRespDataFile.Text = "The data file can be files in the CHO/CHS format, a single CSV file, or a CSV design file and a CSV response file.  See the documentation for more information about these formats.";
            // 
            // groupDemographics
            // 
            this.groupDemographics.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupDemographics.BackColor = System.Drawing.SystemColors.Window;
            this.groupDemographics.Controls.Add(this.viewDemographicData);
            this.groupDemographics.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupDemographics.Location = new System.Drawing.Point(5, 345);
            this.groupDemographics.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.groupDemographics.Name = "groupDemographics";
            this.groupDemographics.ShowClose = false;
            this.groupDemographics.Size = new System.Drawing.Size(772, 89);
            this.groupDemographics.StartColor = System.Drawing.SystemColors.Control;
            this.groupDemographics.TabIndex = 4;
            this.groupDemographics.TabStop = false;
            this.groupDemographics.Text = "Demographic Data";
            // 
            // viewDemographicData
            // 
            this.viewDemographicData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewDemographicData.Location = new System.Drawing.Point(8, 23);
            this.viewDemographicData.Name = "viewDemographicData";
            this.viewDemographicData.Size = new System.Drawing.Size(756, 50);
            this.viewDemographicData.TabIndex = 0;
            this.viewDemographicData.Text = "Demographic data files can be used for respondent filtering or weighting.  The file should be in CSV format, with respondent number in the first column.  A row of labels is allowed.";
            // 
            // tabAttributes
            // 
            this.tabAttributes.Controls.Add(this.viewAttributes);
            this.tabAttributes.Name = "tabAttributes";
            this.tabAttributes.Size = new System.Drawing.Size(782, 521);
            this.tabAttributes.TabIndex = 2;
            this.tabAttributes.Title = "Attribute Information";
            // 
            // viewAttributes
            // 
            this.viewAttributes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewAttributes.Location = new System.Drawing.Point(0, 0);
            this.viewAttributes.Margin = new System.Windows.Forms.Padding(0);
            this.viewAttributes.Name = "viewAttributes";
            this.viewAttributes.Padding = new System.Windows.Forms.Padding(5);
            this.viewAttributes.ReadOnly = false;
            this.viewAttributes.ShowCodingMethods = true;
            this.viewAttributes.ShowInteractions = true;
            this.viewAttributes.ShowRankOrders = false;
            this.viewAttributes.Size = new System.Drawing.Size(782, 521);
            this.viewAttributes.TabIndex = 1;
            // 
            // tabTaskFilter
            // 
            this.tabTaskFilter.Controls.Add(this.viewTaskList);
            this.tabTaskFilter.Name = "tabTaskFilter";
            this.tabTaskFilter.Size = new System.Drawing.Size(782, 521);
            this.tabTaskFilter.TabIndex = 3;
            this.tabTaskFilter.Title = "Choice Task Filter";
            // 
            // viewTaskList
            // 
            this.viewTaskList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewTaskList.Location = new System.Drawing.Point(0, 0);
            this.viewTaskList.Name = "viewTaskList";
            this.viewTaskList.Padding = new System.Windows.Forms.Padding(5);
            this.viewTaskList.Size = new System.Drawing.Size(782, 521);
            this.viewTaskList.TabIndex = 0;
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this.splitSettings);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.Size = new System.Drawing.Size(782, 521);
            this.tabSettings.TabIndex = 4;
            this.tabSettings.Title = "Settings";
            // 
            // splitSettings
            // 
            this.splitSettings.BackColor = System.Drawing.SystemColors.Control;
            this.splitSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitSettings.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitSettings.IsSplitterFixed = true;
            this.splitSettings.Location = new System.Drawing.Point(0, 0);
            this.splitSettings.Margin = new System.Windows.Forms.Padding(5);
            this.splitSettings.Name = "splitSettings";
            this.splitSettings.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitSettings.Panel1
            // 
            this.splitSettings.Panel1.Controls.Add(this.viewEstimationSettings);
            // 
            // splitSettings.Panel2
            // 
            this.splitSettings.Panel2.BackColor = System.Drawing.SystemColors.Window;
            this.splitSettings.Panel2.Controls.Add(this.restoreSettings);
            this.splitSettings.Size = new System.Drawing.Size(782, 521);
            this.splitSettings.SplitterDistance = 495;
            this.splitSettings.SplitterWidth = 1;
            this.splitSettings.TabIndex = 4;
            // 
            // viewEstimationSettings
            // 
            this.viewEstimationSettings.AutoScroll = true;
            this.viewEstimationSettings.BackColor = System.Drawing.SystemColors.Window;
            this.viewEstimationSettings.ConstraintsCollapsed = true;
            this.viewEstimationSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewEstimationSettings.Location = new System.Drawing.Point(0, 0);
            this.viewEstimationSettings.Margin = new System.Windows.Forms.Padding(0);
            this.viewEstimationSettings.Name = "viewEstimationSettings";
            this.viewEstimationSettings.Padding = new System.Windows.Forms.Padding(5);
            this.viewEstimationSettings.RespondentFiltersCollapsed = true;
            this.viewEstimationSettings.RespondentWeightsCollapsed = true;
            this.viewEstimationSettings.Size = new System.Drawing.Size(782, 495);
            this.viewEstimationSettings.TabIndex = 0;
            // 
            // restoreSettings
            // 
            this.restoreSettings.ClipAnchor = System.Windows.Forms.AnchorStyles.None;
            this.restoreSettings.Location = new System.Drawing.Point(0, 0);
            this.restoreSettings.Margin = new System.Windows.Forms.Padding(0);
            this.restoreSettings.Name = "restoreSettings";
            this.restoreSettings.TabIndex = 0;
            this.restoreSettings.Click += new System.EventHandler(this.restoreSettings_Click);
            // 
            // statusProject
            // 
            this.statusProject.DefaultIsLink = true;
            this.statusProject.DefaultMessage = "No errors found.  Click to estimate.";
            this.statusProject.Location = new System.Drawing.Point(0, 542);
            this.statusProject.Name = "statusProject";
            this.statusProject.Size = new System.Drawing.Size(784, 22);
            this.statusProject.TabIndex = 1;
            this.statusProject.Text = "";
            this.statusProject.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.statusProject_LinkClicked);
            // 
            // ProjectForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(784, 564);
            this.Controls.Add(this.tabStripProject);
            this.Controls.Add(this.statusProject);
            this.Controls.Add(this.menuProject);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuProject;
            this.Name = "ProjectForm";
            this.ShowInTaskbar = false;
            this.Text = "ProjectForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProjectForm_FormClosing);
            this.Load += new System.EventHandler(this.ProjectForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ProjectForm_HelpRequested);
            this.menuProject.ResumeLayout(false);
            this.menuProject.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabStripProject)).EndInit();
            this.tabStripProject.ResumeLayout(false);
            this.tabHome.ResumeLayout(false);
            this.groupEstimation.ResumeLayout(false);
            this.groupNotes.ResumeLayout(false);
            this.tabData.ResumeLayout(false);
            this.groupRespondentData.ResumeLayout(false);
            this.groupDemographics.ResumeLayout(false);
            this.tabAttributes.ResumeLayout(false);
            this.tabTaskFilter.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this.splitSettings.Panel1.ResumeLayout(false);
            this.splitSettings.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitSettings)).EndInit();
            this.splitSettings.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
