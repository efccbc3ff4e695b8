/*
 * Checks the recent-files list behind an Open Recent menu: newest first, re-added files move up,
 * the length is capped, and a clicked item's path reaches the Initialize callback.
 */
using System.Windows.Forms;
using BRASATEC.Forms;
using Xunit;

namespace LClassWin.Tests
{
    public class MRUMenuManagerTests
    {
        [Fact]
        public void RecentListMovesToTopRemovesAndCaps()
        {
            ToolStripMenuItem oMenu = new ToolStripMenuItem("Open Recent");
            MRUMenuManager oManager = new MRUMenuManager();
            oManager.MaxMRUEntries = 3;
            string strClicked = null;
            // Empty strings in the starting list are dropped rather than kept as entries.
            oManager.Initialize(f => strClicked = f, oMenu, new string[] { "/p/a.lclass", string.Empty, "/p/b.lclass", string.Empty });
            Assert.Equal(new string[] { "/p/a.lclass", "/p/b.lclass" }, oManager.GetFileList());

            oManager.Add("/p/c.lclass");
            // Re-adding b with a capital B replaces the old entry instead of adding a second one,
            // so matching ignores case and keeps the new spelling.
            oManager.Add("/p/B.lclass");
            Assert.Equal(new string[] { "/p/B.lclass", "/p/c.lclass", "/p/a.lclass" }, oManager.GetFileList());

            oManager.Add("/p/d.lclass");
            Assert.Equal(new string[] { "/p/d.lclass", "/p/B.lclass", "/p/c.lclass" }, oManager.GetFileList());

            oManager.Remove("/p/c.lclass");
            Assert.Equal(new string[] { "/p/d.lclass", "/p/B.lclass" }, oManager.GetFileList());
            Assert.Equal(2, oMenu.DropDownItems.Count);
            oMenu.DropDownItems[1].PerformClick();
            Assert.Equal("/p/B.lclass", strClicked);
        }
    }
}
