using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LClassWin.LClassCommon
{
	/// <summary>
	/// A progress bar drawn as one solid block of ProgressBarColor, filled in proportion to
	/// Value between Minimum and Maximum.
	/// </summary>
	public class SmoothProgressBar : Control
	{
		#region Variables

		private int iMinimum;
		private int iMaximum = 100;
		private int iValue;
		private Color oBarColor = SystemColors.Highlight;

		#endregion
		#region Properties

		[DefaultValue(0)]
		public int Minimum
		{
			get { return iMinimum; }
			set { iMinimum = value; iMaximum = Math.Max(iMaximum, value); Value = iValue; }
		}

		[DefaultValue(100)]
		public int Maximum
		{
			get { return iMaximum; }
			set { iMaximum = value; iMinimum = Math.Min(iMinimum, value); Value = iValue; }
		}

		/// <summary> The amount by which a caller advances the bar each step. </summary>
		[DefaultValue(1)]
		public int Step { get; set; } = 1;

		/// <summary> Kept between Minimum and Maximum. </summary>
		[DefaultValue(0)]
		public int Value
		{
			get { return iValue; }
			set { iValue = Math.Max(iMinimum, Math.Min(iMaximum, value)); Invalidate(); }
		}

		public Color ProgressBarColor
		{
			get { return oBarColor; }
			set { oBarColor = value; Invalidate(); }
		}

		#endregion
		#region Construction and painting

		public SmoothProgressBar()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int iRange = iMaximum - iMinimum;
			int iWidth = iRange <= 0 ? 0 : (int)((long)(ClientSize.Width - 2) * (iValue - iMinimum) / iRange);
			using (SolidBrush oBrush = new SolidBrush(oBarColor))
			{
				e.Graphics.FillRectangle(oBrush, 1, 1, iWidth, ClientSize.Height - 2);
			}
			ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);
		}

		#endregion
	}
}
