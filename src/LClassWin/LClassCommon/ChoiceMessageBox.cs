/*
 * Shows a modal dialog with a question icon, a message and two buttons whose labels the caller
 * supplies, and reports which button was pressed. Each button's click handler records its choice
 * in ChoiceResult. Both buttons carry DialogResult.OK, so either click closes the dialog. If the
 * form closes some other way, ChoiceResult keeps its default value, ChoiceA.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace LClassWin.LClassCommon
{
	/// <summary>
	/// Encapsulates a <see cref="System.Windows.Forms.MessageBox"/> with multiple buttons
	/// </summary>
	public class ChoiceMessageBox
	{
		#region Constructors
		private ChoiceMessageBox()
		{}

		/// <summary>Shows a two button message box with the given parameters.</summary>
		/// <param name="strText">The text to be dispalyed in the message box</param>
		/// <param name="strCaption">The caption for the <see cref="ChoiceMessageBox"/></param>
		/// <param name="strChoiceA">The text for the Choice A button</param>
		/// <param name="strChoiceB">The text for the Choice B button</param>
		/// <returns>The <see cref="ChoiceMessageBoxResult"/> indicating which button was pressed</returns>
		public static ChoiceMessageBoxResult Show(string strText, string strCaption, string strChoiceA, string strChoiceB)
		{
			// ChoiceResult is read before the using block disposes the form.
			using (FormChoiceMessageBox form = new FormChoiceMessageBox(strText,strCaption,strChoiceA,strChoiceB))
			{
				form.ShowDialog();

				return form.ChoiceResult;
			}
		}
		#endregion	

		#region FormChoiceMessageBox
		private class FormChoiceMessageBox : System.Windows.Forms.Form
		{
			public ChoiceMessageBoxResult ChoiceResult;

			private System.Windows.Forms.Button btChoiceA;
			private System.Windows.Forms.Button btChoiceB;
			private System.Windows.Forms.Label lblMessageText;
			private System.Windows.Forms.PictureBox pictureBox1;
			private System.ComponentModel.Container components = null;

			public FormChoiceMessageBox( string strText, string strCaption, string strChoiceA, string strChoiceB )
			{
				InitializeComponent();

				// These are the margins around the message label in the designer layout, measured
				// before the form is resized.
				int iW = this.Width-this.lblMessageText.Width;
				int iH = this.Height-this.lblMessageText.Height;
				Label label = new Label();
				label.AutoSize = true;
				label.Text = strText;
				// Measures the text wrapped to the temporary label's width, with height capped at
				// 5000. The form is then resized to that size plus the margins. The message label
				// is anchored on all sides, so it stretches to match.
				SizeF sz = new SizeF(label.Width,5000);
				Graphics gr = Graphics.FromHwnd(label.Handle);
				SizeF nsz = gr.MeasureString(label.Text,label.Font,sz);
				gr.Dispose();
				this.Width = label.Width+iW;
				this.Height = Convert.ToInt32(nsz.Height)+iH;
				label.Dispose();

				lblMessageText.Text = strText;
				Text = strCaption;
				btChoiceA.Text = strChoiceA;
				btChoiceB.Text = strChoiceB;
			}

			private void InitializeComponent()
			{
				this.btChoiceA = new System.Windows.Forms.Button();
				this.btChoiceB = new System.Windows.Forms.Button();
				this.lblMessageText = new System.Windows.Forms.Label();
				this.pictureBox1 = new System.Windows.Forms.PictureBox();
				this.SuspendLayout();
				// 
				// btChoiceA
				// 
				this.btChoiceA.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
				this.btChoiceA.Location = new System.Drawing.Point(172, 88);
				this.btChoiceA.Name = "btChoiceA";
				this.btChoiceA.Size = new System.Drawing.Size(80, 23);
				this.btChoiceA.TabIndex = 0;
				this.btChoiceA.Text = "ChoiceA";
				this.btChoiceA.Click += new System.EventHandler(this.btChoiceA_Click);
				this.btChoiceA.DialogResult = System.Windows.Forms.DialogResult.OK;// 
				// btChoiceB
				// 
				this.btChoiceB.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
				this.btChoiceB.Location = new System.Drawing.Point(260, 88);
				this.btChoiceB.Name = "btChoiceB";
				this.btChoiceB.Size = new System.Drawing.Size(80, 23);
				this.btChoiceB.TabIndex = 1;
				this.btChoiceB.Text = "ChoiceB";
				this.btChoiceB.Click += new System.EventHandler(this.btChoiceB_Click);
				this.btChoiceB.DialogResult = System.Windows.Forms.DialogResult.OK;// 
				// lblMessageText
				// 
				this.lblMessageText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
					| System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right)));
				this.lblMessageText.Location = new System.Drawing.Point(56, 8);
				this.lblMessageText.Name = "lblMessageText";
				this.lblMessageText.Size = new System.Drawing.Size(448, 56);
				this.lblMessageText.TabIndex = 2;
				this.lblMessageText.Text = "Message Text";
				// 
				// pictureBox1
				// 
				this.pictureBox1.Image = new Bitmap(this.GetType(), "Resources.Question.ico");
				this.pictureBox1.Location = new System.Drawing.Point(8, 8);
				this.pictureBox1.Name = "pictureBox1";
				this.pictureBox1.Size = new System.Drawing.Size(32, 32);
				this.pictureBox1.TabIndex = 3;
				this.pictureBox1.TabStop = false;
				// 
				// FormChoiceMessageBox
				// 
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				this.ClientSize = new System.Drawing.Size(514, 120);
				this.Controls.Add(this.pictureBox1);
				this.Controls.Add(this.lblMessageText);
				this.Controls.Add(this.btChoiceB);
				this.Controls.Add(this.btChoiceA);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
				this.ControlBox = false;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "FormChoiceMessageBox";
				this.ShowInTaskbar = false;
				this.Text = "FormChoiceMessageBox";
				this.ResumeLayout(false);
			}

			protected override void Dispose( bool disposing )
			{
				if( disposing )
				{
					if ( components != null ) 
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}

			private void btChoiceA_Click(object sender, System.EventArgs e)
			{
				ChoiceResult = ChoiceMessageBoxResult.ChoiceA;
			}

			private void btChoiceB_Click(object sender, System.EventArgs e)
			{
				ChoiceResult = ChoiceMessageBoxResult.ChoiceB;
			}
		}
		#endregion

		#region ChoiceMessageBoxResult
		public enum ChoiceMessageBoxResult
		{
			/// <summary>User pressed Choice A</summary>
			ChoiceA,
			/// <summary>User pressed Choice B</summary>
			ChoiceB,
		}
		#endregion
	}
}
