/*
 * Fills a ReportGrid from a ReportGridData, one grid tab per report tab and one grid line per row,
 * then shows an icon and the buttons asked for, so Initialize must run before the form is shown.
 * Each cell value is turned into text in the culture passed in, and a null value goes through the
 * argumentless Write. The buttons carry DialogResult values, so pressing one closes the modal form
 * with that result.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BRASATEC.Analysis;
using BRASATEC.Forms.Controls.Analysis;

namespace BRASATEC.Forms
{
    /// <summary>
    /// Shows the report of building the estimation data and asks whether to go on. With YesNo,
    /// "Yes" returns DialogResult.Yes and "No" returns DialogResult.Cancel, the one answer the
    /// project stops on; other buttons give one OK button.
    /// </summary>
    public class BuildReportForm : Form
    {
        private ReportGrid gridReport = new ReportGrid() { Dock = DockStyle.Fill, ShowRowHeader = false };
        private PictureBox picIcon = new PictureBox() { Location = new Point(12, 10), Size = new Size(32, 32) };
        /// <summary>
        /// Buttons flow right to left, so the first one added sits rightmost: "No" ends up on the
        /// right with "Yes" to its left.
        /// </summary>
        private FlowLayoutPanel panelButtons = new FlowLayoutPanel() { Dock = DockStyle.Right, FlowDirection = FlowDirection.RightToLeft, Width = 180, Padding = new Padding(0, 10, 6, 0) };

        public BuildReportForm()
        {
            Panel panelBottom = new Panel() { Dock = DockStyle.Bottom, Height = 50 };
            panelBottom.Controls.AddRange(new Control[] { new Label() { Text = "Do you want to continue with the estimation?", Location = new Point(52, 18), AutoSize = true }, picIcon, panelButtons });
            Controls.Add(gridReport);
            Controls.Add(panelBottom);
            Text = "Build Report";
            Size = new Size(720, 520);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Shows the cells of the report (a ReportGridData), values written in the culture given.
        /// </summary>
        public void Initialize(CultureInfo culture, object data, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // A data object that is not a ReportGridData throws InvalidCastException here, before
            // anything is shown.
            foreach (ReportGridTab oTab in ((ReportGridData)data).Tabs)
            {
                gridReport.AddTab(oTab.Title);
                foreach (var lstRow in oTab.Rows)
                {
                    foreach (ReportGridCell oCell in lstRow)
                    {
                        if (oCell.Value == null)
                        {
                            gridReport.Write();
                        }
                        else
                        {
                            // The culture decides how numbers read: 1.5 shows as "1,5" under a
                            // culture whose decimal separator is a comma.
                            gridReport.Write(Convert.ToString(oCell.Value, culture), oCell.Alignment, oCell.FontStyle, oCell.CellStyle);
                        }
                    }
                    gridReport.LineFeed();
                }
            }
            // Called once, after every tab and row has been written.
            gridReport.FinishedWriting();

            picIcon.Image = GetIcon(icon).ToBitmap();
            if (buttons == MessageBoxButtons.YesNo)
            {
                // The No answer is given DialogResult.Cancel, not No, so Esc-style cancel handling
                // and the No button lead to the same result.
                AddButton("No", DialogResult.Cancel);
                AddButton("Yes", DialogResult.Yes);
            }
            else
            {
                AddButton("OK", DialogResult.OK);
            }
        }

        private void AddButton(string strText, DialogResult eResult)
        {
            Button btButton = new Button() { Text = strText, DialogResult = eResult };
            panelButtons.Controls.Add(btButton);
            // Each call overwrites AcceptButton, so the last button added becomes the Enter
            // default: "Yes" for YesNo, "OK" otherwise.
            AcceptButton = btButton;
        }

        /// <summary>
        /// Error and Stop share Hand's value and Warning shares Exclamation's, so they match those
        /// cases; None, Information and Asterisk all fall to the default.
        /// </summary>
        private static Icon GetIcon(MessageBoxIcon eIcon)
        {
            switch (eIcon)
            {
                case MessageBoxIcon.Hand:
                    return SystemIcons.Hand;
                case MessageBoxIcon.Exclamation:
                    return SystemIcons.Exclamation;
                case MessageBoxIcon.Question:
                    return SystemIcons.Question;
                default:
                    return SystemIcons.Asterisk;
            }
        }
    }
}
