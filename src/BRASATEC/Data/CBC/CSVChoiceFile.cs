using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Linq;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.IO;

namespace BRASATEC.Data.CBC
{
    /// <summary>
    /// Reads single CSV choice files (see CSVFile for separator, numbers and quoting): one row per
    /// concept, "respondent, task, concept, level of attribute 1 ... level of attribute n,
    /// response". An optional first row of labels names the attributes in its attribute columns.
    /// The rows of a respondent, and of a task, follow each other; a task ends where the task
    /// number changes. Levels are 1-based; a concept whose levels are all 0 is the none
    /// alternative and comes last in its task. The response is 1 for the chosen concept and 0 for
    /// the others (discrete choice), the allocation (constant sum), or 1 best, -1 worst, 0 neither
    /// (best/worst). Respondents carry no demographics.
    /// </summary>
    public static class CSVChoiceFile
    {
        /// <summary>
        /// BestWorst when a response is negative; Choice when every response is 0 or 1 with at
        /// most one 1 per task; Rating otherwise. Choice for a file that cannot be read as numbers.
        /// </summary>
        public static ChoiceTaskResponseType GetResponseType(string strFile, CultureInfo culture)
        {
            try
            {
                return GetResponseType(ReadRespondents(strFile, culture));
            }
            catch (FormatException)
            {
                return ChoiceTaskResponseType.Choice;
            }
        }

        internal static ChoiceTaskResponseType GetResponseType(IEnumerable<CBCRespondent> respondents)
        {
            ChoiceTaskResponseType type = ChoiceTaskResponseType.Choice;
            foreach (ChoiceTask task in respondents.SelectMany(r => r.Tasks))
            {
                if (task.Responses.Any(d => d < 0))
                    return ChoiceTaskResponseType.BestWorst;
                if (task.Responses.Any(d => d != 0 && d != 1) || task.Responses.Count(d => d == 1) > 1)
                    type = ChoiceTaskResponseType.Rating;
            }

            return type;
        }

        /// <summary>
        /// Present when a concept of the first respondent has all levels 0; NotPresent also for a
        /// file that cannot be read as numbers.
        /// </summary>
        public static ChoiceTaskNoneOption GetQuickNoneOption(string strFile, CultureInfo culture)
        {
            try
            {
                CBCRespondent resp = ReadRespondents(strFile, culture).FirstOrDefault();
                return resp != null && resp.Tasks.Any(HasNoneConcept) ? ChoiceTaskNoneOption.Present : ChoiceTaskNoneOption.NotPresent;
            }
            catch (FormatException)
            {
                return ChoiceTaskNoneOption.NotPresent;
            }
        }

        internal static bool HasNoneConcept(ChoiceTask task)
        {
            return Enumerable.Range(0, task.NumConcepts).Any(c => Enumerable.Range(0, task.NumAttributes).All(a => task.Concepts[c, a] == 0));
        }

        /// <summary>
        /// Every attribute part-worth, with as many levels as its highest level number; the
        /// labels come from the label row, and stay null without one.
        /// </summary>
        public static void BuildAttributeTable(string strFile, CultureInfo culture, ref int[] anLevelCounts, ref AttributeCodingMethod[] aCodings, ref string[] astrLabels)
        {
            string[] astrHeader;
            List<double[]> lstRows = CSVFile.ReadNumbers(strFile, culture, out astrHeader);
            LegacyChoiceFileReader.BuildAttributeTable(GroupRespondents(lstRows), ref anLevelCounts, ref aCodings);
            if (astrHeader != null)
                astrLabels = astrHeader.Skip(3).Take(astrHeader.Length - 4).ToArray();
        }

        public static IEnumerable<CBCData.ChoiceTaskListItem> BuildTaskList(string strFile, CultureInfo culture)
        {
            return LegacyChoiceFileReader.BuildTaskList(ReadRespondents(strFile, culture));
        }

        public static IEnumerable<CBCRespondent> ReadRespondents(string strFile, CultureInfo culture)
        {
            string[] astrHeader;
            return GroupRespondents(CSVFile.ReadNumbers(strFile, culture, out astrHeader));
        }

        /// <summary>
        /// Writes the respondents in this layout, with a label row; demographics are left out, and
        /// a dual-response none, which the layout cannot hold, stops the writing. Returns the
        /// number of respondents written.
        /// </summary>
        public static int Write(string strFile, IEnumerable<CBCRespondent> respondents, CultureInfo culture)
        {
            int nRespondents = 0;
            using (StreamWriter file = new StreamWriter(strFile, false, Encoding.UTF8))
            {
                foreach (CBCRespondent resp in respondents)
                {
                    if (resp.NoneOption == ChoiceTaskNoneOption.DualResponse)
                        throw new InvalidDataException(string.Format("Respondent {0} has a dual-response none, which a single CSV file cannot hold.", resp.ID));
                    for (int t = 0; t < resp.TaskCount; t++)
                    {
                        ChoiceTask task = resp.Tasks[t];
                        if (nRespondents == 0 && t == 0)
                            file.WriteLine(new[] { "Respondent", "Task", "Concept" }.Concat(Enumerable.Range(1, task.NumAttributes).Select(a => "Attribute " + a))
                                .Concat(new[] { "Response" }).ToList().FormatLine(culture));
                        for (int c = 0; c < task.NumConcepts; c++)
                            file.WriteLine(new[] { resp.ID, (t + 1).ToString(culture), (c + 1).ToString(culture) }
                                .Concat(Enumerable.Range(0, task.NumAttributes).Select(a => task.Concepts[c, a].ToString(culture)))
                                .Concat(new[] { task.Responses[c].ToString(culture) }).ToList().FormatLine(culture));
                    }
                    nRespondents++;
                }
            }

            return nRespondents;
        }

        /// <summary>
        /// Groups the rows "respondent, task, concept, levels..., response" into respondents.
        /// </summary>
        private static IEnumerable<CBCRespondent> GroupRespondents(List<double[]> lstRows)
        {
            int iRow = 0;
            while (iRow < lstRows.Count)
            {
                double dID = lstRows[iRow][0];
                List<ChoiceTask> lstTasks = new List<ChoiceTask>();
                while (iRow < lstRows.Count && lstRows[iRow][0] == dID)
                {
                    int iFirst = iRow;
                    while (iRow < lstRows.Count && lstRows[iRow][0] == dID && lstRows[iRow][1] == lstRows[iFirst][1])
                        iRow++;
                    int nAttributes = lstRows[iFirst].Length - 4;
                    ChoiceTask task = new ChoiceTask { Concepts = new double[iRow - iFirst, nAttributes], Responses = new double[iRow - iFirst] };
                    for (int c = 0; c < iRow - iFirst; c++)
                    {
                        for (int a = 0; a < nAttributes; a++)
                            task.Concepts[c, a] = lstRows[iFirst + c][3 + a];
                        task.Responses[c] = lstRows[iFirst + c][nAttributes + 3];
                    }
                    lstTasks.Add(task);
                }
                yield return new CBCRespondent { ID = dID.ToString(CultureInfo.InvariantCulture), Demographics = new double[0], Tasks = lstTasks.ToArray() };
            }
        }
    }
}
