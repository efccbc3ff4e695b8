/*
 * Edits one project held behind the ILClassProject interface in IProject and mirrors its
 * attributes, levels, interactions and tasks in list views whose row indices match the project's
 * own indices. Each edit calls a project setter, ORs the returned flag into bIsDirty and sets
 * bEventOccurred, so add and remove handlers must change both the project and the list at the same
 * index. Two timers share that state: timerUpdate redraws the title with a trailing " *" while
 * bIsDirty is set, and timerQueryError reruns the project's error query after any edit. That query
 * enables estimation only when no Error entries are found. Estimation requires the project to be
 * saved first, and the window's input is disabled while it runs.
 */
using System;
using System.Collections;  // Needed for hashtables
using System.Collections.Generic;  // Needed for lists
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using BRASATEC.Application;  // For progress monitoring
using BRASATEC.Forms; // For FileNameTextBoxExtender
using LClassWin.LClassProject; // For LClassProject and supporting interfaces.
using BRASATEC.Data; // For the ConjointAttributes namespace.
using BRASATEC.Data.ConjointAttributes; // For basic attribute information classes.
using BRASATEC.Application.Licensing; // For license checking.

namespace LClassWin
{
	/// <summary>
	/// Window for editing and estimating a single project.
	/// </summary>
	public class FormProject : System.Windows.Forms.Form, BRASATEC.Application.IInterfaceRequest
	{
		/// <summary>
		/// Win32 call used around estimation. Passing 0 blocks mouse and keyboard input to this
		/// window, and passing 1 restores it, so the project cannot be edited while the estimation
		/// call is running.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern int EnableWindow(IntPtr hWnd, int bEnable);
	
		#region UI Attributes

		private System.Windows.Forms.TabControl tabcontrolProject;
		private System.Windows.Forms.MainMenu menuProject;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemFileSave;
		private System.Windows.Forms.MenuItem menuItemFileSaveAs;
		private System.Windows.Forms.MenuItem menuItemFileClose;
		private System.Windows.Forms.MenuItem menuItemAnalysis;
		private System.Windows.Forms.MenuItem menuItemAnalysisEstimate;
		private System.Windows.Forms.MenuItem menuItemEdit;
		private BRASATEC.Forms.Controls.StatusStripEx statusProject;
		private System.Windows.Forms.RichTextBox richTextBoxNotes;
		private System.Windows.Forms.TabPage tabPageAttributes;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderCoding;
		private System.Windows.Forms.ContextMenu contextMenuAttView;
		private System.Windows.Forms.TabPage tabPageData;
		private System.Windows.Forms.GroupBox groupBoxRespData;
		private System.Windows.Forms.TextBox textBoxDataFile;
		private System.Windows.Forms.Button btBrowseDataFile;
		private System.Windows.Forms.Label lblRespDataFile;
		private System.Windows.Forms.Button btOpenDataFile;
		private System.Windows.Forms.Button btDataStatistics;
		/// <summary>
		/// No Interval is set in InitializeComponent, so this timer ticks at the WinForms default
		/// of 100 ms and only rewrites the title.
		/// </summary>
		private System.Windows.Forms.Timer timerUpdate;
		/// <summary>
		/// Row i shows project attribute i, with its label in column 0 and its coding-method string
		/// in column 1; handlers pass row indices straight to IProject.
		/// </summary>
		private CtrlListViewEx listViewAttributes;
		private System.Windows.Forms.MenuItem menuItemAddAttribute;
		private System.Windows.Forms.MenuItem menuItemRemoveAttribute;
		private System.Windows.Forms.MenuItem menuItemChangeCodingMethod;
		private System.Windows.Forms.MenuItem menuItemCodingPartWorth;
		private System.Windows.Forms.MenuItem menuItemCodingLinear;
		private System.Windows.Forms.MenuItem menuItemCodingUserSpecified;
		private System.Windows.Forms.MenuItem menuItemCodingExcluded;
		private System.Windows.Forms.GroupBox groupBoxLevelInfo;
		/// <summary>
		/// Shows the levels of the attribute selected in listViewAttributes and is refilled each
		/// time that selection changes, so its row indices are level indices of that attribute.
		/// </summary>
		private CtrlListViewEx listViewLevelInfo;
		private System.Windows.Forms.ColumnHeader columnHeaderLevelLabel;
		private System.Windows.Forms.ColumnHeader columnHeaderLevelValue;
		private System.Windows.Forms.ContextMenu contextMenuLevelView;
		private System.Windows.Forms.MenuItem menuItemAddLevel;
		private System.Windows.Forms.MenuItem menuItemRemoveLevel;
		private System.Windows.Forms.MenuItem menuItemEditLevelValue;
		private System.Windows.Forms.Label lblNoAttSelected;
		private System.Windows.Forms.Label lblUserSpecifiedAtt;
		private System.Windows.Forms.TabPage tabPageTaskList;
		/// <summary>
		/// Row i mirrors project task i, and its checkbox mirrors the task's include flag through
		/// the ItemCheck handler.
		/// </summary>
		private CtrlListViewEx listViewTaskList;
		private System.Windows.Forms.ColumnHeader columnHeaderTaskLabel;
		private System.Windows.Forms.ColumnHeader columnHeaderTaskType;
		private System.Windows.Forms.ContextMenu contextMenuTaskView;
		private System.Windows.Forms.MenuItem menuItemAddTask;
		private System.Windows.Forms.MenuItem menuItemRemoveTask;
		private System.Windows.Forms.MenuItem menuItemTaskType;
		private System.Windows.Forms.MenuItem menuItemTaskTypeFixed;
		private System.Windows.Forms.MenuItem menuItemTaskTypeRandom;
		private System.Windows.Forms.TabPage tabPageEstimationSettings;
		/// <summary>
		/// Configured in InitializeComponent for the data-file text box with the .cho and .chs
		/// extensions; IsValid on that box decides whether the data-file commands are enabled.
		/// </summary>
		private BRASATEC.Forms.FileNameTextBoxExtender fileNameTextBoxExtender;
		private System.Windows.Forms.Label lblTaskListInfo;
		private System.Windows.Forms.GroupBox groupBoxNotes;
		private System.Windows.Forms.GroupBox groupBoxEstimation;
		private System.Windows.Forms.Button btEstimate;
		private System.Windows.Forms.Label lblEstimationSummary;
		/// <summary>
		/// Runs the background error check every 2500 ms (set in InitializeComponent); the tick
		/// does work only when bEventOccurred is set.
		/// </summary>
		private System.Windows.Forms.Timer timerQueryError;
		private System.Windows.Forms.TabPage tabPageHome;
		private System.Windows.Forms.Panel panelAtts;
		private System.Windows.Forms.Splitter splitterAtts;
		private System.Windows.Forms.Label lblAttInfo;
		private System.Windows.Forms.MenuItem menuItemEditViewDataFile;
		private System.Windows.Forms.GroupBox groupBoxInteractions;
		/// <summary>
		/// Rebuilt wholesale by PopulateInteractions after every add, edit or remove, so its row i
		/// is project interaction i.
		/// </summary>
		private System.Windows.Forms.ListView listViewInteractions;
		private System.Windows.Forms.MenuItem menuItemEditAttLabel;
		private System.Windows.Forms.MenuItem menuItemEditLevelLabel;
		private System.Windows.Forms.ContextMenu contextMenuAttInteractions;
		private System.Windows.Forms.MenuItem menuItemAddInteraction;
		private System.Windows.Forms.MenuItem menuItemRemoveInteraction;
		private System.Windows.Forms.MenuItem menuItemEditInteraction;
		private System.Windows.Forms.MenuItem menuItemTools;
		private System.Windows.Forms.MenuItem menuItemToolsCreateValFile;
		private System.Windows.Forms.Button btBuildTaskFilter;
		private System.Windows.Forms.MenuItem menuItemBuildTaskList;
		private System.Windows.Forms.MenuItem menuItemBuildAttributeTable;
		private System.Windows.Forms.MenuItem menuItemChangeAllCodings;
		private System.Windows.Forms.MenuItem menuItemAllPartWorth;
		private System.Windows.Forms.MenuItem menuItemAllLinear;
		private System.Windows.Forms.MenuItem menuItemAllUserSpecified;
		private System.Windows.Forms.MenuItem menuItemAllExcluded;
		/// <summary>
		/// Edits the estimation settings directly on IProject once its Project property is set in
		/// Load, and reports its own dirty state through the DirtyChanged event.
		/// </summary>
		private CtrlEstimationSettings ctrlEstimationSettings;
		/// <summary>
		/// Receives a fresh ErrorQueryList on each background error check; its selection is
		/// restored by index afterwards.
		/// </summary>
		private BRASATEC.Forms.Controls.ErrorChecklistView viewErrors;

		#endregion

		/// <summary>
		/// Gets the associated project filename.
		/// </summary>
		public string ProjectFileName
		{
			// Returns null rather than throwing when the form was built with the default
			// constructor and holds no project.
			get
			{
				if (IProject == null) return null;
				return IProject.GetProjectFileName();
			}
		}
		
		#region Project Functionality

		/// <summary>
		/// The project model every handler reads and writes. It is null only after the
		/// parameterless constructor; apart from ProjectFileName and the error timer, handlers call
		/// it without a null test, so a working form needs the constructor that takes a project.
		/// </summary>
		private ILClassProject IProject;
		/// <summary>
		/// True while there are unsaved changes. Edits only OR into it, so it can become true but
		/// not false until Save or SaveAs assign it from their return value.
		/// </summary>
		private bool bIsDirty;
		/// <summary>
		/// Starts true so that the first error-timer tick runs a query at once; every edit and save
		/// sets it again, and the timer clears it after a query.
		/// </summary>
		private bool bEventOccurred = true;

		// Locks the error query when performing it. Becomes locked
		//  each time a periodic query occurs and unlocked when it is
		//  completed.  This prevents build-up of checking error queries
		//  when they take longer than the time between periodic checks.
		// At some point it is possible that users may want to interrupt
		//  this process as it can  begin to take quite a long time
		//  with really complex projects.
		private bool bQueryLock;

		/// <summary>
		/// Remembers the level Value column's width while that column is collapsed to width 0 for
		/// non-Linear codings, so switching back to Linear restores the width the user had set.
		/// </summary>
		private int iCachedLevelValueColumnWidth;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public FormProject()
		{
			//
			// Required for Windows Form Designer support.
			InitializeComponent();
			// Leaves the form without a project; most handlers then cannot run, since they
			// dereference IProject directly.
			IProject = null;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="IProj">Reference to a project interface.</param>
		public FormProject(LClassWin.LClassProject.ILClassProject IProj)
		{
			//
			// Required for Windows Form Designer support.
			InitializeComponent();

			// The project reference is stored before its dirty status is read, and Load later
			// restores this starting value after filling the controls.
			IProject = IProj;
			bIsDirty = IProject.GetDirtyStatus();
		}

		/// <summary>
		/// Updates the title bar of the window when needed.
		/// </summary>
		private void timerUpdate_Tick(object sender, System.EventArgs e)
		{
			// The title is rebuilt from the project on every tick, so a Save As that changes the
			// file name shows up within one interval.
			string strTitle = IProject.GetProjectFileName();
			// For example, a dirty project saved as study.lclass shows "study.lclass *".
			if (bIsDirty) strTitle += " *";
			Text = strTitle;
		}

		/// <summary>
		/// Loads the attribute information from the LClassProject.
		/// </summary>
		private void FormProject_Load(object sender, System.EventArgs e)
		{
			// Bypass expensive updates to the dirty flag.
			bool bOldValue = bIsDirty;

			// Load the notes.
			richTextBoxNotes.Rtf = IProject.GetNotes();

			// Load the attribute information into the project.
			int i;
			// Assigning the notes Rtf above, and the data-file text below, raises their
			// TextChanged handlers, which call project setters and may OR true into bIsDirty. The
			// saved bOldValue is written back at the end of Load to undo that.
			int iAttCount = IProject.GetAttributeCount();
			// Row i receives attribute i, which keeps list rows and project indices aligned for
			// every later handler.
			for(i = 0; i < iAttCount; i++)
			{
				// Add the item.
				listViewAttributes.Items.Add(
					new ListViewItem(
						new string []
						{
							IProject.GetAttributeLabel(i),
							IProject.GetAttributeCodingMethodString(i)
						}
					)
				);
			}

			// Load the interaction information.
			PopulateInteractions();

			// Get the original level value column width.
			iCachedLevelValueColumnWidth = columnHeaderLevelValue.Width;
			// A zero width here would later be read as "column hidden", so a usable 100 pixels is
			// cached instead.
			if (iCachedLevelValueColumnWidth == 0)
				iCachedLevelValueColumnWidth = 100;

			// Load the respondent data file
			textBoxDataFile.Text = IProject.GetDataFile();
			
			// Load the task list.
			int iTaskCount = IProject.GetTaskCount();
			// Filled in project order, so the row index passed to SetTaskLabel, SetIncludeTask and
			// SetTaskType is the task index.
			for(i = 0; i < iTaskCount; i++)
			{
				// Add the item.
				ListViewItem lviTask = new ListViewItem(
					new string []
					{
						IProject.GetTaskLabel(i),
						IProject.GetTaskType(i).ToString()
					}
				);

				// Set the inclusion state.
				lviTask.Checked = IProject.GetIncludeTask(i);
				
				// The Checked state is set before the item is added to the list.
				listViewTaskList.Items.Add(lviTask);
			}

			// Setup the control with the estimation settings.
			ctrlEstimationSettings.Project = IProject;
			// The handler ORs the control's dirty flag into bIsDirty and requests a fresh error
			// check.
			ctrlEstimationSettings.DirtyChanged += 
				new BRASATEC.Application.DirtyEventHandler(EstimationSettings_DirtyChanged);

			// Reset the user interface.
			listViewAttributes_SelectedIndexChanged(this, EventArgs.Empty);
			// Together with the attribute call just above, these direct calls run with no
			// selection, so they disable selection-dependent menu items and show the "no attribute
			// selected" state before the user clicks anything.
			listViewInteractions_SelectedIndexChanged(this, EventArgs.Empty);
			listViewTaskList_SelectedIndexChanged(this, EventArgs.Empty);

			// Restore the dirty bit.
			bIsDirty = bOldValue;
		}

		/// <summary>
		/// Close raises the Closing event, so the unsaved-changes prompt in FormProject_Closing
		/// still runs on this path.
		/// </summary>
		private void menuItemFileClose_Click(object sender, System.EventArgs e)
		{
			// Close this window.
			Close();
		}

		/// <summary>
		/// Checks for unsaved changes and provides an opportunity to save
		///  changes and cancel operation.
		/// </summary>
		private void FormProject_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Save project if modifications have occurred.
			if (bIsDirty)
			{
				// Request a decision from the user.
				DialogResult chosen = MessageBox.Show(
					String.Format("The project '{0}' has changed.  " + 
						"Would you like to save your changes?", ProjectFileName), 
					"Save Project", 
					MessageBoxButtons.YesNoCancel, 
					MessageBoxIcon.Question);
				
				// Yes saves and keeps the window open if the project is still dirty afterwards. No
				// lets the close proceed and discards the changes, and Cancel keeps the window
				// open.
				if (chosen == DialogResult.Yes)
				{
					// The save handler catches and shows its own exceptions, so bIsDirty after the
					// call is how a failed save is detected here.
					try
					{
						// Save the project file.
						menuItemFileSave_Click(this, EventArgs.Empty);
						// The save handler reports its own errors; a project still dirty was not
						// saved, so the window stays open.
						e.Cancel = bIsDirty;
					}
					catch(Exception ex)
					{
						// Shows the failure and cancels the close, so unsaved work is not lost.
						MessageBox.Show(ex.Message, ex.Source, 
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

						// Abort the operation.
						e.Cancel = true;
					}
				}
				else if (chosen == DialogResult.Cancel)
				{
					// User changed mind.  Aborting close operation.
					e.Cancel = true;
				}
			}
		}
		
		/// <summary>
		/// The return value of Save becomes the new dirty flag. It is assigned rather than ORed, so
		/// a save that reports false clears the " *" in the title on the next tick.
		/// </summary>
		private void menuItemFileSave_Click(object sender, System.EventArgs e)
		{
			// Exceptions are shown in a message box and not rethrown, so callers such as the
			// Closing and estimate handlers see a failed save only as bIsDirty remaining true.
			try
			{
				// Save the data.
				bIsDirty = IProject.Save();

				// Make the error checker re-check for errors.
				bEventOccurred = true;
				
			}
			catch(Exception ex)
			{
				// ex.Source is used as the message box caption.
				MessageBox.Show(ex.Message, ex.Source, 
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Unlike Save, this handler has no try block, so an exception from SaveAs leaves the
		/// handler.
		/// </summary>
		private void menuItemFileSaveAs_Click(object sender, System.EventArgs e)
		{
			// Create an object to use as a file dialog.
			SaveFileDialog objDialog = new SaveFileDialog();

			// Setup the dialog.
			objDialog.Filter = LClassWin.LClassProject.LClassProjectInfo.FileFilter;
			// With AddExtension and DefaultExt set, a typed name such as "study" is saved as
			// "study.lclass".
			objDialog.AddExtension = true;
			objDialog.DefaultExt = "lclass";
			objDialog.InitialDirectory = IProject.GetProjectPath();
			// RestoreDirectory puts the process's current directory back after the dialog closes,
			// so browsing here does not change relative paths elsewhere.
			objDialog.RestoreDirectory = true;
			objDialog.Title = "Save As";

			// Cancelling the dialog changes nothing, including the dirty flag.
			if (objDialog.ShowDialog() == DialogResult.OK) 
			{
				// Save the file.
				bIsDirty = IProject.SaveAs(objDialog.FileName);

				// Make the error checker re-check for errors.
				bEventOccurred = true;
				
			}
		}

		/// <summary>
		/// Create a VAL file for the current project.
		/// </summary>
		private void menuItemToolsCreateValFile_Click(object sender, System.EventArgs e)
		{
			// Create the VAL file.
			(IProject as IExportLegacyFiles).CreateVALFile(statusProject, this);
		}

		/// <summary>
		/// Update that the signal the project is now dirty if anything
		///  in the estimation control signals that it is dirty.
		/// </summary>
		private void EstimationSettings_DirtyChanged(object sender, DirtyEventArgs e)
		{
			// ORed rather than assigned, so a "clean" signal from the settings control cannot hide
			// unsaved edits made on other tabs.
			bIsDirty |= e.IsDirty;
			bEventOccurred = true;
		}

		#endregion

		#region IInterfaceRequest Members

		/// <summary>
		/// Presents any request for user input in a windows form.
		/// </summary>
		/// <param name="enumStyle">The style of form to use.  See the 
		///		InterfaceRequestStyle interface for each.</param>
		/// <param name="strText">An associated string to display.</param>
		/// <param name="strCaption">The caption of the request form.</param>
		/// <param name="enumOptions">The options to display for the request.</param>
		/// <returns>The user's DialogResult.</returns>
		public DialogResult Request(
			InterfaceRequestStyle enumStyle, 
			string strText, 
			string strCaption, 
			InterfaceRequestOptions enumOptions)
		{
			// Process a message box.
			if (enumStyle == InterfaceRequestStyle.MessageBox)
			{
				// These defaults apply when the switch below assigns nothing different.
				MessageBoxButtons buttons = MessageBoxButtons.OK;
				MessageBoxIcon icon = MessageBoxIcon.Asterisk;

				// Set the options.
				switch (enumOptions)
                {
					// OK and every option not listed here, including Cancel, produce a single OK
					// button with the Asterisk icon; the question-style options use the Question
					// icon.
					case InterfaceRequestOptions.OK:
						buttons = MessageBoxButtons.OK;
						icon = MessageBoxIcon.Asterisk;
						break;
					case InterfaceRequestOptions.OKCancel:
						buttons = MessageBoxButtons.OKCancel;
						icon = MessageBoxIcon.Question;
						break;
					case InterfaceRequestOptions.YesNo:
						buttons = MessageBoxButtons.YesNo;
						icon = MessageBoxIcon.Question;
						break;
					case InterfaceRequestOptions.YesNoCancel:
						buttons = MessageBoxButtons.YesNoCancel;
						icon = MessageBoxIcon.Question;
						break;
					default:
						buttons = MessageBoxButtons.OK;
						icon = MessageBoxIcon.Asterisk;
						break;
				}

				// A cancel-only request reports Cancel even when acknowledged.
				DialogResult dlgResult = MessageBox.Show(this, strText, strCaption, buttons, icon);
				// A Cancel request shows only an OK button, so acknowledging it returns OK; this
				// line turns that into Cancel. For example, Request(MessageBox, text, caption,
				// Cancel) returns DialogResult.Cancel after the user clicks OK.
				if ((dlgResult == DialogResult.OK) && (enumOptions == 
					InterfaceRequestOptions.Cancel)) return DialogResult.Cancel;
				return dlgResult;
			}

			// By default, process as a report form.
			BuildReportForm form = new BuildReportForm();
			// Every style other than MessageBox is shown as a report form owned by this window,
			// with the options passed through and the data editor font taken from the application
			// settings.
			form.BuildReport = strText;
			form.Options = enumOptions;
			form.DataFont = (Font)LClassApplication.AppSettings.GetSetting("DataEditorFont");
			return form.ShowDialog(this);
		}

		/// <summary>
		/// Handler of a request for user input from an enumerated list with optional text.
		/// </summary>
		/// <param name="enumStyle">The style of form to use.  See the InterfaceRequestStyle 
		///		enumeration for more information.</param>
		/// <param name="strText">An associated string to display.</param>
		/// <param name="strCaption">The caption of the request form.</param>
		/// <param name="astrChoiceOptions">The array of strings with legal options.</param>
		/// <returns>The index of chosen value, or -1 if no selection was made.</returns>
		public int Request(InterfaceRequestStyle enumStyle, string strText, 
			string strCaption, params string[] astrChoiceOptions)
		{
			// The choice form is shown modally over this window, and its Choice property is
			// returned as the selected index.
			ChoiceForm frmChoice = new ChoiceForm();
			frmChoice.Caption = strCaption;
			frmChoice.Description = strText;
			frmChoice.Options = astrChoiceOptions;
			frmChoice.ShowDialog(this);
			return frmChoice.Choice;
		}

		#endregion

		#region Estimation Behavior.

		/// <summary>
		/// Handles background analysis of the object.
		/// </summary>
		private void timerQueryError_Tick(object sender, EventArgs e)
		{
			// Check for reentry.
			if (bQueryLock) return;
			
			// The lock is set before the try so the finally block always releases it, even when
			// the query throws. A tick arriving while a slow query runs returns at once instead of
			// starting a second query.
			bQueryLock = true;
			try
			{
				// Any need to do anything?
				if (bEventOccurred)
				{
					// Make sure the project is open.
					if (IProject != null)
					{
						// Let the user know a check is occurring.
						statusProject.SetMessage("Checking for errors, please wait...");

						// Perform the error query.
						ErrorQueryList errors = new ErrorQueryList(
							((ISupportErrorQueries)IProject).QueryErrors(null));

						// Check for existence of errors.
						bool bErrors = (from x in errors 
							where x.Type == ErrorQueryType.Error 
							select x).Count() > 0;

						// Find the selected error (if any)
						int queryIndex = -1;
						// Only the first selected index is kept; viewErrors is created with
						// MultiSelect off, so there is at most one.
						if ((viewErrors.SelectedIndices != null) && (viewErrors.SelectedIndices.Count > 0))
						{
							// Remember it in case new errors arrive that fill the list again.
							queryIndex = viewErrors.SelectedIndices[0];
						}

						// Add the errors to the project checklist view.
						viewErrors.ErrorList = errors;

						// Reselect if possible.
						if ((queryIndex > -1) && (queryIndex < viewErrors.Items.Count))
						{
							// Selection is restored by position, not by content, so after the list
							// changes the same index can point to a different entry. The bound
							// check avoids an out-of-range index when the list has shrunk: with
							// index 4 selected and a new list of 3 entries, nothing is selected.
							viewErrors.Items[queryIndex].Selected = true;
						}

						// Update the user.
						if (errors.Count > 0)statusProject.SetMessage(String.Format( 
							"{0} errors and/or warnings were found.", errors.Count));
						else statusProject.RestoreDefaultMessage();

						// Reselect the error if possible.
						if ((queryIndex > -1) && (queryIndex < viewErrors.Items.Count))
						{
							// Setting the status message runs between the two reselections, and
							// the same bound check applies again.
							viewErrors.Items[queryIndex].Selected = true;
						}

						// Only entries of type Error block estimation. For example, a query
						// returning two warnings and no errors shows "2 errors and/or warnings
						// were found." but enables the Estimate button and menu item.
						btEstimate.Enabled = bErrors == false;
						menuItemAnalysisEstimate.Enabled = bErrors == false;
					}

					// Cleared even when IProject is null, so no further query runs until an edit
					// or save sets the flag again.
					bEventOccurred = false;
				}
			}
			catch
			{
				// The exception is rethrown unchanged after the finally block has released
				// bQueryLock.
				throw;
			}
			finally
			{
				// Releasing here lets the next tick run a query again.
				bQueryLock = false;
			}
		}

		/// <summary>
		/// Starts the estimation process for the given project.
		/// </summary>
		private void btEstimate_Click(object sender, System.EventArgs e)
		{
			// Does the project require saving?
			if (bIsDirty)
			{
				// Request a decision from the user.
				DialogResult chosen = MessageBox.Show(
					String.Format("The project '{0}' has changed.  You must save " +
						"your changes before continuing.  Would you like to save your " +
						"changes and continue?", ProjectFileName), 
					"Save Project", 
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Question);
				
				// Only Yes continues. No aborts the estimation, since this prompt offers no way to
				// estimate without saving.
				if (chosen == DialogResult.Yes)
				{
					// Continues to estimation only if the save cleared bIsDirty; a save that fails
					// quietly leaves the flag set and returns here.
					try
					{
						// Save the project file.
						menuItemFileSave_Click(this, EventArgs.Empty);
						// A project still dirty was not saved.
						if (bIsDirty)
							return;
					}
					catch(Exception ex)
					{
						// Any exception that reaches this point stops the estimation before the
						// window is disabled.
						MessageBox.Show(ex.Message, ex.Source, 
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

						// Abort the estimation.
						return;
					}
				}
				else
				{
					// Abort the estimation.
					return;
				}
			}

			// Let the system know work is happening.
			this.Cursor = Cursors.WaitCursor;
			
			// Turn off the window.
			EnableWindow(this.Handle, 0);

			// Create an estimation progress to use for reporting.
			FormEstimationProgress form = new FormEstimationProgress();
			// The progress form becomes a sibling MDI child of this window rather than being owned
			// by it, and it uses the same data editor font as the report forms.
			form.MdiParent = this.MdiParent;
			form.DataFont = (Font)LClassApplication.AppSettings.GetSetting("DataEditorFont");

			try
			{
				// Called directly from the click handler, so the handler does not return until
				// estimation finishes. It is given the project's file name, so it works from the
				// file on disk, which the save step above made match the edits.
				LClassWin.LClassProject.LClassProjectEstimation.EstimateProject(
					IProject.GetProjectFileName(),
					new LClassProjectLock(),
					LClassApplication.LicenseInfo,
					form,
					this.Handle,
					statusProject,
					this,
					LClassApplication.AppSettings
				);
			}
			finally
			{
				// Turn the window back on.
				EnableWindow(this.Handle, 1);

				// Let the system know work is done.
				this.Cursor = Cursors.Default;
			}
		}

		#endregion

		#region Project Notes

		/// <summary>
		/// Fires on every change to the text, including the Rtf assignment in Load, whose dirty
		/// effect Load undoes.
		/// </summary>
		private void richTextBoxNotes_TextChanged(object sender, System.EventArgs e)
		{
			// The project receives the whole RTF text on each change.
			bIsDirty |= IProject.SetNotes(richTextBoxNotes.Rtf);
			bEventOccurred = true;
		}

		#endregion

		#region Analysis Tab

		/// <summary>
		/// Runs the same path as the button, including the save prompt. The menu item is enabled by
		/// the same error check as the button.
		/// </summary>
		private void menuItemAnalysisEstimate_Click(object sender, System.EventArgs e)
		{
			// Setup like the estimation button.
			btEstimate_Click(sender, e);
		}

		/// <summary>
		/// Updates the display of the coding checkboxes.
		/// </summary>
		/// <param name="coding">The current attribute coding method.</param>
		private void SetCodingMenuCheck(ConjointAttributes.AttributeCodingMethod coding)
		{
			// Exactly one of the four items is checked for a listed coding; any other value leaves
			// all four unchecked.
			menuItemCodingPartWorth.Checked = 
				(coding == ConjointAttributes.AttributeCodingMethod.PartWorth);
			menuItemCodingLinear.Checked = 
				(coding == ConjointAttributes.AttributeCodingMethod.Linear);
			menuItemCodingUserSpecified.Checked = 
				(coding == ConjointAttributes.AttributeCodingMethod.UserSpecified);
			menuItemCodingExcluded.Checked =
				(coding == ConjointAttributes.AttributeCodingMethod.Excluded);
		}

		/// <summary>
		/// Adjusts the level value column width based on coding method.
		/// </summary>
		/// <param name="coding">The current coding method.</param>
		private void SetLevelValueColumnWidth(ConjointAttributes.AttributeCodingMethod coding)
		{
			// Linear codings show the Value column, and every other coding collapses it to width
			// 0. For example, a user widens the column to 140 and switches to Part Worth: 140 is
			// cached and the width becomes 0, and switching back to Linear restores 140.
			if (coding == ConjointAttributes.AttributeCodingMethod.Linear)
			{
				// Don't reset to 100 if we already know.
				if (columnHeaderLevelValue.Width == 0 && iCachedLevelValueColumnWidth > 0)
					columnHeaderLevelValue.Width = iCachedLevelValueColumnWidth;
			}
			else
			{
				// Cache the column width for re-display later.
				if (columnHeaderLevelValue.Width > 0)
				{
					// The width is cached only while the column is visible, so repeated non-Linear
					// switches do not overwrite the cache with 0.
					iCachedLevelValueColumnWidth = columnHeaderLevelValue.Width;
					columnHeaderLevelValue.Width = 0;
				}
			}	 
		}

		/// <summary>
		/// Handles selection of an index in the attribute listview.
		/// </summary>
		private void listViewAttributes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A wait cursor and status message are shown because the level list is refilled with
			// one project call per label and value.
			statusProject.SetMessage("Loading attribute information, please wait...");
			this.Cursor = Cursors.WaitCursor;

			// Setup the contextmenu options.
			bool bSelected = listViewAttributes.SelectedIndices.Count > 0;
			// "Change All Coding Methods" is also enabled only when an attribute is selected, even
			// though it acts on every attribute.
			menuItemRemoveAttribute.Enabled = bSelected;
			menuItemEditAttLabel.Enabled = bSelected;
			menuItemChangeCodingMethod.Enabled = bSelected;
			menuItemChangeAllCodings.Enabled = bSelected;

			// With a selection, the level list is refilled and the coding menu checks and level
			// panel are set to match the attribute's coding.
			if (bSelected)
			{
				// Hide the no attribute selected warning.
				lblNoAttSelected.Visible = false;

				// Setup the level listview with information about this attribute.
				listViewLevelInfo.Items.Clear();
				// Only the first selected index is used; the list view is created with MultiSelect
				// off.
				int iAttIdx = listViewAttributes.SelectedIndices[0];
				// Levels are read from the project rather than from cached rows, so edits made on
				// other paths show up when the attribute is selected again.
				int iLevelCount = IProject.GetAttributeLevelCount(iAttIdx);
				for(int i = 0; i < iLevelCount; i++)
				{
					// Each value is written with double.ToString(), so it uses the current
					// culture's format.
					listViewLevelInfo.Items.Add(
						new ListViewItem(
							new string []
							{
								IProject.GetAttributeLevelLabel(iAttIdx, i),
								IProject.GetAttributeLevelValue(iAttIdx, i).ToString()
							}
						)
					);
				}

				// Setup the coding menu check based on the attribute selected.
				ConjointAttributes.AttributeCodingMethod coding = 
					IProject.GetAttributeCodingMethod(iAttIdx);
				// The menu checks follow the selected attribute, so the coding submenu always
				// shows that attribute's current method.
				SetCodingMenuCheck(coding);

				// Setup the listview enabled / disabled based on the attribute selected.
				switch(coding)
				{
					// Part Worth and Linear both show an editable level list; they differ only in
					// the Value column width set below.
					case ConjointAttributes.AttributeCodingMethod.PartWorth:
					case ConjointAttributes.AttributeCodingMethod.Linear:
						groupBoxLevelInfo.Enabled = true;
						listViewLevelInfo.Enabled = true;
						listViewLevelInfo.Visible = true;
						lblUserSpecifiedAtt.Visible = false;
						break;
					// User-specified codings hide the level list and show the label that explains
					// where their values come from.
					case ConjointAttributes.AttributeCodingMethod.UserSpecified:
						groupBoxLevelInfo.Enabled = true;
						listViewLevelInfo.Visible = false;
						lblUserSpecifiedAtt.Visible = true;
						break;
					// Excluded codings keep the levels visible but disable the whole group, so
					// they cannot be edited.
					case ConjointAttributes.AttributeCodingMethod.Excluded:
						groupBoxLevelInfo.Enabled = false;
						listViewLevelInfo.Enabled = false;
						listViewLevelInfo.Visible = true;
						lblUserSpecifiedAtt.Visible = false;
						break;
				}

				// Run after the switch, so a Linear attribute also gets its Value column back.
				SetLevelValueColumnWidth(coding);
			}
			else
			{
				// Hide the attributes warning
				groupBoxLevelInfo.Enabled = false;
				// With no selection the level group is disabled and only the "no attribute
				// selected" label shows.
				listViewLevelInfo.Visible = false;
				lblNoAttSelected.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
			}

			// Reset on both branches so the wait cursor never stays on.
			this.Cursor = Cursors.Default;
			statusProject.RestoreDefaultMessage();
		}

		/// <summary>
		/// Updates project when a label has been changed.
		/// </summary>
		private void listViewAttributes_AfterLabelEdit(object sender, 
			System.Windows.Forms.LabelEditEventArgs e)
		{
			// e.Label is null when the user cancels the edit. An empty or all-blank label is also
			// rejected, and CancelEdit keeps the old text in the list.
			if ((e.Label != null) && (e.Label.Trim() != null) && (e.Label.Trim().Length > 0))
			{
				// e.Item is the row index, which is also the attribute index. The untrimmed label
				// is stored.
				bIsDirty |= IProject.SetAttributeLabel(e.Item, e.Label);
				bEventOccurred = true;
			}
			else
			{
				// Cancel change of any kind.
				e.CancelEdit = true;
			}
		}

		/// <summary>
		/// The default name comes from the row count. For example, with three attributes the new
		/// one is named "Attribute4".
		/// </summary>
		private void menuItemAddAttribute_Click(object sender, System.EventArgs e)
		{
			// Create the attribute.
			string strAttributeName = String.Format("Attribute{0}", 
				listViewAttributes.Items.Count + 1);
			
			// Add this to the project.
			bIsDirty |= IProject.AddAttribute(strAttributeName, 
				AttributeCodingMethod.PartWorth, AttributeRankOrder.MostPreferred);
			// Part Worth is the default coding for a new attribute, and the row text is read back
			// from the project for that coding.
			bEventOccurred = true;

			// Add the list view item.
			listViewAttributes.Items.Add(
				new ListViewItem(
					new string []
					{
						strAttributeName, 
						IProject.GetAttributeCodingMethodString(
							AttributeCodingMethod.PartWorth)
					}
				)
			);
		}

		/// <summary>
		/// The confirmation comes first; choosing No leaves both the project and the list
		/// unchanged.
		/// </summary>
		private void menuItemRemoveAttribute_Click(object sender, System.EventArgs e)
		{
			// The handler expects a selected attribute, because SelectedIndices[0] below is read
			// without a check.
			if (MessageBox.Show("Are you sure you want to remove the selected attribute?", 
				"Remove Attribute", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == 
				DialogResult.No) return;
			
			// Remove from the project.
			int iAttIdx = listViewAttributes.SelectedIndices[0];
			// The same index is removed from the project and from the list, which keeps later rows
			// aligned (row 3 becomes row 2 in both).
			bIsDirty |= IProject.RemoveAttribute(iAttIdx);
			bEventOccurred = true;

			// Remove from the list view.
			listViewAttributes.Items.RemoveAt(iAttIdx);
		}

		/// <summary>
		/// Only starts the in-place edit; the new text is validated and stored by
		/// listViewAttributes_AfterLabelEdit.
		/// </summary>
		private void menuItemEditAttLabel_Click(object sender, System.EventArgs e)
		{
			// Start editing the selected attribute label.
			if (listViewAttributes.SelectedIndices.Count > 0)
			{
				// The list view has LabelEdit enabled in InitializeComponent, which BeginEdit
				// requires.
				listViewAttributes.SelectedItems[0].BeginEdit();
			}
		}

		/// <summary>
		/// The menu checks and Value column width are updated even with no selection; the project
		/// and list row change only when an attribute is selected. The coding handlers below follow
		/// the same pattern.
		/// </summary>
		private void menuItemCodingPartWorth_Click(object sender, System.EventArgs e)
		{
			SetCodingMenuCheck(AttributeCodingMethod.PartWorth);
			SetLevelValueColumnWidth(AttributeCodingMethod.PartWorth);
			if (listViewAttributes.SelectedIndices.Count > 0)
			{
				// Update the selected attribute coding method.
				int iAttIdx = listViewAttributes.SelectedIndices[0];
				bIsDirty |= IProject.SetAttributeCodingMethod(iAttIdx, 
					AttributeCodingMethod.PartWorth);
				bEventOccurred = true;
				// The Coding column text is read back from the project, so it shows whatever the
				// project reports after the change.
				listViewAttributes.Items[iAttIdx].SubItems[1].Text = 
					IProject.GetAttributeCodingMethodString(iAttIdx);

				// Enable level values.
				groupBoxLevelInfo.Enabled = true;
				listViewLevelInfo.Enabled = true;
				listViewLevelInfo.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
			}
		}

		/// <summary>
		/// Same steps as Part Worth; the Value column is restored because the coding is Linear.
		/// </summary>
		private void menuItemCodingLinear_Click(object sender, System.EventArgs e)
		{
			SetCodingMenuCheck(AttributeCodingMethod.Linear);
			SetLevelValueColumnWidth(AttributeCodingMethod.Linear);
			if (listViewAttributes.SelectedIndices.Count > 0)
			{
				// Update the selected attribute coding method.
				int iAttIdx = listViewAttributes.SelectedIndices[0];
				bIsDirty |= IProject.SetAttributeCodingMethod(iAttIdx, 
					AttributeCodingMethod.Linear);
				bEventOccurred = true;
				listViewAttributes.Items[iAttIdx].SubItems[1].Text = 
					IProject.GetAttributeCodingMethodString(iAttIdx);

				// Enable level values.
				groupBoxLevelInfo.Enabled = true;
				listViewLevelInfo.Enabled = true;
				listViewLevelInfo.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
			}
		}

		/// <summary>
		/// For User-specified, the level list is hidden and the explanatory label is shown, while
		/// the group stays enabled.
		/// </summary>
		private void menuItemCodingUserSpecified_Click(object sender, System.EventArgs e)
		{
			SetCodingMenuCheck(AttributeCodingMethod.UserSpecified);
			SetLevelValueColumnWidth(AttributeCodingMethod.UserSpecified);
			if (listViewAttributes.SelectedIndices.Count > 0)
			{
				// Update the selected attribute coding method.
				int iAttIdx = listViewAttributes.SelectedIndices[0];
				bIsDirty |= IProject.SetAttributeCodingMethod(iAttIdx, 
					AttributeCodingMethod.UserSpecified);
				bEventOccurred = true;
				listViewAttributes.Items[iAttIdx].SubItems[1].Text = 
					IProject.GetAttributeCodingMethodString(iAttIdx);

				// Disable level values
				groupBoxLevelInfo.Enabled = true;
				listViewLevelInfo.Visible = false;
				lblUserSpecifiedAtt.Visible = true;
			}
		}

		/// <summary>
		/// For Excluded, the levels stay visible but the group is disabled.
		/// </summary>
		private void menuItemCodingExcluded_Click(object sender, System.EventArgs e)
		{
			SetCodingMenuCheck(AttributeCodingMethod.Excluded);
			SetLevelValueColumnWidth(AttributeCodingMethod.Excluded);
			if (listViewAttributes.SelectedIndices.Count > 0)
			{
				// Update the selected attribute coding method.
				int iAttIdx = listViewAttributes.SelectedIndices[0];
				bIsDirty |= IProject.SetAttributeCodingMethod(iAttIdx, 
					AttributeCodingMethod.Excluded);
				bEventOccurred = true;
				listViewAttributes.Items[iAttIdx].SubItems[1].Text = 
					IProject.GetAttributeCodingMethodString(iAttIdx);

				// Disable level values.
				groupBoxLevelInfo.Enabled = false;
				listViewLevelInfo.Enabled = false;
				listViewLevelInfo.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
			}
		}

		/// <summary>
		/// Label and value editing are available only when a level row is selected.
		/// </summary>
		private void listViewLevelInfo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Setup various commands based on selection.
			bool bSelected = listViewLevelInfo.SelectedIndices.Count > 0;
			menuItemRemoveLevel.Enabled = bSelected;
			menuItemEditLevelLabel.Enabled = bSelected;
			menuItemEditLevelValue.Enabled = bSelected;
		}

		/// <summary>
		/// Validation matches the attribute handler: cancelled, empty or all-blank labels are
		/// rejected and the old text stays.
		/// </summary>
		private void listViewLevelInfo_AfterLabelEdit(object sender, 
			System.Windows.Forms.LabelEditEventArgs e)
		{
			// The level belongs to the attribute selected in listViewAttributes, and e.Item is the
			// level index within it.
			if ((e.Label != null) && (e.Label.Trim() != null) && (e.Label.Trim().Length > 0))
			{
				// Make the project edit the label for the selected attribute.
				bIsDirty |= IProject.SetAttributeLevelLabel(
					listViewAttributes.SelectedIndices[0], e.Item, e.Label);
				bEventOccurred = true;

			}
			else
			{
				// Cancel change of any kind.
				e.CancelEdit = true;
			}
		}

		/// <summary>
		/// Label and value both come from the row count. For example, with two levels the new one
		/// is "Level3" with value 3.
		/// </summary>
		private void menuItemAddLevel_Click(object sender, System.EventArgs e)
		{
			// Create the level info.
			string strLevelLabel = 
				String.Format("Level{0}", listViewLevelInfo.Items.Count + 1);
			// The count is converted to double for the level's value.
			double dLevelValue = listViewLevelInfo.Items.Count + 1;

			// Add the item to the currently selected attribute.
			bIsDirty |= IProject.AddAttributeLevel(listViewAttributes.SelectedIndices[0], 
				strLevelLabel, dLevelValue);
			bEventOccurred = true;

			// Add the level to the list view.
			listViewLevelInfo.Items.Add(
				new ListViewItem(
					new string []
					{
						strLevelLabel, 
						dLevelValue.ToString()
					}
				)
			);
		}

		/// <summary>
		/// The handler expects both an attribute and a level to be selected.
		/// </summary>
		private void menuItemRemoveLevel_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Are you sure you want to remove the selected level?", 
				"Remove Level", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == 
				DialogResult.No) return;
			
			// Remove from the project.
			int iLevelIdx = listViewLevelInfo.SelectedIndices[0];
			// The level is removed from the selected attribute in the project, and the list row at
			// the same index is removed next, keeping them aligned.
			bIsDirty |= IProject.RemoveAttributeLevel(
				listViewAttributes.SelectedIndices[0], iLevelIdx);
			bEventOccurred = true;

			// Remove from the list view.
			listViewLevelInfo.Items.RemoveAt(iLevelIdx);
		}

		private void menuItemEditLevelLabel_Click(object sender, System.EventArgs e)
		{
			// Start editing the selected level label.
			if (listViewLevelInfo.SelectedIndices.Count > 0)
			{
				listViewLevelInfo.SelectedItems[0].BeginEdit();
			}
		}

		/// <summary>
		/// Both indices are read without checks; the menu item is enabled only while a level is
		/// selected.
		/// </summary>
		private void menuItemEditLevelValue_Click(object sender, System.EventArgs e)
		{
			// Get current information.
			int iAttIdx = listViewAttributes.SelectedIndices[0];
			int iLevelIdx = listViewLevelInfo.SelectedIndices[0];


			// The dialog starts with the current value, and the project and list change only when
			// it returns OK.
			FormEditLevelValue form = new FormEditLevelValue();
			form.LevelValue = IProject.GetAttributeLevelValue(iAttIdx, iLevelIdx);

			if (form.ShowDialog() == DialogResult.OK)
			{
				// Update the project with the new level value.
				double dNewValue = form.LevelValue;
				bIsDirty |= IProject.SetAttributeLevelValue(iAttIdx, iLevelIdx, dNewValue);
				bEventOccurred = true;
				// The new value is written to the row directly, so the level list is not rebuilt.
				listViewLevelInfo.Items[iLevelIdx].SubItems[1].Text = 
					dNewValue.ToString();
			}
		}

		/// <summary>
		/// Formats an interaction pair for display.
		/// </summary>
		/// <param name="iIdx">The index of the interaction to describe.</param>
		/// <returns>A formatted string describing the interaction.</returns>
		private string FormatInteraction(int iIdx)
		{
			// GetInteraction fills i1 and i2 through the ref parameters with the two attribute
			// indices, which are then turned into labels.
			int i1 = 0;
			int i2 = 0;
			IProject.GetInteraction(iIdx, ref i1, ref i2);
			string str1 = IProject.GetAttributeLabel(i1);
			string str2 = IProject.GetAttributeLabel(i2);
			// For example, attributes "Price" and "Brand" give "'Price' interacts with 'Brand'".
			return String.Format("'{0}' interacts with '{1}'", str1, str2);
		}

		/// <summary>
		/// Empties the listview and populates it based on interaction information in the project.
		/// </summary>
		private void PopulateInteractions()
		{
			// Clear removes columns as well as items; this list uses View.List, which shows items
			// without columns.
			int iInteractionCount = IProject.GetInteractionCount();
			listViewInteractions.Clear();
			// Rebuilt from the project each time, so row i is always interaction i.
			for(int i = 0; i < iInteractionCount; i++)
			{
				listViewInteractions.Items.Add(
					new ListViewItem(FormatInteraction(i))
				);
			}

			// Ensure toolbar commands are valid.
			listViewInteractions_SelectedIndexChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// With no selection, Remove and Edit are disabled; Add stays available.
		/// </summary>
		private void listViewInteractions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool bSelected = listViewInteractions.SelectedIndices.Count > 0;
			menuItemRemoveInteraction.Enabled = bSelected;
			menuItemEditInteraction.Enabled = bSelected;
		}

		/// <summary>
		/// The dialog receives the project, and the interaction is added only when it returns OK.
		/// </summary>
		private void menuItemAddInteraction_Click(object sender, System.EventArgs e)
		{
			FormAddEditInteraction form = new FormAddEditInteraction();

			// Show the form.
			form.Project = IProject;
			if (form.ShowDialog() == DialogResult.OK)
			{
				bIsDirty |= IProject.AddInteraction(form.Attribute1, form.Attribute2);
				bEventOccurred = true;
				// The full rebuild also clears the selection, and the menu items are reset through
				// the call at the end of PopulateInteractions.
				PopulateInteractions();
			}
		}

		/// <summary>
		/// The check guards against a context-menu click with no row selected.
		/// </summary>
		private void menuItemRemoveInteraction_Click(object sender, System.EventArgs e)
		{
			if (listViewInteractions.SelectedIndices.Count > 0)
			{
				if (MessageBox.Show("Are you sure you want to remove the selected interaction?", 
					"Remove Interaction", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == 
					DialogResult.No) return;
				
				// Remove from the project.
				bIsDirty |= IProject.RemoveInteraction(listViewInteractions.SelectedIndices[0]);
				bEventOccurred = true;
				// After removal, the rows below move up one, which the rebuild reflects.
				PopulateInteractions();
			}
		}

		/// <summary>
		/// Double-clicking with nothing selected does nothing.
		/// </summary>
		private void listViewInteractions_DoubleClick(object sender, System.EventArgs e)
		{
			// Are we in an editable state?
			if (listViewInteractions.SelectedIndices.Count > 0)
			{
				// Passes the original sender and event args on to the edit handler.
				menuItemEditInteraction_Click(sender, e);
			}
		}

		/// <summary>
		/// EditMode and EditIndex tell the dialog which interaction it is editing.
		/// </summary>
		private void menuItemEditInteraction_Click(object sender, System.EventArgs e)
		{
			// Is a selection available?
			if (listViewInteractions.SelectedIndices.Count > 0)
			{
				FormAddEditInteraction form = new FormAddEditInteraction();

				// Show the form.
				form.Project = IProject;
				form.EditMode = true;
				form.EditIndex = listViewInteractions.SelectedIndices[0];
				if (form.ShowDialog() == DialogResult.OK)
				{
					// SelectedIndices[0] is read again after the dialog closes, and the rebuild
					// that follows shows the new pair.
					bIsDirty |= IProject.SetInteraction(
						listViewInteractions.SelectedIndices[0], 
						form.Attribute1, form.Attribute2);
					bEventOccurred = true;
					PopulateInteractions();
				}
			}
		}

		/// <summary>
		/// The confirmation appears only when attributes already exist; with an empty list the
		/// rebuild runs at once.
		/// </summary>
		private void menuItemBuildAttributeTable_Click(object sender, System.EventArgs e)
		{
			if (listViewAttributes.Items.Count > 0 && 
				MessageBox.Show("There are attributes currently defined in the project.  " + 
					"This will replace existing attributes, levels, and remove all interactions.  " + 
					"Do you want to continue?", 
				"Replace list?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
			
			statusProject.SetMessage("Reading attribute information from data file, please wait...");
			this.Cursor = Cursors.WaitCursor;
			// The project rebuilds its attribute table from the data file. The list is then
			// cleared and refilled from the project, so rows match the new indices.
			bIsDirty |= IProject.BuildAttributeTableFromDataFile();
			bEventOccurred = true;

			// Ensure consistent state before trying to load task list.
			listViewAttributes.Items.Clear();
			
			// Load an attribute list from data file as if project was new.
			int i;
			// The loop refills rows in project order, so row i is attribute i.
			int iAttCount = IProject.GetAttributeCount();
			for(i = 0; i < iAttCount; i++)
			{
				// Add the item.
				listViewAttributes.Items.Add(
					new ListViewItem(
						new string []
						{
							IProject.GetAttributeLabel(i),
							IProject.GetAttributeCodingMethodString(i)
						}
					)
				);
			}

			// Load the interactions into the control.
			PopulateInteractions();

			// The selection handler then puts the level panel and menus back into the no-selection
			// state, since Clear removed the old rows.
			this.Cursor = Cursors.Default;
			statusProject.RestoreDefaultMessage();
			listViewAttributes_SelectedIndexChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// The attribute loop below applies Part Worth to every attribute. With zero attributes the
		/// loop body never runs, so only the menu checks and Value column change.
		/// </summary>
		private void menuItemAllPartWorth_Click(object sender, System.EventArgs e)
		{
			SetCodingMenuCheck(AttributeCodingMethod.PartWorth);
			SetLevelValueColumnWidth(AttributeCodingMethod.PartWorth);
			int iAttCount = IProject.GetAttributeCount();
			for(int i = 0; i < iAttCount; i++)
			{
				// Each setter result is ORed in, so the project becomes dirty if any one attribute
				// changed.
				bIsDirty |= IProject.SetAttributeCodingMethod(i, 
					AttributeCodingMethod.PartWorth);
				bEventOccurred = true;
				listViewAttributes.Items[i].SubItems[1].Text = 
					IProject.GetAttributeCodingMethodString(i);

				// Enable level values.
				groupBoxLevelInfo.Enabled = true;
				listViewLevelInfo.Enabled = true;
				listViewLevelInfo.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
			}
		}

		/// <summary>
		/// Same as the Part Worth loop, using Linear, so the Value column is restored before the
		/// loop.
		/// </summary>
		private void menuItemAllLinear_Click(object sender, System.EventArgs e)
		{
			SetCodingMenuCheck(AttributeCodingMethod.Linear);
			SetLevelValueColumnWidth(AttributeCodingMethod.Linear);
			int iAttCount = IProject.GetAttributeCount();
			for(int i = 0; i < iAttCount; i++)
			{
				bIsDirty |= IProject.SetAttributeCodingMethod(i, AttributeCodingMethod.Linear);
				bEventOccurred = true;
				listViewAttributes.Items[i].SubItems[1].Text = 
					IProject.GetAttributeCodingMethodString(i);

				// Enable level values.
				groupBoxLevelInfo.Enabled = true;
				listViewLevelInfo.Enabled = true;
				listViewLevelInfo.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
			}
		}

		/// <summary>
		/// Every attribute becomes User-specified, and the level list is hidden once the first
		/// attribute is set.
		/// </summary>
		private void menuItemAllUserSpecified_Click(object sender, System.EventArgs e)
		{
			SetCodingMenuCheck(AttributeCodingMethod.UserSpecified);
			SetLevelValueColumnWidth(AttributeCodingMethod.UserSpecified);
			int iAttCount = IProject.GetAttributeCount();
			for(int i = 0; i < iAttCount; i++)
			{
				bIsDirty |= IProject.SetAttributeCodingMethod(i, AttributeCodingMethod.UserSpecified);
				bEventOccurred = true;
				listViewAttributes.Items[i].SubItems[1].Text = 
					IProject.GetAttributeCodingMethodString(i);

				// Disable level values
				groupBoxLevelInfo.Enabled = true;
				listViewLevelInfo.Visible = false;
				lblUserSpecifiedAtt.Visible = true;
			}
		}

		/// <summary>
		/// Every attribute becomes Excluded, and the level group is disabled once the first
		/// attribute is set.
		/// </summary>
		private void menuItemAllExcluded_Click(object sender, System.EventArgs e)
		{
			SetCodingMenuCheck(AttributeCodingMethod.Excluded);
			SetLevelValueColumnWidth(AttributeCodingMethod.Excluded);
			int iAttCount = IProject.GetAttributeCount();
			for(int i = 0; i < iAttCount; i++)
			{
				bIsDirty |= IProject.SetAttributeCodingMethod(i, AttributeCodingMethod.Excluded);
				bEventOccurred = true;
				listViewAttributes.Items[i].SubItems[1].Text = 
					IProject.GetAttributeCodingMethodString(i);
				// Disable level values.
				groupBoxLevelInfo.Enabled = false;
				listViewLevelInfo.Enabled = false;
				listViewLevelInfo.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
			}
		}

		#endregion

		#region Data Tab

		/// <summary>
		/// Runs on every keystroke and on the assignment in Load, so the project's data-file path
		/// always follows the box.
		/// </summary>
		private void textBoxDataFile_TextChanged(object sender, System.EventArgs e)
		{
			// Update the project.
			bIsDirty |= IProject.SetDataFile(textBoxDataFile.Text);
			bEventOccurred = true;

			// Update the query and file buttons.
			btBuildTaskFilter.Enabled = fileNameTextBoxExtender.IsValid(textBoxDataFile);
			btDataStatistics.Enabled = fileNameTextBoxExtender.IsValid(textBoxDataFile);
			menuItemBuildTaskList.Enabled = btBuildTaskFilter.Enabled;
			menuItemBuildAttributeTable.Enabled = 
				fileNameTextBoxExtender.IsValid(textBoxDataFile);
		}

		/// <summary>
		/// The dialog starts in the project's folder, and RestoreDirectory keeps the process's
		/// current directory unchanged afterwards.
		/// </summary>
		private void btBrowseDataFile_Click(object sender, System.EventArgs e)
		{
			// Create an object to use as a file dialog.
			OpenFileDialog objDialog= new OpenFileDialog();

			// Setup the dialog.
			objDialog.Filter = LClassWin.LClassProject.LClassProjectInfo.DataFileFilter;
			objDialog.InitialDirectory = IProject.GetProjectPath();
			objDialog.RestoreDirectory = true;

			// Setting the text below raises TextChanged, which stores the path in the project and
			// updates the buttons.
			if (objDialog.ShowDialog() == 
				DialogResult.OK) 
			{
				// Update the textbox.
				textBoxDataFile.Text = objDialog.FileName;
			}
		}

		private void menuItemEditViewDataFile_Click(object sender, System.EventArgs e)
		{
			// Simply pass eventargs onto the btn version.
			btOpenDataFile_Click(sender, e);
		}

		/// <summary>
		/// A path that does not exist shows "File Not Found" and opens nothing.
		/// </summary>
		private void btOpenDataFile_Click(object sender, System.EventArgs e)
		{
			if (File.Exists(textBoxDataFile.Text)) 
			{

				// Check the size of the file.
				FileInfo fi = new FileInfo(textBoxDataFile.Text);

				// 20 MB
				int iMax = 1024*1024*20;
				// iMax is 20 × 1024 × 1024 = 20,971,520 bytes. For example, a 25 MB file asks for
				// confirmation first, and No returns without opening it.
				if (fi.Length > iMax)
				{
					DialogResult dr = MessageBox.Show("The data file exceeds 20 MB in size.  " + 
						"While the data editor can open the file, you may experience decreased " +
						"performance versus viewing it in a word processor program.  " +
						"Would you like to continue?", "Large Data File", 
						MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (dr == DialogResult.No) return;
				}

				// Let the user know their request is being worked on.
				this.Cursor = Cursors.WaitCursor;
				statusProject.SetMessage("Loading data file, please wait...");

				// Create a new window.
				FormFileEditor form = new FormFileEditor();
				form.DataFile = textBoxDataFile.Text;
				// MdiParent is cast to FormMain here, so this handler needs the form to be an MDI
				// child of FormMain.
				form.DataFont = ((FormMain)this.MdiParent).GetDataEditorFont();
				form.MdiParent = this.MdiParent;
				// The editor opens as a separate MDI child and is not modal, so the wait cursor
				// and status message are cleared as soon as it is shown.
				form.Show();
					
				// Let the system know work is done.
				statusProject.RestoreDefaultMessage();
				this.Cursor = Cursors.Default;
			} 
			else 
			{
				// Request file path.
				MessageBox.Show("The data file could not be found.  " + 
					"Please make sure you have specified the file correctly.", "File Not Found", 
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}	
		}

		/// <summary>
		/// The path checked is the box text, while the title and summary are read from the project,
		/// which TextChanged keeps equal to it.
		/// </summary>
		private void btDataStatistics_Click(object sender, System.EventArgs e)
		{
			string strDataFile = textBoxDataFile.Text;
			if (File.Exists(strDataFile))
			{
				// Let the user know their request is being worked on.
				this.Cursor = Cursors.WaitCursor;
				statusProject.SetMessage("Summarizing data file, please wait...");

				// Create the form, populate it with data, show it.
				TextReportForm form = new TextReportForm();
				form.Title = String.Format("Summary of '{0}'", IProject.GetDataFile());
				// The summary is built synchronously and receives the status strip so it can
				// report progress there.
				form.Text = IProject.GetChoiceDataSummary(statusProject);
				// Like the data editor, this needs the MDI parent to be a FormMain.
				form.ReportFont = ((FormMain)this.MdiParent).GetDataEditorFont();
				form.MdiParent = this.MdiParent;
				form.Show();

				// Let the system know work is done.
				statusProject.RestoreDefaultMessage();
				this.Cursor = Cursors.Default;
			}
			else
			{
				MessageBox.Show("The data file could not be found.  " + 
					"Please make sure you have specified the file correctly.", 
					"File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
		#endregion

		#region Task List Functionality

		/// <summary>
		/// Highlights the contextmenu items based on the selection in the listview.
		/// </summary>
		private void listViewTaskList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Setup the contextmenu options.
			bool bSelected = listViewTaskList.SelectedIndices.Count > 0;
			// Task type can be changed only when a task is selected.
			menuItemRemoveTask.Enabled = bSelected;
			menuItemTaskType.Enabled = bSelected;
			if (bSelected)
			{
				// Update the menu to reflect the selection.
				int iSelTask = listViewTaskList.SelectedIndices[0];
				// Each check mirrors the selected task's type; a type other than Random or
				// FixedHoldout leaves both unchecked.
				menuItemTaskTypeRandom.Checked = 
					(IProject.GetTaskType(iSelTask) == ChoiceTaskType.Random);
				menuItemTaskTypeFixed.Checked = 
					(IProject.GetTaskType(iSelTask) == ChoiceTaskType.FixedHoldout);
			}
		}

		private void listViewTaskList_AfterLabelEdit(object sender, 
			System.Windows.Forms.LabelEditEventArgs e)
		{
			// Same rule as the other label edits: cancelled, empty or all-blank labels are
			// rejected.
			if ((e.Label != null) && (e.Label.Trim() != null) && (e.Label.Trim().Length > 0))
			{
				// Make the project edit the label for the selected task.
				bIsDirty |= IProject.SetTaskLabel(e.Item, e.Label);
				bEventOccurred = true;

			}
			else
			{
				// Cancel change of any kind.
				e.CancelEdit = true;
			}
		}

		/// <summary>
		/// ItemCheck fires before the checkbox changes, so e.NewValue, not the item's Checked
		/// property, holds the new include state.
		/// </summary>
		private void listViewTaskList_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// Update the project regarding whether this item is included or not.
			bIsDirty |= IProject.SetIncludeTask(e.Index, e.NewValue == CheckState.Checked);
			bEventOccurred = true;
		}

		/// <summary>
		/// Named from the row count, for example "Task6" when five rows exist, and added as a
		/// Random task that is included.
		/// </summary>
		private void menuItemAddTask_Click(object sender, System.EventArgs e)
		{
			// Create a new task.
			string strTaskName = String.Format("Task{0}", listViewTaskList.Items.Count + 1);
			
			// Add this to the project.
			bIsDirty |= IProject.AddTask(strTaskName, ChoiceTaskType.Random, true);
			bEventOccurred = true;

			// Add it to the listview.
			ListViewItem lviTask = new ListViewItem(
				new string [] { strTaskName, ChoiceTaskType.Random.ToString() }
				);
			// Set to match the include flag given to AddTask.
			lviTask.Checked = true;
			listViewTaskList.Items.Add(lviTask);
		}

		/// <summary>
		/// The selected row index is the task index, and the task is removed at that index from
		/// both the project and the list.
		/// </summary>
		private void menuItemRemoveTask_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Are you sure you want to remove the selected task?", 
				"Remove Task", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == 
				DialogResult.No) return;
			
			// Remove from the project.
			int iTaskIdx = listViewTaskList.SelectedIndices[0];
			bIsDirty |= IProject.RemoveTask(iTaskIdx);
			bEventOccurred = true;

			// Remove from the list view.
			listViewTaskList.Items.RemoveAt(iTaskIdx);
		}

		/// <summary>
		/// The handler expects a selected task, since SelectedIndices[0] is read without a check.
		/// </summary>
		private void menuItemTaskTypeRandom_Click(object sender, System.EventArgs e)
		{
			menuItemTaskTypeRandom.Checked = true;
			menuItemTaskTypeFixed.Checked = false;
			int iSelTask = listViewTaskList.SelectedIndices[0];
			bIsDirty |= IProject.SetTaskType(iSelTask, ChoiceTaskType.Random);
			bEventOccurred = true;
			// The Type column is written from the enum name, matching how Load displays task
			// types.
			listViewTaskList.Items[iSelTask].SubItems[1].Text = 
				ChoiceTaskType.Random.ToString();
		}

		/// <summary>
		/// The Type column is set to the fixed text "Holdout" here.
		/// </summary>
		private void menuItemTaskTypeFixed_Click(object sender, System.EventArgs e)
		{
			menuItemTaskTypeRandom.Checked = false;
			menuItemTaskTypeFixed.Checked = true;
			int iSelTask = listViewTaskList.SelectedIndices[0];
			bIsDirty |= IProject.SetTaskType(iSelTask, ChoiceTaskType.FixedHoldout);
			bEventOccurred = true;
			listViewTaskList.Items[iSelTask].SubItems[1].Text = "Holdout";

			// Holdout tasks are offered for exclusion at once; No keeps the task included, and Yes
			// clears its include flag below.
			if (MessageBox.Show("Holdout tasks are generally not included in analysis.  " + 
				"Do you want it to be unchecked?", "Holdout Task Included", 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
			bIsDirty |= IProject.SetIncludeTask(iSelTask, false);
			bEventOccurred = true;
			// Unchecking raises ItemCheck, which calls SetIncludeTask(iSelTask, false) again with
			// the same value.
			listViewTaskList.Items[iSelTask].Checked = false;
		}

		/// <summary>
		/// The confirmation appears only when tasks exist. The project list is replaced, then the
		/// view is cleared and refilled so row indices match the new tasks.
		/// </summary>
		private void btBuildTaskFilter_Click(object sender, System.EventArgs e)
		{
			if (listViewTaskList.Items.Count > 0 && 
				MessageBox.Show("There are tasks currently in the list.  This will replace the " + 
					"existing tasks, task labels and other settings.  Do you want to continue?", 
				"Replace list?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
			
			statusProject.SetMessage("Reading task information from data file, please wait...");
			this.Cursor = Cursors.WaitCursor;
			// The project rebuilds its task list from the data file before the view is cleared.
			bIsDirty |= IProject.BuildTaskListFromDataFile();
			bEventOccurred = true;

			// Ensure consistent state before trying to load task list.
			listViewTaskList.Items.Clear();
			
			// Load a task list from data file as if project was new.
			int i;
			// Refilled in project order, so row i is task i.
			int iTaskCount = IProject.GetTaskCount();
			for(i = 0; i < iTaskCount; i++)
			{
				// Add the item.
				ListViewItem lviTask = new ListViewItem(
					new string []
					{
						IProject.GetTaskLabel(i),
						IProject.GetTaskType(i).ToString()
					}
				);

				// Set the inclusion state.
				lviTask.Checked = IProject.GetIncludeTask(i);
				
				listViewTaskList.Items.Add(lviTask);
			}

			// The cursor and status are reset after the refill.
			this.Cursor = Cursors.Default;
			statusProject.RestoreDefaultMessage();
		}

		private void menuItemBuildTaskList_Click(object sender, System.EventArgs e)
		{
			// Shares the button's confirmation and rebuild logic.
			btBuildTaskFilter_Click(sender, e);    
		}

		#endregion

		#region Revised KeyUp Behavior

		private void FormProject_KeyUp(object sender, KeyEventArgs e)
		{
			// KeyPreview is set in InitializeComponent, so the form sees F1 before the focused
			// control. The help topic is chosen by the selected tab's Name, such as "tabPageData".
			if (e.KeyCode == Keys.F1)
			{
				// Show the help file.
				LClassApplication.ShowHelpTopic(this, 
					tabcontrolProject.SelectedTab.Name);
				// Marking the key handled stops further handlers from processing this F1 press.
				e.Handled = true;
			}
		}

		#endregion

		#region InitializeComponents

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container, which holds the menu, both timers and the file-name
			// extender.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base class disposes the form and its child controls.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProject));
			this.tabcontrolProject = new System.Windows.Forms.TabControl();
			this.tabPageHome = new System.Windows.Forms.TabPage();
			this.groupBoxEstimation = new System.Windows.Forms.GroupBox();
			this.viewErrors = new BRASATEC.Forms.Controls.ErrorChecklistView();
			this.lblEstimationSummary = new System.Windows.Forms.Label();
			this.btEstimate = new System.Windows.Forms.Button();
			this.groupBoxNotes = new System.Windows.Forms.GroupBox();
			this.richTextBoxNotes = new System.Windows.Forms.RichTextBox();
			this.tabPageData = new System.Windows.Forms.TabPage();
			this.groupBoxRespData = new System.Windows.Forms.GroupBox();
			this.lblRespDataFile = new System.Windows.Forms.Label();
			this.btBrowseDataFile = new System.Windows.Forms.Button();
			this.textBoxDataFile = new System.Windows.Forms.TextBox();
			this.btOpenDataFile = new System.Windows.Forms.Button();
			this.btDataStatistics = new System.Windows.Forms.Button();
			this.tabPageAttributes = new System.Windows.Forms.TabPage();
			this.groupBoxInteractions = new System.Windows.Forms.GroupBox();
			this.listViewInteractions = new System.Windows.Forms.ListView();
			this.contextMenuAttInteractions = new System.Windows.Forms.ContextMenu();
			this.menuItemAddInteraction = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveInteraction = new System.Windows.Forms.MenuItem();
			this.menuItemEditInteraction = new System.Windows.Forms.MenuItem();
			this.lblAttInfo = new System.Windows.Forms.Label();
			this.panelAtts = new System.Windows.Forms.Panel();
			this.groupBoxLevelInfo = new System.Windows.Forms.GroupBox();
			this.listViewLevelInfo = new LClassWin.CtrlListViewEx();
			this.columnHeaderLevelLabel = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLevelValue = new System.Windows.Forms.ColumnHeader();
			this.contextMenuLevelView = new System.Windows.Forms.ContextMenu();
			this.menuItemAddLevel = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveLevel = new System.Windows.Forms.MenuItem();
			this.menuItemEditLevelLabel = new System.Windows.Forms.MenuItem();
			this.menuItemEditLevelValue = new System.Windows.Forms.MenuItem();
			this.lblNoAttSelected = new System.Windows.Forms.Label();
			this.lblUserSpecifiedAtt = new System.Windows.Forms.Label();
			this.splitterAtts = new System.Windows.Forms.Splitter();
			this.listViewAttributes = new LClassWin.CtrlListViewEx();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderCoding = new System.Windows.Forms.ColumnHeader();
			this.contextMenuAttView = new System.Windows.Forms.ContextMenu();
			this.menuItemAddAttribute = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveAttribute = new System.Windows.Forms.MenuItem();
			this.menuItemEditAttLabel = new System.Windows.Forms.MenuItem();
			this.menuItemChangeCodingMethod = new System.Windows.Forms.MenuItem();
			this.menuItemCodingPartWorth = new System.Windows.Forms.MenuItem();
			this.menuItemCodingLinear = new System.Windows.Forms.MenuItem();
			this.menuItemCodingUserSpecified = new System.Windows.Forms.MenuItem();
			this.menuItemCodingExcluded = new System.Windows.Forms.MenuItem();
			this.menuItemChangeAllCodings = new System.Windows.Forms.MenuItem();
			this.menuItemAllPartWorth = new System.Windows.Forms.MenuItem();
			this.menuItemAllLinear = new System.Windows.Forms.MenuItem();
			this.menuItemAllUserSpecified = new System.Windows.Forms.MenuItem();
			this.menuItemAllExcluded = new System.Windows.Forms.MenuItem();
			this.menuItemBuildAttributeTable = new System.Windows.Forms.MenuItem();
			this.tabPageTaskList = new System.Windows.Forms.TabPage();
			this.lblTaskListInfo = new System.Windows.Forms.Label();
			this.listViewTaskList = new LClassWin.CtrlListViewEx();
			this.columnHeaderTaskLabel = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderTaskType = new System.Windows.Forms.ColumnHeader();
			this.contextMenuTaskView = new System.Windows.Forms.ContextMenu();
			this.menuItemAddTask = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveTask = new System.Windows.Forms.MenuItem();
			this.menuItemTaskType = new System.Windows.Forms.MenuItem();
			this.menuItemTaskTypeRandom = new System.Windows.Forms.MenuItem();
			this.menuItemTaskTypeFixed = new System.Windows.Forms.MenuItem();
			this.menuItemBuildTaskList = new System.Windows.Forms.MenuItem();
			this.btBuildTaskFilter = new System.Windows.Forms.Button();
			this.tabPageEstimationSettings = new System.Windows.Forms.TabPage();
			this.ctrlEstimationSettings = new LClassWin.CtrlEstimationSettings();
			this.menuProject = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemFileSave = new System.Windows.Forms.MenuItem();
			this.menuItemFileSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItemFileClose = new System.Windows.Forms.MenuItem();
			this.menuItemEdit = new System.Windows.Forms.MenuItem();
			this.menuItemEditViewDataFile = new System.Windows.Forms.MenuItem();
			this.menuItemAnalysis = new System.Windows.Forms.MenuItem();
			this.menuItemAnalysisEstimate = new System.Windows.Forms.MenuItem();
			this.menuItemTools = new System.Windows.Forms.MenuItem();
			this.menuItemToolsCreateValFile = new System.Windows.Forms.MenuItem();
			this.statusProject = new BRASATEC.Forms.Controls.StatusStripEx();
			this.timerUpdate = new System.Windows.Forms.Timer(this.components);
			this.fileNameTextBoxExtender = new BRASATEC.Forms.FileNameTextBoxExtender(this.components);
			this.timerQueryError = new System.Windows.Forms.Timer(this.components);
			this.tabcontrolProject.SuspendLayout();
			this.tabPageHome.SuspendLayout();
			this.groupBoxEstimation.SuspendLayout();
			this.groupBoxNotes.SuspendLayout();
			this.tabPageData.SuspendLayout();
			this.groupBoxRespData.SuspendLayout();
			this.tabPageAttributes.SuspendLayout();
			this.groupBoxInteractions.SuspendLayout();
			this.panelAtts.SuspendLayout();
			this.groupBoxLevelInfo.SuspendLayout();
			this.tabPageTaskList.SuspendLayout();
			this.tabPageEstimationSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabcontrolProject
			// 
			this.tabcontrolProject.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabcontrolProject.Controls.Add(this.tabPageHome);
			this.tabcontrolProject.Controls.Add(this.tabPageData);
			this.tabcontrolProject.Controls.Add(this.tabPageAttributes);
			this.tabcontrolProject.Controls.Add(this.tabPageTaskList);
			this.tabcontrolProject.Controls.Add(this.tabPageEstimationSettings);
			this.tabcontrolProject.Location = new System.Drawing.Point(0, 0);
			this.tabcontrolProject.Name = "tabcontrolProject";
			this.tabcontrolProject.SelectedIndex = 0;
			this.tabcontrolProject.ShowToolTips = true;
			this.tabcontrolProject.Size = new System.Drawing.Size(748, 475);
			this.tabcontrolProject.TabIndex = 0;
			// 
			// tabPageHome
			// 
			this.tabPageHome.Controls.Add(this.groupBoxEstimation);
			this.tabPageHome.Controls.Add(this.groupBoxNotes);
			this.tabPageHome.Location = new System.Drawing.Point(4, 22);
			this.tabPageHome.Name = "tabPageHome";
			this.tabPageHome.Size = new System.Drawing.Size(740, 449);
			this.tabPageHome.TabIndex = 0;
			this.tabPageHome.Text = "Home";
			// 
			// groupBoxEstimation
			// 
			this.groupBoxEstimation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxEstimation.Controls.Add(this.viewErrors);
			this.groupBoxEstimation.Controls.Add(this.lblEstimationSummary);
			this.groupBoxEstimation.Controls.Add(this.btEstimate);
			this.groupBoxEstimation.Location = new System.Drawing.Point(4, 0);
			this.groupBoxEstimation.Name = "groupBoxEstimation";
			this.groupBoxEstimation.Size = new System.Drawing.Size(732, 184);
			this.groupBoxEstimation.TabIndex = 2;
			this.groupBoxEstimation.TabStop = false;
			this.groupBoxEstimation.Text = "Estimation";
			this.viewErrors.FullRowSelect = true;
			this.viewErrors.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.viewErrors.Location = new System.Drawing.Point(8, 55);
			this.viewErrors.MultiSelect = false;
			this.viewErrors.Name = "viewErrors";
			this.viewErrors.Size = new System.Drawing.Size(716, 123);
			this.viewErrors.TabIndex = 5;
			this.viewErrors.UseCompatibleStateImageBehavior = false;
			this.viewErrors.View = System.Windows.Forms.View.Details;
			// 
			// lblEstimationSummary
			// 
			this.lblEstimationSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblEstimationSummary.Location = new System.Drawing.Point(8, 20);
			this.lblEstimationSummary.Name = "lblEstimationSummary";
			this.lblEstimationSummary.Size = new System.Drawing.Size(524, 32);
			this.lblEstimationSummary.TabIndex = 4;
			this.lblEstimationSummary.Text = "The project is periodically checked for errors.  Any problems are displayed below.  If no problems are found, you may begin estimation.";
			// 
			// btEstimate
			// 
			this.btEstimate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btEstimate.Enabled = false;
			this.btEstimate.Location = new System.Drawing.Point(548, 20);
			this.btEstimate.Name = "btEstimate";
			this.btEstimate.Size = new System.Drawing.Size(176, 23);
			this.btEstimate.TabIndex = 2;
			this.btEstimate.Text = "Estimate Parameters Now...";
			this.btEstimate.Click += new System.EventHandler(this.btEstimate_Click);
			// 
			// groupBoxNotes
			// 
			this.groupBoxNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxNotes.Controls.Add(this.richTextBoxNotes);
			this.groupBoxNotes.Location = new System.Drawing.Point(4, 188);
			this.groupBoxNotes.Name = "groupBoxNotes";
			this.groupBoxNotes.Size = new System.Drawing.Size(732, 260);
			this.groupBoxNotes.TabIndex = 1;
			this.groupBoxNotes.TabStop = false;
			this.groupBoxNotes.Text = "Project Notes";
			// 
			// richTextBoxNotes
			// 
			this.richTextBoxNotes.AcceptsTab = true;
			this.richTextBoxNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBoxNotes.Location = new System.Drawing.Point(8, 16);
			this.richTextBoxNotes.Name = "richTextBoxNotes";
			this.richTextBoxNotes.Size = new System.Drawing.Size(716, 236);
			this.richTextBoxNotes.TabIndex = 0;
			this.richTextBoxNotes.Text = "";
			this.richTextBoxNotes.TextChanged += new System.EventHandler(this.richTextBoxNotes_TextChanged);
			// 
			// tabPageData
			// 
			this.tabPageData.Controls.Add(this.groupBoxRespData);
			this.tabPageData.Location = new System.Drawing.Point(4, 22);
			this.tabPageData.Name = "tabPageData";
			this.tabPageData.Size = new System.Drawing.Size(740, 449);
			this.tabPageData.TabIndex = 2;
			this.tabPageData.Text = "Choice Data File";
			// 
			// groupBoxRespData
			// 
			this.groupBoxRespData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxRespData.Controls.Add(this.lblRespDataFile);
			this.groupBoxRespData.Controls.Add(this.btBrowseDataFile);
			this.groupBoxRespData.Controls.Add(this.textBoxDataFile);
			this.groupBoxRespData.Controls.Add(this.btOpenDataFile);
			this.groupBoxRespData.Controls.Add(this.btDataStatistics);
			this.groupBoxRespData.Location = new System.Drawing.Point(4, 0);
			this.groupBoxRespData.Name = "groupBoxRespData";
			this.groupBoxRespData.Size = new System.Drawing.Size(732, 448);
			this.groupBoxRespData.TabIndex = 0;
			this.groupBoxRespData.TabStop = false;
			this.groupBoxRespData.Text = "Respondent Data File (*.cho, *.chs)";
			// 
			// lblRespDataFile
			// 
			this.lblRespDataFile.Location = new System.Drawing.Point(8, 16);
			this.lblRespDataFile.Name = "lblRespDataFile";
			this.lblRespDataFile.Size = new System.Drawing.Size(432, 32);
			this.lblRespDataFile.TabIndex = 0;
			this.lblRespDataFile.Text = "The respondent data file can be any file in the CHO or CHS formats.  See the documentation for more information about these formats.";
			// 
			// btBrowseDataFile
			// 
			this.btBrowseDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btBrowseDataFile.Location = new System.Drawing.Point(644, 48);
			this.btBrowseDataFile.Name = "btBrowseDataFile";
			this.btBrowseDataFile.Size = new System.Drawing.Size(80, 20);
			this.btBrowseDataFile.TabIndex = 2;
			this.btBrowseDataFile.Text = "Browse...";
			this.btBrowseDataFile.Click += new System.EventHandler(this.btBrowseDataFile_Click);
			// 
			// textBoxDataFile
			// 
			this.textBoxDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.fileNameTextBoxExtender.SetEnabled(this.textBoxDataFile, true);
			this.fileNameTextBoxExtender.SetErrorColor(this.textBoxDataFile, System.Drawing.Color.Red);
			this.fileNameTextBoxExtender.SetExtensions(this.textBoxDataFile, ".cho; .chs");
			this.textBoxDataFile.Location = new System.Drawing.Point(8, 48);
			this.textBoxDataFile.Name = "textBoxDataFile";
			this.textBoxDataFile.Size = new System.Drawing.Size(628, 20);
			this.textBoxDataFile.TabIndex = 1;
			this.textBoxDataFile.TextChanged += new System.EventHandler(this.textBoxDataFile_TextChanged);
			// 
			// btOpenDataFile
			// 
			this.btOpenDataFile.Location = new System.Drawing.Point(200, 76);
			this.btOpenDataFile.Name = "btOpenDataFile";
			this.btOpenDataFile.Size = new System.Drawing.Size(176, 23);
			this.btOpenDataFile.TabIndex = 4;
			this.btOpenDataFile.Text = "View/Edit Data File...";
			this.btOpenDataFile.Visible = false;
			this.btOpenDataFile.Click += new System.EventHandler(this.btOpenDataFile_Click);
			// 
			// btDataStatistics
			// 
			this.btDataStatistics.Location = new System.Drawing.Point(16, 76);
			this.btDataStatistics.Name = "btDataStatistics";
			this.btDataStatistics.Size = new System.Drawing.Size(176, 23);
			this.btDataStatistics.TabIndex = 3;
			this.btDataStatistics.Text = "View Data File Summary...";
			this.btDataStatistics.Click += new System.EventHandler(this.btDataStatistics_Click);
			// 
			// tabPageAttributes
			// 
			this.tabPageAttributes.Controls.Add(this.groupBoxInteractions);
			this.tabPageAttributes.Controls.Add(this.lblAttInfo);
			this.tabPageAttributes.Controls.Add(this.panelAtts);
			this.tabPageAttributes.Location = new System.Drawing.Point(4, 22);
			this.tabPageAttributes.Name = "tabPageAttributes";
			this.tabPageAttributes.Size = new System.Drawing.Size(740, 449);
			this.tabPageAttributes.TabIndex = 1;
			this.tabPageAttributes.Text = "Attribute Information";
			// 
			// groupBoxInteractions
			// 
			this.groupBoxInteractions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxInteractions.Controls.Add(this.listViewInteractions);
			this.groupBoxInteractions.Location = new System.Drawing.Point(4, 348);
			this.groupBoxInteractions.Name = "groupBoxInteractions";
			this.groupBoxInteractions.Size = new System.Drawing.Size(732, 100);
			this.groupBoxInteractions.TabIndex = 7;
			this.groupBoxInteractions.TabStop = false;
			this.groupBoxInteractions.Text = "Attribute Interactions (Right-click to add or remove interactions)";
			// 
			// listViewInteractions
			// 
			this.listViewInteractions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewInteractions.ContextMenu = this.contextMenuAttInteractions;
			this.listViewInteractions.FullRowSelect = true;
			this.listViewInteractions.LabelWrap = false;
			this.listViewInteractions.Location = new System.Drawing.Point(8, 16);
			this.listViewInteractions.MultiSelect = false;
			this.listViewInteractions.Name = "listViewInteractions";
			this.listViewInteractions.Size = new System.Drawing.Size(716, 76);
			this.listViewInteractions.TabIndex = 0;
			this.listViewInteractions.UseCompatibleStateImageBehavior = false;
			this.listViewInteractions.View = System.Windows.Forms.View.List;
			this.listViewInteractions.SelectedIndexChanged += new System.EventHandler(this.listViewInteractions_SelectedIndexChanged);
			this.listViewInteractions.DoubleClick += new System.EventHandler(this.listViewInteractions_DoubleClick);
			// 
			// contextMenuAttInteractions
			// 
			this.contextMenuAttInteractions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddInteraction,
            this.menuItemRemoveInteraction,
            this.menuItemEditInteraction});
			// 
			// menuItemAddInteraction
			// 
			this.menuItemAddInteraction.Index = 0;
			this.menuItemAddInteraction.Text = "Add Interaction...";
			this.menuItemAddInteraction.Click += new System.EventHandler(this.menuItemAddInteraction_Click);
			// 
			// menuItemRemoveInteraction
			// 
			this.menuItemRemoveInteraction.Index = 1;
			this.menuItemRemoveInteraction.Text = "Remove Interaction";
			this.menuItemRemoveInteraction.Click += new System.EventHandler(this.menuItemRemoveInteraction_Click);
			// 
			// menuItemEditInteraction
			// 
			this.menuItemEditInteraction.Index = 2;
			this.menuItemEditInteraction.Text = "Edit Interaction...";
			this.menuItemEditInteraction.Click += new System.EventHandler(this.menuItemEditInteraction_Click);
			// 
			// lblAttInfo
			// 
			this.lblAttInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblAttInfo.Location = new System.Drawing.Point(4, 4);
			this.lblAttInfo.Name = "lblAttInfo";
			this.lblAttInfo.Size = new System.Drawing.Size(728, 28);
			this.lblAttInfo.TabIndex = 6;
			this.lblAttInfo.Text = "A list of attributes appears below.  When an attribute is selected, level informat" +
                "ion for that attribute is displayed to the right.  Right-click an attribute or l" +
                "evel for options.";
			// 
			// panelAtts
			// 
			this.panelAtts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelAtts.Controls.Add(this.groupBoxLevelInfo);
			this.panelAtts.Controls.Add(this.splitterAtts);
			this.panelAtts.Controls.Add(this.listViewAttributes);
			this.panelAtts.Location = new System.Drawing.Point(4, 36);
			this.panelAtts.Name = "panelAtts";
			this.panelAtts.Size = new System.Drawing.Size(732, 308);
			this.panelAtts.TabIndex = 5;
			// 
			// groupBoxLevelInfo
			// 
			this.groupBoxLevelInfo.Controls.Add(this.listViewLevelInfo);
			this.groupBoxLevelInfo.Controls.Add(this.lblNoAttSelected);
			this.groupBoxLevelInfo.Controls.Add(this.lblUserSpecifiedAtt);
			this.groupBoxLevelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxLevelInfo.Location = new System.Drawing.Point(296, 0);
			this.groupBoxLevelInfo.Name = "groupBoxLevelInfo";
			this.groupBoxLevelInfo.Size = new System.Drawing.Size(436, 308);
			this.groupBoxLevelInfo.TabIndex = 2;
			this.groupBoxLevelInfo.TabStop = false;
			this.groupBoxLevelInfo.Text = "Level Information";
			// 
			// listViewLevelInfo
			// 
			this.listViewLevelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewLevelInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLevelLabel,
            this.columnHeaderLevelValue});
			this.listViewLevelInfo.ContextMenu = this.contextMenuLevelView;
			this.listViewLevelInfo.FullRowSelect = true;
			this.listViewLevelInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewLevelInfo.HideSelection = false;
			this.listViewLevelInfo.LabelEdit = true;
			this.listViewLevelInfo.LabelWrap = false;
			this.listViewLevelInfo.Location = new System.Drawing.Point(8, 16);
			this.listViewLevelInfo.MultiSelect = false;
			this.listViewLevelInfo.Name = "listViewLevelInfo";
			this.listViewLevelInfo.Size = new System.Drawing.Size(419, 283);
			this.listViewLevelInfo.TabIndex = 0;
			this.listViewLevelInfo.UseCompatibleStateImageBehavior = false;
			this.listViewLevelInfo.View = System.Windows.Forms.View.Details;
			this.listViewLevelInfo.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewLevelInfo_AfterLabelEdit);
			this.listViewLevelInfo.SelectedIndexChanged += new System.EventHandler(this.listViewLevelInfo_SelectedIndexChanged);
			// 
			// columnHeaderLevelLabel
			// 
			this.columnHeaderLevelLabel.Text = "Label";
			this.columnHeaderLevelLabel.Width = 300;
			// 
			// columnHeaderLevelValue
			// 
			this.columnHeaderLevelValue.Text = "Value";
			this.columnHeaderLevelValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnHeaderLevelValue.Width = 100;
			// 
			// contextMenuLevelView
			// 
			this.contextMenuLevelView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddLevel,
            this.menuItemRemoveLevel,
            this.menuItemEditLevelLabel,
            this.menuItemEditLevelValue});
			// 
			// menuItemAddLevel
			// 
			this.menuItemAddLevel.Index = 0;
			this.menuItemAddLevel.Text = "Add New Level";
			this.menuItemAddLevel.Visible = false;
			this.menuItemAddLevel.Click += new System.EventHandler(this.menuItemAddLevel_Click);
			// 
			// menuItemRemoveLevel
			// 
			this.menuItemRemoveLevel.Index = 1;
			this.menuItemRemoveLevel.Text = "Remove Level";
			this.menuItemRemoveLevel.Visible = false;
			this.menuItemRemoveLevel.Click += new System.EventHandler(this.menuItemRemoveLevel_Click);
			// 
			// menuItemEditLevelLabel
			// 
			this.menuItemEditLevelLabel.Index = 2;
			this.menuItemEditLevelLabel.Text = "Edit Level Label";
			this.menuItemEditLevelLabel.Click += new System.EventHandler(this.menuItemEditLevelLabel_Click);
			// 
			// menuItemEditLevelValue
			// 
			this.menuItemEditLevelValue.Index = 3;
			this.menuItemEditLevelValue.Text = "Edit Level Value...";
			this.menuItemEditLevelValue.Click += new System.EventHandler(this.menuItemEditLevelValue_Click);
			// 
			// lblNoAttSelected
			// 
			this.lblNoAttSelected.Location = new System.Drawing.Point(8, 16);
			this.lblNoAttSelected.Name = "lblNoAttSelected";
			this.lblNoAttSelected.Size = new System.Drawing.Size(360, 32);
			this.lblNoAttSelected.TabIndex = 1;
			this.lblNoAttSelected.Text = "There is no attribute selected.";
			// 
			// lblUserSpecifiedAtt
			// 
			this.lblUserSpecifiedAtt.Location = new System.Drawing.Point(8, 16);
			this.lblUserSpecifiedAtt.Name = "lblUserSpecifiedAtt";
			this.lblUserSpecifiedAtt.Size = new System.Drawing.Size(376, 124);
			this.lblUserSpecifiedAtt.TabIndex = 2;
			this.lblUserSpecifiedAtt.Text = "Level values will be taken directly from what is coded in the " +
                "data file.  A single coefficient will be estimated based on zero-centered values" +
                " in the data file.";
			// 
			// splitterAtts
			// 
			this.splitterAtts.Location = new System.Drawing.Point(292, 0);
			this.splitterAtts.Name = "splitterAtts";
			this.splitterAtts.Size = new System.Drawing.Size(4, 308);
			this.splitterAtts.TabIndex = 1;
			this.splitterAtts.TabStop = false;
			// 
			// listViewAttributes
			// 
			this.listViewAttributes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderCoding});
			this.listViewAttributes.ContextMenu = this.contextMenuAttView;
			this.listViewAttributes.Dock = System.Windows.Forms.DockStyle.Left;
			this.listViewAttributes.FullRowSelect = true;
			this.listViewAttributes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewAttributes.HideSelection = false;
			this.listViewAttributes.LabelEdit = true;
			this.listViewAttributes.LabelWrap = false;
			this.listViewAttributes.Location = new System.Drawing.Point(0, 0);
			this.listViewAttributes.MultiSelect = false;
			this.listViewAttributes.Name = "listViewAttributes";
			this.listViewAttributes.Size = new System.Drawing.Size(292, 308);
			this.listViewAttributes.TabIndex = 0;
			this.listViewAttributes.UseCompatibleStateImageBehavior = false;
			this.listViewAttributes.View = System.Windows.Forms.View.Details;
			this.listViewAttributes.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewAttributes_AfterLabelEdit);
			this.listViewAttributes.SelectedIndexChanged += new System.EventHandler(this.listViewAttributes_SelectedIndexChanged);
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "Name";
			this.columnHeaderName.Width = 187;
			// 
			// columnHeaderCoding
			// 
			this.columnHeaderCoding.Text = "Coding";
			this.columnHeaderCoding.Width = 85;
			// 
			// contextMenuAttView
			// 
			this.contextMenuAttView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddAttribute,
            this.menuItemRemoveAttribute,
            this.menuItemEditAttLabel,
            this.menuItemChangeCodingMethod,
            this.menuItemChangeAllCodings,
            this.menuItemBuildAttributeTable});
			// 
			// menuItemAddAttribute
			// 
			this.menuItemAddAttribute.Index = 0;
			this.menuItemAddAttribute.Text = "Add New Attribute";
			this.menuItemAddAttribute.Visible = false;
			this.menuItemAddAttribute.Click += new System.EventHandler(this.menuItemAddAttribute_Click);
			// 
			// menuItemRemoveAttribute
			// 
			this.menuItemRemoveAttribute.Index = 1;
			this.menuItemRemoveAttribute.Text = "Remove Attribute";
			this.menuItemRemoveAttribute.Visible = false;
			this.menuItemRemoveAttribute.Click += new System.EventHandler(this.menuItemRemoveAttribute_Click);
			// 
			// menuItemEditAttLabel
			// 
			this.menuItemEditAttLabel.Index = 2;
			this.menuItemEditAttLabel.Text = "Edit Attribute Label";
			this.menuItemEditAttLabel.Click += new System.EventHandler(this.menuItemEditAttLabel_Click);
			// 
			// menuItemChangeCodingMethod
			// 
			this.menuItemChangeCodingMethod.Index = 3;
			this.menuItemChangeCodingMethod.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCodingPartWorth,
            this.menuItemCodingLinear,
            this.menuItemCodingUserSpecified,
            this.menuItemCodingExcluded});
			this.menuItemChangeCodingMethod.Text = "Change Coding Method";
			// 
			// menuItemCodingPartWorth
			// 
			this.menuItemCodingPartWorth.Checked = true;
			this.menuItemCodingPartWorth.Index = 0;
			this.menuItemCodingPartWorth.Text = "Part Worth";
			this.menuItemCodingPartWorth.Click += new System.EventHandler(this.menuItemCodingPartWorth_Click);
			// 
			// menuItemCodingLinear
			// 
			this.menuItemCodingLinear.Index = 1;
			this.menuItemCodingLinear.Text = "Linear";
			this.menuItemCodingLinear.Click += new System.EventHandler(this.menuItemCodingLinear_Click);
			// 
			// menuItemCodingUserSpecified
			// 
			this.menuItemCodingUserSpecified.Index = 2;
			this.menuItemCodingUserSpecified.Text = "User-specified";
			this.menuItemCodingUserSpecified.Click += new System.EventHandler(this.menuItemCodingUserSpecified_Click);
			// 
			// menuItemCodingExcluded
			// 
			this.menuItemCodingExcluded.Index = 3;
			this.menuItemCodingExcluded.Text = "Excluded";
			this.menuItemCodingExcluded.Click += new System.EventHandler(this.menuItemCodingExcluded_Click);
			// 
			// menuItemChangeAllCodings
			// 
			this.menuItemChangeAllCodings.Index = 4;
			this.menuItemChangeAllCodings.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAllPartWorth,
            this.menuItemAllLinear,
            this.menuItemAllUserSpecified,
            this.menuItemAllExcluded});
			this.menuItemChangeAllCodings.Text = "Change All Coding Methods";
			// 
			// menuItemAllPartWorth
			// 
			this.menuItemAllPartWorth.Index = 0;
			this.menuItemAllPartWorth.Text = "Part Worth";
			this.menuItemAllPartWorth.Click += new System.EventHandler(this.menuItemAllPartWorth_Click);
			// 
			// menuItemAllLinear
			// 
			this.menuItemAllLinear.Index = 1;
			this.menuItemAllLinear.Text = "Linear";
			this.menuItemAllLinear.Click += new System.EventHandler(this.menuItemAllLinear_Click);
			// 
			// menuItemAllUserSpecified
			// 
			this.menuItemAllUserSpecified.Index = 2;
			this.menuItemAllUserSpecified.Text = "User-specified";
			this.menuItemAllUserSpecified.Click += new System.EventHandler(this.menuItemAllUserSpecified_Click);
			// 
			// menuItemAllExcluded
			// 
			this.menuItemAllExcluded.Index = 3;
			this.menuItemAllExcluded.Text = "Excluded";
			this.menuItemAllExcluded.Click += new System.EventHandler(this.menuItemAllExcluded_Click);
			// 
			// menuItemBuildAttributeTable
			// 
			this.menuItemBuildAttributeTable.Index = 5;
			this.menuItemBuildAttributeTable.Text = "Get attribute information from data file";
			this.menuItemBuildAttributeTable.Click += new System.EventHandler(this.menuItemBuildAttributeTable_Click);
			// 
			// tabPageTaskList
			// 
			this.tabPageTaskList.Controls.Add(this.lblTaskListInfo);
			this.tabPageTaskList.Controls.Add(this.listViewTaskList);
			this.tabPageTaskList.Controls.Add(this.btBuildTaskFilter);
			this.tabPageTaskList.Location = new System.Drawing.Point(4, 22);
			this.tabPageTaskList.Name = "tabPageTaskList";
			this.tabPageTaskList.Size = new System.Drawing.Size(740, 449);
			this.tabPageTaskList.TabIndex = 3;
			this.tabPageTaskList.Text = "Choice Task Filter";
			// 
			// lblTaskListInfo
			// 
			this.lblTaskListInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTaskListInfo.Location = new System.Drawing.Point(4, 4);
			this.lblTaskListInfo.Name = "lblTaskListInfo";
			this.lblTaskListInfo.Size = new System.Drawing.Size(732, 28);
			this.lblTaskListInfo.TabIndex = 1;
			this.lblTaskListInfo.Text = "This list contains information about the choice tasks available in the study.  Un" +
                "check any tasks that should not be used in analysis.  Holdout tasks are not inc" +
                "luded by default.";
			// 
			// listViewTaskList
			// 
			this.listViewTaskList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewTaskList.CheckBoxes = true;
			this.listViewTaskList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTaskLabel,
            this.columnHeaderTaskType});
			this.listViewTaskList.ContextMenu = this.contextMenuTaskView;
			this.listViewTaskList.FullRowSelect = true;
			this.listViewTaskList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewTaskList.HideSelection = false;
			this.listViewTaskList.LabelEdit = true;
			this.listViewTaskList.LabelWrap = false;
			this.listViewTaskList.Location = new System.Drawing.Point(4, 32);
			this.listViewTaskList.MultiSelect = false;
			this.listViewTaskList.Name = "listViewTaskList";
			this.listViewTaskList.Size = new System.Drawing.Size(732, 412);
			this.listViewTaskList.TabIndex = 0;
			this.listViewTaskList.UseCompatibleStateImageBehavior = false;
			this.listViewTaskList.View = System.Windows.Forms.View.Details;
			this.listViewTaskList.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewTaskList_AfterLabelEdit);
			this.listViewTaskList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listViewTaskList_ItemCheck);
			this.listViewTaskList.SelectedIndexChanged += new System.EventHandler(this.listViewTaskList_SelectedIndexChanged);
			// 
			// columnHeaderTaskLabel
			// 
			this.columnHeaderTaskLabel.Text = "[Include]  Label";
			this.columnHeaderTaskLabel.Width = 120;
			// 
			// columnHeaderTaskType
			// 
			this.columnHeaderTaskType.Text = "Type";
			// 
			// contextMenuTaskView
			// 
			this.contextMenuTaskView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddTask,
            this.menuItemRemoveTask,
            this.menuItemTaskType,
            this.menuItemBuildTaskList});
			// 
			// menuItemAddTask
			// 
			this.menuItemAddTask.Index = 0;
			this.menuItemAddTask.Text = "Add New Task";
			this.menuItemAddTask.Visible = false;
			this.menuItemAddTask.Click += new System.EventHandler(this.menuItemAddTask_Click);
			// 
			// menuItemRemoveTask
			// 
			this.menuItemRemoveTask.Index = 1;
			this.menuItemRemoveTask.Text = "Remove Task";
			this.menuItemRemoveTask.Visible = false;
			this.menuItemRemoveTask.Click += new System.EventHandler(this.menuItemRemoveTask_Click);
			// 
			// menuItemTaskType
			// 
			this.menuItemTaskType.Index = 2;
			this.menuItemTaskType.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTaskTypeRandom,
            this.menuItemTaskTypeFixed});
			this.menuItemTaskType.Text = "Change Task Type";
			// 
			// menuItemTaskTypeRandom
			// 
			this.menuItemTaskTypeRandom.Index = 0;
			this.menuItemTaskTypeRandom.Text = "Random";
			this.menuItemTaskTypeRandom.Click += new System.EventHandler(this.menuItemTaskTypeRandom_Click);
			// 
			// menuItemTaskTypeFixed
			// 
			this.menuItemTaskTypeFixed.Index = 1;
			this.menuItemTaskTypeFixed.Text = "Holdout";
			this.menuItemTaskTypeFixed.Click += new System.EventHandler(this.menuItemTaskTypeFixed_Click);
			// 
			// menuItemBuildTaskList
			// 
			this.menuItemBuildTaskList.Index = 3;
			this.menuItemBuildTaskList.Text = "Get task list from data file";
			this.menuItemBuildTaskList.Click += new System.EventHandler(this.menuItemBuildTaskList_Click);
			// 
			// btBuildTaskFilter
			// 
			this.btBuildTaskFilter.Location = new System.Drawing.Point(596, 4);
			this.btBuildTaskFilter.Name = "btBuildTaskFilter";
			this.btBuildTaskFilter.Size = new System.Drawing.Size(140, 23);
			this.btBuildTaskFilter.TabIndex = 2;
			this.btBuildTaskFilter.Text = "Get task list from data file";
			this.btBuildTaskFilter.Visible = false;
			this.btBuildTaskFilter.Click += new System.EventHandler(this.btBuildTaskFilter_Click);
			// 
			// tabPageEstimationSettings
			// 
			this.tabPageEstimationSettings.AutoScroll = true;
			this.tabPageEstimationSettings.Controls.Add(this.ctrlEstimationSettings);
			this.tabPageEstimationSettings.Location = new System.Drawing.Point(4, 22);
			this.tabPageEstimationSettings.Name = "tabPageEstimationSettings";
			this.tabPageEstimationSettings.Size = new System.Drawing.Size(740, 449);
			this.tabPageEstimationSettings.TabIndex = 4;
			this.tabPageEstimationSettings.Text = "Estimation Settings";
			// 
			// ctrlEstimationSettings
			// 
			this.ctrlEstimationSettings.BackColor = System.Drawing.SystemColors.Control;
			this.ctrlEstimationSettings.Location = new System.Drawing.Point(4, 0);
			this.ctrlEstimationSettings.Name = "ctrlEstimationSettings";
			this.ctrlEstimationSettings.Size = new System.Drawing.Size(708, 376);
			this.ctrlEstimationSettings.TabIndex = 0;
			// 
			// menuProject
			// 
			this.menuProject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemFile,
            this.menuItemEdit,
            this.menuItemAnalysis,
            this.menuItemTools});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemFileSave,
            this.menuItemFileSaveAs,
            this.menuItemFileClose});
			this.menuItemFile.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
			this.menuItemFile.Text = "&File";
			// 
			// menuItemFileSave
			// 
			this.menuItemFileSave.Index = 0;
			this.menuItemFileSave.MergeOrder = 1;
			this.menuItemFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItemFileSave.Text = "&Save";
			this.menuItemFileSave.Click += new System.EventHandler(this.menuItemFileSave_Click);
			// 
			// menuItemFileSaveAs
			// 
			this.menuItemFileSaveAs.Index = 1;
			this.menuItemFileSaveAs.MergeOrder = 1;
			this.menuItemFileSaveAs.Text = "Save &As...";
			this.menuItemFileSaveAs.Click += new System.EventHandler(this.menuItemFileSaveAs_Click);
			// 
			// menuItemFileClose
			// 
			this.menuItemFileClose.Index = 2;
			this.menuItemFileClose.MergeOrder = 1;
			this.menuItemFileClose.Text = "&Close";
			this.menuItemFileClose.Click += new System.EventHandler(this.menuItemFileClose_Click);
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Index = 1;
			this.menuItemEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemEditViewDataFile});
			this.menuItemEdit.MergeOrder = 1;
			this.menuItemEdit.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
			this.menuItemEdit.Text = "&Edit";
			// 
			// menuItemEditViewDataFile
			// 
			this.menuItemEditViewDataFile.Index = 0;
			this.menuItemEditViewDataFile.Text = "&View Data File...";
			this.menuItemEditViewDataFile.Click += new System.EventHandler(this.menuItemEditViewDataFile_Click);
			// 
			// menuItemAnalysis
			// 
			this.menuItemAnalysis.Index = 2;
			this.menuItemAnalysis.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAnalysisEstimate});
			this.menuItemAnalysis.MergeOrder = 2;
			this.menuItemAnalysis.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
			this.menuItemAnalysis.Text = "&Analysis";
			// 
			// menuItemAnalysisEstimate
			// 
			this.menuItemAnalysisEstimate.Index = 0;
			this.menuItemAnalysisEstimate.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.menuItemAnalysisEstimate.Text = "&Estimate";
			this.menuItemAnalysisEstimate.Click += new System.EventHandler(this.menuItemAnalysisEstimate_Click);
			// 
			// menuItemTools
			// 
			this.menuItemTools.Index = 3;
			this.menuItemTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemToolsCreateValFile});
			this.menuItemTools.MergeOrder = 3;
			this.menuItemTools.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
			this.menuItemTools.Text = "&Tools";
			// 
			// menuItemToolsCreateValFile
			// 
			this.menuItemToolsCreateValFile.Index = 0;
			this.menuItemToolsCreateValFile.MergeOrder = 1;
			this.menuItemToolsCreateValFile.Text = "&Create VAL File";
			this.menuItemToolsCreateValFile.Click += new System.EventHandler(this.menuItemToolsCreateValFile_Click);
			// 
			// statusProject
			// 
			this.statusProject.Location = new System.Drawing.Point(0, 475);
			this.statusProject.Name = "statusProject";
			this.statusProject.Size = new System.Drawing.Size(744, 22);
			this.statusProject.TabIndex = 1;
			this.statusProject.Text = "";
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
			// FormProject
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(744, 497);
			this.Controls.Add(this.tabcontrolProject);
			this.Controls.Add(this.statusProject);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Menu = this.menuProject;
			this.Name = "FormProject";
			this.ShowInTaskbar = false;
			this.Text = "Project.lclass";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormProject_Closing);
			this.Load += new System.EventHandler(this.FormProject_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormProject_KeyUp);
			this.tabcontrolProject.ResumeLayout(false);
			this.tabPageHome.ResumeLayout(false);
			this.groupBoxEstimation.ResumeLayout(false);
			this.groupBoxNotes.ResumeLayout(false);
			this.tabPageData.ResumeLayout(false);
			this.groupBoxRespData.ResumeLayout(false);
			this.groupBoxRespData.PerformLayout();
			this.tabPageAttributes.ResumeLayout(false);
			this.groupBoxInteractions.ResumeLayout(false);
			this.panelAtts.ResumeLayout(false);
			this.groupBoxLevelInfo.ResumeLayout(false);
			this.tabPageTaskList.ResumeLayout(false);
			this.tabPageEstimationSettings.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();


		}
		#endregion

		#endregion
	}
}
