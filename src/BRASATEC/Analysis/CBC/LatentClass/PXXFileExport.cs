/*
 * Writes one legacy probability file per solution size, each named from the base path with a
 * two-digit extension. Each respondent's flat probability array is split into per-size blocks, and
 * each block is added to the matching file. The files are created first, filled respondent by
 * respondent, then closed. On error, the files created so far are closed and a message is shown
 * when a request object is given.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    using BRASATEC.Application;
    using BRASATEC.Application.Extensions;
    using BRASATEC.Data.Conjoint;
    using BRASATEC.Data.CBC;

    using CoLClassEngineLib;
    using CoLegacyFileLib;


    internal class PXXFileExport
    {
        public static void Write(string strBaseFile, ILClassResults results, IInterfaceRequest request)
        {
            IPxxFile[] aPXXFile = null;
            try
            {
                int nMinGroups = 0;
                int nMaxGroups = 0;

                results.GetNumGroups(ref nMinGroups, ref nMaxGroups);
                int nRespondents = results.GetNumRespondents();

                // Slot i holds the file for solution size i + nMinGroups.
                aPXXFile = new IPxxFile[(nMaxGroups - nMinGroups) + 1];

                for (int i = 0; i < aPXXFile.Length; i++)
                {
                    aPXXFile[i] = new CoPxxFileClass();
                    var n = i + nMinGroups;
                    // Sizes are padded to two digits, so size 2 gives ".p02" and size 12 gives
                    // ".p12".
                    aPXXFile[i].CreateNew(
                        Path.ChangeExtension(strBaseFile, ".p" + n.ToString().PadLeft(2, '0')),
                        ENUM_LEGACY_FILE_ENCODING.ENUM_LEGACY_FILE_ENCODING_UTF8,
                        ENUM_LEGACY_FILE_LINEFEED.ENUM_LEGACY_FILE_LINEFEED_CRLF);
                }

                for (int i = 0; i < nRespondents; i++)
                {
                    string strName = String.Empty;
                    double dWeight = 0;
                    double[] adProb = null;

                    results.GetNextRespondent(i, ref strName, ref dWeight, ref adProb);

                    // n runs across the flat array, and the block for size j takes the next j
                    // entries.
                    int n = 0;
                    for (int j = nMinGroups; j <= nMaxGroups; j++)
                    {
                        var adGroupProb = new double[j];
                        for (int k = 0; k < j; k++)
                        {
                            adGroupProb[k] = adProb[n];
                            n++;
                        }

                        // Names that pass IsInteger are used as the ID. Otherwise the 1-based
                        // position is used, so a third respondent named "R3" gets 3.
                        if (strName.IsInteger())
                        {
                            aPXXFile[j - nMinGroups].AddRespondent(Convert.ToInt32(strName), ref adGroupProb);
                        }
                        else
                        {
                            aPXXFile[j - nMinGroups].AddRespondent(i + 1, ref adGroupProb);
                        }
                    }
                }

                // Files are closed after all respondents are written; after an exception the
                // catch below closes those that were created.
                for (int i = 0; i < aPXXFile.Length; i++)
                {
                    aPXXFile[i].Close();
                }
            }
            catch (Exception e)
            {
                // aPXXFile is still null if the failure came before the array was made, and slots
                // never filled are skipped.
                foreach (IPxxFile oFile in aPXXFile ?? new IPxxFile[0])
                {
                    if (oFile != null)
                        oFile.Close();
                }

                if (request != null)
                {
                    request.Request("An error occurred writing the probability file:\n\n" +
                        e.Message, "File creation error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
    }
}
