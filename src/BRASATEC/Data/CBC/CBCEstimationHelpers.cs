using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Data.CBC
{
    /// <summary>
    /// What a build of respondents leaves out; InformationOnly marks a build made to look at the
    /// design (the design export) rather than to estimate, and changes nothing in the coding.
    /// </summary>
    [Flags]
    public enum BuildRespondentOptions
    {
        None = 0,
        /// <summary>
        /// The none alternative and its parameter are dropped.
        /// </summary>
        IgnoreNone = 1,
        /// <summary>
        /// Only the best choice of a best/worst task is kept.
        /// </summary>
        FilterOutWorsts = 2,
        /// <summary>
        /// Only the worst choice of a best/worst task is kept.
        /// </summary>
        FilterOutBests = 4,
        InformationOnly = 8
    }

    /// <summary>
    /// The parameters of a latent class model and the coding of the choice tasks into them,
    /// shared by the build file writer, the design export and the result exports.
    /// <para>The parameters: per attribute in order, a part-worth attribute one 0/1 column per
    /// level, a linear attribute one column (the level's value, centered), a quadratic one one
    /// column (the square of that), any other coding none; then per interaction the products of
    /// its two sides' columns, the first side's columns outer; then NONE, 1 on the none
    /// alternative, when the none is offered and estimated.</para>
    /// </summary>
    public static class CBCEstimationHelpers
    {
        /// <summary>
        /// A run of parameters of one effect. Kind: 0 part-worth main effect, 1 free (linear,
        /// quadratic, none), 2 part-worth by part-worth interaction, 3 other interaction. The
        /// attributes are 0-based; Attribute2 is -1 for main effects and both are -1 for the none.
        /// </summary>
        public class ParameterBlock
        {
            public int First;
            public int Count;
            public int Kind;
            public int Attribute;
            public int Attribute2;
            public string[] Labels;
        }

        /// <summary>
        /// A task as it is estimated: the alternatives (concept indexes, -1 the none), their
        /// responses, and whether the coded rows are negated (the worst choice of a best/worst
        /// task).
        /// </summary>
        public class CodedTask
        {
            public int Task;
            public int[] Alternatives;
            public double[] Responses;
            public bool Negated;
        }

        public static IEnumerable<string> GetExpandedVariableLabels(IAttributeInfo info, bool bWithNone)
        {
            return GetParameterBlocks(info, bWithNone).SelectMany(b => b.Labels).ToArray();
        }

        public static List<ParameterBlock> GetParameterBlocks(IAttributeInfo info, bool bWithNone)
        {
            List<ParameterBlock> lstBlocks = new List<ParameterBlock>();
            for (int a = 0; a < info.AttributeCount; a++)
            {
                string[] astrLabels = GetLabels(info, a);
                if (astrLabels.Length > 0)
                    AddBlock(lstBlocks, IsPartWorth(info, a) ? 0 : 1, a, -1, astrLabels);
            }
            for (int i = 0; i < info.InteractionCount; i++)
            {
                int a1, a2;
                info.GetInteraction(i, out a1, out a2);
                // Each side of an interaction label is cut to 10 characters, e.g. "Brand A" x
                // "Price level" gives "Brand A x Price leve".
                string[] astrLabels = (from l1 in GetLabels(info, a1) from l2 in GetLabels(info, a2)
                                       select l1.Substring(0, Math.Min(l1.Length, 10)) + " x " + l2.Substring(0, Math.Min(l2.Length, 10))).ToArray();
                if (astrLabels.Length > 0)
                    AddBlock(lstBlocks, IsPartWorth(info, a1) && IsPartWorth(info, a2) ? 2 : 3, a1, a2, astrLabels);
            }
            if (bWithNone)
                AddBlock(lstBlocks, 1, -1, -1, new[] { "NONE" });

            return lstBlocks;
        }

        private static void AddBlock(List<ParameterBlock> lstBlocks, int iKind, int iAtt, int iAtt2, string[] astrLabels)
        {
            lstBlocks.Add(new ParameterBlock { First = lstBlocks.Sum(b => b.Count), Count = astrLabels.Length, Kind = iKind, Attribute = iAtt, Attribute2 = iAtt2, Labels = astrLabels });
        }

        private static bool IsPartWorth(IAttributeInfo info, int iAtt)
        {
            return info.GetAttributeCodingMethod(iAtt) == AttributeCodingMethod.PartWorth;
        }

        /// <summary>
        /// The column labels of an attribute: its level labels when part-worth, its label when
        /// linear or quadratic, none otherwise.
        /// </summary>
        private static string[] GetLabels(IAttributeInfo info, int iAtt)
        {
            switch (info.GetAttributeCodingMethod(iAtt))
            {
                case AttributeCodingMethod.PartWorth:
                    return Enumerable.Range(0, info.GetAttributeLevelCount(iAtt)).Select(j => info.GetAttributeLevelLabel(iAtt, j)).ToArray();
                case AttributeCodingMethod.Linear:
                case AttributeCodingMethod.Quadratic:
                    return new[] { info.GetAttributeLabel(iAtt) };
                default:
                    return new string[0];
            }
        }

        /// <summary>
        /// The columns of an attribute for a 1-based level number; a level outside the attribute
        /// (0 for a concept without it) codes as zeros.
        /// </summary>
        private static double[] GetCodes(IAttributeInfo info, int iAtt, double dLevel)
        {
            int iLevel = (int)dLevel - 1;
            bool bLevel = iLevel >= 0 && iLevel < info.GetAttributeLevelCount(iAtt);
            switch (info.GetAttributeCodingMethod(iAtt))
            {
                case AttributeCodingMethod.PartWorth:
                    return Enumerable.Range(0, info.GetAttributeLevelCount(iAtt)).Select(j => j == iLevel ? 1.0 : 0.0).ToArray();
                case AttributeCodingMethod.Linear:
                    return new[] { bLevel ? info.GetAttributeLevelValue(iAtt, iLevel, true) : 0 };
                case AttributeCodingMethod.Quadratic:
                    return new[] { bLevel ? Math.Pow(info.GetAttributeLevelValue(iAtt, iLevel, true), 2) : 0 };
                default:
                    return new double[0];
            }
        }

        /// <summary>
        /// The coded row of an alternative (-1 the none) of a task.
        /// </summary>
        public static double[] CodeAlternative(IAttributeInfo info, List<ParameterBlock> lstBlocks, ChoiceTask task, int iConcept)
        {
            List<double> lstRow = new List<double>();
            Func<int, double[]> codes = a => iConcept < 0 ? new double[GetLabels(info, a).Length] : GetCodes(info, a, task.Concepts[iConcept, a]);
            foreach (ParameterBlock block in lstBlocks)
            {
                if (block.Attribute < 0)
                    lstRow.Add(iConcept < 0 ? 1 : 0);
                else if (block.Attribute2 < 0)
                    lstRow.AddRange(codes(block.Attribute));
                else
                    lstRow.AddRange(from d1 in codes(block.Attribute) from d2 in codes(block.Attribute2) select d1 * d2);
            }

            return lstRow.ToArray();
        }

        /// <summary>
        /// The tasks of a respondent as they are estimated. Excluded tasks are left out. With the
        /// none present, a task's last concept is the none alternative (left out with
        /// IgnoreNone). Allocations are scaled to add up to the task weight. A best/worst task
        /// gives a best choice and a worst choice on negated rows, one of them with the filters. A
        /// dual-response none adds a choice between the chosen concept and the none. Tasks without
        /// a response are left out.
        /// </summary>
        public static List<CodedTask> CodeRespondent(CBCRespondent resp, CBCData.ChoiceTaskListItem[] aTaskList, ChoiceTaskNoneOption enumNone,
            BuildRespondentOptions options, ChoiceTaskResponseType enumResponse, double dTaskWeight)
        {
            List<CodedTask> lstTasks = new List<CodedTask>();
            bool bIgnoreNone = (options & BuildRespondentOptions.IgnoreNone) != 0;
            for (int t = 0; t < resp.TaskCount; t++)
            {
                if (t < aTaskList.Length && !aTaskList[t].IncludeTask)
                    continue;
                ChoiceTask task = resp.Tasks[t];
                int nConcepts = task.NumConcepts;
                int[] aiAlts = Enumerable.Range(0, nConcepts).Where(c => enumNone != ChoiceTaskNoneOption.Present || c < nConcepts - 1 || !bIgnoreNone)
                    .Select(c => enumNone == ChoiceTaskNoneOption.Present && c == nConcepts - 1 ? -1 : c).ToArray();
                double[] adResponses = aiAlts.Select(c => task.Responses[c < 0 ? nConcepts - 1 : c]).ToArray();
                if (enumResponse == ChoiceTaskResponseType.BestWorst)
                {
                    if ((options & BuildRespondentOptions.FilterOutBests) == 0)
                        AddTask(lstTasks, t, aiAlts, adResponses.Select(d => d > 0 ? 1.0 : 0.0).ToArray(), false);
                    if ((options & BuildRespondentOptions.FilterOutWorsts) == 0)
                        AddTask(lstTasks, t, aiAlts, adResponses.Select(d => d < 0 ? 1.0 : 0.0).ToArray(), true);
                    continue;
                }
                double dSum = adResponses.Sum();
                if (enumResponse == ChoiceTaskResponseType.Rating && dSum > 0)
                    adResponses = adResponses.Select(d => d * dTaskWeight / dSum).ToArray();
                AddTask(lstTasks, t, aiAlts, adResponses, false);
                if (enumNone == ChoiceTaskNoneOption.DualResponse && !bIgnoreNone && dSum > 0 && task.DualResponseChoice != DualNoneResponse.Missing)
                {
                    bool bBuy = task.DualResponseChoice == DualNoneResponse.WouldBuy;
                    AddTask(lstTasks, t, new[] { aiAlts[Array.IndexOf(adResponses, adResponses.Max())], -1 }, new[] { bBuy ? 1.0 : 0.0, bBuy ? 0.0 : 1.0 }, false);
                }
            }

            return lstTasks;
        }

        private static void AddTask(List<CodedTask> lstTasks, int iTask, int[] aiAlts, double[] adResponses, bool bNegated)
        {
            if (aiAlts.Length > 1 && adResponses.Sum() > 0)
                lstTasks.Add(new CodedTask { Task = iTask, Alternatives = aiAlts, Responses = adResponses, Negated = bNegated });
        }

        /// <summary>
        /// "Part Worth", "Linear", "User-specified", "Excluded", "Quadratic" or "Paired
        /// Comparisons".
        /// </summary>
        public static string ToDescription(this AttributeCodingMethod coding)
        {
            return new[] { "Part Worth", "Linear", "User-specified", "Excluded", "Quadratic", "Paired Comparisons" }[(int)coding];
        }

        /// <summary>
        /// The number the engine receives for the constraint type.
        /// </summary>
        public static short ToInt16(this ConstraintType type)
        {
            return (short)type;
        }
    }
}
