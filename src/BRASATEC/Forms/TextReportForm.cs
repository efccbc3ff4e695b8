/*
 * Shows a report in a read-only, non-wrapping text box that fills a 640×480 window. Form's caption
 * moves to Title because Text is hidden and carries the report body instead.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms
{
    /// <summary>
    /// Shows a text report. Text holds the report body; Title is the window caption.
    /// </summary>
    public class TextReportForm : Form
    {
        private TextBox txReport = new TextBox() { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, BackColor = SystemColors.Window };

        public TextReportForm()
        {
            Controls.Add(txReport);
            Size = new Size(640, 480);
        }

        public string Title
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// Hiding with new means code that holds this form as a Form or Control still reads and
        /// writes the caption.
        /// </summary>
        public new string Text
        {
            get { return txReport.Text; }
            // Line endings are folded to LF and then every LF becomes CRLF, so LF-only or mixed
            // input shows breaks without doubling existing CRLF pairs; null shows an empty report.
            set { txReport.Text = (value ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n"); }
        }

        public Font ReportFont
        {
            get { return txReport.Font; }
            set { txReport.Font = value; }
        }
    }
}
