/*
 * A user control that shows the path of the project's demographics file and lets the user choose,
 * clear or view it. Initialize stores the DemographicData that Browse and Clear write through
 * SetDemographicFile, so it must run before either button is used. The read-only text box mirrors
 * the path last stored, and View hands that path to whoever handles EditDemographicFile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Analysis.CBC.LatentClass;
using BRASATEC.Application;

namespace BRASATEC.Data
{
    /// <summary>
    /// The project's demographics file: Browse chooses it, Clear removes it, View raises
    /// EditDemographicFile with it. Text is the description shown above the file.
    /// </summary>
    public class DemographicDataView : UserControl
    {
        private Label lblDescription = new Label() { Location = new Point(0, 0), Size = new Size(756, 30), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        private TextBox txFile = new TextBox() { Location = new Point(0, 31), Width = 510, ReadOnly = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        private DemographicData oDemographics;
        private string strProjectPath;

        /// <summary>
        /// Occurs when the user asks to view or edit the demographics file.
        /// </summary>
        public event FileOperationHandler EditDemographicFile;

        public DemographicDataView()
        {
            // A starting size only; Initialize resets Height to fit just below the text box.
            Size = new Size(756, 54);
            Button btBrowse = new Button() { Text = "Browse...", Location = new Point(520, 30), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            Button btClear = new Button() { Text = "Clear", Location = new Point(600, 30), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            Button btView = new Button() { Text = "View...", Location = new Point(680, 30), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            Controls.AddRange(new Control[] { lblDescription, txFile, btBrowse, btClear, btView });
            btBrowse.Click += new EventHandler(btBrowse_Click);
            // Clearing stores an empty path, which View then treats as no file.
            btClear.Click += delegate { SetDemographicFile(string.Empty); };
            btView.Click += delegate
            {
                // With no handler attached or no file shown, View does nothing.
                if (EditDemographicFile != null && txFile.Text.Length > 0)
                {
                    EditDemographicFile(txFile.Text);
                }
            };
        }

        /// <summary> The description shown above the file. </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        /// <summary>
        /// Shows the file of the demographics (the project's DemographicData); Browse starts in
        /// the project folder.
        /// </summary>
        public void Initialize(IDemographicData demographics, string projectPath)
        {
            // The cast throws InvalidCastException for any IDemographicData that is not a
            // DemographicData, because SetDemographicFile needs the concrete class.
            oDemographics = (DemographicData)demographics;
            strProjectPath = projectPath;
            txFile.Text = demographics.GetDemographicFile();
            // The text box starts at y 31, so the control ends 2 pixels below its bottom edge.
            Height = txFile.Bottom + 2;
        }

        private void SetDemographicFile(string strFile)
        {
            // The model is updated before the text box, so the shown path is always the stored
            // one.
            oDemographics.SetDemographicFile(strFile);
            txFile.Text = strFile;
        }

        private void btBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog oDialog = new OpenFileDialog() { Filter = DemographicFile.FileFilter, InitialDirectory = strProjectPath, Title = "Select the demographics file" })
            {
                // Cancelling the dialog leaves the current file as it was.
                if (oDialog.ShowDialog(this) == DialogResult.OK)
                {
                    SetDemographicFile(oDialog.FileName);
                }
            }
        }
    }
}
