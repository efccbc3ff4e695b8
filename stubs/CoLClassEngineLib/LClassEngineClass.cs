// Stand-in for the outside COM library CoLClassEngineLib: the latent class estimation engine,
// paired with the program by the unlock handshake, estimating from the program's build file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using BRASATEC.Application.Licensing;

namespace CoLClassEngineLib
{
    /// <summary>
    /// Estimates latent class multinomial logit models for MinGroups..MaxGroups groups by EM from
    /// seeded random starts, writes a report per group count and a summary through the grid, and
    /// keeps the solutions for ILClassResults. Estimate refuses until both unlock steps succeeded.
    /// </summary>
    public partial class LClassEngineClass : ILClassEngine, ILClassResults, BRASATECUnlockModuleLib.IUnlockModule
    {
        /// <summary>
        /// The engine's key primes; the program's ModulePrimes.LClassEngine_v4 holds the same.
        /// </summary>
        private static readonly int[,] s_aaiPrimes = { { 1009, 1013, 1019, 1021 }, { 2003, 2011, 2017, 2027 }, { 3001, 3011, 3019, 3023 } };

        private readonly UnlockModule m_oUnlock = new UnlockModule();
        private bool m_bUnlockedA, m_bUnlockedB;

        private BuildFile m_oData;
        private readonly List<Solution> m_aoSolutions = new List<Solution>();
        private readonly StringBuilder m_sbLog = new StringBuilder();

        public LClassEngineClass()
        {
            m_oUnlock.SetPrimes(s_aaiPrimes);
        }

        #region IUnlockModule

        /// <summary>
        /// Verifies the client's A key and answers it with the server A key.
        /// </summary>
        public bool UnlockA(ref int[] aiKey)
        {
            m_bUnlockedA = m_bUnlockedB = false;
            try
            {
                if (aiKey == null || aiKey.Length != 12 || !m_oUnlock.VerifyClientUnlockAKey(aiKey))
                {
                    return false;
                }
                m_oUnlock.GenerateServerUnlockAKey(ref aiKey);
                m_bUnlockedA = true;
            }
            catch (ArithmeticException)
            {
                // a forged key can make the key arithmetic divide by zero
            }
            return m_bUnlockedA;
        }

        /// <summary>
        /// Verifies the client's B key, made from the server A key.
        /// </summary>
        public bool UnlockB(ref int[] aiKey)
        {
            try
            {
                m_bUnlockedB = m_bUnlockedA && aiKey != null && aiKey.Length == 12 && m_oUnlock.VerifyClientUnlockBKey(aiKey);
            }
            catch (ArithmeticException)
            {
                m_bUnlockedB = false;
            }
            return m_bUnlockedB;
        }

        #endregion

        #region ILClassEngine

        /// <summary>
        /// Reads the build file and estimates every group count; false when the engine is locked.
        /// </summary>
        public bool Estimate(string strBuildFile, IProgressWindow progress, ILClassGrid grid)
        {
            if (!m_bUnlockedA || !m_bUnlockedB)
            {
                return false;
            }
            m_aoSolutions.Clear();
            m_sbLog.Length = 0;
            m_oData = null;
            BuildFile oData = BuildFile.Read(strBuildFile);
            LatentClassFitter oFitter = new LatentClassFitter(oData);
            int iSeed = oData.iRandomSeed != 0 ? oData.iRandomSeed : Environment.TickCount & 0x7FFFFFFF;

            Log("Latent Class Estimation ({0})", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            Log(oData.strTitle);
            Log("Respondents {0}, parameters per group {1}, groups {2} to {3}", oData.aoRespondents.Length, oData.ParamCount, oData.iMinGroups, oData.iMaxGroups);
            Log("Replications {0}, maximum iterations {1}, convergence limit {2}, random seed {3}", oData.iReplications, oData.iMaxIterations, Fmt(oData.dConvergence), iSeed);
            Log("Constraints applied {0}; scale constraints {1}", oFitter.ConstraintCount, oData.bScaleConstraints ? "on" : "off");
            foreach (string strWarning in oFitter.astrWarnings)
            {
                Log(strWarning);
            }

            int iTotal = 0, iDone = 0;
            for (int k = oData.iMinGroups; k <= oData.iMaxGroups; k++)
            {
                iTotal += Replications(oData, k);
            }
            for (int k = oData.iMinGroups; k <= oData.iMaxGroups; k++)
            {
                Solution oBest = null;
                List<Solution> aoRuns = new List<Solution>();
                for (int iRep = 1; iRep <= Replications(oData, k); iRep++)
                {
                    string strStep = string.Format("{0} groups, replication {1}", k, iRep);
                    int iPercent = 100 * iDone / iTotal;
                    if (progress != null)
                    {
                        progress.AddMessage(strStep, iPercent);
                    }
                    Log("");
                    Log(strStep);
                    Random oRandom = new Random(unchecked(iSeed + 7919 * k + iRep));
                    Solution oRun = oFitter.Fit(k, iRep, oRandom, (iIter, dLL) =>
                    {
                        Log("  Iteration {0,4}  log-likelihood {1}", iIter, Fmt(dLL));
                        if (progress != null && iIter % 10 == 0)
                        {
                            progress.AddMessage(strStep + ", iteration " + iIter, iPercent);
                        }
                    });
                    aoRuns.Add(oRun);
                    if (oBest == null || oRun.dLogLik > oBest.dLogLik)
                    {
                        oBest = oRun;
                    }
                    iDone++;
                }
                if (oData.bStandardErrors)
                {
                    oFitter.ComputeStandardErrors(oBest);
                }
                Log("Best of {0} groups: replication {1}, log-likelihood {2}", k, oBest.iReplication, Fmt(oBest.dLogLik));
                m_aoSolutions.Add(oBest);
                WriteSolution(grid, oData, oFitter, oBest, aoRuns);
            }
            m_oData = oData;
            if (progress != null)
            {
                progress.AddMessage("Estimation finished", 100);
            }
            WriteSummary(grid, oData, oFitter);
            if (progress != null)
            {
                progress.SetFinalReport(m_sbLog.ToString());
            }
            return true;
        }

        #endregion

        #region ILClassResults

        /// <summary>
        /// The range of group counts of the last estimation (0, 0 before one).
        /// </summary>
        public void GetNumGroups(ref int lMinGroups, ref int lMaxGroups)
        {
            lMinGroups = m_oData == null ? 0 : m_oData.iMinGroups;
            lMaxGroups = m_oData == null ? 0 : m_oData.iMaxGroups;
        }

        public int GetNumRespondents()
        {
            return m_oData == null ? 0 : m_oData.aoRespondents.Length;
        }

        /// <summary>
        /// Copies of the solution with nGroups groups: utilities group-major, shares as weights.
        /// </summary>
        public void GetSolution(int nGroups, out int nVars, out double[] adUtilities, out double[] adNotUsed, out double[] adWeights)
        {
            Solution oSol = FindSolution(nGroups);
            nVars = m_oData.ParamCount;
            adUtilities = new double[nGroups * nVars];
            for (int c = 0; c < nGroups; c++)
            {
                Array.Copy(oSol.aadUtils[c], 0, adUtilities, c * nVars, nVars);
            }
            adNotUsed = new double[0];
            adWeights = (double[])oSol.adShares.Clone();
        }

        /// <summary>
        /// Respondent i (0-based): ID, weight and the memberships of every solution, smallest first.
        /// </summary>
        public void GetNextRespondent(int i, ref string bstrID, ref double dWeight, ref double[] adProbabilities)
        {
            bstrID = m_oData.aoRespondents[i].strId;
            dWeight = m_oData.aoRespondents[i].dWeight;
            List<double> adProbs = new List<double>();
            foreach (Solution oSol in m_aoSolutions)
            {
                adProbs.AddRange(oSol.aadProbs[i]);
            }
            adProbabilities = adProbs.ToArray();
        }

        #endregion

        #region Helpers

        private static int Replications(BuildFile oData, int iGroups)
        {
            // one group has a single optimum from any start
            return iGroups == 1 ? 1 : oData.iReplications;
        }

        private Solution FindSolution(int iGroups)
        {
            if (m_oData == null || iGroups < m_oData.iMinGroups || iGroups > m_oData.iMaxGroups)
            {
                throw new ArgumentOutOfRangeException("nGroups", "No solution with " + iGroups + " groups was estimated.");
            }
            return m_aoSolutions[iGroups - m_oData.iMinGroups];
        }

        private void Log(string strFormat, params object[] aoArgs)
        {
            m_sbLog.Append(aoArgs.Length == 0 ? strFormat : string.Format(CultureInfo.InvariantCulture, strFormat, aoArgs)).Append("\r\n");
        }

        private static string Fmt(double d)
        {
            return d.ToString("0.######", CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
