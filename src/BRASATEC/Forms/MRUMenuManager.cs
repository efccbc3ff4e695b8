using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Forms
{
    /// <summary>
    /// Keeps the most recently used files, newest first, as items under a menu item.
    /// </summary>
    public class MRUMenuManager
    {
        private List<string> lstFiles = new List<string>();
        private ToolStripMenuItem oParentItem;
        private Action<string> fnClicked;
        private int iMaxMRUEntries = 4;

        /// <summary>
        /// The most entries kept; older ones drop off the end.
        /// </summary>
        public int MaxMRUEntries
        {
            set
            {
                iMaxMRUEntries = value;
                Trim();
            }
        }

        /// <summary>
        /// Takes the saved list (empty entries are skipped) and the menu item to list it under.
        /// </summary>
        public void Initialize(Action<string> fnClicked, ToolStripMenuItem oParentItem, string[] astrFiles)
        {
            this.fnClicked = fnClicked;
            this.oParentItem = oParentItem;
            lstFiles = (astrFiles ?? new string[0]).Where(f => !string.IsNullOrEmpty(f)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            Trim();
        }

        public string[] GetFileList()
        {
            return lstFiles.ToArray();
        }

        /// <summary>
        /// Puts the file at the top of the list, moving it there when it is already listed.
        /// </summary>
        public void Add(string strFile)
        {
            lstFiles.RemoveAll(f => string.Compare(f, strFile, true) == 0);
            lstFiles.Insert(0, strFile);
            Trim();
        }

        public void Remove(string strFile)
        {
            lstFiles.RemoveAll(f => string.Compare(f, strFile, true) == 0);
            Refresh();
        }

        private void Trim()
        {
            if (lstFiles.Count > iMaxMRUEntries)
            {
                lstFiles.RemoveRange(iMaxMRUEntries, lstFiles.Count - iMaxMRUEntries);
            }
            Refresh();
        }

        /// <summary>
        /// Lists the files as "1 name" items; the full path shows as the tooltip.
        /// </summary>
        private void Refresh()
        {
            if (oParentItem == null)
            {
                return;
            }
            oParentItem.DropDownItems.Clear();
            for (int i = 0; i < lstFiles.Count; i++)
            {
                string strFile = lstFiles[i];
                ToolStripMenuItem oItem = new ToolStripMenuItem(string.Format("&{0} {1}", i + 1, Path.GetFileName(strFile)));
                oItem.ToolTipText = strFile;
                oItem.Click += delegate { fnClicked(strFile); };
                oParentItem.DropDownItems.Add(oItem);
            }
            oParentItem.Enabled = lstFiles.Count > 0;
        }
    }
}
