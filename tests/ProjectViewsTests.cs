using System;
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
    /// The project window and its views; ProjectForm reads the application settings.
    /// </summary>
    [Collection("Settings file")]
    public class ProjectViewsTests
    {
        private readonly string strFolder = StudyFiles.NewFolder();
        private readonly TestHost host = new TestHost();

        private static T Get<T>(object o, string strField)
        {
            return (T)o.GetType().GetField(strField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// Runs fnOpen and answers each modal window it opens with fnAnswer.
        /// </summary>
        private static void Answer(Action fnOpen, Action<Form> fnAnswer)
        {
            using (Timer oTimer = new Timer() { Interval = 50 })
            {
                oTimer.Tick += delegate
                {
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
        /// The parameters of a project imported from study.cho with its .att, .eff, .par, .sub and
        /// .val files, wired as a project wires them.
        /// </summary>
        private LClassProjectParams_v4_7_0 Import()
        {
            string[] astrImports = StudyFiles.WriteImportFiles(strFolder).Where(f => !f.EndsWith(".con") && !f.EndsWith(".qal") && !f.EndsWith(".wt")).ToArray();
            LClassProjectParams_v4_7_0 p = LClassv2Import.Import(StudyFiles.WriteCho(strFolder), astrImports, false, null, host);
            p.CBCData.ApplicationSettings = p.DemographicData.ApplicationSettings = host;
            p.DemographicData.Initialize(p.CBCData);
            p.AttributeTable.AvailableCodingMethods = new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear, AttributeCodingMethod.Specified, AttributeCodingMethod.Exclude };
            return p;
        }

        [Fact]
        public void ViewsEditTheAttributesTasksConstraintsAndFilters()
        {
            LClassProjectParams_v4_7_0 p = Import();
            int iChanges = 0;
            p.AttributeTable.DirtyChanged += delegate { iChanges++; };
            using (Form frmHost = new Form())
            {
                AttributeView viewAttributes = new AttributeView() { Dock = DockStyle.Fill, ShowRankOrders = false };
                frmHost.Controls.Add(viewAttributes);
                frmHost.Show();
                viewAttributes.Initialize(p.AttributeTable, new ToolStripItem[0], delegate { });
                Get<ListView>(viewAttributes, "lvLevels").Items[1].Selected = true;
                Answer(() => Get<ToolStripButton>(viewAttributes, "tsbtEditValue").PerformClick(), f =>
                {
                    f.Controls.OfType<TextBox>().Single().Text = 7.5.ToString(CultureInfo.CurrentCulture);
                    f.DialogResult = DialogResult.OK;
                });
                Assert.Equal(7.5, p.AttributeTable.GetAttributeLevelValue(0, 1, false));
                Get<ToolStripDropDownButton>(viewAttributes, "ddCoding").DropDownItems[3].PerformClick();
                Assert.Equal(AttributeCodingMethod.Exclude, p.AttributeTable[0].CodingMethod);
                Get<ComboBox>(viewAttributes, "cbInteraction1").SelectedIndex = 1;
                Get<ComboBox>(viewAttributes, "cbInteraction2").SelectedIndex = 2;
                Get<Button>(viewAttributes, "btAddInteraction").PerformClick();
                Assert.Equal(new[] { "Colour with Size", "Size with Price ($)" }, Get<ListBox>(viewAttributes, "lbInteractions").Items.Cast<string>());
                Get<ListBox>(viewAttributes, "lbInteractions").SelectedIndex = 0;
                Get<Button>(viewAttributes, "btRemoveInteraction").PerformClick();
                Assert.Equal(1, p.AttributeTable.InteractionCount);
                Assert.Equal(4, iChanges);

                frmHost.Controls.Clear();
                TaskFilterView viewTasks = new TaskFilterView() { Dock = DockStyle.Fill };
                frmHost.Controls.Add(viewTasks);
                int iBuilds = 0;
                viewTasks.BuildTaskList += delegate { iBuilds++; p.CBCData.BuildTaskList(); };
                viewTasks.Initialize(p.CBCData);
                viewTasks.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single().PerformClick();
                Assert.Equal(1, iBuilds);
                Get<ListView>(viewTasks, "lvTasks").Items[1].Checked = false;
                Assert.Equal(new[] { true, false }, p.CBCData.TaskInfoList.Select(t => t.IncludeTask));
                Assert.True(p.CBCData.IsDirty);

                frmHost.Controls.Clear();
                ConstraintView viewConstraints = new ConstraintView();
                RespondentFilterView viewFilters = new RespondentFilterView() { Top = 220 };
                frmHost.Controls.AddRange(new Control[] { viewConstraints, viewFilters });
                viewConstraints.Initialize(p.AttributeTable, p.ConstraintList);
                viewFilters.Initialize(p.DemographicData, p.RespondentFilterList);
                Get<ComboBox>(viewConstraints, "cbType").SelectedIndex = (int)ConstraintType.TwoLinears;
                Get<ComboBox>(viewConstraints, "cbAttribute").SelectedIndex = 1;
                Get<ComboBox>(viewConstraints, "cbSecond").SelectedIndex = 2;
                Get<ComboBox>(viewConstraints, "cbComparator").SelectedIndex = 0;
                Get<Button>(viewConstraints, "btAdd").PerformClick();
                Assert.Equal("Size <= Price ($)", Get<ListBox>(viewConstraints, "lbConstraints").Items.Cast<string>().Single());
                int iAtt1 = -1, iAtt2 = -1;
                ConstraintComparator eComparator = ConstraintComparator.GreaterEqual;
                p.ConstraintList.GetTwoLinearsConstraint(0, ref iAtt1, ref eComparator, ref iAtt2);
                Assert.Equal(new[] { 1, 2 }, new[] { iAtt1, iAtt2 });
                Assert.Equal(ConstraintComparator.LessEqual, eComparator);
                Get<ComboBox>(viewFilters, "cbComparator").SelectedValue = RespondentFilterComparator.LessThanOrEqualTo;
                Get<TextBox>(viewFilters, "txValue").Text = "4";
                Get<Button>(viewFilters, "btAdd").PerformClick();
                Assert.True(p.RespondentFilterList.IsQualified(new[] { 3.0 }));
                Assert.False(p.RespondentFilterList.IsQualified(new[] { 5.0 }));
                Get<ListView>(viewFilters, "lvFilters").Items[0].Selected = true;
                Get<Button>(viewFilters, "btRemove").PerformClick();
                Assert.Equal(0, p.RespondentFilterList.FilterCount);
            }
        }

        [Fact]
        public void DataFileViewsRaiseTheirCommandsAndSetTheDemographicsFile()
        {
            LClassProjectParams_v4_7_0 p = Import();
            using (Form frmHost = new Form())
            {
                CBCDataFileView viewData = new CBCDataFileView();
                frmHost.Controls.Add(viewData);
                frmHost.Show();
            string strSummarized = null;
            int iHeightChange = 0;
            viewData.SummaryDataFile += s => strSummarized = s;
            viewData.HeightChanged += (o, i) => iHeightChange = i;
            viewData.Initialize(p.CBCData);
            viewData.Controls.OfType<Button>().Single(b => b.Text == "Summary...").PerformClick();
            Assert.Equal(p.CBCData.DataFile, strSummarized);
            Assert.NotEqual(0, iHeightChange);
            Assert.Equal("Present", viewData.Controls.OfType<ComboBox>().Last().Text);
            }

            string strDemographics = StudyFiles.Write(strFolder, "demographics.csv", "Resp,Age,Income", "101,30,2", "102,40,3");
            RespondentWeightView viewWeights = new RespondentWeightView() { NoneText = "None" };
            viewWeights.Initialize(p.DemographicData, p.RespondentWeightInfo);
            Assert.Equal(new[] { "None", "Demographic 1" }, viewWeights.Items.Cast<string>());
            DemographicDataView viewDemographics = new DemographicDataView();
            viewDemographics.Initialize(p.DemographicData, strFolder);
            viewDemographics.GetType().GetMethod("SetDemographicFile", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(viewDemographics, new object[] { strDemographics });
            Assert.Equal(strDemographics, p.DemographicData.GetDemographicFile());
            Assert.Equal(new[] { "None", "Age", "Income" }, viewWeights.Items.Cast<string>());
            viewWeights.SelectedIndex = 2;
            Assert.Equal(2, p.RespondentWeightInfo.GetRespondentWeightingVariable());

            // The CSV editor writes its cells back in the culture it read them in.
            using (CSVEditor frmEditor = new CSVEditor())
            {
                Assert.True(frmEditor.LoadFile(strDemographics, CultureInfo.InvariantCulture, new StatusStripEx()));
                DataGridView gridData = Get<DataGridView>(frmEditor, "gridData");
                gridData[1, 1].Value = "31";
                Assert.True((bool)typeof(CSVEditor).GetMethod("Save", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frmEditor, null));
                Assert.Equal(new[] { "Resp,Age,Income", "101,31,2", "102,40,3" }, File.ReadAllLines(strDemographics));
            }
        }

        [Fact]
        public void BuildReportStopsTheEstimationOnNo()
        {
            ReportGridData data = new ReportGridData();
            data.AddTab("Build");
            data.Write("Respondents");
            data.Write(2);
            using (BuildReportForm frmReport = new BuildReportForm())
            {
                frmReport.Initialize(CultureInfo.InvariantCulture, data, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                DialogResult eResult = DialogResult.None;
                Answer(() => eResult = frmReport.ShowDialog(), f => f.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).SelectMany(c => c.Controls.OfType<Button>()).Single(b => b.Text == "No").PerformClick());
                Assert.Equal(DialogResult.Cancel, eResult);
            }
        }


        [Fact]
        public void ResultsFormShowsTheReportOnceWrittenAndSavesItAsXlsx()
        {
            string strFile = Path.Combine(strFolder, "results.xlsx");
            using (EstimationResultsForm frmResults = new EstimationResultsForm())
            {
                IReportGrid report = frmResults;
                report.BeginWriting(true, "2 Groups");
                report.Write("Log-likelihood");
                report.Write(-12.5);
                report.AddTab("Summary");
                report.Write("Groups");
                report.AddTab("Log");
                Assert.False(frmResults.Visible);
                report.FinishedWriting();
                Assert.True(frmResults.Visible);
                Get<ReportGrid>(frmResults, "gridReport").SaveExcel(strFile);
            }
            using (XLWorkbook oBook = new XLWorkbook(strFile))
            {
                Assert.Equal(new[] { "Summary", "2 Groups", "Log" }, oBook.Worksheets.Select(w => w.Name));
                Assert.Equal(-12.5, oBook.Worksheet("2 Groups").Cell(1, 2).GetDouble());
            }
        }

        private static void ShowTab(ProjectForm frmProject, string strTab)
        {
            Get<TabStrip>(frmProject, "tabStripProject").SelectedItem = Get<TabStripItem>(frmProject, strTab);
            System.Windows.Forms.Application.DoEvents();
        }

        private static void Call(object o, string strMethod)
        {
            o.GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { o, EventArgs.Empty });
        }

        private ILClassProject NewProject()
        {
            // Without the .con, .qal and .wt files the project starts with no constraint, filter or weight.
            string[] astrImports = StudyFiles.WriteImportFiles(strFolder).Where(f => !f.EndsWith(".con") && !f.EndsWith(".qal") && !f.EndsWith(".wt")).ToArray();
            ILClassProject project = LClassProject.CreateFromLegacyCho(StudyFiles.WriteCho(strFolder), astrImports, false, null, host, host);
            project.Save();
            return project;
        }

        [Fact]
        public void ProjectFormEditsEachTabAndSavesTheProject()
        {
            ILClassProject project = NewProject();
            using (ProjectForm frmProject = new ProjectForm(project))
            {
                frmProject.Show();
                System.Windows.Forms.Application.DoEvents();
                Call(frmProject, "timerUpdate_Tick");
                Assert.False(frmProject.Text.EndsWith(" *"));

                // Attributes: build from the data file, edit a value, change a coding, add an interaction.
                ShowTab(frmProject, "tabAttributes");
                AttributeView viewAttributes = Get<AttributeView>(frmProject, "viewAttributes");
                ToolStripDropDownButton ddAttributes = Get<ToolStripDropDownButton>(viewAttributes, "ddAttributes");
                Answer(() => ddAttributes.DropDownItems[0].PerformClick(), f => f.DialogResult = DialogResult.Yes);
                Assert.Equal("Attribute 1", project.AttributeInfo.GetAttributeLabel(0));
                Assert.Equal(0, project.AttributeInfo.InteractionCount);
                ListView lvLevels = Get<ListView>(viewAttributes, "lvLevels");
                lvLevels.Items[1].Selected = true;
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
                Answer(() => viewTasks.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single().PerformClick(), f => f.DialogResult = DialogResult.Yes);
                ListView lvTasks = Get<ListView>(viewTasks, "lvTasks");
                Assert.Equal(2, lvTasks.Items.Count);
                lvTasks.Items[0].Checked = false;
                Assert.Equal(1, project.TaskListInfo.IncludedTaskCount);

                // Settings: a constraint, a respondent filter, the weighting variable and the maximum number of groups.
                ShowTab(frmProject, "tabSettings");
                object viewSettings = Get<object>(frmProject, "viewEstimationSettings");
                Get<CheckBoxPanel>(viewSettings, "ckpUseConstraints").Checked = true;
                Get<CheckBoxPanel>(viewSettings, "ckpRespFilters").Checked = true;
                ConstraintView viewConstraints = Get<ConstraintView>(viewSettings, "viewConstraints");
                Get<Button>(viewConstraints, "btAdd").PerformClick();
                int iAtt = -1, iLevel1 = -1, iLevel2 = -1;
                project.ConstraintInfo.GetLevelConstraint(0, ref iAtt, ref iLevel1, ref iLevel2);
                Assert.Equal(new[] { 0, 0, 1 }, new[] { iAtt, iLevel1, iLevel2 });
                RespondentFilterView viewFilters = Get<RespondentFilterView>(viewSettings, "viewRespondentFilters");
                Get<ComboBox>(viewFilters, "cbComparator").SelectedValue = RespondentFilterComparator.GreaterThan;
                Get<TextBox>(viewFilters, "txValue").Text = "4";
                Get<Button>(viewFilters, "btAdd").PerformClick();
                Assert.False(project.RespondentFilterInfo.IsQualified(new[] { 3.0 }));
                Assert.True(project.RespondentFilterInfo.IsQualified(new[] { 5.0 }));
                RespondentWeightView viewWeights = Get<RespondentWeightView>(viewSettings, "viewRespondentWeights");
                Assert.Equal(2, viewWeights.Items.Count);
                viewWeights.SelectedIndex = 1;
                Assert.Equal(1, project.RespondentWeightInfo.GetRespondentWeightingVariable());
                Get<NumberSetting>(viewSettings, "numMaxGroups").Controls.OfType<TextBox>().Single().Text = "5";
                Assert.Equal(5, project.MaxGroups);

                // The title shows the change until the project is saved.
                Call(frmProject, "timerUpdate_Tick");
                Assert.EndsWith(" *", frmProject.Text);
                Call(frmProject, "menuItemFileSave_Click");
                Call(frmProject, "timerUpdate_Tick");
                Assert.Equal(project.GetProjectFileName(), frmProject.Text);
            }

            ILClassProject opened = LClassProject.OpenProject(project.GetProjectFileName(), host, host);
            Assert.Equal(7.5, opened.AttributeInfo.GetAttributeLevelValue(0, 1, false));
            Assert.Equal(AttributeCodingMethod.Linear, opened.AttributeInfo.GetAttributeCodingMethod(0));
            Assert.Equal(1, opened.AttributeInfo.InteractionCount);
            Assert.Equal(new[] { false, true }, opened.TaskListInfo.TaskInfoList.Select(t => t.IncludeTask));
            Assert.Equal(1, opened.ConstraintInfo.ConstraintCount);
            Assert.Equal(1, ((RespondentFilterList)opened.RespondentFilterInfo).FilterCount);
            Assert.Equal(1, opened.RespondentWeightInfo.GetRespondentWeightingVariable());
            Assert.Equal(5, opened.MaxGroups);
        }

        [Fact]
        public void ResultsFormReceivesTheEstimationReportAndSavesItAsXlsx()
        {
            ILClassProject project = NewProject();
            string strFile = Path.Combine(strFolder, "results.xlsx");
            using (EstimationResultsForm frmResults = new EstimationResultsForm())
            {
                frmResults.Initialize(project);
                Assert.True(LClassProject.EstimateProject(project, new LClassProjectLock(), new LClassv4License(LicenseTypes.Demo), frmResults, new SilentStatus(), host, new ApplicationSettings()));
                Assert.True(frmResults.Visible);
                Get<ReportGrid>(frmResults, "gridReport").SaveExcel(strFile);
            }
            using (XLWorkbook oBook = new XLWorkbook(strFile))
            {
                Assert.True(oBook.Worksheets.Count >= 2);
            }
        }
    }
}
