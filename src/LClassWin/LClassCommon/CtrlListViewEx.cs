/*
 * A ListView that greys out every subitem when it is disabled and restores default styling when
 * re-enabled. ResetStyle also discards any custom colours or fonts on the subitems. Items added
 * while the control is disabled are not greyed until the next change of Enabled.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LClassWin.LClassCommon
{
	public class CtrlListViewEx:ListView
	{
		// Constructors
		public CtrlListViewEx()
		{
			// Add event handlers
			this.EnabledChanged += new EventHandler( CtrlListViewEx_EnabledChanged );
		}

		#region Event Handlers
		private void CtrlListViewEx_EnabledChanged(object sender, EventArgs e)
		{
			if ( this.Enabled == true )
			{
				// Reset all the formats
				foreach ( ListViewItem item in this.Items )
				{
					foreach ( ListViewItem.ListViewSubItem subitem in item.SubItems ) 
						subitem.ResetStyle();
				}
			}
			else
			{
				foreach ( ListViewItem item in this.Items )
				{
					foreach ( ListViewItem.ListViewSubItem subitem in item.SubItems ) 
					{
						// Set colors specific to disabled items
						subitem.BackColor	= SystemColors.Control;
						subitem.ForeColor	= SystemColors.InactiveCaptionText;
					}
				}
			}
		}
		#endregion
	}
}
