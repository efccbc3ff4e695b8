/*
 * A reference-counted wrapper for nested Begin/End pairs around a single modeless
 * FormProgressMeter. The first Begin creates and shows the form, centred on the parent if one was
 * given. The End that brings the count back from 1 closes it. SetParameters, SetPosition and
 * IncrementPosition use the open form, so they belong between Begin and End. CheckForCancel
 * returns false when no form is open.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BRASATEC.Application;

namespace LClassWin.LClassCommon
{
	public class ProgressMeter : IProgressMeter
	{
		#region Variables
		private Form				frmParent;
		private FormProgressMeter	frmProgress;
		private bool				bAllowCancel;
		private int					iRefCount;
		#endregion

		#region Constructors
		public ProgressMeter( Form frmParent, bool bAllowCancel ) 
		{
			this.frmParent = frmParent;
			this.bAllowCancel = bAllowCancel;
		}
		#endregion

		#region IProgressMeter Members
		public void Begin()
		{
			// Only show a new progress meter if it hasn't been begun yet
			if ( iRefCount == 0 )
			{
				frmProgress = new FormProgressMeter();
				if ( frmParent != null )
				{
					// Center this window in the active window
					int xLoc = frmParent.Left + ( frmParent.Width - frmProgress.Width ) / 2;
					// For example, a parent at Top 100 and 500 high, with a meter 100 high, gives
					// 100 + (500 - 100) / 2 = 300.
					int yLoc = frmParent.Top + ( frmParent.Height - frmProgress.Height ) / 2;
					// Manual placement is needed, otherwise the form's CenterParent setting would
					// override Location.
					frmProgress.StartPosition = FormStartPosition.Manual;
					frmProgress.Location = new Point( xLoc, yLoc );
				}
				frmProgress.AllowCancel = bAllowCancel;
				frmProgress.Show();
			}
			iRefCount++;
		}
		public void End()
		{
			// Is this the last ending progress meter?
			if ( iRefCount == 1 )
			{
				frmProgress.Close();
				frmProgress = null;
			}
			iRefCount--;
		}
		public void SetParameters( int iMin, int iMax )
		{
			SetParameters( iMin, iMax, 1 );
		}
		public void SetParameters( int iMin, int iMax, int iIncrement )
		{
			frmProgress.Minimum		= iMin;
			frmProgress.Maximum		= iMax;
			frmProgress.Increment	= iIncrement;
		}
		public void SetPosition( int iPosition )
		{
			SetPosition( iPosition, String.Empty );
		}
		public void SetPosition( int iPosition, string strMsg )
		{
			frmProgress.Value	= iPosition;
			frmProgress.Message = strMsg;
		}
		public void IncrementPosition()
		{
			IncrementPosition( String.Empty );
		}
		public void IncrementPosition( string strMsg )
		{
			// For example, a value of 40 with Increment 5 becomes 45. The message is always
			// replaced, so the overload without text clears it.
			SetPosition( frmProgress.Value + frmProgress.Increment, strMsg );
		}
		public bool CheckForCancel()
		{
			if ( frmProgress == null )
			{
				return false;
			}
			// Cancel counts only when the button was enabled and has been clicked.
			return ( frmProgress.AllowCancel && frmProgress.Canceled );
		}
		#endregion
	}
}
