/*
 * A small tool window with a progress bar, a message label and a Cancel button, whose properties
 * pass straight through to those controls. Canceled becomes true on the first Cancel click and
 * nothing here resets it, so each form instance serves one operation. AllowCancel is simply the
 * Cancel button's Enabled state. That button is also the form's CancelButton, so pressing Escape
 * activates it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace LClassWin.LClassCommon
{
	public class FormProgressMeter : System.Windows.Forms.Form
	{

		#region Variables
		private SmoothProgressBar	smoothProgressBar;
		private Label				lblMessage;
		private Button				btCancel;
		private bool				bCanceled;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Properties
		public bool AllowCancel
		{
			get{ return btCancel.Enabled; }
			set{ btCancel.Enabled = value; }
		}
		public bool Canceled
		{
			get{ return bCanceled; }
		}
		public int Minimum
		{
			get{ return smoothProgressBar.Minimum; }
			set{ smoothProgressBar.Minimum = value; }
		}
		public int Maximum
		{
			get{ return smoothProgressBar.Maximum; }
			set{ smoothProgressBar.Maximum = value; }
		}
		public int Increment
		{
			get{ return smoothProgressBar.Step; }
			set{ smoothProgressBar.Step = value; }
		}
		public int Value
		{
			get{ return smoothProgressBar.Value; }
			set{ smoothProgressBar.Value = value; }
		}
		public string Message
		{
			get{ return lblMessage.Text; }
			set{ lblMessage.Text = value; }
		}
		#endregion

		#region Constructors
		public FormProgressMeter()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion
		
		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblMessage = new System.Windows.Forms.Label();
			this.btCancel = new System.Windows.Forms.Button();
			this.smoothProgressBar = new SmoothProgressBar();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(4, 32);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(356, 32);
			this.lblMessage.TabIndex = 1;
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(364, 4);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 24);
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "Cancel";
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// smoothProgressBar
			// 
			this.smoothProgressBar.BackColor = System.Drawing.SystemColors.Control;
			this.smoothProgressBar.ForeColor = System.Drawing.SystemColors.ControlText;
			this.smoothProgressBar.Location = new System.Drawing.Point(4, 4);
			this.smoothProgressBar.Maximum = 100;
			this.smoothProgressBar.Minimum = 0;
			this.smoothProgressBar.Name = "smoothProgressBar";
			this.smoothProgressBar.ProgressBarColor = System.Drawing.SystemColors.ControlDark;
			this.smoothProgressBar.Size = new System.Drawing.Size(356, 24);
			this.smoothProgressBar.Step = 1;
			this.smoothProgressBar.TabIndex = 3;
			this.smoothProgressBar.Value = 0;
			// 
			// FormProgressMeter
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(442, 68);
			this.Controls.Add(this.smoothProgressBar);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.lblMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormProgressMeter";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Progress";
			this.ResumeLayout(false);

		}
		#endregion

		#region Dispose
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
		#endregion

		#region btCancel_Click
		private void btCancel_Click(object sender, System.EventArgs e)
		{
			// This only sets a flag. The running work has to poll Canceled (through
			// ProgressMeter.CheckForCancel) and stop by itself.
			bCanceled = true;
		}
		#endregion
	}
}
