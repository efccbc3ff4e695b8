/*
 * Drives the program's windows inside the test process: the main form opening projects at start,
 * the project wizard's tabs and the batch estimation form. Each test gets a new folder of study
 * files and a TestHost, and SaveChoProject builds a saved project from legacy CHO files there.
 * Field reaches private controls by reflection. Pump runs the message loop until a condition
 * holds, so work queued when a form starts can finish. The tests read and change the shared
 * application settings, which is why they are in the settings-file collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRASATEC.Analysis.CBC.LatentClass;
using BRASATEC.Application.Licensing;
using BRASATEC.Data.CBC;
using BRASATEC.Forms.Controls;
using Xunit;

namespace LClassWin.Tests
{
    using LClassApp = BRASATEC.Application.BRASATECApplication<LClassAppInfo, LClassv4License, LicenseManagerSingleton, ILClassSettings, ApplicationSettings, ApplicationForm>;

    /// <summary>
    /// The program as it starts: the main window, the wizard and batch estimation.
    /// </summary>
    [Collection("Settings file")]
    public class ApplicationTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test writes into its own folder.
        /// </summary>
        private readonly string strFolder = StudyFiles.NewFolder();
        private readonly TestHost host = new TestHost();

        /// <summary>
        /// Reads a private instance field by its name; a renamed field makes GetField return null
        /// and the call fail with a null reference.
        /// </summary>
        private static T Field<T>(object o, string strName)
        {
            return (T)o.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Processes window messages up to 200 times with 10 ms pauses, about two seconds plus the
        /// message time. If the condition never holds it returns quietly, and the asserts that
        /// follow then fail.
        /// </summary>
        private static void Pump(Func<bool> fnDone)
        {
            for (int i = 0; i < 200 && !fnDone(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Writes a CHO file and its import files into the test folder, creates a project from
        /// them, saves it through the host and returns the saved file name so tests can open it
        /// again.
        /// </summary>
        private string SaveChoProject()
        {
            ILClassProject project = LClassProject.CreateFromLegacyCho(StudyFiles.WriteCho(strFolder), StudyFiles.WriteImportFiles(strFolder), false, null, host, host);
            project.Save(host);
            return project.GetProjectFileName();
        }

        /// <summary>
        /// The three starts share one settings object in order. The first close stores the project
        /// as most recent and the 700 by 500 bounds, and the second start reads both back.
        /// </summary>
        [Fact]
        public void StartOpensTheProjectGivenOnTheCommandLine()
        {
            string strProject = SaveChoProject();
            using (ApplicationForm oForm = new ApplicationForm(new[] { strProject }))
            {
                oForm.Show();
                Pump(() => oForm.MdiChildren.Length > 0);
                Assert.EndsWith("(Demonstration)", oForm.Text);
                Assert.Equal(strProject, ((ProjectForm)oForm.MdiChildren.Single()).ProjectFileName);
                // Set just before closing so that the window size stored at close is a known value
                // for the next start to restore.
                oForm.Bounds = new System.Drawing.Rectangle(40, 50, 700, 500);
                oForm.Close();
            }
            Assert.Equal(strProject, LClassApp.AppSettings.MostRecentlyUsed[0]);

            // Without a command line, the startup option opens the most recent project, in the
            // window state saved at the last close.
            LClassApp.AppSettings.StartupOption = BRASATEC.Application.StartupOption.OpenMostRecent;
            using (ApplicationForm oForm = new ApplicationForm(new string[0]))
            {
                oForm.Show();
                Pump(() => oForm.MdiChildren.Length > 0);
                Assert.Equal(strProject, ((ProjectForm)oForm.MdiChildren.Single()).ProjectFileName);
                Assert.Equal(new System.Drawing.Size(700, 500), oForm.Size);
                oForm.Close();
            }

            // The startup option "New Project" shows the wizard, on creating a new project.
            LClassApp.AppSettings.StartupOption = BRASATEC.Application.StartupOption.NewProject;
            ProjectWizard oWizard = null;
            using (ApplicationForm oForm = new ApplicationForm(new string[0]))
            using (Timer oTimer = new Timer() { Interval = 50 })
            {
                // The wizard is shown modally and blocks the start. This Windows Forms timer ticks
                // on the UI thread inside the dialog's own message loop, finds the visible modal
                // wizard and cancels it.
                oTimer.Tick += delegate
                {
                    oWizard = Application.OpenForms.OfType<ProjectWizard>().FirstOrDefault(f => f.Modal && f.Visible);
                    if (oWizard != null)
                        oWizard.DialogResult = DialogResult.Cancel;
                };
                oTimer.Start();
                oForm.Show();
                Pump(() => oWizard != null);
                oForm.Close();
            }
            // The wizard keeps the way it was opened, and a start with the NewProject option opens
            // it as NewProject.
            Assert.Equal(ProjectWizard.OpenTypes.NewProject, oWizard.OpenType);
            // Puts the startup option back to ShowWindow so that later forms built on the same
            // settings do not start with this test's NewProject option.
            LClassApp.AppSettings.StartupOption = BRASATEC.Application.StartupOption.ShowWindow;
        }

        [Fact]
        public void WizardGivesTheDataOfTheChosenTab()
        {
            // Reads the wizard's results for each tab through its private controls. The CHO tab is
            // current when the wizard is created, so filling only its data-file box gives CHO data
            // with eight import files in the listed extension order.
            using (ProjectWizard oWizard = new ProjectWizard())
            {
                TabStrip oTabs = Field<TabStrip>(oWizard, "tabStripFileTypes");
                string strCho = StudyFiles.WriteCho(strFolder);
                StudyFiles.WriteImportFiles(strFolder);
                Field<TextBox>(Field<Control>(oWizard, "viewLegacyCho"), "txDataFile").Text = strCho;
                Assert.Equal(DataFileTypes.CHO, oWizard.DataType);
                Assert.Equal(strCho, oWizard.DataFile);
                Assert.Equal(new[] { ".att", ".con", ".eff", ".qal", ".par", ".sub", ".val", ".wt" }, oWizard.ImportFiles.Select(Path.GetExtension));

                oTabs.SelectedItem = Field<TabStripItem>(oWizard, "tabStripSingleCSV");
                TextBox txSingle = Field<TextBox>(Field<Control>(oWizard, "viewSingleCSVFile"), "txDataFile");
                // A file with a cell that is not a number is told when the project is created.
                string strBad = StudyFiles.Write(strFolder, "bad.csv", "1,1,1,x,1", "1,1,2,0,0");
                txSingle.Text = strBad;
                Assert.Equal(strBad, oWizard.DataFile);
                // The wizard accepts the bad file's path unchanged; the cells are parsed only when
                // the project is created, which throws FormatException.
                Assert.Throws<FormatException>(() => LClassProject.CreateFromSingleCSV(strBad, null, host, host));
                string strCSV = StudyFiles.WriteSingleCSV(strFolder);
                txSingle.Text = strCSV;
                Assert.Equal(DataFileTypes.SingleCSV, oWizard.DataType);
                Assert.Equal(strCSV, oWizard.DataFile);
                // A single CSV file needs no import files, and the list is expected to be null
                // rather than empty.
                Assert.Null(oWizard.ImportFiles);

                oTabs.SelectedItem = Field<TabStripItem>(oWizard, "tabStripDualCSV");
                Control oDual = Field<Control>(oWizard, "viewDualCSVFile");
                oWizard.Show();
                Field<TextBox>(oDual, "txDesignFile").Text = StudyFiles.Write(strFolder, "baddesign.csv", "1,1,1,0,0", "1,1,2,x,1");
                // A design file with a cell that is not a number leaves the none option at
                // NotPresent.
                Assert.Equal(ChoiceTaskNoneOption.NotPresent, oWizard.NoneOption);
                Field<TextBox>(oDual, "txDesignFile").Text = StudyFiles.WriteDesign(strFolder);
                Field<TextBox>(oDual, "txResponseFile").Text = StudyFiles.WriteBestWorstResponses(strFolder);
                Assert.Equal(DataFileTypes.DualCSV, oWizard.DataType);
                // On the dual tab the design file is the data file and the response file is the
                // only import file.
                Assert.Equal(Path.Combine(strFolder, "design.csv"), oWizard.DataFile);
                Assert.Equal(new[] { Path.Combine(strFolder, "responses.csv") }, oWizard.ImportFiles);
                Assert.Equal(ChoiceTaskNoneOption.NotPresent, oWizard.NoneOption);
                Assert.Equal(ChoiceTaskResponseType.Choice, oWizard.ResponseType);
            }
        }

        /// <summary>
        /// Saves one project, copies it under a second name and estimates both. The .lcu files are
        /// checked as soon as EstimateAll returns, so both estimations must be finished by then.
        /// Each file sits next to its project and has the project's base name.
        /// </summary>
        [Fact]
        public void BatchEstimatesEveryProject()
        {
            string strFirst = SaveChoProject();
            string strSecond = Path.Combine(strFolder, "second.lclass");
            LClassProject.OpenProject(strFirst, host, host).SaveAs(strSecond);
            using (BatchEstimationForm oForm = new BatchEstimationForm() { Projects = new[] { strFirst, strSecond } })
            {
                oForm.EstimateAll();
            }
            Assert.True(File.Exists(Path.ChangeExtension(strFirst, ".lcu")));
            Assert.True(File.Exists(Path.ChangeExtension(strSecond, ".lcu")));
        }
    }
}
