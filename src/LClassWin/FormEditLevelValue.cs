/*
 * Shows a fixed-size modal dialog for editing one signed decimal number. A numeric extender limits
 * what the text box accepts, and LevelValue writes the text and parses it back on each read. OK
 * and Cancel, also reached by Enter and Esc, close the dialog through DialogResult, and F1 opens a
 * help topic.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BRASATEC.Application;
using BRASATEC.Application.Licensing;
using BRASATEC.Forms;

namespace LClassWin
{
	/// <summary>
	/// Modal dialog for one numeric level. OK and Cancel set DialogResult, so read LevelValue only
	/// after ShowDialog returns OK.
	/// </summary>
	public class FormEditLevelValue : System.Windows.Forms.Form
	{
		#region Member Variables

		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.TextBox textBoxValue;

		/// <summary>
		/// InitializeComponent sets it to accept decimals and negatives across the whole double
		/// range, with a default of 0 and a red error colour.
		/// </summary>
		private BRASATEC.Forms.NumericTextBoxExtender numericTextBoxExtender;

		private System.ComponentModel.IContainer components;
		
		#endregion

		#region Properties

		public double LevelValue
		{
			// Parses the current text on every read, so it returns what the user typed rather than
			// the last value set.
			get { return BRASATEC.Data.SafeConvert.ToDouble(textBoxValue.Text); }
			set
			{ 
				// Formatted with the current culture, so the text shows the user's decimal
				// separator.
				textBoxValue.Text = value.ToString();
			}
		}

		#endregion

		#region Constructor/Destructor
		//
		// Designer
		//
		public FormEditLevelValue()
		{
			InitializeComponent();
		}

		#endregion

		#region Designed Code
		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		//
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.textBoxValue = new System.Windows.Forms.TextBox();
			this.numericTextBoxExtender = new BRASATEC.Forms.NumericTextBoxExtender(this.components);
			this.SuspendLayout();
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(8, 40);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(56, 23);
			this.btOK.TabIndex = 0;
			this.btOK.Text = "OK";
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(72, 40);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(56, 23);
			this.btCancel.TabIndex = 1;
			this.btCancel.Text = "Cancel";
			// 
			// textBoxValue
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxValue, true);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxValue, true);
			this.numericTextBoxExtender.SetDefault(this.textBoxValue, 0D);
			this.numericTextBoxExtender.SetEnabled(this.textBoxValue, true);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxValue, System.Drawing.Color.Red);
			this.textBoxValue.Location = new System.Drawing.Point(8, 8);
			this.numericTextBoxExtender.SetMax(this.textBoxValue, 1.7976931348623157E+308D);
			this.numericTextBoxExtender.SetMin(this.textBoxValue, -1.7976931348623157E+308D);
			this.textBoxValue.Name = "textBoxValue";
			this.textBoxValue.Size = new System.Drawing.Size(120, 20);
			this.textBoxValue.TabIndex = 2;
			this.textBoxValue.Text = "";
			this.textBoxValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxValue.WordWrap = false;
			// 
			// FormEditLevelValue
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(138, 72);
			this.Controls.Add(this.textBoxValue);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEditLevelValue";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Level Value";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormEditLevelValue_KeyUp);
			this.ResumeLayout(false);

		}
		#endregion

		#region Overrides

		protected override void Dispose( bool disposing )
		{
			// Components are released only on explicit disposal, not on the finalizer path.
			if( disposing )
				if (components != null) 
				{
					components.Dispose();
				}
			base.Dispose( disposing );
		}

		#endregion

		#region Event Handlers

		private void FormEditLevelValue_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview lets the form see F1 before the text box does, and Handled stops the key
			// going any further.
			if (e.KeyCode == Keys.F1) 
			{
				BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>.ShowHelpTopic(this, "tabPageAttributes");

				e.Handled = true;
			}
		}

		#endregion
	}
}
