using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Analysis;
using BRASATEC.Analysis.CBC.LatentClass;
using BRASATEC.Application.Licensing;
using BRASATEC.Data.CBC;
using Xunit;

namespace LClassWin.Tests
{
    /// <summary>
    /// Estimation from a saved project, as the project window and batch estimation run it, under
    /// the demonstration licence the licence stand-in leaves in force.
    /// </summary>
    [Collection("Settings file")]
    public class EstimationTests
    {
        /// <summary>
        /// A folder whose name has a capital letter, so that output names must keep the path's case.
        /// </summary>
        private readonly string strFolder = Directory.CreateDirectory(Path.Combine(StudyFiles.NewFolder(), "Study")).FullName;
        private readonly TestHost host = new TestHost();

        /// <summary>
        /// 40 respondents of 12 tasks of three concepts over Colour (3 levels) and Size (2 levels);
        /// respondents 1-20 prefer colour 1, respondents 21-40 colour 3 (utility ±2).
        /// </summary>
        private string WriteTwoGroupCho()
        {
            Random oRandom = new Random(11);
            List<string> lstLines = new List<string>();
            for (int r = 1; r <= 40; r++)
            {
                lstLines.Add(r + " 0 2 12 0");
                for (int t = 0; t < 12; t++)
                {
                    int[][] aaiConcepts = Enumerable.Range(0, 3).Select(c => new[] { (c + t) % 3 + 1, oRandom.Next(2) + 1 }).ToArray();
                    double[] adExp = aaiConcepts.Select(c => Math.Exp((r <= 20 ? 2.0 : -2.0) * (2 - c[0]) + (c[1] == 1 ? 0.5 : 0))).ToArray();
                    double dDraw = oRandom.NextDouble() * adExp.Sum();
                    int iChosen = 0;
                    while (dDraw > adExp[iChosen])
                    {
                        dDraw -= adExp[iChosen++];
                    }
                    lstLines.Add("3");
                    lstLines.AddRange(aaiConcepts.Select((c, i) => string.Format("{0} {1} {2}", c[0], c[1], i == iChosen ? 1 : 0)));
                }
            }
            return StudyFiles.Write(strFolder, "groups.cho", lstLines.ToArray());
        }

        private string SaveProject(Action<ILClassProject> fnSetUp)
        {
            ILClassProject project = LClassProject.CreateFromLegacyCho(WriteTwoGroupCho(), new string[0], false, null, host, host);
            project.MinGroups = 2;
            project.MaxGroups = 2;
            fnSetUp(project);
            project.Save(host);
            return project.GetProjectFileName();
        }

        private static bool Estimate(string strProject)
        {
            return LClassProject.EstimateProject(strProject, new LClassProjectLock(), new LClassv4License(LicenseTypes.Demo), new ReportGridData(), new SilentStatus(), null, new ApplicationSettings());
        }

        /// <summary>
        /// The .lcu file's utility lines of the 2-group solution, group by group.
        /// </summary>
        private static double[][] GroupUtilities(string strProject)
        {
            string[] astrLines = File.ReadAllLines(Path.ChangeExtension(strProject, ".lcu"), Encoding.Unicode);
            return astrLines.Skip(Array.FindLastIndex(astrLines, l => l == "2") + 2).Take(2)
                .Select(l => l.Split('\t').Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray()).ToArray();
        }

        [Fact]
        public void TwoGroupsAreRecoveredAndEveryOutputFileIsWritten()
        {
            string strProject = SaveProject(p => { });
            Assert.True(Estimate(strProject));

            string strBase = Path.ChangeExtension(strProject, null);
            foreach (string strFile in new[] { "_solutions.csv", ".lcu", ".id", ".p01", ".p02", ".log", "_utility_layout.xml", "_2_groups_individual_utilities.csv", "_segment_membership.csv" })
            {
                Assert.True(File.Exists(strBase + strFile), strFile);
            }

            // The demonstration licence estimates from 1 group up; the .id file holds each
            // respondent's group in the 1- and the 2-group solution.
            string[][] aastrId = File.ReadAllLines(strBase + ".id").Select(l => l.Split('\t')).ToArray();
            Assert.Equal(40, aastrId.Length);
            int iAgree = aastrId.Count(f => (f[3] == "1") == (int.Parse(f[0]) <= 20));
            Assert.True(Math.Max(iAgree, 40 - iAgree) >= 36, "agreement " + iAgree);

            double[][] aadUtils = GroupUtilities(strProject);
            Assert.True(aadUtils[0][0] * aadUtils[1][0] < 0 && aadUtils[0][2] * aadUtils[1][2] < 0);
            Assert.Contains("Latent Class Build Process", File.ReadAllText(strBase + ".log"));
        }

        [Fact]
        public void LevelConstraintHoldsInEveryGroup()
        {
            string strProject = SaveProject(p =>
            {
                ConstraintList constraints = (ConstraintList)p.ConstraintInfo;
                constraints.AddConstraint(new LevelConstraint(1, 3, 1));
                p.UseConstraints = true;
            });
            Assert.True(Estimate(strProject));
            foreach (double[] adGroup in GroupUtilities(strProject))
            {
                Assert.True(adGroup[2] >= adGroup[0] - 1e-9);
            }
        }
    }
}
