/*
 * A modal dialog that chooses between creating a new project and opening an existing one. Two
 * RadioPanels act as one radio group, and the open-existing panel holds a RecentFilesView. A click
 * in the recent list checks that panel; a double-click on a selected file closes the dialog with
 * OK. Browse puts the picked file at the top of the list, selects it and raises a click so the
 * panel is checked. OpenType reads which panel is checked, ProjectToOpen reads the selected file,
 * and StartupOption reads the combo box.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Application;

namespace BRASATEC.Forms
{
    /// <summary>
    /// The dialog that opens a project: create a new one from data files (the derived wizard fills
    /// rdpCreateNew with its file views) or open an existing one from the recent list or by
    /// browsing; also sets what the application does at start.
    /// </summary>
    public class ProjectWizard : Form
    {
        public enum OpenTypes
        {
            NewProject,
            OpenExisting
        }

        #region RadioPanel

        /// <summary>
        /// A panel with a radio button as its header; of the RadioPanels sharing a parent, one is
        /// checked.
        /// </summary>
        public class RadioPanel : Panel
        {
            /// <summary>
            /// AutoCheck is off, so only the Checked setter changes the header, and that setter
            /// also clears the siblings. Radio buttons in separate panels would not group on their
            /// own.
            /// </summary>
            private RadioButton rbHeader = new RadioButton() { Dock = DockStyle.Top, Height = 20, AutoCheck = false };

            public RadioPanel()
            {
                Controls.Add(rbHeader);
                rbHeader.Click += delegate { Checked = true; };
                MouseClick += delegate { Checked = true; };
            }

            /// <summary>
            /// Keeps the header docked above any control the content docks to fill.
            /// </summary>
            protected override void OnControlAdded(ControlEventArgs e)
            {
                base.OnControlAdded(e);
                // Docking runs from the back of the z-order, so sending the header back lets it
                // claim the top strip before a filling control takes the rest.
                rbHeader.SendToBack();
            }

            public override string Text
            {
                get { return rbHeader.Text; }
                set { rbHeader.Text = value; }
            }

            public bool Checked
            {
                get { return rbHeader.Checked; }
                set
                {
                    // Only true clears the other RadioPanels with the same parent; clearing a
                    // sibling sets false, so it does not recurse.
                    rbHeader.Checked = value;
                    if (value && Parent != null)
                    {
                        foreach (RadioPanel oOther in Parent.Controls.OfType<RadioPanel>().Where(p => p != this))
                        {
                            oOther.Checked = false;
                        }
                    }
                }
            }
        }

        #endregion

        #region RecentFilesView

        /// <summary>
        /// The recent projects, and a Browse button for any other one.
        /// </summary>
        public class RecentFilesView : UserControl
        {
            /// <summary>
            /// With IntegralHeight off, the list fills its height exactly instead of rounding to
            /// whole rows.
            /// </summary>
            private ListBox lbFiles = new ListBox() { Dock = DockStyle.Fill, IntegralHeight = false };
            private Button btBrowse = new Button() { Text = "Browse...", Dock = DockStyle.Right };
            private string strFileFilter = string.Empty;
            private string strBrowseDefaultFolder = string.Empty;

            public RecentFilesView()
            {
                Panel pnButtons = new Panel() { Dock = DockStyle.Bottom, Height = 28, Padding = new Padding(0, 3, 0, 0) };
                pnButtons.Controls.Add(btBrowse);
                Controls.Add(lbFiles);
                Controls.Add(pnButtons);
                btBrowse.Click += new EventHandler(btBrowse_Click);
                // Clicks in the list are raised as the view's own events, so the wizard can listen
                // on the view alone.
                lbFiles.MouseClick += delegate(object o, MouseEventArgs e) { OnMouseClick(e); };
                lbFiles.DoubleClick += delegate { OnDoubleClick(EventArgs.Empty); };
            }

            public string FileFilter
            {
                set { strFileFilter = value; }
            }

            public string BrowseDefaultFolder
            {
                set { strBrowseDefaultFolder = value; }
            }

            /// <summary>
            /// The recent files; empty entries are left out.
            /// </summary>
            public string[] Files
            {
                set
                {
                    lbFiles.Items.Clear();
                    // Null becomes an empty list.
                    lbFiles.Items.AddRange((value ?? new string[0]).Where(f => !string.IsNullOrEmpty(f)).ToArray());
                }
            }

            /// <summary>
            /// The selected file, or null.
            /// </summary>
            public string FileName
            {
                get { return lbFiles.SelectedItem as string; }
            }

            private void btBrowse_Click(object sender, EventArgs e)
            {
                using (OpenFileDialog oDialog = new OpenFileDialog() { Filter = strFileFilter, InitialDirectory = strBrowseDefaultFolder })
                {
                    if (oDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        if (!lbFiles.Items.Contains(oDialog.FileName))
                        {
                            // A file already listed is only selected and not added a second time.
                            lbFiles.Items.Insert(0, oDialog.FileName);
                        }
                        lbFiles.SelectedItem = oDialog.FileName;
                        // A synthetic left click at (0, 0) raises MouseClick so that listeners
                        // treat a browse as choosing this view.
                        OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Protected so the derived wizard can fill rdpCreateNew and use the buttons.
        /// </summary>
        protected Button btCancel;
        protected Button btContinue;
        protected RadioPanel rdpCreateNew;
        protected RadioPanel rdpOpenExisting;
        protected RecentFilesView viewRecentFiles;
        protected Label label1;
        protected ComboBox cbStartupOption;

        public ProjectWizard()
        {
            InitializeWizard();
        }

        public StartupOption StartupOption
        {
            // Unboxes the combo box's SelectedValue as a StartupOption.
            get { return (StartupOption)cbStartupOption.SelectedValue; }
            set { cbStartupOption.SelectedValue = value; }
        }

        public string[] RecentFiles
        {
            set { viewRecentFiles.Files = value; }
        }

        public OpenTypes OpenType
        {
            // Any state other than create-new being checked counts as opening an existing project.
            get { return rdpCreateNew.Checked ? OpenTypes.NewProject : OpenTypes.OpenExisting; }
        }

        public string ProjectToOpen
        {
            get { return viewRecentFiles.FileName; }
        }

        /// <summary>
        /// A click anywhere in the create-new part chooses it.
        /// </summary>
        protected void groupCreateNew_MouseClick(object sender, MouseEventArgs e)
        {
            rdpCreateNew.Checked = true;
        }

        private void InitializeWizard()
        {
            btCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Size = new Size(75, 23) };
            btContinue = new Button() { Text = "Continue", DialogResult = DialogResult.OK, Size = new Size(75, 23) };
            // Create-new starts checked; at this point the panel has no parent, so no sibling is
            // cleared.
            rdpCreateNew = new RadioPanel() { Text = "Create a new project from data files", Location = new Point(9, 9), Checked = true };
            rdpOpenExisting = new RadioPanel() { Text = "Open an existing project" };
            viewRecentFiles = new RecentFilesView() { Location = new Point(0, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };
            label1 = new Label() { Text = "At start:", AutoSize = true };
            cbStartupOption = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };

            rdpOpenExisting.Controls.Add(viewRecentFiles);
            viewRecentFiles.MouseClick += delegate { rdpOpenExisting.Checked = true; };
            // A double-click closes the dialog with OK only when a file is selected; setting
            // DialogResult closes a modal form.
            viewRecentFiles.DoubleClick += delegate
            {
                if (ProjectToOpen != null)
                {
                    DialogResult = DialogResult.OK;
                }
            };
            Controls.AddRange(new Control[] { rdpCreateNew, rdpOpenExisting, label1, cbStartupOption, btCancel, btContinue });
            // Fills the combo box through ComboBoxHelper with the StartupOption values, which the
            // StartupOption property reads and sets.
            ComboBoxHelper<StartupOption>.CreateHelpers(ref cbStartupOption, EnumerationExtensions.GetValues<StartupOption>());

            // Enter presses Continue and Esc presses Cancel; the DialogResult of each button
            // closes the dialog.
            AcceptButton = btContinue;
            CancelButton = btCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
