using System;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Application;
using BRASATEC.Data.CBC;

namespace BRASATEC.Forms.Controls.CBC
{
    /// <summary>
    /// Lists the choice tasks with a check box each: a checked task is included in the
    /// estimation, an unchecked one excluded. The build button raises BuildTaskList, and the list
    /// is shown again once the handlers have run.
    /// </summary>
    public class TaskFilterView : UserControl
    {
        private ListView lvTasks = new ListView() { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
        private Label lblSummary = new Label() { Location = new Point(210, 8), AutoSize = true };
        private IChoiceTaskListInfo oTasks;
        private bool bFilling;

        /// <summary>
        /// Occurs when the user asks to build the task list from the data file.
        /// </summary>
        public event EventHandler BuildTaskList;

        public TaskFilterView()
        {
            Button btBuild = new Button() { Text = "Build task list from data file...", Location = new Point(0, 3), Width = 200 };
            Panel panelTop = new Panel() { Dock = DockStyle.Top, Height = 32 };
            panelTop.Controls.AddRange(new Control[] { btBuild, lblSummary });
            lvTasks.Columns.Add("Task", 300);
            lvTasks.Columns.Add("Type", 100);
            Controls.Add(lvTasks);
            Controls.Add(panelTop);
            btBuild.Click += delegate
            {
                if (BuildTaskList != null)
                {
                    BuildTaskList(this, EventArgs.Empty);
                }
                RefreshDisplay();
            };
            lvTasks.ItemChecked += new ItemCheckedEventHandler(lvTasks_ItemChecked);
        }

        public void Initialize(IChoiceTaskListInfo tasks)
        {
            oTasks = tasks;
            RefreshDisplay();
        }

        private void RefreshDisplay()
        {
            bFilling = true;
            lvTasks.Items.Clear();
            foreach (CBCData.ChoiceTaskListItem oTask in oTasks.TaskInfoList)
            {
                lvTasks.Items.Add(new ListViewItem(new string[] { oTask.TaskLabel, oTask.TaskType.ToString() }) { Checked = oTask.IncludeTask });
            }
            bFilling = false;
            UpdateSummary();
        }

        private void UpdateSummary()
        {
            lblSummary.Text = string.Format("{0} of {1} tasks included", oTasks.IncludedTaskCount, oTasks.TaskCount);
        }

        /// <summary>
        /// Includes or excludes the task through the live item of the list.
        /// </summary>
        private void lvTasks_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (!bFilling && oTasks.TaskInfoList[e.Item.Index].IncludeTask != e.Item.Checked)
            {
                oTasks.TaskInfoList[e.Item.Index].IncludeTask = e.Item.Checked;
                ((ISupportDirtyEvents)oTasks).SetDirty();
                UpdateSummary();
            }
        }
    }
}
