/*
 * Tests the project model with no window open. A project made from a .cho file survives a save and
 * reopen unchanged, and a file in the 4.0.0 layout opens upgraded and saves in the 4.7.0 layout.
 * Demographic labels follow the current data file, and range and constraint problems come back
 * from QueryErrors. Attribute levels reach the .val file, and SilentStatus lets progress-reporting
 * calls run with no status line.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using BRASATEC.Analysis.CBC.LatentClass;
using BRASATEC.Application;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using Xunit;

namespace LClassWin.Tests
{
    /// <summary>
    /// A status line that shows nothing.
    /// </summary>
    internal class SilentStatus : IStatus
    {
        public void SetMessage(string strMessage) { }
        public void RestoreDefaultMessage() { }
        public void EnableCancel(bool bEnable) { }
        public void EnableVisualProgress(bool bEnable) { }
        public void Begin() { }
        public void End() { }
        public void SetParameters(int iMin, int iMax, int iIncrement) { }
        public void SetPosition(int iPosition, string strMsg) { }
        public void IncrementPosition(string strMsg) { }
        /// <summary>
        /// Never asks to cancel, so any work polling this status runs to its end.
        /// </summary>
        public bool CheckForCancel() { return false; }
    }

    public class ProjectModelTests
    {
        private readonly string strFolder = StudyFiles.NewFolder();
        private readonly TestHost host = new TestHost();

        [Fact]
        public void SavedProjectOpensTheSame()
        {
            string strCho = StudyFiles.WriteCho(strFolder);
            ILClassProject project = LClassProject.CreateFromLegacyCho(strCho, StudyFiles.WriteImportFiles(strFolder), false, null, host, host);
            project.SetNotes("first");
            Assert.Equal(System.Windows.Forms.DialogResult.OK, project.Save());
            // The project file takes the .cho file's path with the .lclass extension.
            Assert.Equal(Path.ChangeExtension(strCho, ".lclass"), project.GetProjectFileName());

            ILClassProject opened = LClassProject.OpenProject(project.GetProjectFileName(), host, host);
            // A project straight from disk is not dirty; the later SaveAs must write the same text
            // as the first save, so a round trip loses nothing.
            Assert.False(opened.IsDirty);
            Assert.Equal("first", opened.GetNotes());
            Assert.Equal(4, opened.MaxGroups);
            string strCopy = Path.Combine(strFolder, "copy.lclass");
            opened.SaveAs(strCopy);
            Assert.Equal(File.ReadAllText(project.GetProjectFileName()), File.ReadAllText(strCopy));
        }

        [Fact]
        public void ProjectOfVersion40OpensUpgraded()
        {
            // Builds a project in the 4.0.0 layout by hand, serialized under the root name
            // LClassProject, pointing at a .cho data file.
            LClassProjectParams_v4_0_0 old = new LClassProjectParams_v4_0_0 { DataFile = StudyFiles.WriteCho(strFolder), MaxGroups = 6, UseRespondentWeights = true, WeightingVariable = 1 };
            old.AttributeTable.Attributes = new[] { new LClassProjectParams_v4_0_0.Attribute { Label = "Colour", Levels = new LClassProjectParams_v4_0_0.AttributeLevel[0] } };
            old.AttributeTable.Interactions = new LClassProjectParams_v4_0_0.AttributeInteraction[0];
            old.TaskList.Tasks = new LClassProjectParams_v4_0_0.ChoiceTaskListClass.ChoiceTaskListItem[0];
            old.ConstraintList.Constraints = new LClassProjectParams_v4_0_0.Constraint[0];
            old.RespondentFilterList.Filters = new LClassProjectParams_v4_0_0.RespondentFilter[0];
            string strFile = Path.Combine(strFolder, "old.lclass");
            using (XmlTextWriter w = new XmlTextWriter(strFile, System.Text.Encoding.UTF8))
                new XmlSerializer(typeof(LClassProjectParams_v4_0_0), "LClassProject").Serialize(w, old);

            ILClassProject project = LClassProject.OpenProject(strFile, host, host);

            // Opening asks the host a question naming an earlier version and leaves the project
            // dirty until saved; the checks that follow show the old values carried across.
            Assert.Contains(host.Questions, q => q.Contains("earlier version"));
            Assert.True(project.IsDirty);
            Assert.Equal(6, project.MaxGroups);
            Assert.Equal("Colour", project.AttributeInfo.GetAttributeLabel(0));
            Assert.Equal(DataFileTypes.CHO, project.DataInfo.GetFileType());
            Assert.Equal(1, project.RespondentWeightInfo.GetRespondentWeightingVariable());
            project.Save();
            // Saving rewrites the file in the 4.7.0 layout.
            Assert.Contains("<LClassProjectParams_v4_7_0", File.ReadAllText(strFile));
        }

        [Fact]
        public void ChoDemographicLabelsFollowTheDataFile()
        {
            ILClassProject project = LClassProject.CreateFromLegacyCho(StudyFiles.WriteCho(strFolder), new string[0], false, null, host, host);
            Assert.Equal(new[] { "Demographic 1" }, project.DemographicData.DemographicLabels);

            ((CBCData)project.DataInfo).SetDataFile(StudyFiles.Write(strFolder, "plain.cho", "101 0 3 1 1", "3", "1 2 1 1", "2 1 2 0", "0 0 0 0"));

            // Labels are read from whichever data file is current: after pointing the data at
            // plain.cho the project reports no demographic data and no labels.
            Assert.False(project.DemographicData.IsDemographicDataAvailable);
            Assert.Empty(project.DemographicData.DemographicLabels);
        }

        [Fact]
        public void ErrorsNameSettingsOutOfRangeAndConstraintsOnMissingLevels()
        {
            LClassProject project = (LClassProject)LClassProject.CreateFromLegacyCho(StudyFiles.WriteCho(strFolder), new string[0], false, null, host, host);
            project.MaxGroups = 40;
            project.UseConstraints = true;
            project.Parameters.ConstraintList.AddConstraint(new LevelConstraint(1, 1, 3));
            project.Parameters.ConstraintList.AddConstraint(new LevelConstraint(4, 1, 2));

            // Each entry's Type is prefixed, and the texts carry their own Error: or Warning:
            // prefix, hence the doubled words.
            string[] astrErrors = project.QueryErrors().Select(e => e.Type + ": " + e.Text).ToArray();

            // 40 lies outside the allowed 1 to 30, which is an error; the two constraints,
            // numbered from 1 in the order added, only yield warnings, one for a level study.cho
            // lacks and one for a missing attribute.
            Assert.Contains("Error: Error: The 'Maximum number of groups' (40) must be between 1 and 30.", astrErrors);
            Assert.Contains("Warning: Warning: Ignoring constraint #1 because one of the levels does not exist.", astrErrors);
            Assert.Contains("Warning: Warning: Ignoring constraint #2 because the attribute does not exist.", astrErrors);
        }

        [Fact]
        public void AttributesBuiltFromTheDataFileGoToTheValFile()
        {
            LClassProject project = (LClassProject)LClassProject.CreateFromSingleCSV(StudyFiles.WriteSingleCSV(strFolder), null, host, host);
            // Builds attributes from the CSV: Brand, then Price with three levels.
            project.BuildAttributesFromDataFile();
            Assert.Equal(new[] { "Brand", "Price" }, Enumerable.Range(0, 2).Select(project.AttributeInfo.GetAttributeLabel));
            Assert.Equal(3, project.AttributeInfo.GetAttributeLevelCount(1));
            project.Parameters.AttributeTable[1].CodingMethod = AttributeCodingMethod.Linear;
            project.AttributeInfo.SetAttributeLevelValue(1, 2, 7.5);

            project.CreateVALFile(new SilentStatus(), host);

            // The .val file holds each label followed by a line of its level values; Price's first
            // two values stay 1 and 2 while the third, set at index 2 under linear coding, becomes
            // 7.5.
            Assert.Equal(new[] { "Brand", "1 2", "Price", "1 2 7.5" }, File.ReadAllLines(Path.Combine(strFolder, "single.val")));
        }
    }
}
