/*
 * Dialog that shows a choice data file and lists the files beside it that share its base name, so
 * the user can choose which optional ones go into a new project. The caller sets DataFile before
 * showing the form. The Load handler fills the list from the extensions supplied by
 * ImportFileInfoFactory, marking required files Indeterminate and optional ones Checked. The
 * ItemCheck handler keeps the Indeterminate entries fixed. After the dialog closes, ImportFiles
 * and AddBakExtensions report the user's choices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LClassWin.LClassProject;
using BRASATEC.Labels;
using System.Collections;
using BRASATEC.Controls;

namespace LClassWin
{
	/// <summary>
	/// Form used to import projects and choice data.
	/// </summary>
	public class FormImport : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBoxDataFile;
		private System.Windows.Forms.GroupBox groupBoxOldFiles;
		private System.Windows.Forms.CheckedListBox checkedListBoxFiles;
		private System.Windows.Forms.Label lblSuppFileDesc;
		private System.Windows.Forms.Label lblDataFile;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.TextBox textBoxDataFile;
		private System.Windows.Forms.Button btOk;
		private System.Windows.Forms.CheckBox ckBackup;
		private System.Windows.Forms.ToolTip toolTipImport;
		/// <summary>
		/// True only while FormImport_Load fills the list, so ItemCheck leaves the initial check
		/// states alone.
		/// </summary>
		private bool bLoading = false;
		/// <summary>
		/// Empty until DataFile is set; both the Load handler and ImportFiles derive sibling file
		/// paths from it.
		/// </summary>
		private string strDataFile = "";
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructor.
		/// </summary>
		public FormImport()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBoxDataFile = new System.Windows.Forms.GroupBox();
			this.textBoxDataFile = new System.Windows.Forms.TextBox();
			this.lblDataFile = new System.Windows.Forms.Label();
			this.groupBoxOldFiles = new System.Windows.Forms.GroupBox();
			this.lblSuppFileDesc = new System.Windows.Forms.Label();
			this.checkedListBoxFiles = new System.Windows.Forms.CheckedListBox();
			this.ckBackup = new System.Windows.Forms.CheckBox();
			this.btOk = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.toolTipImport = new System.Windows.Forms.ToolTip(this.components);
			this.groupBoxDataFile.SuspendLayout();
			this.groupBoxOldFiles.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxDataFile
			// 
			this.groupBoxDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxDataFile.Controls.Add(this.textBoxDataFile);
			this.groupBoxDataFile.Controls.Add(this.lblDataFile);
			this.groupBoxDataFile.Location = new System.Drawing.Point(8, 8);
			this.groupBoxDataFile.Name = "groupBoxDataFile";
			this.groupBoxDataFile.Size = new System.Drawing.Size(448, 64);
			this.groupBoxDataFile.TabIndex = 2;
			this.groupBoxDataFile.TabStop = false;
			this.groupBoxDataFile.Text = "Choice data file";
			// 
			// textBoxDataFile
			// 
			this.textBoxDataFile.Location = new System.Drawing.Point(8, 32);
			this.textBoxDataFile.Name = "textBoxDataFile";
			this.textBoxDataFile.ReadOnly = true;
			this.textBoxDataFile.Size = new System.Drawing.Size(432, 20);
			this.textBoxDataFile.TabIndex = 1;
			this.textBoxDataFile.Text = "";
			this.toolTipImport.SetToolTip(this.textBoxDataFile, "The data file specified by the Project Wizard.  It should contain choice data.");
			// 
			// lblDataFile
			// 
			this.lblDataFile.Location = new System.Drawing.Point(8, 16);
			this.lblDataFile.Name = "lblDataFile";
			this.lblDataFile.Size = new System.Drawing.Size(432, 16);
			this.lblDataFile.TabIndex = 0;
			this.lblDataFile.Text = "Data File (*.cho; *.chs)";
			// 
			// groupBoxOldFiles
			// 
			this.groupBoxOldFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxOldFiles.Controls.Add(this.lblSuppFileDesc);
			this.groupBoxOldFiles.Controls.Add(this.checkedListBoxFiles);
			this.groupBoxOldFiles.Controls.Add(this.ckBackup);
			this.groupBoxOldFiles.Location = new System.Drawing.Point(8, 72);
			this.groupBoxOldFiles.Name = "groupBoxOldFiles";
			this.groupBoxOldFiles.Size = new System.Drawing.Size(448, 256);
			this.groupBoxOldFiles.TabIndex = 3;
			this.groupBoxOldFiles.TabStop = false;
			this.groupBoxOldFiles.Text = "Additional Files";
			// 
			// lblSuppFileDesc
			// 
			this.lblSuppFileDesc.Location = new System.Drawing.Point(8, 16);
			this.lblSuppFileDesc.Name = "lblSuppFileDesc";
			this.lblSuppFileDesc.Size = new System.Drawing.Size(432, 40);
			this.lblSuppFileDesc.TabIndex = 0;
			this.lblSuppFileDesc.Text = "These optional files were found in the same folder as your data file, and can be " +
				"imported into your new project.  Uncheck any files you do not wish to import.  Fol" +
				"lowing import, these files will not be used again.";
			// 
			// checkedListBoxFiles
			// 
			this.checkedListBoxFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.checkedListBoxFiles.CheckOnClick = true;
			this.checkedListBoxFiles.Location = new System.Drawing.Point(8, 56);
			this.checkedListBoxFiles.Name = "checkedListBoxFiles";
			this.checkedListBoxFiles.ScrollAlwaysVisible = true;
			this.checkedListBoxFiles.Size = new System.Drawing.Size(432, 169);
			this.checkedListBoxFiles.Sorted = true;
			this.checkedListBoxFiles.TabIndex = 1;
			this.checkedListBoxFiles.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxFiles_ItemCheck);
			// 
			// ckBackup
			// 
			this.ckBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ckBackup.Location = new System.Drawing.Point(8, 232);
			this.ckBackup.Name = "ckBackup";
			this.ckBackup.Size = new System.Drawing.Size(208, 16);
			this.ckBackup.TabIndex = 2;
			this.ckBackup.Text = "Add .bak extension to imported files";
			this.toolTipImport.SetToolTip(this.ckBackup, "After importing, these optional files will no longer be used.  To avoid later con" +
				"fusion, these can be renamed with a .bak extension.");
			// 
			// btOk
			// 
			this.btOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOk.Location = new System.Drawing.Point(352, 344);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(80, 23);
			this.btOk.TabIndex = 0;
			this.btOk.Text = "Finish";
			this.toolTipImport.SetToolTip(this.btOk, "Import the selected files into a new project.");
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(264, 344);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(80, 23);
			this.btCancel.TabIndex = 1;
			this.btCancel.Text = "< Back";
			this.toolTipImport.SetToolTip(this.btCancel, "Stop the import and return to the Project Wizard.");
			// 
			// FormImport
			// 
			this.AcceptButton = this.btOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(462, 376);
			this.ControlBox = false;
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOk);
			this.Controls.Add(this.groupBoxOldFiles);
			this.Controls.Add(this.groupBoxDataFile);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(470, 410);
			this.Name = "FormImport";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import Project";
			this.Load += new System.EventHandler(this.FormImport_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormImport_KeyUp);
			this.groupBoxDataFile.ResumeLayout(false);
			this.groupBoxOldFiles.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region Program Controlling Methods
		/// <summary>
		/// Public property setting the data and settings files to import.
		/// </summary>
		public string DataFile { set { strDataFile = value; } }

		/// <summary>
		/// Public property returning the files to import into the new project.
		/// </summary>
		public string[] ImportFiles
		{
			get
			{
				ArrayList oFiles = new ArrayList();
				// The data file always comes first, then existing required files, then checked
				// optional files.
				oFiles.Add(strDataFile);

				IImportFileInfo oInfo = ImportFileInfoFactory.CreateImportFileInfo();

				// Required files are rebuilt from disk here rather than read from the list,
				// because their list entries carry a " (Required)" suffix and are not usable
				// paths; the Indeterminate test below skips those entries.
				foreach (string strRequired in oInfo.GetRequiredExtensions())
				{
					// ChangeExtension replaces only the last extension; for example
					// "C:\data\survey.cho" with the extension chs gives "C:\data\survey.chs".
					string strExtFile = Path.ChangeExtension(strDataFile, strRequired);
					if (File.Exists(strExtFile))
					{
						oFiles.Add(strExtFile);
					}
				}
				
				for (int i=0; i < checkedListBoxFiles.Items.Count; i++)
				{
					if (checkedListBoxFiles.GetItemCheckState(i) != CheckState.Indeterminate)
					{
						if (checkedListBoxFiles.GetItemCheckState(i) == CheckState.Checked)
						{
							// Items that are not strings give null here and are skipped.
							string strFile = checkedListBoxFiles.Items[i] as string;
							if (strFile != null)
							{
								oFiles.Add(strFile);
							}
						}
					}
				}

				string[] strFiles = new string[oFiles.Count];
				oFiles.CopyTo(strFiles);
				return strFiles;
			}
		}

		/// <summary>
		/// Public property returning the user's wishes to name imported optional files with a .bak extension.
		/// </summary>
		public bool AddBakExtensions
		{
			get { return ckBackup.Checked; }
		}
		#endregion Program Controlling Methods

		#region Form Event Methods
		private void FormImport_Load(object sender, System.EventArgs e)
		{
			// Raised before the list changes so the ItemCheck guard stays inactive for the initial
			// states.
			bLoading = true;
			textBoxDataFile.Text = strDataFile;
			// Cleared so that loading the form again does not duplicate entries.
			checkedListBoxFiles.Items.Clear();
			IImportFileInfo oInfo = ImportFileInfoFactory.CreateImportFileInfo();
			foreach (string strRequired in oInfo.GetRequiredExtensions())
			{
				string strReq = Path.ChangeExtension(strDataFile, strRequired);
				if (File.Exists(strReq))
				{
					// The suffix and the Indeterminate state mark the entry as fixed, and
					// ImportFiles uses that state to recognise it.
					checkedListBoxFiles.Items.Add(strReq + " (Required)", CheckState.Indeterminate);
				}
			}
			foreach (string strOptional in oInfo.GetOptionalExtensions())
			{
				string strOpt = Path.ChangeExtension(strDataFile, strOptional);
				if (File.Exists(strOpt))
				{
					checkedListBoxFiles.Items.Add(strOpt, CheckState.Checked);
				}
			}
			bLoading = false;
		}

		private void checkedListBoxFiles_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (!bLoading)
			{
				// A click on an Indeterminate entry is undone by forcing the new state back, so
				// required files cannot be unchecked; optional entries toggle normally.
				if (e.CurrentValue == CheckState.Indeterminate)
				{
					e.NewValue = CheckState.Indeterminate;
				}
			}
		}

		private void FormImport_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				// KeyPreview is set in InitializeComponent, so F1 reaches this handler whichever
				// control has focus.
				LClassApplication.ShowHelpTopic(this, "Introduction");
				e.Handled = true;
			}
		}
		#endregion Form Event Methods
	}
}
