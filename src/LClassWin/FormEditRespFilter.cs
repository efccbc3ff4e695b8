/*
 * Dialog for editing a project's respondent filters as text, one "var op value" filter per line.
 * On load it turns each stored filter into a line, and every text edit re-parses all non-blank
 * lines, so OK stays disabled while any line is invalid. Pressing OK parses the lines again and
 * writes them back through IRespondentFilters. It sets, adds or removes entries so the stored
 * count matches the line count, then raises DirtyChanged. Tokenize and ParseLine are shared by
 * validation and saving, so both accept exactly the same syntax.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Globalization;

using BRASATEC.Application;

using LClassWin.LClassProject;

namespace LClassWin
{
	public class FormEditRespFilter : System.Windows.Forms.Form
	{
		#region Event Handling

		/// <summary>
		/// Raised with DirtyEventArgs.Dirty only after OK has changed the stored filters.
		/// </summary>
		public event DirtyEventHandler DirtyChanged;
		#endregion

		#region Member Variables
		private System.Windows.Forms.Label labelFilterDesc;
		private System.Windows.Forms.TextBox textBoxFilters;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.ToolTip toolTipError;

		/// <summary>
		/// Cast to IRespondentFilters wherever filters are read or written.
		/// </summary>
		private ILClassProject IProject;
		private bool bTextChanged;

		private System.ComponentModel.IContainer components;
		#endregion

		#region Properties

		/// <summary>
		/// Write-only; it must be set before the form loads, or the text box starts empty.
		/// </summary>
		public ILClassProject Project
		{
			set
			{
				IProject = value;
			}
		}

		#endregion

		#region Constructor/Destructor
		//
		// Designer
		//
		public FormEditRespFilter()
		{
			InitializeComponent();
		}

		#endregion

		#region Flatformat Code

		private int GetLineCount()
		{
			// Counts only lines holding something besides whitespace, the same test GetLines uses,
			// so both agree on array size.
			int nCount = 0;
			foreach (string str in textBoxFilters.Lines)
			{
				if (str.Trim().Length > 0)
				{
					nCount++;
				}
			}

			return nCount;
		}

		private string[] GetLines()
		{
			string[] rlines = new string[GetLineCount()];
			
			int i = 0;
			foreach (string line in textBoxFilters.Lines)
			{
				if (line.Trim().Length > 0)
				{
					// Lines are kept untrimmed; Tokenize tolerates surrounding whitespace because
					// its pattern is unanchored.
					rlines[i++] = line;
				}
			}

			return rlines;
		}

		#endregion

		#region Designed Code
		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		//
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelFilterDesc = new System.Windows.Forms.Label();
			this.textBoxFilters = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.toolTipError = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// labelFilterDesc
			// 
			this.labelFilterDesc.Location = new System.Drawing.Point(8, 8);
			this.labelFilterDesc.Name = "labelFilterDesc";
			this.labelFilterDesc.Size = new System.Drawing.Size(304, 56);
			this.labelFilterDesc.TabIndex = 2;
			this.labelFilterDesc.Text = "Filters are specified one per line, in the form \"var op value\".\n    Var - Variable to filter\n    Op - { =, !=, <, >, <= or >= }\n    Value - Number";
			// 
			// textBoxFilters
			// 
			this.textBoxFilters.AcceptsReturn = true;
			this.textBoxFilters.Location = new System.Drawing.Point(8, 64);
			this.textBoxFilters.Multiline = true;
			this.textBoxFilters.Name = "textBoxFilters";
			this.textBoxFilters.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxFilters.Size = new System.Drawing.Size(308, 104);
			this.textBoxFilters.TabIndex = 3;
			this.textBoxFilters.Text = "";
			this.textBoxFilters.TextChanged += new System.EventHandler(this.textBoxFilters_TextChanged);
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(144, 176);
			this.btOK.Name = "btOK";
			this.btOK.TabIndex = 0;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(232, 176);
			this.btCancel.Name = "btCancel";
			this.btCancel.TabIndex = 1;
			this.btCancel.Text = "Cancel";
			// 
			// FormEditRespFilter
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(322, 208);
			this.Controls.Add(this.labelFilterDesc);
			this.Controls.Add(this.textBoxFilters);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEditRespFilter";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Respondent Filters";
			this.Load += new System.EventHandler(this.FormEditRespFilter_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormEditRespFilter_KeyUp);
			this.ResumeLayout(false);

		}
		#endregion

		#region Overrides

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
				{
					components.Dispose();
				}
			base.Dispose( disposing );
		}

		#endregion

		#region Event Handlers

		private void FormEditRespFilter_Load(object sender, System.EventArgs e)
		{
			textBoxFilters.Text = string.Empty;

			if (IProject != null)
			{
				// Each append below raises TextChanged, so the loaded filters are validated as
				// soon as the form opens.
				int nCount = ((IRespondentFilters)IProject).GetRespondentFilterCount();
				for (int n = 0; n < nCount; n++)
				{
					int iIndex = 0;
					RespondentFilterComparator comparator = RespondentFilterComparator.eq;
					double dCompareValue = 0.0;
					((IRespondentFilters)IProject).GetRespondentFilter(n, ref iIndex, ref comparator, ref dCompareValue);

					textBoxFilters.Text += FormatFilter(iIndex, comparator, dCompareValue);
				}
			}
		}
		
		private void btOK_Click(object sender, System.EventArgs e)
		{
			// no change since OK was last pressed
			if (bTextChanged == false)
				return;

			//
			// update global settings &/or system states here
			//

			bool bDirty = false;

			IRespondentFilters filters = (IRespondentFilters)IProject;
			int nCount = filters.GetRespondentFilterCount();
			string[] lines = GetLines();

			int nVariable = 0;
			RespondentFilterComparator comparator = RespondentFilterComparator.eq;
			double dCompareValue = 0.0;

			// Example: three stored filters and two lines set entries 0 and 1, then the loop below
			// removes entry 2 from the end.
			if (nCount > lines.Length)
			{
				for (int n = 0; n < lines.Length; n++)
				{
					if (ParseLine(lines[n], ref nVariable, ref comparator, ref dCompareValue))
					{
						filters.SetRespondentFilter(n, nVariable, comparator, dCompareValue);
					}
				}

				while (filters.GetRespondentFilterCount() > lines.Length)
				{
					filters.RemoveRespondentFilter(filters.GetRespondentFilterCount() - 1);
				}

				bDirty = true;
			}
			else if (nCount < lines.Length)
			{
				// Example: one stored filter and three lines set entry 0, then append two new
				// ones.
				for (int n = 0; n < lines.Length; n++)
				{
					if (ParseLine(lines[n], ref nVariable, ref comparator, ref dCompareValue))
					{
						if (n < nCount)
						{
							filters.SetRespondentFilter(n, nVariable, comparator, dCompareValue);
						}
						else
						{
							filters.AddRespondentFilter(nVariable, comparator, dCompareValue);
						}
					}
				}

				bDirty = true;
			}
			else
			{
				// Counts match, so existing entries are overwritten in place and the project is
				// dirty only if some SetRespondentFilter call reports true.
				for (int n = 0; n < nCount; n++)
				{
					if (ParseLine(lines[n], ref nVariable, ref comparator, ref dCompareValue))
					{
						bDirty |= filters.SetRespondentFilter(n, nVariable, comparator, dCompareValue);
					}
				}
			}

			if (bDirty && DirtyChanged != null)
			{
				DirtyChanged(this, DirtyEventArgs.Dirty);
			}
		}

		private void textBoxFilters_TextChanged(object sender, System.EventArgs e)
		{
			bTextChanged = true;
		
			// With no non-blank lines OK is enabled, which on save removes every stored filter.
			int nLineCount = GetLineCount();
			if (nLineCount > 0)
			{
				bool bValidFilter = true;
				
				foreach (string line in GetLines())
				{
					if (!ParseLine(line))
					{
						bValidFilter = false;
						
						// Only the first invalid line is named, because the loop stops there.
						toolTipError.SetToolTip(
							textBoxFilters, 
							String.Format("The filter '{0}' is not valid.", line));
						
						break;
					}
				}

				btOK.Enabled = bValidFilter;
				if (bValidFilter)
				{
					toolTipError.SetToolTip(textBoxFilters, string.Empty);
				}
			}
			else
			{
				btOK.Enabled = true;
				toolTipError.SetToolTip(textBoxFilters, string.Empty);
			}
		}

		private void FormEditRespFilter_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1) 
			{
				// KeyPreview is set, so F1 reaches here whichever control has focus.
				LClassApplication.ShowHelpTopic(this);

				e.Handled = true;
			}
		}

		#endregion

		#region Utility Functions

		private string FormatFilter(int iVariable, RespondentFilterComparator comparator, double dCompareValue)
		{
			string strOp = string.Empty;
			switch (comparator)
			{
				case RespondentFilterComparator.eq:
					strOp = "=";
					break;
				
				case RespondentFilterComparator.neq:
					strOp = "!=";
					break;
				
				case RespondentFilterComparator.greaterthan:
					strOp = ">";
					break;

				case RespondentFilterComparator.lessthan:
					strOp = "<";
					break;

				case RespondentFilterComparator.greaterthanequalto:
					strOp = ">=";
					break;

				case RespondentFilterComparator.lessthanequalto:
					strOp = "<=";
					break;
			}

			// Invariant culture keeps a '.' decimal point, matching the invariant parse in
			// ParseLine. Example: variable 2, greaterthanequalto, -0.000015 gives "2 >= -1.5E-05"
			// plus CR LF.
			return string.Format("{0} {1} {2}\r\n", 
				iVariable, strOp, dCompareValue.ToString(CultureInfo.InvariantCulture));
		}
		
		private string[] Tokenize(string str)
		{
			string[] results = null;

			// valid line parts should consist of either a number, 
			// a comparison operator or another number
			try
			{
				// The pattern is unanchored, so the first match in the line is used. Both numbers
				// are runs of digits and dots (the class also admits '|'); the value may also carry
				// a sign and an exponent, as FormatFilter writes it. Example: "2 >= -1.5E-05" gives
				// "2", ">=" and "-1.5E-05".
				Regex regex = new Regex(@"(?<variable>[\d|\.]+)\s*?(?<operator>=|!=|<|<=|>|>=)\s*?(?<value>-?[\d|\.]+(?:[eE][-+]?\d+)?)");
				Match match = regex.Match(str);
				if (match.Success)
				{
					results = new string[3];

					results[0] = match.Groups["variable"].Value;
					results[1] = match.Groups["operator"].Value;
					results[2] = match.Groups["value"].Value;
				}
			}
			catch (Exception)
			{
				// Any exception while matching is reported as no match, which ParseLine treats as
				// an invalid line.
				results = null;
			}

			return results;
		}

		private bool ParseLine(string strLine)
		{
			int nVariable = 0;
			RespondentFilterComparator comparator = RespondentFilterComparator.eq;
			double dCompareValue = 0.0;

			return ParseLine(strLine, ref nVariable, ref comparator, ref dCompareValue);
		}

		private bool ParseLine(string strLine, ref int iVariable, ref RespondentFilterComparator comparator, ref double dCompareValue)
		{
			// A null result means the line had no recognisable "var op value" part.
			string[] parts = Tokenize(strLine);
			if (parts == null || parts.Length != 3)
			{
				return false;
			}

			try
			{
				// The variable token may contain dots, so "1.5" matches the pattern but fails here
				// and the line is rejected.
				iVariable = Convert.ToInt32(parts[0]);
			}
			catch
			{
				// On every false return the ref arguments may already hold partly parsed values,
				// so callers must check the result before using them.
				return false;
			}

			switch (parts[1])
			{
				case "=":
					comparator = RespondentFilterComparator.eq;
					break;
				
				case "!=":
					comparator = RespondentFilterComparator.neq;
					break;
				
				case ">":
					comparator = RespondentFilterComparator.greaterthan;
					break;

				case "<":
					comparator = RespondentFilterComparator.lessthan;
					break;

				case ">=":
					comparator = RespondentFilterComparator.greaterthanequalto;
					break;

				case "<=":
					comparator = RespondentFilterComparator.lessthanequalto;
					break;

				default:
					return false;
			}

			try 
			{
				// Parsed with invariant culture to accept the text FormatFilter produced.
				dCompareValue = Convert.ToDouble(parts[2], CultureInfo.InvariantCulture);
			}
			catch 
			{
				return false;
			}

			return true;
		}

		#endregion
	}
}
