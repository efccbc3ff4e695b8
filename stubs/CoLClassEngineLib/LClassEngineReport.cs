// Stand-in for the outside COM library CoLClassEngineLib: the engine's reports, written cell by
// cell through ILClassGrid (two tabs per report, as the results window needs).
using System;
using System.Collections.Generic;

namespace CoLClassEngineLib
{
    public partial class LClassEngineClass
    {
        private const ENUM_FONT_STYLE NORMAL = ENUM_FONT_STYLE.ENUM_FONT_NORMAL;
        private const ENUM_FONT_STYLE BOLD = ENUM_FONT_STYLE.ENUM_FONT_BOLD;
        private const ENUM_CELL_STYLE CELL = ENUM_CELL_STYLE.ENUM_CELL_STYLE_NORMAL;

        /// <summary>
        /// The report of one group count: fit statistics, group sizes and utilities (with standard
        /// errors and rescaled utilities when asked); a second tab holds the replications and the
        /// iteration history of the best one.
        /// </summary>
        private static void WriteSolution(ILClassGrid grid, BuildFile oData, LatentClassFitter oFitter, Solution oSol, List<Solution> aoRuns)
        {
            int K = oSol.iGroups;
            double[] adStats = Statistics(oData, oFitter, oSol);
            grid.BeginWriting();
            grid.AddTab(K + " Groups");
            Text(grid, oData.strTitle, BOLD, ENUM_CELL_STYLE.ENUM_CELL_STYLE_TAB);
            grid.LineFeed(1);
            Text(grid, string.Format("Latent class solution with {0} group{1}", K, K == 1 ? "" : "s"), BOLD);
            grid.LineFeed(2);
            Row(grid, "Log-likelihood", adStats[0]);
            Text(grid, "Number of parameters");
            grid.WriteInt32(oFitter.FreeParams(K), ENUM_STRING_ALIGNMENT.ENUM_STRING_ALIGN_RIGHT, NORMAL, CELL);
            grid.LineFeed(1);
            string[] astrStats = { null, "Percent certainty", "AIC", "CAIC", "BIC", "Chi-square", "Relative chi-square" };
            foreach (int i in new[] { 2, 3, 4, 5, 6, 1 })
            {
                Row(grid, astrStats[i], adStats[i]);
            }
            Text(grid, string.Format("Parameters = {0} groups × ({1} utilities − {2} zero-sum restrictions) + {3} free shares; CAIC and BIC use n = {4} respondents; chi-square against all utilities zero.",
                K, oData.ParamCount, oFitter.ZeroSumLosses, K - 1, oData.aoRespondents.Length));
            grid.LineFeed(1);
            Text(grid, "Scale constraints: " + (oData.bScaleConstraints ? "on (reported only, not applied)" : "off"));
            grid.LineFeed(2);

            UtilityTable(grid, oData, oSol, "Utilities", oSol.aadUtils, oSol.aadStdErrs);
            if (oData.bRescaled)
            {
                grid.LineFeed(1);
                Text(grid, "Rescaled: each group's utilities multiplied so that the ranges (maximum − minimum) of its categorical attributes average 100.");
                grid.LineFeed(2);
                UtilityTable(grid, oData, oSol, "Rescaled utilities", Rescale(oData, oSol.aadUtils), null);
            }

            grid.AddTab(K + " Groups Log");
            Text(grid, "Replications", BOLD, ENUM_CELL_STYLE.ENUM_CELL_STYLE_TAB);
            grid.LineFeed(1);
            Headings(grid, "Replication", "Iterations", "Log-likelihood");
            grid.LineFeed(1);
            foreach (Solution oRun in aoRuns)
            {
                Text(grid, oRun.iReplication + (oRun == oSol ? " (best)" : ""));
                grid.WriteInt32(oRun.iIterations, ENUM_STRING_ALIGNMENT.ENUM_STRING_ALIGN_RIGHT, NORMAL, CELL);
                Number(grid, oRun.dLogLik);
                grid.LineFeed(1);
            }
            grid.LineFeed(1);
            Text(grid, "Iteration history of replication " + oSol.iReplication, BOLD);
            grid.LineFeed(1);
            Headings(grid, "Iteration", "Log-likelihood", "Change");
            grid.LineFeed(1);
            for (int i = 0; i < oSol.adHistory.Count; i++)
            {
                grid.WriteInt32(i + 1, ENUM_STRING_ALIGNMENT.ENUM_STRING_ALIGN_RIGHT, NORMAL, CELL);
                Number(grid, oSol.adHistory[i]);
                if (i > 0)
                {
                    Number(grid, oSol.adHistory[i] - oSol.adHistory[i - 1]);
                }
                grid.LineFeed(1);
            }
            grid.FinishedWriting();
        }

        /// <summary>
        /// The summary: one row of fit statistics per group count, the membership tabulation when
        /// asked, and the engine log on a second tab.
        /// </summary>
        private void WriteSummary(ILClassGrid grid, BuildFile oData, LatentClassFitter oFitter)
        {
            grid.BeginWriting();
            grid.AddTab("Summary");
            Text(grid, oData.strTitle, BOLD, ENUM_CELL_STYLE.ENUM_CELL_STYLE_TAB);
            grid.LineFeed(1);
            Text(grid, "Summary of solutions", BOLD);
            grid.LineFeed(2);
            Headings(grid, "Groups", "Log-likelihood", "Pct Cert", "AIC", "CAIC", "BIC", "Chi-Square", "Rel Chi-Sq");
            grid.LineFeed(1);
            foreach (Solution oSol in m_aoSolutions)
            {
                grid.WriteInt32(oSol.iGroups, ENUM_STRING_ALIGNMENT.ENUM_STRING_ALIGN_RIGHT, NORMAL, CELL);
                foreach (double d in Statistics(oData, oFitter, oSol))
                {
                    Number(grid, d);
                }
                grid.LineFeed(1);
            }
            grid.LineFeed(1);
            Row(grid, "Null log-likelihood", oFitter.NullLogLik);
            for (int s = 1; oData.bTabulate && s < m_aoSolutions.Count; s++)
            {
                Solution oRows = m_aoSolutions[s], oCols = m_aoSolutions[s - 1];
                double[,] aadCounts = new double[oRows.iGroups, oCols.iGroups];
                for (int r = 0; r < oData.aoRespondents.Length; r++)
                {
                    aadCounts[Membership(oRows.aadProbs[r]), Membership(oCols.aadProbs[r])]++;
                }
                grid.LineFeed(1);
                Text(grid, string.Format("Respondents by membership: {0} groups (rows) against {1} groups (columns)", oRows.iGroups, oCols.iGroups), BOLD);
                grid.LineFeed(1);
                grid.Write();
                for (int j = 0; j < oCols.iGroups; j++)
                {
                    Headings(grid, "Group " + (j + 1));
                }
                grid.LineFeed(1);
                for (int i = 0; i < oRows.iGroups; i++)
                {
                    Text(grid, "Group " + (i + 1), BOLD);
                    for (int j = 0; j < oCols.iGroups; j++)
                    {
                        grid.WriteInt32((int)aadCounts[i, j], ENUM_STRING_ALIGNMENT.ENUM_STRING_ALIGN_RIGHT, NORMAL, CELL);
                    }
                    grid.LineFeed(1);
                }
            }

            grid.AddTab("Log");
            foreach (string strLine in m_sbLog.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None))
            {
                Text(grid, strLine);
                grid.LineFeed(1);
            }
            grid.FinishedWriting();
        }

        /// <summary>
        /// Log-likelihood, percent certainty, AIC, CAIC, BIC, chi-square and relative chi-square.
        /// </summary>
        private static double[] Statistics(BuildFile oData, LatentClassFitter oFitter, Solution oSol)
        {
            double dLL = oSol.dLogLik, dNull = oFitter.NullLogLik;
            int iParams = oFitter.FreeParams(oSol.iGroups);
            double dLogN = Math.Log(Math.Max(1, oData.aoRespondents.Length));
            double dChi = 2.0 * (dLL - dNull);
            return new double[]
            {
                dLL,
                dNull != 0.0 ? 100.0 * (1.0 - dLL / dNull) : 0.0,
                -2.0 * dLL + 2.0 * iParams,
                -2.0 * dLL + iParams * (dLogN + 1.0),
                -2.0 * dLL + iParams * dLogN,
                dChi,
                iParams > 0 ? dChi / iParams : 0.0
            };
        }

        /// <summary>
        /// Group sizes and one row per parameter; with standard errors, each group gets utility,
        /// standard error and t-ratio columns.
        /// </summary>
        private static void UtilityTable(ILClassGrid grid, BuildFile oData, Solution oSol, string strTitle, double[][] aadUtils, double[][] aadErrs)
        {
            Text(grid, strTitle, BOLD);
            for (int c = 0; c < oSol.iGroups; c++)
            {
                Headings(grid, "Group " + (c + 1));
                if (aadErrs != null)
                {
                    Headings(grid, "Std Err", "t Ratio");
                }
            }
            grid.LineFeed(1);
            Text(grid, "Size");
            for (int c = 0; c < oSol.iGroups; c++)
            {
                Number(grid, oSol.adShares[c]);
                if (aadErrs != null)
                {
                    grid.Write();
                    grid.Write();
                }
            }
            grid.LineFeed(1);
            for (int i = 0; i < oData.ParamCount; i++)
            {
                Text(grid, oData.astrLabels[i], NORMAL, ENUM_CELL_STYLE.ENUM_CELL_STYLE_RIGHTBORDER);
                for (int c = 0; c < oSol.iGroups; c++)
                {
                    Number(grid, aadUtils[c][i]);
                    if (aadErrs != null)
                    {
                        Number(grid, aadErrs[c][i]);
                        Number(grid, aadErrs[c][i] > 0.0 ? aadUtils[c][i] / aadErrs[c][i] : 0.0);
                    }
                }
                grid.LineFeed(1);
            }
        }

        /// <summary>
        /// Each group's utilities times 100 × (categorical attributes) / Σ (max − min of each
        /// categorical main-effect block); unchanged when there is no range.
        /// </summary>
        private static double[][] Rescale(BuildFile oData, double[][] aadUtils)
        {
            double[][] aadScaled = new double[aadUtils.Length][];
            for (int c = 0; c < aadUtils.Length; c++)
            {
                double dRanges = 0.0;
                int iAttributes = 0;
                foreach (ParamBlock oBlock in oData.aoBlocks)
                {
                    if (oBlock.iKind != 0 || oBlock.iCount == 0)
                    {
                        continue;
                    }
                    double dMax = double.NegativeInfinity, dMin = double.PositiveInfinity;
                    for (int i = oBlock.iFirst; i < oBlock.iFirst + oBlock.iCount; i++)
                    {
                        dMax = Math.Max(dMax, aadUtils[c][i]);
                        dMin = Math.Min(dMin, aadUtils[c][i]);
                    }
                    dRanges += dMax - dMin;
                    iAttributes++;
                }
                double dFactor = dRanges > 0.0 ? 100.0 * iAttributes / dRanges : 1.0;
                aadScaled[c] = Array.ConvertAll(aadUtils[c], d => d * dFactor);
            }
            return aadScaled;
        }

        /// <summary>
        /// 0-based group of highest probability, ties to the lower group.
        /// </summary>
        private static int Membership(double[] adProbs)
        {
            int iBest = 0;
            for (int c = 1; c < adProbs.Length; c++)
            {
                if (adProbs[c] > adProbs[iBest])
                {
                    iBest = c;
                }
            }
            return iBest;
        }

        private static void Text(ILClassGrid grid, string str, ENUM_FONT_STYLE fstyle = NORMAL, ENUM_CELL_STYLE cstyle = CELL)
        {
            grid.WriteString(str ?? "", ENUM_STRING_ALIGNMENT.ENUM_STRING_ALIGN_LEFT, fstyle, cstyle);
        }

        private static void Headings(ILClassGrid grid, params string[] astrHeadings)
        {
            foreach (string str in astrHeadings)
            {
                grid.WriteString(str, ENUM_STRING_ALIGNMENT.ENUM_STRING_ALIGN_RIGHT, BOLD, ENUM_CELL_STYLE.ENUM_CELL_STYLE_BOLD);
            }
        }

        private static void Number(ILClassGrid grid, double d)
        {
            grid.WriteDouble(d, ENUM_STRING_ALIGNMENT.ENUM_STRING_ALIGN_RIGHT, NORMAL, CELL);
        }

        private static void Row(ILClassGrid grid, string strLabel, double d)
        {
            Text(grid, strLabel);
            Number(grid, d);
            grid.LineFeed(1);
        }
    }
}
