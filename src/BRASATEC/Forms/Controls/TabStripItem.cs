using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// One page of a <see cref="TabStrip"/>: a container whose Title is written on its tab.
    /// </summary>
    public class TabStripItem : Panel
    {
        private string strTitle = string.Empty;

        [DefaultValue("")]
        public string Title
        {
            get { return strTitle; }
            set
            {
                strTitle = value ?? string.Empty;
                if (Parent != null)
                {
                    Parent.PerformLayout();
                    Parent.Invalidate();
                }
            }
        }
    }
}
