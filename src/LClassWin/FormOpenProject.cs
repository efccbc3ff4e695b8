/*
 * A modal dialog that lets the user start a new project from a CHO/CHS data file or open an
 * existing .lclass project, and also pick a startup option. Each radio button enables its own text
 * box, browse button and description. It then re-runs its text box's check, which sets the OK
 * button's caption and enabled state from the extender's IsValid result. Enabling or disabling OK
 * in turn shows or clears the error icon beside it. Clicking OK records the open type and path;
 * callers read OpenType, DataFile and StartupOption afterwards, and may set ProjectFolder
 * beforehand to seed the browse dialogs.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BRASATEC;
using BRASATEC.Forms;

namespace LClassWin
{
	public class FormOpenProject : System.Windows.Forms.Form
	{
		#region Enumerations
		public enum OpenTypes
		{
			CreateNew,
			OpenExisting,
		}
		#endregion Enumerations
		#region Class Members
		private System.Windows.Forms.Label lblProjectOptions;
		private System.Windows.Forms.RadioButton rdOpenDataFile;
		private System.Windows.Forms.TextBox textBoxDataFile;
		private System.Windows.Forms.Button btBrowseDataFile;
		private System.Windows.Forms.Label lblDataFileDesc;
		private System.Windows.Forms.RadioButton rdOpenProjectFile;
		private System.Windows.Forms.TextBox textBoxProjectFile;
		private System.Windows.Forms.Button btBrowseProjectFile;
		private System.Windows.Forms.Label lblProjectFileDesc;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.ErrorProvider errorProviderOK;
		private BRASATEC.Forms.FileNameTextBoxExtender fileNameTextBoxExtender;
		private Label label1;
		private ComboBox cbStartupOption;

		private string strProjectFolder = string.Empty;
		/// <summary>
		/// Stays at CreateNew, the enum's first member, until OK is clicked.
		/// </summary>
		private OpenTypes enumOpenType;
		/// <summary>
		/// Holds the data file path for CreateNew, or the project file path for OpenExisting.
		/// </summary>
		private string strDataFile = string.Empty;
		private System.ComponentModel.IContainer components;
		#endregion Class Members
		#region Constructor
		public FormOpenProject()
		{
			InitializeComponent();

			// Fills the combo with every StartupOption value. This must come after
			// InitializeComponent, which creates cbStartupOption.
			ComboBoxHelper<BRASATEC.Application.StartupOption>.
				CreateHelpers(ref cbStartupOption, EnumerationExtensions.GetValues<BRASATEC.Application.StartupOption>());
		}
		#endregion Constructor
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOpenProject));
			this.lblProjectOptions = new System.Windows.Forms.Label();
			this.rdOpenDataFile = new System.Windows.Forms.RadioButton();
			this.textBoxDataFile = new System.Windows.Forms.TextBox();
			this.btBrowseDataFile = new System.Windows.Forms.Button();
			this.lblDataFileDesc = new System.Windows.Forms.Label();
			this.rdOpenProjectFile = new System.Windows.Forms.RadioButton();
			this.textBoxProjectFile = new System.Windows.Forms.TextBox();
			this.btBrowseProjectFile = new System.Windows.Forms.Button();
			this.lblProjectFileDesc = new System.Windows.Forms.Label();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.errorProviderOK = new System.Windows.Forms.ErrorProvider(this.components);
			this.fileNameTextBoxExtender = new BRASATEC.Forms.FileNameTextBoxExtender(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.cbStartupOption = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderOK)).BeginInit();
			this.SuspendLayout();
			// 
			// lblProjectOptions
			// 
			this.lblProjectOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblProjectOptions.Location = new System.Drawing.Point(8, 8);
			this.lblProjectOptions.Name = "lblProjectOptions";
			this.lblProjectOptions.Size = new System.Drawing.Size(456, 16);
			this.lblProjectOptions.TabIndex = 0;
			this.lblProjectOptions.Text = "To begin using Latent Class, please choose from the following options:";
			// 
			// rdOpenDataFile
			// 
			this.rdOpenDataFile.Checked = true;
			this.rdOpenDataFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rdOpenDataFile.Location = new System.Drawing.Point(24, 40);
			this.rdOpenDataFile.Name = "rdOpenDataFile";
			this.rdOpenDataFile.Size = new System.Drawing.Size(440, 16);
			this.rdOpenDataFile.TabIndex = 1;
			this.rdOpenDataFile.TabStop = true;
			this.rdOpenDataFile.Text = "Open a data file in the CHO or CHS format:";
			this.rdOpenDataFile.CheckedChanged += new System.EventHandler(this.rdOpenDataFile_CheckedChanged);
			// 
			// fileNameTextBoxExtender
			// 
			this.fileNameTextBoxExtender.SetEnabled(this.textBoxDataFile, true);
			this.fileNameTextBoxExtender.SetErrorColor(this.textBoxDataFile, System.Drawing.Color.Red);
			this.fileNameTextBoxExtender.SetExtensions(this.textBoxDataFile, ".cho; .chs");
			// 
			// textBoxDataFile
			// 
			this.textBoxDataFile.Location = new System.Drawing.Point(40, 56);
			this.textBoxDataFile.Name = "textBoxDataFile";
			this.textBoxDataFile.Size = new System.Drawing.Size(360, 20);
			this.textBoxDataFile.TabIndex = 2;
			this.textBoxDataFile.TextChanged += new System.EventHandler(this.textBoxDataFile_TextChanged);
			// 
			// btBrowseDataFile
			// 
			this.btBrowseDataFile.Location = new System.Drawing.Point(408, 56);
			this.btBrowseDataFile.Name = "btBrowseDataFile";
			this.btBrowseDataFile.Size = new System.Drawing.Size(80, 20);
			this.btBrowseDataFile.TabIndex = 3;
			this.btBrowseDataFile.Text = "Browse...";
			this.btBrowseDataFile.Click += new System.EventHandler(this.btBrowseDataFile_Click);
			// 
			// lblDataFileDesc
			// 
			this.lblDataFileDesc.Location = new System.Drawing.Point(40, 80);
			this.lblDataFileDesc.Name = "lblDataFileDesc";
			this.lblDataFileDesc.Size = new System.Drawing.Size(392, 40);
			this.lblDataFileDesc.TabIndex = 4;
			this.lblDataFileDesc.Text = resources.GetString("lblDataFileDesc.Text");
			// 
			// rdOpenProjectFile
			// 
			this.rdOpenProjectFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rdOpenProjectFile.Location = new System.Drawing.Point(24, 136);
			this.rdOpenProjectFile.Name = "rdOpenProjectFile";
			this.rdOpenProjectFile.Size = new System.Drawing.Size(440, 16);
			this.rdOpenProjectFile.TabIndex = 5;
			this.rdOpenProjectFile.Text = "Open an existing Latent Class project:";
			this.rdOpenProjectFile.CheckedChanged += new System.EventHandler(this.rdOpenProjectFile_CheckedChanged);
			// 
			// fileNameTextBoxExtender
			// 
			this.fileNameTextBoxExtender.SetEnabled(this.textBoxProjectFile, true);
			this.fileNameTextBoxExtender.SetErrorColor(this.textBoxProjectFile, System.Drawing.Color.Red);
			this.fileNameTextBoxExtender.SetExtensions(this.textBoxProjectFile, ".lclass");
			// 
			// textBoxProjectFile
			// 
			this.textBoxProjectFile.Location = new System.Drawing.Point(40, 152);
			this.textBoxProjectFile.Name = "textBoxProjectFile";
			this.textBoxProjectFile.Size = new System.Drawing.Size(360, 20);
			this.textBoxProjectFile.TabIndex = 6;
			this.textBoxProjectFile.TextChanged += new System.EventHandler(this.textBoxProjectFile_TextChanged);
			// 
			// btBrowseProjectFile
			// 
			this.btBrowseProjectFile.Location = new System.Drawing.Point(408, 152);
			this.btBrowseProjectFile.Name = "btBrowseProjectFile";
			this.btBrowseProjectFile.Size = new System.Drawing.Size(80, 20);
			this.btBrowseProjectFile.TabIndex = 7;
			this.btBrowseProjectFile.Text = "Browse...";
			this.btBrowseProjectFile.Click += new System.EventHandler(this.btBrowseProjectFile_Click);
			// 
			// lblProjectFileDesc
			// 
			this.lblProjectFileDesc.Location = new System.Drawing.Point(40, 176);
			this.lblProjectFileDesc.Name = "lblProjectFileDesc";
			this.lblProjectFileDesc.Size = new System.Drawing.Size(392, 32);
			this.lblProjectFileDesc.TabIndex = 8;
			this.lblProjectFileDesc.Text = "Project settings (.lclass) files contain all information (except choice data) abo" +
			    "ut the project and run specifications.";
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(304, 224);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(80, 23);
			this.btCancel.TabIndex = 11;
			this.btCancel.Text = "Cancel";
			// 
			// btOK
			// 
			this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.errorProviderOK.SetError(this.btOK, "To continue, a file must be specified.");
			this.errorProviderOK.SetIconPadding(this.btOK, 8);
			this.btOK.Location = new System.Drawing.Point(392, 224);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(80, 23);
			this.btOK.TabIndex = 12;
			this.btOK.Text = "Finish";
			this.btOK.EnabledChanged += new System.EventHandler(this.btOK_EnabledChanged);
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// errorProviderOK
			// 
			this.errorProviderOK.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProviderOK.ContainerControl = this;
			this.errorProviderOK.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProviderOK.Icon")));
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 229);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 13);
			this.label1.TabIndex = 9;
			this.label1.Text = "On startup,";
			// 
			// cbStartupOption
			// 
			this.cbStartupOption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cbStartupOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStartupOption.FormattingEnabled = true;
			this.cbStartupOption.Location = new System.Drawing.Point(77, 226);
			this.cbStartupOption.Name = "cbStartupOption";
			this.cbStartupOption.Size = new System.Drawing.Size(150, 21);
			this.cbStartupOption.TabIndex = 10;
			// 
			// FormOpenProject
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(506, 256);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbStartupOption);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.lblProjectFileDesc);
			this.Controls.Add(this.textBoxProjectFile);
			this.Controls.Add(this.textBoxDataFile);
			this.Controls.Add(this.rdOpenDataFile);
			this.Controls.Add(this.btBrowseProjectFile);
			this.Controls.Add(this.rdOpenProjectFile);
			this.Controls.Add(this.lblDataFileDesc);
			this.Controls.Add(this.btBrowseDataFile);
			this.Controls.Add(this.lblProjectOptions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormOpenProject";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Project Wizard";
			this.Load += new System.EventHandler(this.FormOpenProject_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormOpenProject_KeyUp);
			((System.ComponentModel.ISupportInitialize)(this.errorProviderOK)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Properties
		public string ProjectFolder
		{
			set
			{
				strProjectFolder = value;
			}
		}
		public OpenTypes OpenType
		{
			get
			{
				return enumOpenType;
			}
		}
		public string DataFile
		{
			get
			{
				return strDataFile;
			}
		}
		public BRASATEC.Application.StartupOption StartupOption
		{
			get
			{
				return (BRASATEC.Application.StartupOption)cbStartupOption.SelectedValue;
			}
			set
			{
				cbStartupOption.SelectedValue = value;
			}
		}
		#endregion
		#region Form Events
		#region Form
		private void FormOpenProject_Load(object sender, System.EventArgs e)
		{
			// The designer checks rdOpenDataFile, so these calls sync control states at load,
			// leaving OK captioned "Next >". Each handler only touches OK when its own radio is
			// checked, so their order does not change the result.
			this.rdOpenDataFile_CheckedChanged(this, System.EventArgs.Empty);
			this.rdOpenProjectFile_CheckedChanged(this, System.EventArgs.Empty);
		}
		private void FormOpenProject_KeyUp(object sender, KeyEventArgs e)
		{
			// KeyPreview is set on the form, so F1 reaches here whichever child control has focus.
			if (e.KeyCode == Keys.F1)
			{
				LClassApplication.ShowHelpTopic(this, "Introduction");
				e.Handled = true;
			}
		}
		#endregion
		#region OK Button
		private void btOK_Click(object sender, System.EventArgs e)
		{
			// With the designer's two radio buttons in one container, exactly one of these
			// branches runs.
			if (this.rdOpenDataFile.Checked)
			{
				enumOpenType = OpenTypes.CreateNew;
				strDataFile = textBoxDataFile.Text;
			}
			else if (this.rdOpenProjectFile.Checked)
			{
				enumOpenType = OpenTypes.OpenExisting;
				// DataFile carries the project path in this case, so callers must check OpenType
				// before using it.
				strDataFile = this.textBoxProjectFile.Text;
			}

			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void btBrowseDataFile_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Filter = LClassProject.LClassProjectInfo.DataFileFilter;
			dlg.CheckFileExists = true;
			dlg.AddExtension = true;
			dlg.DefaultExt = "cho";
			// strProjectFolder is empty unless ProjectFolder was set before the dialog was shown.
			dlg.InitialDirectory = strProjectFolder;
			dlg.RestoreDirectory = true;
			dlg.Title = "Browse to the location of the data file";

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				this.textBoxDataFile.Text = dlg.FileName;
			}
		}
		private void btBrowseProjectFile_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Filter = LClassProject.LClassProjectInfo.FileFilter;
			dlg.CheckFileExists = true;
			dlg.AddExtension = true;
			dlg.DefaultExt = "lclass";
			dlg.InitialDirectory = strProjectFolder;
			dlg.RestoreDirectory = true;
			dlg.Title = "Browse to the location of the project file";

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				this.textBoxProjectFile.Text = dlg.FileName;
			}
		}
		#endregion
		#region Data File
		private void rdOpenDataFile_CheckedChanged(object sender, System.EventArgs e)
		{
			textBoxDataFile.Enabled = this.rdOpenDataFile.Checked;
			btBrowseDataFile.Enabled = rdOpenDataFile.Checked;
			lblDataFileDesc.Enabled = rdOpenDataFile.Checked;
			
			// OK's state was last set by whichever option was active, so it is re-evaluated for
			// this option on every toggle.
			textBoxDataFile_TextChanged(this, System.EventArgs.Empty);
		}
		private void textBoxDataFile_TextChanged(object sender, EventArgs e)
		{
			// This guard stops a text change in the inactive option from overriding the OK state
			// set by the active one.
			if (this.rdOpenDataFile.Checked)
			{
				this.btOK.Text = "Next >";
				this.btOK.Enabled = fileNameTextBoxExtender.IsValid(textBoxDataFile);
			}
		}
		#endregion
		#region Project
		private void rdOpenProjectFile_CheckedChanged(object sender, System.EventArgs e)
		{
			textBoxProjectFile.Enabled = rdOpenProjectFile.Checked;
			btBrowseProjectFile.Enabled = rdOpenProjectFile.Checked;
			lblProjectFileDesc.Enabled = rdOpenProjectFile.Checked;
			
			textBoxProjectFile_TextChanged(this, System.EventArgs.Empty);
		}
		private void textBoxProjectFile_TextChanged(object sender, EventArgs e)
		{
			if (this.rdOpenProjectFile.Checked)
			{
				this.btOK.Text = "Finish";
				this.btOK.Enabled = fileNameTextBoxExtender.IsValid(textBoxProjectFile);
			}
		}

		private void btOK_EnabledChanged(object sender, EventArgs e)
		{
			if (this.btOK.Enabled)
			{
				// An empty message clears the ErrorProvider icon; the designer sets the message
				// initially, and this handler keeps it in step with OK.
				this.errorProviderOK.SetError(this.btOK, "");
			}
			else
			{
				this.errorProviderOK.SetError(this.btOK, "To continue, a file must be specified.");
			}
		}
		#endregion
		#endregion Form Events
	}
}
