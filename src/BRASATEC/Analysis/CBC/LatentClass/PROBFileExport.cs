/*
 * Writes each respondent's segment membership as a delimited file beside the .prob path, with one
 * row per respondent. The columns are the respondent name, the most likely 1-based group for each
 * solution size, then every raw probability. Each respondent's probabilities arrive as one flat
 * array grouped by solution size in ascending order, and GetGroupMembership walks that same
 * layout. Any exception is reported through the request interface when one is given.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.IO;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    using BRASATEC.Application;
    using BRASATEC.Data.Conjoint;

    using CoLClassEngineLib;
    using CoLegacyFileLib;

    internal class PROBFileExport
    {
        public static void Write(string strFile, ILClassResults results, IInterfaceRequest request, CultureInfo locale)
        {
            try
            {
                var sListSep = locale.TextInfo.ListSeparator;

                int nMinGroups = 0;
                int nMaxGroups = 0;

                results.GetNumGroups(ref nMinGroups, ref nMaxGroups);
                var nRespondents = results.GetNumRespondents();

                // "run.prob" becomes "run_segment_membership.csv". Without ".prob" in the path the
                // name is unchanged, and that file is overwritten.
                using (var file = new StreamWriter(strFile.Replace(".prob", "_segment_membership.csv"), false, Encoding.UTF8))
                {
                    file.Write("Respondent");

                    // There is one membership column per solution size, in the same order
                    // GetGroupMembership fills.
                    for (int i = nMinGroups; i <= nMaxGroups; i++)
                    {
                        file.Write(sListSep + " " + i + " Group Membership");
                    }

                    for (int i = nMinGroups; i <= nMaxGroups; i++)
                    {
                        // One column per group of each solution, e.g. sizes 2 to 3 give
                        // Group 1/2, Group 2/2, Group 1/3, Group 2/3, Group 3/3.
                        for (int j = 1; j <= i; j++)
                        {
                            file.Write(sListSep + " Group " + j + "/" + i);
                        }
                    }

                    file.WriteLine();


                    for (int i = 0; i < nRespondents; i++)
                    {
                        var strName = String.Empty;
                        double dWeight = 0;
                        var adProb = default(double[]);

                        // The array holds the sum of all sizes, for example 2 + 3 = 5 entries for
                        // sizes 2 to 3, and the loop below writes all of them.
                        results.GetNextRespondent(i, ref strName, ref dWeight, ref adProb);

                        file.Write(strName);

                        var membership = PROBFileExport.GetGroupMembership(nMinGroups, nMaxGroups, adProb);

                        foreach (int n in membership)
                        {
                            file.Write(sListSep + " " + n.ToString());
                        }

                        foreach (double d in adProb)
                        {
                            file.Write(sListSep + " " + d.ToString(locale));
                        }

                        file.WriteLine();
                    }
                }
            }
            catch (Exception e)
            {
                if (request != null)
                {
                    request.Request("An error occurred writing the probability file:\n\n" +
                        e.Message, "File creation error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Returns one entry per solution size: the 1-based segment with the highest probability. A
        /// tie keeps the earlier segment because the comparison is strict.
        /// </summary>
        static int[] GetGroupMembership(int iMinGroups, int iMaxGroups, double[] adProbabilities)
        {
            // first, create array to hold membership information.  This
            // will be sized min groups up to max groups.  Default to init
            // to first cluster
            int[] aiMem = new int[iMaxGroups - iMinGroups + 1];
            aiMem.Initialize();

            int iIndex = 0;

            for (int iNumGroups = iMinGroups; iNumGroups <= iMaxGroups; iNumGroups++)
            {
                // Segment 1 starts as the winner, so a block of 0.2, 0.5, 0.3 gives 2.
                double dMaxProb = adProbabilities[iIndex];
                aiMem[iNumGroups - iMinGroups] = 1;

                for (int iSegment = 1; iSegment <= iNumGroups; iSegment++)
                {
                    if (adProbabilities[iIndex] > dMaxProb)
                    {
                        aiMem[iNumGroups - iMinGroups] = iSegment;
                        dMaxProb = adProbabilities[iIndex];
                    }
                    // iIndex keeps running across sizes, so each size's block starts right after
                    // the previous one.
                    iIndex++;
                }
            }

            return aiMem;
        }
    }
}
