/*
 * This drop-down lists all specific cultures, sorted by native name. Choosing one shows a sample
 * CSV line built with that culture's list separator and number format. CurrentCulture reads and
 * writes the combo selection directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

namespace BRASATEC.Forms.Controls
{
	public class CSVCulturePicker : UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ComboBox cbCultures;
		private System.Windows.Forms.Label lblHelp;

		public CSVCulturePicker()
		{
			InitializeComponent();
			cbCultures.Items.AddRange(CultureInfo.GetCultures(CultureTypes.SpecificCultures));
		}

		public CultureInfo CurrentCulture
		{
			get{ return (CultureInfo)cbCultures.SelectedItem; }
			set{ cbCultures.SelectedItem = value; }
		}

		private void cbCultures_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The index is -1 when the selection is cleared, and the cast below would then fail.
			if( cbCultures.SelectedIndex != -1 )
			{
				lblHelp.Text = ExpectedCSVFormat((CultureInfo)cbCultures.SelectedItem);
			}
		}

		/// <summary>
		/// For en-US this gives "1, 1.123, 2.234, 3.345, ...". For de-DE it gives "1; 1,123; 2,234;
		/// 3,345; ...", since both the separator and the decimal mark come from the culture.
		/// </summary>
		private string ExpectedCSVFormat( CultureInfo culture )
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendLine(@"For this locale, data are written in the following form:");
			double [] sampleData = {1.123,2.234,3.345};
			builder.AppendFormat(culture,@"{0}",1);
			for( int i = 0;i<sampleData.Length;i++)
			{
				builder.AppendFormat(culture,@"{0} {1}",culture.TextInfo.ListSeparator,sampleData[i]);
			}
			builder.AppendFormat(@"{0} ...", culture.TextInfo.ListSeparator);
			return builder.ToString();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.cbCultures = new System.Windows.Forms.ComboBox();
			this.lblHelp = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cbCultures
			// 
			this.cbCultures.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbCultures.DisplayMember = "NativeName";
			this.cbCultures.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCultures.FormattingEnabled = true;
			this.cbCultures.Location = new System.Drawing.Point(0, 0);
			this.cbCultures.Name = "cbCultures";
			this.cbCultures.Size = new System.Drawing.Size(300, 21);
			this.cbCultures.Sorted = true;
			this.cbCultures.TabIndex = 0;
			this.cbCultures.SelectedIndexChanged += new System.EventHandler(this.cbCultures_SelectedIndexChanged);
			// 
			// lblHelp
			// 
			this.lblHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblHelp.Location = new System.Drawing.Point(0, 24);
			this.lblHelp.Name = "lblHelp";
			this.lblHelp.Size = new System.Drawing.Size(300, 36);
			this.lblHelp.TabIndex = 2;
			this.lblHelp.Text = "label1";
			// 
			// CSVCulturePicker
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblHelp);
			this.Controls.Add(this.cbCultures);
			this.Name = "CSVCulturePicker";
			this.Size = new System.Drawing.Size(300, 60);
			this.ResumeLayout(false);
		}
	}
}
