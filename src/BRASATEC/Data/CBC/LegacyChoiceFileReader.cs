using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.IO;

namespace BRASATEC.Data.CBC
{
    /// <summary>
    /// Reads legacy choice files, .cho and .chs alike: text, tokens separated by white space,
    /// numbers in the invariant culture, blank lines ignored. Per respondent:
    /// <list type="bullet">
    /// <item>a line "respondent demographics attributes tasks none": the respondent number, the
    /// number of demographic values, of attributes per concept and of tasks, and the none option
    /// (0 none offered; 1 the last concept of every task is the none alternative, its levels all 0;
    /// 2 a dual-response none question follows every task, .cho only);</item>
    /// <item>a line of the demographic values, when there are any;</item>
    /// <item>per task a line "concepts [response time]", then one line per concept: its level
    /// number (1-based) for each attribute, then its response (1 chosen, 0 not, in a .cho; the
    /// allocation in a .chs); with none option 2, then a line "answer [response time]", the
    /// answer 1 would buy the chosen concept, 2 would not buy, 0 missing.</item>
    /// </list>
    /// This is the layout ChoToChsConverter writes for .chs files; response times are read and
    /// dropped.
    /// </summary>
    public static class LegacyChoiceFileReader
    {
        public static IEnumerable<CBCRespondent> ReadRespondents(string strFile)
        {
            using (TokenFileReader filData = TokenFileReader.Open(strFile))
            {
                while (filData.PeekToken())
                {
                    yield return ReadRespondent(filData);
                }
            }
        }

        private static CBCRespondent ReadRespondent(TokenFileReader filData)
        {
            CBCRespondent resp = new CBCRespondent { ID = filData.ReadToken() };
            try
            {
                int nDemographics = filData.ReadInt32();
                int nAttributes = filData.ReadInt32();
                int nTasks = filData.ReadInt32();
                resp.NoneOption = (ChoiceTaskNoneOption)filData.ReadInt32();
                resp.Demographics = Enumerable.Range(0, nDemographics).Select(i => filData.ReadDouble()).ToArray();
                resp.Tasks = new ChoiceTask[nTasks];
                for (int t = 0; t < nTasks; t++)
                {
                    int nConcepts = int.Parse(filData.ReadLine().Split((char[])null, StringSplitOptions.RemoveEmptyEntries)[0], CultureInfo.InvariantCulture);
                    ChoiceTask task = new ChoiceTask { Concepts = new double[nConcepts, nAttributes], Responses = new double[nConcepts] };
                    for (int c = 0; c < nConcepts; c++)
                    {
                        for (int a = 0; a < nAttributes; a++)
                            task.Concepts[c, a] = filData.ReadDouble();
                        task.Responses[c] = filData.ReadDouble();
                    }
                    if (resp.NoneOption == ChoiceTaskNoneOption.DualResponse)
                    {
                        int iAnswer = int.Parse(filData.ReadLine().Split((char[])null, StringSplitOptions.RemoveEmptyEntries)[0], CultureInfo.InvariantCulture);
                        task.DualResponseChoice = iAnswer == 1 ? DualNoneResponse.WouldBuy : iAnswer == 2 ? DualNoneResponse.WouldNotBuy : DualNoneResponse.Missing;
                    }
                    resp.Tasks[t] = task;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("The following error occurred while reading respondent {0}:\n{1}", resp.ID, ex.Message));
            }

            return resp;
        }

        /// <summary>
        /// The none option of the file's first respondent.
        /// </summary>
        public static ChoiceTaskNoneOption GetNoneOption(string strFile)
        {
            CBCRespondent resp = ReadRespondents(strFile).FirstOrDefault();
            return resp == null ? ChoiceTaskNoneOption.NotPresent : resp.NoneOption;
        }

        /// <summary>
        /// Every attribute part-worth, with as many levels as the highest level number in the
        /// file.
        /// </summary>
        public static void BuildAttributeTable(string strFile, ref int[] anLevelCounts, ref AttributeCodingMethod[] aCodings)
        {
            BuildAttributeTable(ReadRespondents(strFile), ref anLevelCounts, ref aCodings);
        }

        /// <summary>
        /// The attribute table of respondents read from any of the choice files.
        /// </summary>
        internal static void BuildAttributeTable(IEnumerable<CBCRespondent> respondents, ref int[] anLevelCounts, ref AttributeCodingMethod[] aCodings)
        {
            anLevelCounts = new int[0];
            foreach (ChoiceTask task in respondents.SelectMany(r => r.Tasks))
            {
                if (anLevelCounts.Length < task.NumAttributes)
                    Array.Resize(ref anLevelCounts, task.NumAttributes);
                for (int c = 0; c < task.NumConcepts; c++)
                    for (int a = 0; a < task.NumAttributes; a++)
                        anLevelCounts[a] = Math.Max(anLevelCounts[a], (int)Math.Ceiling(task.Concepts[c, a]));
            }
            aCodings = anLevelCounts.Select(n => AttributeCodingMethod.PartWorth).ToArray();
        }

        /// <summary>
        /// One random, included task "Task n" for each task of the respondent with the most.
        /// </summary>
        public static IEnumerable<CBCData.ChoiceTaskListItem> BuildTaskList(string strFile)
        {
            return BuildTaskList(ReadRespondents(strFile));
        }

        internal static IEnumerable<CBCData.ChoiceTaskListItem> BuildTaskList(IEnumerable<CBCRespondent> respondents)
        {
            int nTasks = respondents.Select(r => r.TaskCount).DefaultIfEmpty(0).Max();
            return Enumerable.Range(1, nTasks).Select(i => new CBCData.ChoiceTaskListItem(string.Format("Task{0}", i), ChoiceTaskType.Random, true)).ToList();
        }
    }
}
