/*
 * Drives the project window and its dialogs from code to check that edits made in the views reach
 * the project and survive a save and reopen. Further tests check that estimation stops when saving
 * fails or a build report is declined. Private fields and handlers are reached by reflection
 * through Get and Call, so these tests depend on names inside the forms. Modal dialogs are
 * answered by Answer, which polls for the top modal form while a dialog's message loop runs. The
 * CSV editor's culture-aware round trip and the results window's .xlsx export are covered too.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRASATEC.Analysis;
using BRASATEC.Analysis.CBC.LatentClass;
using BRASATEC.Application.Licensing;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Forms;
using BRASATEC.Forms.CBC.LatentClass;
using BRASATEC.Forms.Controls;
using BRASATEC.Forms.Controls.Analysis;
using BRASATEC.Forms.Controls.CBC;
using ClosedXML.Excel;
using Xunit;

namespace LClassWin.Tests
{
    /// <summary>
    /// The project window and its views, driven through ProjectForm, which reads the application
    /// settings.
    /// </summary>
    [Collection("Settings file")]
    public class ProjectViewsTests
    {
        private readonly string strFolder = StudyFiles.NewFolder();
        private readonly TestHost host = new TestHost();

        /// <summary>
        /// Reads a non-public instance field of o by name; private fields of base classes are not
        /// searched.
        /// </summary>
        private static T Get<T>(object o, string strField)
        {
            return (T)o.GetType().GetField(strField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// Invokes a non-public instance method by name, so event handlers can be called directly
        /// with the sender and arguments they expect.
        /// </summary>
        private static void Call(object o, string strMethod, params object[] aoArgs)
        {
            o.GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, aoArgs);
        }

        private static void ShowTab(ProjectForm frmProject, string strTab)
        {
            // Selects the tab strip item held in the named field, then processes pending window
            // messages so the selection's handlers have run before the test touches that tab's
            // view.
            Get<TabStrip>(frmProject, "tabStripProject").SelectedItem = Get<TabStripItem>(frmProject, strTab);
            System.Windows.Forms.Application.DoEvents();
        }

        private static void UpdateTitle(ProjectForm frmProject)
        {
            // Calls the refresh timer's tick handler directly; the window title is updated there,
            // so the test need not wait for the timer.
            Call(frmProject, "timerUpdate_Tick", frmProject, EventArgs.Empty);
        }

        private static T OpenForm<T>() where T : Form
        {
            return System.Windows.Forms.Application.OpenForms.OfType<T>().Last();
        }

        /// <summary>
        /// Runs fnOpen and answers each modal window it opens with fnAnswer.
        /// </summary>
        private static void Answer(Action fnOpen, Action<Form> fnAnswer)
        {
            // The timer ticks on the UI thread, so it fires only while messages are pumped, as a
            // modal dialog's loop does; if fnOpen shows nothing modal, no tick runs before the
            // timer is disposed.
            using (Timer oTimer = new Timer() { Interval = 50 })
            {
                oTimer.Tick += delegate
                {
                    // Takes the last visible modal form, the dialog on top; the answers here set
                    // DialogResult, which closes a modal form and returns control to the call that
                    // opened it.
                    Form frmModal = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (frmModal != null)
                    {
                        fnAnswer(frmModal);
                    }
                };
                oTimer.Start();
                fnOpen();
            }
        }

        /// <summary>
        /// A saved project of study.cho with its .att, .eff, .par, .sub and .val files.
        /// </summary>
        private ILClassProject NewProject()
        {
            string[] astrImports = StudyFiles.WriteImportFiles(strFolder).Where(f => !f.EndsWith(".con") && !f.EndsWith(".qal") && !f.EndsWith(".wt")).ToArray();
            ILClassProject project = LClassProject.CreateFromLegacyCho(StudyFiles.WriteCho(strFolder), astrImports, false, null, host, host);
            // The project is saved once at creation, so ProjectForm starts from a clean project
            // whose title has no asterisk.
            project.Save();
            return project;
        }

        [Fact]
        public void ProjectFormEditsEachTabAndSavesTheProject()
        {
            ILClassProject project = NewProject();
            // Scale constraints are switched on and saved first; the settings tab must then show
            // them checked.
            project.UseScaleConstraints = true;
            project.Save();
            // Two respondents with Age and Income; these columns feed the respondent filter and
            // the weighting list below.
            string strDemographics = StudyFiles.Write(strFolder, "demographics.csv", "Resp,Age,Income", "101,30,2", "102,40,3");
            using (ProjectForm frmProject = new ProjectForm(project))
            {
                frmProject.Show();
                System.Windows.Forms.Application.DoEvents();
                UpdateTitle(frmProject);
                // A clean project's window title is exactly the project file path.
                Assert.Equal(project.GetProjectFileName(), frmProject.Text);

                // Data files: the summary, and a demographics file.
                ShowTab(frmProject, "tabData");
                // PerformClick returns before OpenForm looks, so the summary window is opened
                // modeless.
                Get<CBCDataFileView>(frmProject, "viewDataFile").Controls.OfType<Button>().Single(b => b.Text == "Summary...").PerformClick();
                using (TextReportForm frmSummary = OpenForm<TextReportForm>())
                {
                    // TextReportForm's own Text carries the report body; the cast to Form reads
                    // the window caption instead.
                    Assert.Contains("Respondents: 2", frmSummary.Text);
                    Assert.Equal(string.Format("Summary of '{0}'", project.DataInfo.GetDataFile()), ((Form)frmSummary).Text);
                }
                Call(Get<DemographicDataView>(frmProject, "viewDemographicData"), "SetDemographicFile", strDemographics);
                Assert.Equal(strDemographics, project.DemographicData.GetDemographicFile());

                // Attributes: build from the data file, edit a value, change a coding, add an interaction.
                ShowTab(frmProject, "tabAttributes");
                AttributeView viewAttributes = Get<AttributeView>(frmProject, "viewAttributes");
                // The first item of the attributes drop-down rebuilds the attributes after a
                // confirmation answered Yes; the rebuild gives default labels and clears
                // interactions.
                Answer(() => Get<ToolStripDropDownButton>(viewAttributes, "ddAttributes").DropDownItems[0].PerformClick(), f => f.DialogResult = DialogResult.Yes);
                Assert.Equal("Attribute 1", project.AttributeInfo.GetAttributeLabel(0));
                Assert.Equal(0, project.AttributeInfo.InteractionCount);
                // The selected second level row is the target of Edit Value, whose dialog has one
                // text box; the value typed in the current culture is read back as level index 1
                // of attribute 0.
                Get<ListView>(viewAttributes, "lvLevels").Items[1].Selected = true;
                Answer(() => Get<ToolStripButton>(viewAttributes, "tsbtEditValue").PerformClick(), f =>
                {
                    f.Controls.OfType<TextBox>().Single().Text = 7.5.ToString(CultureInfo.CurrentCulture);
                    f.DialogResult = DialogResult.OK;
                });
                Assert.Equal(7.5, project.AttributeInfo.GetAttributeLevelValue(0, 1, false));
                Get<ToolStripDropDownButton>(viewAttributes, "ddCoding").DropDownItems[1].PerformClick();
                Assert.Equal(AttributeCodingMethod.Linear, project.AttributeInfo.GetAttributeCodingMethod(0));
                Get<ComboBox>(viewAttributes, "cbInteraction1").SelectedIndex = 0;
                Get<ComboBox>(viewAttributes, "cbInteraction2").SelectedIndex = 2;
                Get<Button>(viewAttributes, "btAddInteraction").PerformClick();
                int iAtt1, iAtt2;
                project.AttributeInfo.GetInteraction(0, out iAtt1, out iAtt2);
                Assert.Equal(new[] { 0, 2 }, new[] { iAtt1, iAtt2 });

                // Task filter: build the list and exclude the first task.
                ShowTab(frmProject, "tabTaskFilter");
                TaskFilterView viewTasks = Get<TaskFilterView>(frmProject, "viewTaskList");
                // The view's panel holds one button, which fills the task list after a
                // confirmation answered Yes; study.cho gives two tasks.
                Answer(() => viewTasks.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single().PerformClick(), f => f.DialogResult = DialogResult.Yes);
                ListView lvTasks = Get<ListView>(viewTasks, "lvTasks");
                Assert.Equal(2, lvTasks.Items.Count);
                // Unchecking a row writes through to the project at once, leaving one included
                // task.
                lvTasks.Items[0].Checked = false;
                Assert.Equal(1, project.TaskListInfo.IncludedTaskCount);

                // Settings: a constraint, a respondent filter, the weighting variable and the maximum number of groups.
                ShowTab(frmProject, "tabSettings");
                object viewSettings = Get<object>(frmProject, "viewEstimationSettings");
                Assert.True(Get<CheckBox>(viewSettings, "ckUseScaleConstraints").Checked);
                Get<CheckBoxPanel>(viewSettings, "ckpUseConstraints").Checked = true;
                Get<CheckBoxPanel>(viewSettings, "ckpRespFilters").Checked = true;
                ConstraintView viewConstraints = Get<ConstraintView>(viewSettings, "viewConstraints");
                // Add with no choices made stores a constraint on attribute 0 between levels 0 and
                // 1, counted from zero here.
                Get<Button>(viewConstraints, "btAdd").PerformClick();
                int iAtt = -1, iLevel1 = -1, iLevel2 = -1;
                project.ConstraintInfo.GetLevelConstraint(0, ref iAtt, ref iLevel1, ref iLevel2);
                Assert.Equal(new[] { 0, 0, 1 }, new[] { iAtt, iLevel1, iLevel2 });
                RespondentFilterView viewFilters = Get<RespondentFilterView>(viewSettings, "viewRespondentFilters");
                // The filter uses the comparator and the value 35; the two rows checked after show
                // it tests the first demographic, Age: 30 fails, 40 passes.
                Get<ComboBox>(viewFilters, "cbComparator").SelectedValue = RespondentFilterComparator.GreaterThan;
                Get<TextBox>(viewFilters, "txValue").Text = "35";
                Get<Button>(viewFilters, "btAdd").PerformClick();
                Assert.False(project.RespondentFilterInfo.IsQualified(new[] { 30.0, 2.0 }));
                Assert.True(project.RespondentFilterInfo.IsQualified(new[] { 40.0, 3.0 }));
                RespondentWeightView viewWeights = Get<RespondentWeightView>(viewSettings, "viewRespondentWeights");
                // The first entry turns weighting off and the rest are demographic labels, so the
                // selected index is stored as the variable number: 2 is Income.
                Assert.Equal(new[] { "Do not weight respondents", "Age", "Income" }, viewWeights.Items.Cast<string>());
                viewWeights.SelectedIndex = 2;
                Assert.Equal(2, project.RespondentWeightInfo.GetRespondentWeightingVariable());
                Get<NumberSetting>(viewSettings, "numMaxGroups").Controls.OfType<TextBox>().Single().Text = "5";
                Assert.Equal(5, project.MaxGroups);

                // The title shows the change until the project is saved.
                UpdateTitle(frmProject);
                // An unsaved change adds " *" to the title until the save handler runs and the
                // timer refresh clears it.
                Assert.Equal(project.GetProjectFileName() + " *", frmProject.Text);
                Call(frmProject, "menuItemFileSave_Click", frmProject, EventArgs.Empty);
                UpdateTitle(frmProject);
                Assert.Equal(project.GetProjectFileName(), frmProject.Text);
            }

            // Reopening from disk shows each edit made through the views was saved, including the
            // task excluded by unchecking it.
            ILClassProject opened = LClassProject.OpenProject(project.GetProjectFileName(), host, host);
            Assert.Equal(7.5, opened.AttributeInfo.GetAttributeLevelValue(0, 1, false));
            Assert.Equal(AttributeCodingMethod.Linear, opened.AttributeInfo.GetAttributeCodingMethod(0));
            Assert.Equal(1, opened.AttributeInfo.InteractionCount);
            Assert.Equal(new[] { false, true }, opened.TaskListInfo.TaskInfoList.Select(t => t.IncludeTask));
            Assert.Equal(1, opened.ConstraintInfo.ConstraintCount);
            Assert.Equal(1, ((RespondentFilterList)opened.RespondentFilterInfo).FilterCount);
            Assert.Equal(2, opened.RespondentWeightInfo.GetRespondentWeightingVariable());
            Assert.Equal(strDemographics, opened.DemographicData.GetDemographicFile());
            Assert.Equal(5, opened.MaxGroups);
        }

        [Fact]
        public void FailedSaveStopsTheEstimationAndKeepsTheWindowOpen()
        {
            ILClassProject project = NewProject();
            using (ProjectForm frmProject = new ProjectForm(project))
            {
                frmProject.Show();
                project.MaxGroups = 5;
                Directory.Delete(strFolder, true);

                List<string> lstAnswered = new List<string>();
                // With the study folder deleted the save must fail; every modal window met is
                // answered Yes and its caption recorded: the save prompt appears but no build
                // error follows, so estimation stops after the failed save.
                Answer(() => Call(frmProject, "btEstimate_Click", frmProject, EventArgs.Empty), f =>
                {
                    lstAnswered.Add(f.Text);
                    f.DialogResult = DialogResult.Yes;
                });
                Assert.Contains("Saving Project", lstAnswered);
                Assert.DoesNotContain("Build error", lstAnswered);

                // Closing with a Yes answer leaves the window open while the save cannot succeed;
                // answering No lets it close.
                Answer(frmProject.Close, f => f.DialogResult = DialogResult.Yes);
                Assert.True(frmProject.Visible);
                Answer(frmProject.Close, f => f.DialogResult = DialogResult.No);
            }
        }

        [Fact]
        public void CSVEditorWritesTheCellsBackInTheCultureItReadThem()
        {
            // German culture: fields split on semicolons and decimals use a comma; the quoted
            // field keeps its semicolon inside one cell.
            CultureInfo culture = new CultureInfo("de-DE");
            string strFile = StudyFiles.Write(strFolder, "data.csv", "Resp;Price", "101;1,5", "102;\"a;b\"");
            using (CSVEditor frmEditor = new CSVEditor())
            {
                Assert.True(frmEditor.LoadFile(strFile, culture, new StatusStripEx()));
                DataGridView gridData = Get<DataGridView>(frmEditor, "gridData");
                // DataGridView indexes as [column, row]; row 0 holds the header line, so row 2 is
                // respondent 102.
                Assert.Equal("a;b", gridData[1, 2].Value);
                gridData[1, 1].Value = "2,5";
                // Save writes the grid back with the same separator and decimal comma, quoting
                // again the cell that contains the separator.
                Call(frmEditor, "Save");
            }
            Assert.Equal(new[] { "Resp;Price", "101;2,5", "102;\"a;b\"" }, File.ReadAllLines(strFile));
        }

        [Fact]
        public void BuildReportAnsweredNoStopsTheEstimation()
        {
            ReportGridData data = new ReportGridData();
            data.AddTab("Build");
            data.Write("Respondents");
            data.Write(2);
            using (ProjectForm frmProject = new ProjectForm(NewProject()))
            {
                DialogResult eResult = DialogResult.None;
                // Request shows the report modally even though the form was never shown; the
                // answer checks the first grid cell and clicks No.
                Answer(() => eResult = frmProject.Request("build", data, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation), f =>
                {
                    Assert.Equal("Respondents", Get<ReportGrid>(f, "gridReport").Controls.OfType<TabControl>().Single().TabPages[0].Controls.OfType<DataGridView>().Single()[0, 0].Value);
                    f.Controls.OfType<Panel>().Single().Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "No").PerformClick();
                });
                // A No answer comes back as Cancel, which is what stops the estimation.
                Assert.Equal(DialogResult.Cancel, eResult);
            }
        }

        [Fact]
        public void ResultsFormReceivesTheEstimationReportAndSavesItAsXlsx()
        {
            ILClassProject project = NewProject();
            string strFile = Path.Combine(strFolder, "results.xlsx");
            using (EstimationResultsForm frmResults = new EstimationResultsForm())
            {
                // The results form is initialized with the project and then passed to
                // EstimateProject where other tests pass a ReportGridData, so the report is
                // written into it.
                frmResults.Initialize(project);
                Assert.True(LClassProject.EstimateProject(project, new LClassProjectLock(), new LClassv4License(LicenseTypes.Demo), frmResults, new StatusStripEx(), host, new ApplicationSettings()));
                Assert.True(frmResults.Visible);
                // The report grid's SaveExcel output is opened with ClosedXML to find a Summary
                // sheet.
                Get<ReportGrid>(frmResults, "gridReport").SaveExcel(strFile);
            }
            using (XLWorkbook oBook = new XLWorkbook(strFile))
            {
                Assert.Contains(oBook.Worksheets, w => w.Name == "Summary");
            }
        }
    }
}
