using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.IO;

namespace BRASATEC.Data.CBC
{
    /// <summary>
    /// Reads dual CSV choice data (see CSVFile for separator, numbers and quoting); each file may
    /// start with a label row.
    /// <list type="bullet">
    /// <item>The design file has one row per concept, "version, task, concept, level of attribute
    /// 1 ... level of attribute n"; its label row names the attributes. Rows of a version, and of
    /// a task, follow each other. A concept whose levels are all 0 is a none alternative, last in
    /// its task.</item>
    /// <item>The response file has one row per respondent, "respondent, version, answers...", the
    /// answers task by task: the chosen concept's number (Choice; 0 no answer), the best then the
    /// worst concept's number (BestWorst), or one allocation per concept (Rating).</item>
    /// </list>
    /// With the none option on and no none row in the design, every task gets a none alternative
    /// after its concepts, number concepts + 1. With it off, a none row in the design stays an
    /// alternative without a parameter. Respondents carry no demographics.
    /// </summary>
    public static class DualCSVChoiceFile
    {
        /// <summary>
        /// True when a concept of the design has all levels 0; false also for a design that cannot
        /// be read as numbers.
        /// </summary>
        public static bool DesignHasNoneOption(string strDesignFile, CultureInfo culture)
        {
            try
            {
                return ReadDesign(strDesignFile, culture).Values.SelectMany(v => v).Any(a => CSVChoiceFile.HasNoneConcept(new ChoiceTask { Concepts = a }));
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// As CSVChoiceFile.BuildAttributeTable, from the design file.
        /// </summary>
        public static void BuildAttributeTable(string strDesignFile, CultureInfo culture, ref int[] anLevelCounts, ref AttributeCodingMethod[] aCodings, ref string[] astrLabels)
        {
            string[] astrHeader;
            CSVFile.ReadNumbers(strDesignFile, culture, out astrHeader);
            LegacyChoiceFileReader.BuildAttributeTable(DesignRespondents(strDesignFile, culture), ref anLevelCounts, ref aCodings);
            if (astrHeader != null)
                astrLabels = astrHeader.Skip(3).ToArray();
        }

        /// <summary>
        /// One task for each task of the version with the most.
        /// </summary>
        public static IEnumerable<CBCData.ChoiceTaskListItem> BuildTaskList(string strDesignFile, CultureInfo culture)
        {
            return LegacyChoiceFileReader.BuildTaskList(DesignRespondents(strDesignFile, culture));
        }

        public static IEnumerable<CBCRespondent> ReadRespondents(string strDesignFile, string strResponseFile, CultureInfo culture,
            ChoiceTaskNoneOption enumNone, ChoiceTaskResponseType enumResponse)
        {
            Dictionary<double, List<double[,]>> dicDesign = ReadDesign(strDesignFile, culture);
            string[] astrHeader;
            foreach (double[] adRow in CSVFile.ReadNumbers(strResponseFile, culture, out astrHeader))
            {
                List<ChoiceTask> lstTasks = new List<ChoiceTask>();
                int iCell = 2;
                foreach (double[,] aadConcepts in dicDesign[adRow[1]])
                {
                    ChoiceTask task = new ChoiceTask { Concepts = aadConcepts };
                    if (enumNone == ChoiceTaskNoneOption.Present && !CSVChoiceFile.HasNoneConcept(task))
                        task.Concepts = AddNoneConcept(aadConcepts);
                    task.Responses = new double[task.NumConcepts];
                    if (enumResponse == ChoiceTaskResponseType.Rating)
                    {
                        for (int c = 0; c < task.NumConcepts; c++)
                            task.Responses[c] = adRow[iCell++];
                    }
                    else
                    {
                        SetAnswer(task, adRow[iCell++], 1);
                        if (enumResponse == ChoiceTaskResponseType.BestWorst)
                            SetAnswer(task, adRow[iCell++], -1);
                    }
                    lstTasks.Add(task);
                }
                yield return new CBCRespondent { ID = adRow[0].ToString(CultureInfo.InvariantCulture), Demographics = new double[0], NoneOption = enumNone, Tasks = lstTasks.ToArray() };
            }
        }

        /// <summary>
        /// Marks the 1-based concept with the response; 0 (no answer) marks nothing.
        /// </summary>
        private static void SetAnswer(ChoiceTask task, double dConcept, double dResponse)
        {
            if (dConcept >= 1)
                task.Responses[(int)dConcept - 1] = dResponse;
        }

        private static double[,] AddNoneConcept(double[,] aadConcepts)
        {
            double[,] aadWithNone = new double[aadConcepts.GetLength(0) + 1, aadConcepts.GetLength(1)];
            for (int c = 0; c < aadConcepts.GetLength(0); c++)
                for (int a = 0; a < aadConcepts.GetLength(1); a++)
                    aadWithNone[c, a] = aadConcepts[c, a];
            return aadWithNone;
        }

        /// <summary>
        /// The tasks of each version, each task as Concepts[concept, attribute].
        /// </summary>
        private static Dictionary<double, List<double[,]>> ReadDesign(string strDesignFile, CultureInfo culture)
        {
            string[] astrHeader;
            Dictionary<double, List<double[,]>> dicDesign = new Dictionary<double, List<double[,]>>();
            List<double[]> lstRows = CSVFile.ReadNumbers(strDesignFile, culture, out astrHeader);
            for (int iRow = 0; iRow < lstRows.Count; )
            {
                int iFirst = iRow;
                while (iRow < lstRows.Count && lstRows[iRow][0] == lstRows[iFirst][0] && lstRows[iRow][1] == lstRows[iFirst][1])
                    iRow++;
                double[,] aadConcepts = new double[iRow - iFirst, lstRows[iFirst].Length - 3];
                for (int c = 0; c < aadConcepts.GetLength(0); c++)
                    for (int a = 0; a < aadConcepts.GetLength(1); a++)
                        aadConcepts[c, a] = lstRows[iFirst + c][3 + a];
                if (!dicDesign.ContainsKey(lstRows[iFirst][0]))
                    dicDesign[lstRows[iFirst][0]] = new List<double[,]>();
                dicDesign[lstRows[iFirst][0]].Add(aadConcepts);
            }

            return dicDesign;
        }

        /// <summary>
        /// Each version as a respondent without responses, for the attribute table and task list.
        /// </summary>
        private static IEnumerable<CBCRespondent> DesignRespondents(string strDesignFile, CultureInfo culture)
        {
            return ReadDesign(strDesignFile, culture).Values.Select(v => new CBCRespondent { Tasks = v.Select(a => new ChoiceTask { Concepts = a }).ToArray() }).ToList();
        }
    }
}
