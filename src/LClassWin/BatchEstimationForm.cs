/*
 * Queues project file paths in a list box, then estimates them one after another on the UI thread
 * through LClassProject.EstimateProject. One estimated or not-estimated line per path is appended
 * to the results box. The status strip is passed into each estimation to show messages, and after
 * each project its CheckForCancel decides whether the run stops. Projects sets the order of the
 * run; Add appends dialog selections and Remove drops the selected entry.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Analysis.CBC.LatentClass;
using BRASATEC.Application.Licensing;
using BRASATEC.Forms.Controls;

namespace LClassWin
{
    using LClassApp = BRASATEC.Application.BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>;

    /// <summary>
    /// Analysis > Batch Estimation: estimates several saved projects in turn, without questions,
    /// writing each project's output files as the preferences say, and lists a result per project.
    /// </summary>
    public class BatchEstimationForm : Form
    {
        private ListBox lbProjects = new ListBox() { Location = new Point(12, 12), Size = new Size(470, 160), HorizontalScrollbar = true };
        private TextBox txResults = new TextBox() { Location = new Point(12, 214), Size = new Size(560, 130), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
        private StatusStripEx statusBatch = new StatusStripEx();
        private Button btEstimate = new Button() { Text = "Estimate", Location = new Point(497, 70) };

        public BatchEstimationForm()
        {
            Text = "Batch Estimation";
            ClientSize = new Size(584, 380);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;

            Button btAdd = new Button() { Text = "Add...", Location = new Point(497, 12) };
            Button btRemove = new Button() { Text = "Remove", Location = new Point(497, 41) };
            Button btClose = new Button() { Text = "Close", DialogResult = DialogResult.Cancel, Location = new Point(497, 178) };
            btAdd.Click += new EventHandler(btAdd_Click);
            // With nothing selected, SelectedIndex is -1 and Remove does nothing.
            btRemove.Click += delegate
            {
                if (lbProjects.SelectedIndex >= 0)
                {
                    lbProjects.Items.RemoveAt(lbProjects.SelectedIndex);
                }
            };
            btEstimate.Click += delegate { EstimateAll(); };
            Controls.AddRange(new Control[] { lbProjects, btAdd, btRemove, btEstimate, btClose, new Label() { Text = "Results:", Location = new Point(12, 196), AutoSize = true }, txResults, statusBatch });
            CancelButton = btClose;
        }

        /// <summary>
        /// The projects to estimate, in order.
        /// </summary>
        public string[] Projects
        {
            get
            {
                // Returns a new array copied from the items, so the caller gets a snapshot;
                // changing that array does not change the list.
                string[] astrProjects = new string[lbProjects.Items.Count];
                lbProjects.Items.CopyTo(astrProjects, 0);
                return astrProjects;
            }
            set
            {
                // Setting replaces the whole list, keeping the array's order.
                lbProjects.Items.Clear();
                lbProjects.Items.AddRange(value);
            }
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            // The dialog opens in the preferred project folder and allows several files. A path
            // already listed can be added again and is then estimated twice.
            using (OpenFileDialog oDialog = new OpenFileDialog() { Filter = LClassProject.ProjectFilter, Multiselect = true, InitialDirectory = LClassApp.AppSettings.ProjectFolder })
            {
                if (oDialog.ShowDialog(this) == DialogResult.OK)
                {
                    lbProjects.Items.AddRange(oDialog.FileNames);
                }
            }
        }

        /// <summary>
        /// Estimates each project through the overload that asks no questions, and adds a result
        /// line per project.
        /// </summary>
        public void EstimateAll()
        {
            // Estimate stays disabled and the wait cursor stays on for the whole run; both are
            // restored after the loop, also when a cancel ends it early.
            btEstimate.Enabled = false;
            Cursor = Cursors.WaitCursor;
            // The loop walks the snapshot returned by Projects, so list edits made during the run
            // do not change which projects are estimated.
            foreach (string strProject in Projects)
            {
                statusBatch.SetMessage(string.Format("Estimating {0}...", Path.GetFileName(strProject)));
                // Each project gets a fresh LClassProjectLock. Only true or false comes back, so
                // the result line cannot give a reason for a failure.
                bool bDone = LClassProject.EstimateProject(strProject, new LClassProjectLock(), LClassApp.LicenseInfo, statusBatch, LClassApp.AppSettings);
                txResults.AppendText(string.Format("{0}: {1}\r\n", strProject, bDone ? "estimated" : "not estimated"));
                // Cancel is checked after the result line is written, so the current project is
                // always reported and the next one is never started.
                if (statusBatch.CheckForCancel())
                {
                    break;
                }
            }
            // This puts back the status strip's default text in place of the last "Estimating"
            // message.
            statusBatch.RestoreDefaultMessage();
            Cursor = Cursors.Default;
            btEstimate.Enabled = true;
        }
    }
}
