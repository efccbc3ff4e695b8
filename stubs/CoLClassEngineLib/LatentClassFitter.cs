// Stand-in for the outside COM library CoLClassEngineLib: the latent class multinomial logit fit
// (EM with a Newton step per group, zero-sum coding and constraint projection).
using System;
using System.Collections.Generic;

namespace CoLClassEngineLib
{
    /// <summary>
    /// One fitted solution: the best replication for a number of groups.
    /// </summary>
    internal sealed class Solution
    {
        public int iGroups, iReplication, iIterations;
        public double dLogLik;

        /// <summary>[group][parameter]</summary>
        public double[][] aadUtils;

        /// <summary>[group][parameter], null unless standard errors were asked for.</summary>
        public double[][] aadStdErrs;
        public double[] adShares;

        /// <summary>[respondent][group] posterior membership probabilities.</summary>
        public double[][] aadProbs;

        /// <summary>Log-likelihood after each iteration.</summary>
        public List<double> adHistory = new List<double>();

        /// <summary>Per group, the inverted curvature of the last refresh (null = refresh due).</summary>
        public double[][][] aaadCurvature;
    }

    /// <summary>
    /// Fits latent class multinomial logit models to a build file. A task's log-likelihood is
    /// TaskWeight × Σj r_j·log P_j / Σj r_j; the respondent weight multiplies a respondent's share
    /// of the total. Each M-step takes one Newton-Raphson step per group on the posterior-weighted
    /// log-likelihood with a small ridge, restricted to the zero-sum subspace of the categorical
    /// blocks (effects coding), then projects the parameters onto the constraints. For speed the
    /// curvature is recomputed only in the first iterations, every fourth one and after a step
    /// had to be halved; the gradient is exact in every step.
    /// </summary>
    internal sealed class LatentClassFitter
    {
        private const double RIDGE = 0.01;

        private readonly BuildFile m_oData;
        private readonly int m_iParams;
        private readonly double[][] m_aadProjection;

        /// <summary>Order constraints {hi, lo}: param hi ≥ param lo; -1 stands for the constant 0.</summary>
        private readonly List<int[]> m_aaiOrders = new List<int[]>();

        /// <summary>Constraints that could not be applied, in words.</summary>
        public readonly List<string> astrWarnings = new List<string>();

        public LatentClassFitter(BuildFile oData)
        {
            m_oData = oData;
            m_iParams = oData.ParamCount;
            // the projection is symmetric, so its columns (centred unit vectors) are its rows
            m_aadProjection = new double[m_iParams][];
            for (int i = 0; i < m_iParams; i++)
            {
                m_aadProjection[i] = new double[m_iParams];
                m_aadProjection[i][i] = 1.0;
                Centre(m_aadProjection[i]);
            }
            foreach (EngineConstraint oCon in oData.aoConstraints)
            {
                ResolveConstraint(oCon);
            }
        }

        /// <summary>
        /// Number of applied constraints.
        /// </summary>
        public int ConstraintCount
        {
            get { return m_aaiOrders.Count; }
        }

        /// <summary>
        /// The log-likelihood with all utilities zero.
        /// </summary>
        public double NullLogLik
        {
            get
            {
                double dLL = 0.0;
                foreach (BuildRespondent oResp in m_oData.aoRespondents)
                {
                    foreach (ChoiceTask oTask in oResp.aoTasks)
                    {
                        dLL -= oResp.dWeight * m_oData.dTaskWeight * Math.Log(oTask.adResponses.Length);
                    }
                }
                return dLL;
            }
        }

        /// <summary>
        /// Parameters lost per group to the zero-sum restrictions.
        /// </summary>
        public int ZeroSumLosses
        {
            get
            {
                int iLosses = 0;
                foreach (ParamBlock oBlock in m_oData.aoBlocks)
                {
                    iLosses += oBlock.ZeroSumLosses;
                }
                return iLosses;
            }
        }

        /// <summary>
        /// Free parameters of a solution: groups × (parameters − zero-sum losses) + groups − 1 shares.
        /// </summary>
        public int FreeParams(int iGroups)
        {
            return iGroups * (m_iParams - ZeroSumLosses) + iGroups - 1;
        }

        /// <summary>
        /// Runs one replication from a random start; fnIteration gets each iteration's number and
        /// log-likelihood.
        /// </summary>
        public Solution Fit(int iGroups, int iReplication, Random oRandom, Action<int, double> fnIteration)
        {
            int iResps = m_oData.aoRespondents.Length;
            Solution oSol = new Solution();
            oSol.iGroups = iGroups;
            oSol.iReplication = iReplication;
            oSol.adShares = new double[iGroups];
            oSol.aadUtils = new double[iGroups][];
            oSol.aaadCurvature = new double[iGroups][][];
            for (int c = 0; c < iGroups; c++)
            {
                oSol.aadUtils[c] = new double[m_iParams];
            }
            oSol.aadProbs = new double[iResps][];
            for (int r = 0; r < iResps; r++)
            {
                // random soft start: uniform draws cubed to spread the memberships apart
                double[] adProbs = new double[iGroups];
                double dSum = 0.0;
                for (int c = 0; c < iGroups; c++)
                {
                    adProbs[c] = Math.Pow(oRandom.NextDouble(), 3.0) + 1e-6;
                    dSum += adProbs[c];
                }
                for (int c = 0; c < iGroups; c++)
                {
                    adProbs[c] /= dSum;
                }
                oSol.aadProbs[r] = adProbs;
            }

            double dPrevious = double.NegativeInfinity;
            for (int iIter = 1; iIter <= m_oData.iMaxIterations; iIter++)
            {
                MStep(oSol, iIter <= 3 || iIter % 4 == 0);
                double dLL = EStep(oSol);
                oSol.adHistory.Add(dLL);
                oSol.iIterations = iIter;
                if (fnIteration != null)
                {
                    fnIteration(iIter, dLL);
                }
                bool bConverged = iIter > 1 && dLL - dPrevious < m_oData.dConvergence;
                dPrevious = dLL;
                if (bConverged)
                {
                    break;
                }
            }
            oSol.dLogLik = dPrevious;
            return oSol;
        }

        /// <summary>
        /// Standard errors of every group's utilities from the inverse of its posterior-weighted
        /// Hessian (with the ridge, within the zero-sum subspace).
        /// </summary>
        public void ComputeStandardErrors(Solution oSol)
        {
            oSol.aadStdErrs = new double[oSol.iGroups][];
            for (int c = 0; c < oSol.iGroups; c++)
            {
                double[] adGradient = new double[m_iParams];
                double[][] aadInfo = NewMatrix(m_iParams);
                Accumulate(oSol.aadUtils[c], Omegas(oSol, c), adGradient, aadInfo);
                double[][] aadCov = Multiply(Multiply(m_aadProjection, Invert(SubspaceMatrix(aadInfo))), m_aadProjection);
                oSol.aadStdErrs[c] = new double[m_iParams];
                for (int i = 0; i < m_iParams; i++)
                {
                    oSol.aadStdErrs[c][i] = Math.Sqrt(Math.Max(0.0, aadCov[i][i]));
                }
            }
        }

        #region EM steps

        private void MStep(Solution oSol, bool bRefresh)
        {
            double dTotal = 0.0;
            double[] adShares = new double[oSol.iGroups];
            for (int r = 0; r < oSol.aadProbs.Length; r++)
            {
                double dWeight = m_oData.aoRespondents[r].dWeight;
                dTotal += dWeight;
                for (int c = 0; c < oSol.iGroups; c++)
                {
                    adShares[c] += dWeight * oSol.aadProbs[r][c];
                }
            }
            for (int c = 0; c < oSol.iGroups; c++)
            {
                oSol.adShares[c] = dTotal > 0.0 ? adShares[c] / dTotal : 1.0 / oSol.iGroups;
                if (bRefresh)
                {
                    oSol.aaadCurvature[c] = null;
                }
                NewtonStep(oSol.aadUtils[c], Omegas(oSol, c), ref oSol.aaadCurvature[c]);
                Constrain(oSol.aadUtils[c]);
                Centre(oSol.aadUtils[c]);
            }
        }

        /// <summary>
        /// Posterior memberships from shares and utilities; returns the weighted log-likelihood.
        /// </summary>
        private double EStep(Solution oSol)
        {
            double dLL = 0.0;
            double[] adLog = new double[oSol.iGroups];
            for (int r = 0; r < oSol.aadProbs.Length; r++)
            {
                BuildRespondent oResp = m_oData.aoRespondents[r];
                double dMax = double.NegativeInfinity;
                for (int c = 0; c < oSol.iGroups; c++)
                {
                    adLog[c] = Math.Log(Math.Max(oSol.adShares[c], 1e-300));
                    foreach (ChoiceTask oTask in oResp.aoTasks)
                    {
                        adLog[c] += TaskLogLik(oTask, oSol.aadUtils[c], null);
                    }
                    dMax = Math.Max(dMax, adLog[c]);
                }
                double dSum = 0.0;
                for (int c = 0; c < oSol.iGroups; c++)
                {
                    dSum += Math.Exp(adLog[c] - dMax);
                }
                for (int c = 0; c < oSol.iGroups; c++)
                {
                    oSol.aadProbs[r][c] = Math.Exp(adLog[c] - dMax) / dSum;
                }
                dLL += oResp.dWeight * (dMax + Math.Log(dSum));
            }
            return dLL;
        }

        /// <summary>
        /// Respondent weight × posterior of group c, per respondent; a posterior below 1e-8 counts
        /// as 0 so that the group's steps skip the respondent.
        /// </summary>
        private double[] Omegas(Solution oSol, int c)
        {
            double[] adOmega = new double[oSol.aadProbs.Length];
            for (int r = 0; r < adOmega.Length; r++)
            {
                double dProb = oSol.aadProbs[r][c];
                adOmega[r] = dProb < 1e-8 ? 0.0 : m_oData.aoRespondents[r].dWeight * dProb;
            }
            return adOmega;
        }

        /// <summary>
        /// One Newton-Raphson step within the zero-sum subspace, halved until the penalised
        /// objective does not fall; aadInverse is the inverted curvature, recomputed when null and
        /// dropped after a halved step.
        /// </summary>
        private void NewtonStep(double[] adBeta, double[] adOmega, ref double[][] aadInverse)
        {
            double[] adGradient = new double[m_iParams];
            double[][] aadInfo = aadInverse == null ? NewMatrix(m_iParams) : null;
            double dObjective = Accumulate(adBeta, adOmega, adGradient, aadInfo);
            if (aadInverse == null)
            {
                aadInverse = Invert(SubspaceMatrix(aadInfo));
            }
            double[] adProjected = Multiply(m_aadProjection, adGradient);
            double[] adStep = Multiply(aadInverse, adProjected);
            double[] adTrial = new double[m_iParams];
            for (int iHalving = 0; iHalving < 10; iHalving++)
            {
                for (int i = 0; i < m_iParams; i++)
                {
                    adTrial[i] = adBeta[i] + adStep[i];
                }
                if (Objective(adTrial, adOmega) >= dObjective)
                {
                    Array.Copy(adTrial, adBeta, m_iParams);
                    return;
                }
                aadInverse = null;
                for (int i = 0; i < m_iParams; i++)
                {
                    adStep[i] *= 0.5;
                }
            }
        }

        /// <summary>
        /// P·A·P + (I − P): the information A restricted to the zero-sum subspace P, made invertible.
        /// </summary>
        private double[][] SubspaceMatrix(double[][] aadInfo)
        {
            double[][] aadM = Multiply(Multiply(m_aadProjection, aadInfo), m_aadProjection);
            for (int i = 0; i < m_iParams; i++)
            {
                for (int j = 0; j < m_iParams; j++)
                {
                    aadM[i][j] += (i == j ? 1.0 : 0.0) - m_aadProjection[i][j];
                }
            }
            return aadM;
        }

        #endregion

        #region Likelihood

        /// <summary>
        /// The task's weighted log-likelihood; fills adProbs (if given) with the choice probabilities.
        /// </summary>
        private double TaskLogLik(ChoiceTask oTask, double[] adBeta, double[] adProbs)
        {
            int iAlts = oTask.adResponses.Length;
            double[] adU = adProbs ?? new double[iAlts];
            double dMax = double.NegativeInfinity;
            for (int j = 0; j < iAlts; j++)
            {
                double dU = 0.0;
                foreach (int a in oTask.aaiNonZero[j])
                {
                    dU += oTask.aadRows[j][a] * adBeta[a];
                }
                adU[j] = dU;
                dMax = Math.Max(dMax, dU);
            }
            double dSum = 0.0, dLL = 0.0;
            for (int j = 0; j < iAlts; j++)
            {
                dLL += oTask.adResponses[j] * (adU[j] - dMax);
                adU[j] = Math.Exp(adU[j] - dMax);
                dSum += adU[j];
            }
            for (int j = 0; j < iAlts; j++)
            {
                adU[j] /= dSum;
            }
            dLL -= oTask.dResponseSum * Math.Log(dSum);
            return m_oData.dTaskWeight * dLL / oTask.dResponseSum;
        }

        /// <summary>
        /// The group's penalised objective: Σ ω_r · LL_r(β) − ridge/2 · |β|².
        /// </summary>
        private double Objective(double[] adBeta, double[] adOmega)
        {
            double dObjective = 0.0;
            for (int r = 0; r < adOmega.Length; r++)
            {
                if (adOmega[r] == 0.0)
                {
                    continue;
                }
                foreach (ChoiceTask oTask in m_oData.aoRespondents[r].aoTasks)
                {
                    dObjective += adOmega[r] * TaskLogLik(oTask, adBeta, null);
                }
            }
            for (int i = 0; i < m_iParams; i++)
            {
                dObjective -= 0.5 * RIDGE * adBeta[i] * adBeta[i];
            }
            return dObjective;
        }

        /// <summary>
        /// Gradient and, unless aadInfo is null, information (negative Hessian) of the penalised
        /// objective; returns the objective.
        /// </summary>
        private double Accumulate(double[] adBeta, double[] adOmega, double[] adGradient, double[][] aadInfo)
        {
            double dObjective = 0.0;
            double[] adMean = new double[m_iParams];
            double[] adProbs = new double[0];
            for (int r = 0; r < adOmega.Length; r++)
            {
                if (adOmega[r] == 0.0)
                {
                    continue;
                }
                foreach (ChoiceTask oTask in m_oData.aoRespondents[r].aoTasks)
                {
                    int iAlts = oTask.adResponses.Length;
                    if (adProbs.Length != iAlts)
                    {
                        adProbs = new double[iAlts];
                    }
                    dObjective += adOmega[r] * TaskLogLik(oTask, adBeta, adProbs);
                    double dScale = adOmega[r] * m_oData.dTaskWeight;
                    for (int j = 0; j < iAlts; j++)
                    {
                        double[] adRow = oTask.aadRows[j];
                        double dObserved = dScale * oTask.adResponses[j] / oTask.dResponseSum;
                        foreach (int a in oTask.aaiNonZero[j])
                        {
                            adMean[a] += adProbs[j] * adRow[a];
                            adGradient[a] += dObserved * adRow[a];
                            if (aadInfo == null)
                            {
                                continue;
                            }
                            double dTerm = dScale * adProbs[j] * adRow[a];
                            double[] adInfoRow = aadInfo[a];
                            foreach (int b in oTask.aaiNonZero[j])
                            {
                                adInfoRow[b] += dTerm * adRow[b];
                            }
                        }
                    }
                    foreach (int a in oTask.aiUnion)
                    {
                        adGradient[a] -= dScale * adMean[a];
                        if (aadInfo != null)
                        {
                            double dTerm = dScale * adMean[a];
                            double[] adInfoRow = aadInfo[a];
                            foreach (int b in oTask.aiUnion)
                            {
                                adInfoRow[b] -= dTerm * adMean[b];
                            }
                        }
                    }
                    foreach (int a in oTask.aiUnion)
                    {
                        adMean[a] = 0.0;
                    }
                }
            }
            for (int i = 0; i < m_iParams; i++)
            {
                dObjective -= 0.5 * RIDGE * adBeta[i] * adBeta[i];
                adGradient[i] -= RIDGE * adBeta[i];
                if (aadInfo != null)
                {
                    aadInfo[i][i] += RIDGE;
                }
            }
            return dObjective;
        }

        #endregion

        #region Coding and constraints

        /// <summary>
        /// Centres every categorical block to zero sum; a categorical×categorical block by rows and columns.
        /// </summary>
        private void Centre(double[] adBeta)
        {
            foreach (ParamBlock oBlock in m_oData.aoBlocks)
            {
                if (oBlock.iCount == 0 || (oBlock.iKind != 0 && oBlock.iKind != 2))
                {
                    continue;
                }
                int iRows = oBlock.DoubleCentred ? oBlock.iRows : 1;
                int iCols = oBlock.iCount / iRows;
                for (int i = 0; i < iRows; i++)
                {
                    CentreRun(adBeta, oBlock.iFirst + i * iCols, 1, iCols);
                }
                if (iRows > 1)
                {
                    for (int j = 0; j < iCols; j++)
                    {
                        CentreRun(adBeta, oBlock.iFirst + j, iCols, iRows);
                    }
                }
            }
        }

        private static void CentreRun(double[] adBeta, int iStart, int iStride, int iCount)
        {
            double dMean = 0.0;
            for (int k = 0; k < iCount; k++)
            {
                dMean += adBeta[iStart + k * iStride] / iCount;
            }
            for (int k = 0; k < iCount; k++)
            {
                adBeta[iStart + k * iStride] -= dMean;
            }
        }

        /// <summary>
        /// Projects onto the order constraints: a violated pair is set to its mean, a violated
        /// sign clipped to zero; repeated until all hold (at most 50 passes).
        /// </summary>
        private void Constrain(double[] adBeta)
        {
            for (int iPass = 0; iPass < 50; iPass++)
            {
                bool bChanged = false;
                foreach (int[] aiOrder in m_aaiOrders)
                {
                    double dHi = aiOrder[0] < 0 ? 0.0 : adBeta[aiOrder[0]];
                    double dLo = aiOrder[1] < 0 ? 0.0 : adBeta[aiOrder[1]];
                    if (dHi >= dLo)
                    {
                        continue;
                    }
                    double dValue = aiOrder[0] < 0 || aiOrder[1] < 0 ? 0.0 : 0.5 * (dHi + dLo);
                    if (aiOrder[0] >= 0)
                    {
                        adBeta[aiOrder[0]] = dValue;
                    }
                    if (aiOrder[1] >= 0)
                    {
                        adBeta[aiOrder[1]] = dValue;
                    }
                    bChanged = true;
                }
                if (!bChanged)
                {
                    return;
                }
            }
        }

        private void ResolveConstraint(EngineConstraint oCon)
        {
            ParamBlock oBlock = m_oData.FindMainBlock(oCon.iA);
            if (oCon.iType == 0)
            {
                if (oBlock != null && oBlock.iKind == 0 && oCon.iB >= 0 && oCon.iC >= 0 && oCon.iB < oBlock.iCount && oCon.iC < oBlock.iCount)
                {
                    m_aaiOrders.Add(new int[] { oBlock.iFirst + oCon.iB, oBlock.iFirst + oCon.iC });
                    return;
                }
                astrWarnings.Add(string.Format("Level constraint on attribute {0} (level {1} over level {2}) ignored: no such categorical levels.", oCon.iA + 1, oCon.iB + 1, oCon.iC + 1));
                return;
            }
            ParamBlock oOther = oCon.iType == 2 ? m_oData.FindMainBlock(oCon.iC) : null;
            if (oBlock == null || oBlock.iCount != 1 || (oCon.iType == 2 && (oOther == null || oOther.iCount != 1)))
            {
                astrWarnings.Add(string.Format("Linear constraint on attribute {0} ignored: it needs attributes with a single linear parameter.", oCon.iA + 1));
                return;
            }
            int iOther = oCon.iType == 2 ? oOther.iFirst : -1;
            m_aaiOrders.Add(oCon.iB == 1 ? new int[] { oBlock.iFirst, iOther } : new int[] { iOther, oBlock.iFirst });
        }

        #endregion

        #region Matrix helpers

        private static double[][] NewMatrix(int n)
        {
            double[][] aad = new double[n][];
            for (int i = 0; i < n; i++)
            {
                aad[i] = new double[n];
            }
            return aad;
        }

        private static double[][] Multiply(double[][] aadA, double[][] aadB)
        {
            int n = aadA.Length;
            double[][] aadC = NewMatrix(n);
            for (int i = 0; i < n; i++)
            {
                for (int l = 0; l < n; l++)
                {
                    double d = aadA[i][l];
                    if (d == 0.0)
                    {
                        continue;
                    }
                    for (int j = 0; j < n; j++)
                    {
                        aadC[i][j] += d * aadB[l][j];
                    }
                }
            }
            return aadC;
        }

        private static double[] Multiply(double[][] aadA, double[] adX)
        {
            double[] adY = new double[aadA.Length];
            for (int i = 0; i < adY.Length; i++)
            {
                for (int j = 0; j < adX.Length; j++)
                {
                    adY[i] += aadA[i][j] * adX[j];
                }
            }
            return adY;
        }

        /// <summary>
        /// Gauss-Jordan inverse with partial pivoting; a vanishing pivot leaves its row and
        /// column at zero (a pseudo-inverse in effect).
        /// </summary>
        private static double[][] Invert(double[][] aadM)
        {
            int n = aadM.Length;
            double[][] aadA = Array.ConvertAll(aadM, ad => (double[])ad.Clone());
            double[][] aadInv = NewMatrix(n);
            for (int i = 0; i < n; i++)
            {
                aadInv[i][i] = 1.0;
            }
            for (int c = 0; c < n; c++)
            {
                int iPivot = c;
                for (int r = c + 1; r < n; r++)
                {
                    if (Math.Abs(aadA[r][c]) > Math.Abs(aadA[iPivot][c]))
                    {
                        iPivot = r;
                    }
                }
                if (Math.Abs(aadA[iPivot][c]) < 1e-12)
                {
                    Array.Clear(aadA[c], 0, n);
                    Array.Clear(aadInv[c], 0, n);
                    continue;
                }
                double[] ad = aadA[c]; aadA[c] = aadA[iPivot]; aadA[iPivot] = ad;
                ad = aadInv[c]; aadInv[c] = aadInv[iPivot]; aadInv[iPivot] = ad;
                double dPivot = aadA[c][c];
                for (int j = 0; j < n; j++)
                {
                    aadA[c][j] /= dPivot;
                    aadInv[c][j] /= dPivot;
                }
                for (int r = 0; r < n; r++)
                {
                    double dFactor = aadA[r][c];
                    if (r == c || dFactor == 0.0)
                    {
                        continue;
                    }
                    for (int j = 0; j < n; j++)
                    {
                        aadA[r][j] -= dFactor * aadA[c][j];
                        aadInv[r][j] -= dFactor * aadInv[c][j];
                    }
                }
            }
            return aadInv;
        }

        #endregion
    }
}
