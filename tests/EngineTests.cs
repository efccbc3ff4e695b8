using System;
using System.IO;
using CoLClassEngineLib;
using Xunit;

namespace LClassWin.Tests
{
    /// <summary>
    /// The engine stand-in as a unit, on build files generated here: attribute A (3 levels,
    /// parameters 0-2) and attribute B (2 levels, parameters 3-4), 12 tasks of 3 alternatives.
    /// </summary>
    public class EngineTests
    {
        private static readonly int[,] s_aaiPrimes = { { 1009, 1013, 1019, 1021 }, { 2003, 2011, 2017, 2027 }, { 3001, 3011, 3019, 3023 } };

        [Fact]
        public void TwoOpposedGroupsAreRecovered()
        {
            // respondents 0-19 prefer level 1 of A, respondents 20-39 level 3
            LClassEngineClass oEngine = Estimate(2, 2, null, r => r < 20 ? new[] { 1.5, 0, -1.5, 0.5, -0.5 } : new[] { -1.5, 0, 1.5, 0.5, -0.5 });
            int nVars;
            double[] adUtils, adNotUsed, adShares;
            oEngine.GetSolution(2, out nVars, out adUtils, out adNotUsed, out adShares);
            Assert.Equal(5, nVars);
            Assert.True(adUtils[0] * adUtils[nVars] < 0 && adUtils[2] * adUtils[nVars + 2] < 0);
            int iAgree = 0;
            for (int i = 0; i < oEngine.GetNumRespondents(); i++)
            {
                string strId = null;
                double dWeight = 0;
                double[] adProbs = null;
                oEngine.GetNextRespondent(i, ref strId, ref dWeight, ref adProbs);
                iAgree += (adProbs[0] >= adProbs[1]) == (i < 20) ? 1 : 0;
            }
            Assert.True(Math.Max(iAgree, 40 - iAgree) >= 37, "agreement " + iAgree);
        }

        [Fact]
        public void LevelConstraintHoldsAgainstTheData()
        {
            // everyone prefers level 3 of A, but the constraint asks level 1 >= level 3
            LClassEngineClass oEngine = Estimate(1, 2, new short[] { 0, 0, 0, 2 }, r => new[] { -1.0 - r % 2, 0, 1.0 + r % 2, 0, 0 });
            for (int k = 1; k <= 2; k++)
            {
                int nVars;
                double[] adUtils, adNotUsed, adShares;
                oEngine.GetSolution(k, out nVars, out adUtils, out adNotUsed, out adShares);
                for (int g = 0; g < k; g++)
                {
                    Assert.True(adUtils[g * nVars] >= adUtils[g * nVars + 2] - 1e-9);
                }
            }
        }

        [Fact]
        public void WrongKeyIsRefused()
        {
            LClassEngineClass oEngine = new LClassEngineClass();
            int[] aiKey = new int[12];
            Assert.False(oEngine.UnlockA(ref aiKey));
            Assert.False(oEngine.Estimate("missing.bld", null, new CountingGrid()));
        }

        /// <summary>
        /// Unlocks an engine, estimates a generated build file and checks every report has two tabs.
        /// </summary>
        private static LClassEngineClass Estimate(int iMin, int iMax, short[] asConstraint, Func<int, double[]> fnUtils)
        {
            LClassEngineClass oEngine = new LClassEngineClass();
            Type oType = typeof(LClassEngineClass).Assembly.GetType("BRASATEC.Application.Licensing.UnlockModule");
            object oModule = Activator.CreateInstance(oType);
            Func<string, object[], object> fnCall = (strName, aoArgs) => oType.GetMethod(strName).Invoke(oModule, aoArgs);
            fnCall("SetPrimes", new object[] { s_aaiPrimes });
            object[] aoKey = { null };
            fnCall("GenerateClientUnlockAKey", aoKey);
            int[] aiKey = (int[])aoKey[0];
            Assert.True(oEngine.UnlockA(ref aiKey));
            Assert.True((bool)fnCall("VerifyServerUnlockAKey", new object[] { aiKey }));
            fnCall("GenerateClientUnlockBKey", aoKey);
            aiKey = (int[])aoKey[0];
            Assert.True(oEngine.UnlockB(ref aiKey));

            string strFile = Path.GetTempFileName();
            try
            {
                WriteBuildFile(strFile, iMin, iMax, asConstraint ?? new short[0], fnUtils);
                CountingGrid oGrid = new CountingGrid();
                Assert.True(oEngine.Estimate(strFile, null, oGrid));
                Assert.Equal(iMax - iMin + 2, oGrid.iReports);
            }
            finally
            {
                File.Delete(strFile);
            }
            return oEngine;
        }

        private static void WriteBuildFile(string strFile, int iMin, int iMax, short[] asConstraint, Func<int, double[]> fnUtils)
        {
            MemoryStream oSettings = new MemoryStream();
            using (BinaryWriter oWriter = new BinaryWriter(oSettings))
            {
                oWriter.Write(0xE2E2E2E2);
                oWriter.Write(0x00040700);
                oWriter.Write("Estimate - test");
                oWriter.Write("test");
                foreach (int i in new[] { iMin, iMax, 3, 200 })
                {
                    oWriter.Write(i);
                }
                oWriter.Write(1e-6);
                oWriter.Write(false);
                oWriter.Write(1.0);
                oWriter.Write((short)(asConstraint.Length / 4));
                Array.ForEach(asConstraint, s => oWriter.Write(s));
                Array.ForEach(new[] { false, true, true, true }, b => oWriter.Write(b));
                oWriter.Write(17);
            }
            Random oRandom = new Random(5);
            using (BinaryWriter oWriter = new BinaryWriter(File.Create(strFile)))
            {
                byte[] abSettings = oSettings.ToArray();
                oWriter.Write(0x4C434246);
                oWriter.Write(abSettings.Length);
                oWriter.Write(abSettings);
                oWriter.Write(5);
                Array.ForEach(new[] { "A: 1", "A: 2", "A: 3", "B: 1", "B: 2" }, s => oWriter.Write(s));
                oWriter.Write(2);
                Array.ForEach(new[] { 0, 3, 0, 0, -1, 3, 2, 0, 1, -1 }, i => oWriter.Write(i));
                oWriter.Write(40);
                for (int r = 0; r < 40; r++)
                {
                    double[] adTrue = fnUtils(r);
                    oWriter.Write((r + 1).ToString());
                    oWriter.Write(1.0);
                    oWriter.Write(12);
                    for (int t = 0; t < 12; t++)
                    {
                        double[][] aadRows = new double[3][];
                        int iChoice = 0;
                        double dBest = double.NegativeInfinity;
                        for (int j = 0; j < 3; j++)
                        {
                            aadRows[j] = new double[5];
                            aadRows[j][(j + t) % 3] = 1;
                            aadRows[j][3 + oRandom.Next(2)] = 1;
                            double dU = -Math.Log(-Math.Log(oRandom.NextDouble()));
                            for (int a = 0; a < 5; a++)
                            {
                                dU += aadRows[j][a] * adTrue[a];
                            }
                            if (dU > dBest)
                            {
                                dBest = dU;
                                iChoice = j;
                            }
                        }
                        oWriter.Write(3);
                        for (int j = 0; j < 3; j++)
                        {
                            oWriter.Write(j == iChoice ? 1.0 : 0.0);
                            Array.ForEach(aadRows[j], d => oWriter.Write(d));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts finished reports and fails one with fewer than two tabs.
        /// </summary>
        private class CountingGrid : ILClassGrid
        {
            public int iReports, iTabs;

            public void BeginWriting() { iTabs = 0; }
            public void AddTab(string bstrTitle) { iTabs++; }
            public void WriteString(string bstr, ENUM_STRING_ALIGNMENT alignment, ENUM_FONT_STYLE fstyle, ENUM_CELL_STYLE cstyle) { }
            public void WriteInt32(int l, ENUM_STRING_ALIGNMENT alignment, ENUM_FONT_STYLE fstyle, ENUM_CELL_STYLE cstyle) { }
            public void WriteDouble(double d, ENUM_STRING_ALIGNMENT alignment, ENUM_FONT_STYLE fstyle, ENUM_CELL_STYLE cstyle) { }
            public void Write() { }
            public void LineFeed(int lNumRows) { }
            public void FinishedWriting() { Assert.True(iTabs >= 2); iReports++; }
        }
    }
}
