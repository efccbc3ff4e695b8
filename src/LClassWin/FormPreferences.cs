/*
 * Shows the application's preferences as a dialog over the shared LClassApplication.AppSettings
 * object. On Load, each stored setting is copied into a private property that wraps one control.
 * btOK_Click reads the same properties back and stores them before closing with OK. The manual
 * memory size lives in FileSize rather than in a control, and only the nested FormMemoryThrottle
 * dialog changes it. F1 anywhere in the form opens a help topic.
 */
#region Using Directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BRASATEC.Application;
#endregion

namespace LClassWin
{
  /// <summary>
  /// Edits a copy of the application settings in its controls and writes them back only when OK is
  /// pressed.
  /// </summary>
  public class FormPreferences : System.Windows.Forms.Form
	{

    /// <summary>
    /// Controls created by InitializeComponent. The private properties below wrap them, so Load and
    /// OK never touch the controls directly.
    /// </summary>
    private System.Windows.Forms.Button btOK;
    private System.Windows.Forms.Button btCancel;
    private System.Windows.Forms.GroupBox groupBoxProjectFolder;
    private System.Windows.Forms.Label lblProjectFolder;
    private System.Windows.Forms.TextBox textBoxProjectFolder;
    private System.Windows.Forms.GroupBox groupBoxTextEditor;
    private System.Windows.Forms.GroupBox groupBoxOutputFiles;
    private System.Windows.Forms.Label lblOutputFiles;
    private System.Windows.Forms.CheckBox ckLCU;
    private System.Windows.Forms.CheckBox ckID;
    private System.Windows.Forms.CheckBox ckPxx;
    private System.Windows.Forms.CheckBox ckPROB;
    private System.Windows.Forms.CheckBox ckCSV;
    private System.Windows.Forms.CheckBox ckLOG;
    private System.Windows.Forms.GroupBox groupBoxMemFileSize;
    private System.Windows.Forms.GroupBox groupStartup;
    private System.Windows.Forms.CheckBox ckAutoMemManagement;
    private System.Windows.Forms.Button btManMemMangement;
    private System.Windows.Forms.Button btBrowseProjectFolder;
    private System.Windows.Forms.Label lblLocale;
    /// <summary>
    /// Holds the culture used to format CSV output; the CurrentCulture property reads and writes
    /// it.
    /// </summary>
    private BRASATEC.Forms.Controls.CSVCulturePicker pickCSVLocale;
    private System.Windows.Forms.Label lblLocaleHelp;
    /// <summary>
    /// Holds the web update check choice; the UpdateCheckOption property reads and writes it.
    /// </summary>
    private BRASATEC.Forms.Controls.VersionUpdateOptionView viewUpdateCheckOption;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox cbStartupOption;
    private BRASATEC.Forms.Controls.FontSelectionView viewFontSelector;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    private string ProjectFolder
    {
      // Read trimmed, so stray spaces typed around the path are never saved.
      get { return this.textBoxProjectFolder.Text.Trim(); }
      // A null value throws here, so the stored folder must be non-null.
      set { this.textBoxProjectFolder.Text = value.Trim(); }
    }

    /// <summary>
    /// Passes through to the font selector view, which keeps the chosen font between Load and OK.
    /// </summary>
    private System.Drawing.Font DataEditorFont
    {
      get { return this.viewFontSelector.Font; }
      set { this.viewFontSelector.Font = value; }
    }

    /// <summary>
    /// Each of the six output-file flags maps one checkbox to one IOptionalFiles key, used the same
    /// way in Load and in OK.
    /// </summary>
    private bool LCU
    {
      get { return this.ckLCU.Checked; }
      set { this.ckLCU.Checked = value; }
    }

    private bool ID
    {
      get { return this.ckID.Checked; }
      set { this.ckID.Checked = value; }
    }

    private bool Pxx
    {
      get { return this.ckPxx.Checked; }
      set { this.ckPxx.Checked = value; }
    }

    private bool CSV
    {
      get { return this.ckCSV.Checked; }
      set { this.ckCSV.Checked = value; }
    }

    private bool PROB
    {
      get { return this.ckPROB.Checked; }
      set { this.ckPROB.Checked = value; }
    }

    private bool LOG
    {
      get { return this.ckLOG.Checked; }
      set { this.ckLOG.Checked = value; }
    }

    /// <summary>
    /// The designer sets the picker's culture to null, so this reads null until Load assigns the
    /// stored culture.
    /// </summary>
    private System.Globalization.CultureInfo CurrentCulture
    {
      get { return this.pickCSVLocale.CurrentCulture; }
      set { this.pickCSVLocale.CurrentCulture = value; }
    }

    /// <summary>
    /// Maps the settings enum onto a single checkbox. Automatic checks it; any other value unchecks
    /// it and reads back as Manual.
    /// </summary>
    private MemoryManagementScheme MemScheme
    {
      get
      {
        return this.ckAutoMemManagement.Checked
          ? MemoryManagementScheme.Automatic
          : MemoryManagementScheme.Manual;
      }
      set
      {
        this.ckAutoMemManagement.Checked = value == 
          MemoryManagementScheme.Automatic;
        // Set directly because CheckedChanged fires only when Checked actually changes. Loading
        // Automatic over the designer default of true raises no event.
        this.btManMemMangement.Enabled = !this.ckAutoMemManagement.Checked;
      }
    }

    /// <summary>
    /// Not bound to any control. It holds the size chosen in FormMemoryThrottle until OK saves it.
    /// </summary>
    private int FileSize { get; set; }
    
    /// <summary>
    /// Hidden from the designer's property grid and from designer serialization, so
    /// InitializeComponent never assigns it.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    private StartupOption StartupOption
    {
      // Unboxing needs a selected item. A null SelectedValue throws here, so the combo must be
      // filled and assigned before OK is pressed.
      get { return (StartupOption)this.cbStartupOption.SelectedValue; }
      set { this.cbStartupOption.SelectedValue = value; }
    }

    /// <summary>
    /// Same designer attributes as StartupOption; the value is kept by the update option view.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    private WebUpdateCheckOptions UpdateCheckOption
    {
      get { return this.viewUpdateCheckOption.Option; }
      set { this.viewUpdateCheckOption.Option = value; }
    }

    /// <summary>
    /// Only builds and fills the controls. Stored settings are copied in later, when the Load event
    /// fires before the form is first shown.
    /// </summary>
    public FormPreferences()
    {
			this.InitializeComponent();
      // Runs after InitializeComponent because the combo box is created there. It fills the list
      // with every StartupOption value.
      BRASATEC.Forms.ComboBoxHelper<StartupOption>.CreateHelpers(ref this.cbStartupOption,
        BRASATEC.EnumerationExtensions.GetValues<StartupOption>());
    }

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.btOK = new System.Windows.Forms.Button();
      this.btCancel = new System.Windows.Forms.Button();
      this.groupBoxProjectFolder = new System.Windows.Forms.GroupBox();
      this.btBrowseProjectFolder = new System.Windows.Forms.Button();
      this.textBoxProjectFolder = new System.Windows.Forms.TextBox();
      this.lblProjectFolder = new System.Windows.Forms.Label();
      this.groupBoxTextEditor = new System.Windows.Forms.GroupBox();
      this.viewFontSelector = new BRASATEC.Forms.Controls.FontSelectionView();
      this.groupBoxOutputFiles = new System.Windows.Forms.GroupBox();
      this.lblLocaleHelp = new System.Windows.Forms.Label();
      this.lblLocale = new System.Windows.Forms.Label();
      this.pickCSVLocale = new BRASATEC.Forms.Controls.CSVCulturePicker();
      this.ckPROB = new System.Windows.Forms.CheckBox();
      this.ckCSV = new System.Windows.Forms.CheckBox();
      this.ckLCU = new System.Windows.Forms.CheckBox();
      this.ckID = new System.Windows.Forms.CheckBox();
      this.ckPxx = new System.Windows.Forms.CheckBox();
      this.ckLOG = new System.Windows.Forms.CheckBox();
      this.lblOutputFiles = new System.Windows.Forms.Label();
      this.groupBoxMemFileSize = new System.Windows.Forms.GroupBox();
      this.btManMemMangement = new System.Windows.Forms.Button();
      this.ckAutoMemManagement = new System.Windows.Forms.CheckBox();
      this.groupStartup = new System.Windows.Forms.GroupBox();
      this.viewUpdateCheckOption = new BRASATEC.Forms.Controls.VersionUpdateOptionView();
      this.label1 = new System.Windows.Forms.Label();
      this.cbStartupOption = new System.Windows.Forms.ComboBox();
      this.groupBoxProjectFolder.SuspendLayout();
      this.groupBoxTextEditor.SuspendLayout();
      this.groupBoxOutputFiles.SuspendLayout();
      this.groupBoxMemFileSize.SuspendLayout();
      this.groupStartup.SuspendLayout();
      this.SuspendLayout();
      // 
      // btOK
      // 
      this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btOK.Location = new System.Drawing.Point(288, 565);
      this.btOK.Name = "btOK";
      this.btOK.Size = new System.Drawing.Size(72, 23);
      this.btOK.TabIndex = 0;
      this.btOK.Text = "OK";
      this.btOK.Click += new System.EventHandler(this.btOK_Click);
      // 
      // btCancel
      // 
      this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btCancel.Location = new System.Drawing.Point(368, 565);
      this.btCancel.Name = "btCancel";
      this.btCancel.Size = new System.Drawing.Size(72, 23);
      this.btCancel.TabIndex = 1;
      this.btCancel.Text = "Cancel";
      this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
      // 
      // groupBoxProjectFolder
      // 
      this.groupBoxProjectFolder.Controls.Add(this.btBrowseProjectFolder);
      this.groupBoxProjectFolder.Controls.Add(this.textBoxProjectFolder);
      this.groupBoxProjectFolder.Controls.Add(this.lblProjectFolder);
      this.groupBoxProjectFolder.Location = new System.Drawing.Point(8, 4);
      this.groupBoxProjectFolder.Name = "groupBoxProjectFolder";
      this.groupBoxProjectFolder.Size = new System.Drawing.Size(444, 72);
      this.groupBoxProjectFolder.TabIndex = 2;
      this.groupBoxProjectFolder.TabStop = false;
      this.groupBoxProjectFolder.Text = "Project Folder";
      // 
      // btBrowseProjectFolder
      // 
      this.btBrowseProjectFolder.Location = new System.Drawing.Point(364, 40);
      this.btBrowseProjectFolder.Name = "btBrowseProjectFolder";
      this.btBrowseProjectFolder.Size = new System.Drawing.Size(72, 23);
      this.btBrowseProjectFolder.TabIndex = 2;
      this.btBrowseProjectFolder.Text = "Browse...";
      this.btBrowseProjectFolder.Click += new System.EventHandler(this.btBrowseProjectFolder_Click);
      // 
      // textBoxProjectFolder
      // 
      this.textBoxProjectFolder.Location = new System.Drawing.Point(8, 40);
      this.textBoxProjectFolder.Name = "textBoxProjectFolder";
      this.textBoxProjectFolder.Size = new System.Drawing.Size(348, 20);
      this.textBoxProjectFolder.TabIndex = 1;
      // 
      // lblProjectFolder
      // 
      this.lblProjectFolder.Location = new System.Drawing.Point(8, 16);
      this.lblProjectFolder.Name = "lblProjectFolder";
      this.lblProjectFolder.Size = new System.Drawing.Size(288, 16);
      this.lblProjectFolder.TabIndex = 0;
      this.lblProjectFolder.Text = "Use this folder as the default for new projects:";
      // 
      // groupBoxTextEditor
      // 
      this.groupBoxTextEditor.Controls.Add(this.viewFontSelector);
      this.groupBoxTextEditor.Location = new System.Drawing.Point(8, 80);
      this.groupBoxTextEditor.Name = "groupBoxTextEditor";
      this.groupBoxTextEditor.Size = new System.Drawing.Size(444, 56);
      this.groupBoxTextEditor.TabIndex = 3;
      this.groupBoxTextEditor.TabStop = false;
      this.groupBoxTextEditor.Text = "Data File Editor";
      // 
      // viewFontSelector
      // 
      this.viewFontSelector.Location = new System.Drawing.Point(8, 19);
      this.viewFontSelector.Name = "viewFontSelector";
      this.viewFontSelector.Size = new System.Drawing.Size(428, 23);
      this.viewFontSelector.TabIndex = 0;
      // 
      // groupBoxOutputFiles
      // 
      this.groupBoxOutputFiles.Controls.Add(this.lblLocaleHelp);
      this.groupBoxOutputFiles.Controls.Add(this.lblLocale);
      this.groupBoxOutputFiles.Controls.Add(this.pickCSVLocale);
      this.groupBoxOutputFiles.Controls.Add(this.ckPROB);
      this.groupBoxOutputFiles.Controls.Add(this.ckCSV);
      this.groupBoxOutputFiles.Controls.Add(this.ckLCU);
      this.groupBoxOutputFiles.Controls.Add(this.ckID);
      this.groupBoxOutputFiles.Controls.Add(this.ckPxx);
      this.groupBoxOutputFiles.Controls.Add(this.ckLOG);
      this.groupBoxOutputFiles.Controls.Add(this.lblOutputFiles);
      this.groupBoxOutputFiles.Location = new System.Drawing.Point(8, 140);
      this.groupBoxOutputFiles.Name = "groupBoxOutputFiles";
      this.groupBoxOutputFiles.Size = new System.Drawing.Size(444, 280);
      this.groupBoxOutputFiles.TabIndex = 4;
      this.groupBoxOutputFiles.TabStop = false;
      this.groupBoxOutputFiles.Text = "Output Files";
      // 
      // lblLocaleHelp
      // 
      this.lblLocaleHelp.AutoSize = true;
      this.lblLocaleHelp.Location = new System.Drawing.Point(8, 255);
      this.lblLocaleHelp.Name = "lblLocaleHelp";
      this.lblLocaleHelp.Size = new System.Drawing.Size(375, 13);
      this.lblLocaleHelp.TabIndex = 9;
      this.lblLocaleHelp.Text = "See Regional and Language Options in the Control Panel for more information.";
      // 
      // lblLocale
      // 
      this.lblLocale.AutoSize = true;
      this.lblLocale.Location = new System.Drawing.Point(8, 175);
      this.lblLocale.Name = "lblLocale";
      this.lblLocale.Size = new System.Drawing.Size(158, 13);
      this.lblLocale.TabIndex = 8;
      this.lblLocale.Text = "Save CSV data using this locale";
      // 
      // pickCSVLocale
      // 
      this.pickCSVLocale.CurrentCulture = null;
      this.pickCSVLocale.Location = new System.Drawing.Point(16, 192);
      this.pickCSVLocale.Name = "pickCSVLocale";
      this.pickCSVLocale.Size = new System.Drawing.Size(420, 60);
      this.pickCSVLocale.TabIndex = 7;
      // 
      // ckPROB
      // 
      this.ckPROB.Location = new System.Drawing.Point(16, 120);
      this.ckPROB.Name = "ckPROB";
      this.ckPROB.Size = new System.Drawing.Size(420, 16);
      this.ckPROB.TabIndex = 5;
      this.ckPROB.Text = "PROB (Comma-seperated respondent probabilities)";
      // 
      // ckCSV
      // 
      this.ckCSV.Location = new System.Drawing.Point(16, 100);
      this.ckCSV.Name = "ckCSV";
      this.ckCSV.Size = new System.Drawing.Size(420, 16);
      this.ckCSV.TabIndex = 4;
      this.ckCSV.Text = "CSV (Comma-seperated group part-worth estimates)";
      // 
      // ckLCU
      // 
      this.ckLCU.Location = new System.Drawing.Point(16, 40);
      this.ckLCU.Name = "ckLCU";
      this.ckLCU.Size = new System.Drawing.Size(420, 16);
      this.ckLCU.TabIndex = 1;
      this.ckLCU.Text = "LCU (Group part-worth estimates)";
      // 
      // ckID
      // 
      this.ckID.Location = new System.Drawing.Point(16, 60);
      this.ckID.Name = "ckID";
      this.ckID.Size = new System.Drawing.Size(420, 16);
      this.ckID.TabIndex = 2;
      this.ckID.Text = "ID (Respondent group memebership)";
      // 
      // ckPxx
      // 
      this.ckPxx.Location = new System.Drawing.Point(16, 80);
      this.ckPxx.Name = "ckPxx";
      this.ckPxx.Size = new System.Drawing.Size(420, 16);
      this.ckPxx.TabIndex = 3;
      this.ckPxx.Text = "Pxx (Respondent probabilities)";
      // 
      // ckLOG
      // 
      this.ckLOG.Location = new System.Drawing.Point(16, 140);
      this.ckLOG.Name = "ckLOG";
      this.ckLOG.Size = new System.Drawing.Size(420, 16);
      this.ckLOG.TabIndex = 6;
      this.ckLOG.Text = "LOG (Estimation history)";
      // 
      // lblOutputFiles
      // 
      this.lblOutputFiles.Location = new System.Drawing.Point(8, 20);
      this.lblOutputFiles.Name = "lblOutputFiles";
      this.lblOutputFiles.Size = new System.Drawing.Size(428, 16);
      this.lblOutputFiles.TabIndex = 0;
      this.lblOutputFiles.Text = "In addition to the standard output, create the following files during/after estim" +
          "ation:";
      // 
      // groupBoxMemFileSize
      // 
      this.groupBoxMemFileSize.Controls.Add(this.btManMemMangement);
      this.groupBoxMemFileSize.Controls.Add(this.ckAutoMemManagement);
      this.groupBoxMemFileSize.Location = new System.Drawing.Point(8, 426);
      this.groupBoxMemFileSize.Name = "groupBoxMemFileSize";
      this.groupBoxMemFileSize.Size = new System.Drawing.Size(444, 48);
      this.groupBoxMemFileSize.TabIndex = 5;
      this.groupBoxMemFileSize.TabStop = false;
      this.groupBoxMemFileSize.Text = "Memory Usage (Advanced)";
      // 
      // btManMemMangement
      // 
      this.btManMemMangement.Enabled = false;
      this.btManMemMangement.Location = new System.Drawing.Point(360, 16);
      this.btManMemMangement.Name = "btManMemMangement";
      this.btManMemMangement.Size = new System.Drawing.Size(75, 23);
      this.btManMemMangement.TabIndex = 1;
      this.btManMemMangement.Text = "Custom...";
      this.btManMemMangement.Click += new System.EventHandler(this.btManMemMangement_Click);
      // 
      // ckAutoMemManagement
      // 
      this.ckAutoMemManagement.Checked = true;
      this.ckAutoMemManagement.CheckState = System.Windows.Forms.CheckState.Checked;
      this.ckAutoMemManagement.Location = new System.Drawing.Point(8, 20);
      this.ckAutoMemManagement.Name = "ckAutoMemManagement";
      this.ckAutoMemManagement.Size = new System.Drawing.Size(344, 16);
      this.ckAutoMemManagement.TabIndex = 0;
      this.ckAutoMemManagement.Text = "Automatically determine memory usage (recommended)";
      this.ckAutoMemManagement.CheckedChanged += new System.EventHandler(this.ckAutoMemManagement_CheckedChanged);
      // 
      // groupStartup
      // 
      this.groupStartup.Controls.Add(this.viewUpdateCheckOption);
      this.groupStartup.Controls.Add(this.label1);
      this.groupStartup.Controls.Add(this.cbStartupOption);
      this.groupStartup.Location = new System.Drawing.Point(8, 480);
      this.groupStartup.Name = "groupStartup";
      this.groupStartup.Size = new System.Drawing.Size(444, 72);
      this.groupStartup.TabIndex = 6;
      this.groupStartup.TabStop = false;
      this.groupStartup.Text = "Startup Options";
      // 
      // viewUpdateCheckOption
      // 
      this.viewUpdateCheckOption.Location = new System.Drawing.Point(11, 40);
      this.viewUpdateCheckOption.Name = "viewUpdateCheckOption";
      this.viewUpdateCheckOption.Size = new System.Drawing.Size(281, 21);
      this.viewUpdateCheckOption.TabIndex = 4;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(10, 16);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(128, 13);
      this.label1.TabIndex = 3;
      this.label1.Text = "When the software starts,";
      // 
      // cbStartupOption
      // 
      this.cbStartupOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbStartupOption.FormattingEnabled = true;
      this.cbStartupOption.Location = new System.Drawing.Point(142, 13);
      this.cbStartupOption.Name = "cbStartupOption";
      this.cbStartupOption.Size = new System.Drawing.Size(247, 21);
      this.cbStartupOption.TabIndex = 2;
      // 
      // FormPreferences
      // 
      this.AcceptButton = this.btOK;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.btCancel;
      this.ClientSize = new System.Drawing.Size(458, 597);
      this.Controls.Add(this.groupStartup);
      this.Controls.Add(this.groupBoxMemFileSize);
      this.Controls.Add(this.groupBoxOutputFiles);
      this.Controls.Add(this.groupBoxTextEditor);
      this.Controls.Add(this.groupBoxProjectFolder);
      this.Controls.Add(this.btCancel);
      this.Controls.Add(this.btOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormPreferences";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Preferences";
      this.Load += new System.EventHandler(this.FormPreferences_Load);
      this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormPreferences_KeyUp);
      this.groupBoxProjectFolder.ResumeLayout(false);
      this.groupBoxProjectFolder.PerformLayout();
      this.groupBoxTextEditor.ResumeLayout(false);
      this.groupBoxOutputFiles.ResumeLayout(false);
      this.groupBoxOutputFiles.PerformLayout();
      this.groupBoxMemFileSize.ResumeLayout(false);
      this.groupStartup.ResumeLayout(false);
      this.groupStartup.PerformLayout();
      this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true for an explicit Dispose call and false from the finalizer; only in
			// the first case are managed components released.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Event Handlers and Overrides

    /// <summary>
    /// StartupOption can select a value only because the constructor has already filled the combo
    /// list.
    /// </summary>
    private void FormPreferences_Load(object sender, System.EventArgs e)
    {
      // Project Folder
      this.ProjectFolder = LClassApplication.AppSettings.ProjectFolder;

      // Data Editor Font
      this.DataEditorFont = LClassApplication.AppSettings.DataEditorFont;

      // Output Files
      IOptionalFiles optFiles = (IOptionalFiles)LClassApplication.AppSettings;
      // These file keys must match those passed to SetFileOption in btOK_Click, including the
      // upper-case "PXX" for the Pxx box.
      this.CSV = optFiles.GetFileOption("CSV");
      this.PROB = optFiles.GetFileOption("PROB");
      this.LCU = optFiles.GetFileOption("LCU");
      this.ID = optFiles.GetFileOption("ID");
      this.Pxx = optFiles.GetFileOption("PXX");
      this.LOG = optFiles.GetFileOption("LOG");
      // A null culture from settings leaves the picker in the same null state that the designer
      // set.
      this.CurrentCulture = LClassApplication.AppSettings.CurrentCulture;

      // Startup
      this.StartupOption = LClassApplication.AppSettings.StartupOption;
      // Copied into the view, so edits there reach AppSettings only through OK.
      this.UpdateCheckOption = LClassApplication.AppSettings.UpdateCheckOption;

      // Fonts
      this.DataEditorFont = LClassApplication.AppSettings.DataEditorFont;

      // Memory
      this.MemScheme = LClassApplication.AppSettings.MemoryScheme;
      // Only the first stored manual size is edited here. Indexing with [0] assumes at least one
      // size exists, and an empty list throws before the form shows.
      this.FileSize = LClassApplication.AppSettings.GetManualSizes(
        LClassApplication.AppSettings.ManualSizeList)[0];
    }

    /// <summary>
    /// Reverses FormPreferences_Load: each wrapping property is read and stored into the shared
    /// AppSettings object, with no validation of the folder or culture.
    /// </summary>
    private void btOK_Click(object sender, System.EventArgs e)
    {
      // Project Folder
      LClassApplication.AppSettings.ProjectFolder = this.ProjectFolder;

      // Data Editor Font
      LClassApplication.AppSettings.DataEditorFont = this.DataEditorFont;

      // Output Files
      IOptionalFiles optFiles = (IOptionalFiles)LClassApplication.AppSettings;
      // Same keys as on load. A key outside the known file options throws.
      optFiles.SetFileOption("CSV", this.CSV);
      optFiles.SetFileOption("PROB", this.PROB);
      optFiles.SetFileOption("LCU", this.LCU);
      optFiles.SetFileOption("ID", this.ID);
      optFiles.SetFileOption("PXX", this.Pxx);
      optFiles.SetFileOption("LOG", this.LOG);

      // Startup
      LClassApplication.AppSettings.StartupOption = this.StartupOption;
      // Read from the view as it stands when OK is clicked.
      LClassApplication.AppSettings.UpdateCheckOption = this.UpdateCheckOption;

      // Fonts
      LClassApplication.AppSettings.DataEditorFont = this.DataEditorFont;

      // Memory
      LClassApplication.AppSettings.MemoryScheme = this.MemScheme;
      // The manual size list is written back as a single-element array holding just the edited
      // value, matching how it was read on load.
      LClassApplication.AppSettings.SetManualSizes(
        LClassApplication.AppSettings.ManualSizeList, new Int32[] {this.FileSize});

      // Settings are written only on this path. btOK has no designer DialogResult, so the dialog
      // closes here after everything is stored.
      this.DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// btCancel is also the form's CancelButton with a designer DialogResult of Cancel, so Escape
    /// closes the dialog the same way, with nothing written.
    /// </summary>
    private void btCancel_Click(object sender, System.EventArgs e)
    {
      // Nothing is written on cancel, so AppSettings keeps the values loaded in
      // FormPreferences_Load.
      this.DialogResult = DialogResult.Cancel;
    }

    private void btBrowseProjectFolder_Click(object sender, System.EventArgs e)
    {
      // Created fresh on each click and not seeded with the current text, so the browser opens at
      // its default location.
      FolderBrowserDialog dialog = new FolderBrowserDialog();
      // A cancelled browse leaves the typed folder unchanged.
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        // Stored as returned; surrounding spaces would be removed later by the ProjectFolder
        // getter.
        this.textBoxProjectFolder.Text = dialog.SelectedPath;
      }
      // Released once its result has been read.
      dialog.Dispose();
    }

    private void btManMemMangement_Click(object sender, System.EventArgs e)
    {
      // A fresh throttle dialog per click, seeded with the size loaded from settings or chosen on
      // an earlier click.
      FormMemoryThrottle form = new FormMemoryThrottle();
      form.FileSize = this.FileSize;
      // Keeps the previous size if the throttle dialog is cancelled. The new size is persisted
      // only when this dialog's OK is pressed.
      if (form.ShowDialog() == DialogResult.OK)
      {
        this.FileSize = form.FileSize;
      }
      // Disposed after FileSize has been copied out, whether OK or Cancel was chosen.
      form.Dispose();
    }

    /// <summary>
    /// Keeps the Custom button usable only under manual memory management. Unchecking the box gives
    /// Checked false and so Enabled true; checking it disables the button again.
    /// </summary>
    private void ckAutoMemManagement_CheckedChanged(object sender, System.EventArgs e)
    {
      this.btManMemMangement.Enabled = !this.ckAutoMemManagement.Checked;
    }

    private void FormPreferences_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // KeyPreview is on, so F1 reaches the form even while a child control has focus.
      if (e.KeyCode == Keys.F1)
      {
        // The form is passed as the owner of the help window. Setting Handled marks F1 as handled
        // by the form.
        LClassApplication.ShowHelpTopic(this, "Introduction");
        e.Handled = true;
      }
    }

		#endregion

	}
}
