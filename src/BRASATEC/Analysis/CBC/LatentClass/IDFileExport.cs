/*
 * Writes a group membership file from latent class results. For each respondent, the results
 * supply an ID, a weight and one block of class probabilities per solution size.
 * GetGroupMembership turns each block into the most probable class, and the legacy ID file stores
 * those classes with the respondent. Any failure is caught and, when a request object is given,
 * shown in a message box instead of being thrown.
 */
using System;
using System.IO;
using BRASATEC;
using BRASATEC.Application.Extensions;
using BRASATEC.Analysis.CBC;
using System.Windows.Forms;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    class IDFileExport
    {
        public static void Write(string strFile, CoLClassEngineLib.ILClassResults results, BRASATEC.Application.IInterfaceRequest request)
        {
            try
            {
                int iMinSol = 0;
                int iMaxSol = 0;

                // Fills the smallest and largest number of groups that were solved. Every
                // respondent's probability array is expected to hold one block for each size in
                // this range.
                results.GetNumGroups(ref iMinSol, ref iMaxSol);
                int iIndivs = results.GetNumRespondents();
                CoLegacyFileLib.IIdFile idfile = new CoLegacyFileLib.CoIdFileClass();
                idfile.CreateNew(strFile, 0, 0);
                for (int i = 0; i < iIndivs; i++)
                {
                    string id = string.Empty;
                    double dw = 0;
                    double[] dProbs = null;
                    // Respondents are fetched by their zero-based position i.
                    results.GetNextRespondent(i, ref id, ref dw, ref dProbs);
                    int[] iClasses = GetGroupMembership(iMinSol, iMaxSol, dProbs);
                    // A whole-number ID is stored as it is. Any other ID is replaced by the
                    // one-based position, so the third respondent is stored as 3.
                    if (id.IsInteger())
                    {
                        idfile.AddRespondent(System.Convert.ToInt32(id), dw, ref iClasses);
                    }
                    else
                    {
                        idfile.AddRespondent(i + 1, dw, ref iClasses);
                    }
                }
                idfile.Close();
            }
            catch (Exception exc)
            {
                if (request != null)
                {
                    request.Request("An error occurred writing the membership file:\n\n" + exc.Message,
                        "File creation error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }


        /// <summary>
        /// Picks, for every solution size k from iMinGroups to iMaxGroups, the one-based class with
        /// the highest probability. The array holds k values per size, back to back, and a tie
        /// keeps the earlier class. With sizes 2 to 3 and {0.3, 0.7, 0.2, 0.5, 0.3}, the first
        /// block gives class 2. The second block starts at offset 2 and also gives class 2, so the
        /// result is {2, 2}.
        /// </summary>
        private static int[] GetGroupMembership(int iMinGroups, int iMaxGroups, double[] adProbabilities)
        {
            // allocate space for a section of group memberships for each model
            int[] aiMemberships = new int[iMaxGroups - iMinGroups + 1];
            aiMemberships.Initialize();

            // iOffset runs through the whole array and is not reset between sizes, so each block
            // starts where the previous one ended.
            int iOffset = 0;
            for (int i = iMinGroups; i <= iMaxGroups; i++)
            {
                double dMax = adProbabilities[iOffset];
                aiMemberships[i - iMinGroups] = 1;      // dummy variable so lowest category can be found
                for (int j = 1; j <= i; j++)
                {
                    if (adProbabilities[iOffset] > dMax)
                    {
                        aiMemberships[i - iMinGroups] = j;
                        dMax = adProbabilities[iOffset];
                    }
                    iOffset++;
                }
            }
            return aiMemberships;
        }
    }
}
