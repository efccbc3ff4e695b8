/*
 * Greys out every row of a list view when the control is disabled and restores the normal look
 * when it is enabled again, reacting to its own EnabledChanged event.
 */
using System;
using System.Windows.Forms;

namespace LClassWin
{
	public class CtrlListViewEx : ListView
	{
		public CtrlListViewEx()
		{
			EnabledChanged += new EventHandler(CtrlListViewEx_EnabledChanged);
		}

		private void CtrlListViewEx_EnabledChanged(object sender, EventArgs e)
		{
			if (Enabled) 
			{ // reset color
				foreach (ListViewItem lvi in Items) 
				{
					foreach (ListViewItem.ListViewSubItem lvsi in lvi.SubItems)
					{
						// ResetStyle drops the per-subitem colours set below, so the subitem
						// follows the list view's own colours again.
						lvsi.ResetStyle();
					}
				}
			}
			else 
			{ // grey out
				foreach (ListViewItem lvi in Items) 
				{
					foreach (ListViewItem.ListViewSubItem lvsi in lvi.SubItems)
					{
						lvsi.BackColor = System.Drawing.SystemColors.Control;
						lvsi.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
					}
				}
			}
		}
	}
}
