using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.IO;

namespace BRASATEC.Data.CBC
{
    /// <summary>
    /// Writes the coded design of the respondents' tasks as a CSV file (see CSVFile): a label
    /// row, then one row per alternative, "respondent, task, concept, response, columns...". The
    /// task is the 1-based task number, the concept the 1-based concept number (0 the none) and
    /// the tasks are coded as CBCEstimationHelpers.CodeRespondent codes them. Dummy coding gives
    /// the estimation columns (CBCEstimationHelpers), Index coding one column per attribute not
    /// excluded holding the level number, then NONE; the rows of a worst choice are negated.
    /// </summary>
    public sealed class DesignExport : IDisposable
    {
        private StreamWriter oFile;
        private IAttributeInfo attributes;
        private IChoiceTaskListInfo tasks;
        private ChoiceTaskNoneOption enumNone;
        private BuildRespondentOptions options;
        private VariableCodingMethod coding;
        private ChoiceTaskResponseType enumResponse;
        private double dTaskWeight;
        private IRespondentFilterInfo filter;
        private CultureInfo culture;
        private List<CBCEstimationHelpers.ParameterBlock> lstBlocks;

        private DesignExport()
        {
        }

        /// <summary>
        /// Creates the file and writes the label row; a respondent filter of null lets every
        /// respondent through.
        /// </summary>
        public static DesignExport Create(string strFile, IAttributeInfo attributes, IChoiceTaskListInfo tasks, ChoiceTaskNoneOption enumNone,
            BuildRespondentOptions options, VariableCodingMethod coding, ChoiceTaskResponseType enumResponse, double dTaskWeight,
            IRespondentFilterInfo filter, CultureInfo culture)
        {
            bool bWithNone = enumNone != ChoiceTaskNoneOption.NotPresent && (options & BuildRespondentOptions.IgnoreNone) == 0;
            DesignExport export = new DesignExport
            {
                oFile = new StreamWriter(strFile, false, Encoding.UTF8), attributes = attributes, tasks = tasks, enumNone = enumNone, options = options,
                coding = coding, enumResponse = enumResponse, dTaskWeight = dTaskWeight, filter = filter, culture = culture,
                lstBlocks = CBCEstimationHelpers.GetParameterBlocks(attributes, bWithNone)
            };
            List<string> lstLabels = new List<string> { "Respondent", "Task", "Concept", "Response" };
            if (coding == VariableCodingMethod.Dummy)
                lstLabels.AddRange(CBCEstimationHelpers.GetExpandedVariableLabels(attributes, bWithNone));
            else
                lstLabels.AddRange(export.IndexAttributes().Select(a => attributes.GetAttributeLabel(a)).Concat(bWithNone ? new[] { "NONE" } : new string[0]));
            export.oFile.WriteLine(lstLabels.FormatLine(culture));
            return export;
        }

        private IEnumerable<int> IndexAttributes()
        {
            return Enumerable.Range(0, attributes.AttributeCount).Where(a => attributes.GetAttributeCodingMethod(a) != AttributeCodingMethod.Exclude);
        }

        /// <summary>
        /// Writes a respondent's tasks; false with the reason when the filter excludes the
        /// respondent or no task can be coded.
        /// </summary>
        public bool AddRespondent(CBCRespondent resp, ref string strError)
        {
            if (filter != null && !filter.IsQualified(resp.Demographics))
            {
                strError = string.Format("Respondent '{0}' was excluded by the respondent filters.", resp.ID);
                return false;
            }
            List<CBCEstimationHelpers.CodedTask> lstTasks = CBCEstimationHelpers.CodeRespondent(resp, tasks.TaskInfoList, enumNone, options, enumResponse, dTaskWeight);
            if (lstTasks.Count == 0)
            {
                strError = string.Format("Respondent '{0}' has no task that can be coded.", resp.ID);
                return false;
            }
            bool bWithNone = lstBlocks.Any(b => b.Attribute < 0);
            foreach (CBCEstimationHelpers.CodedTask task in lstTasks)
            {
                ChoiceTask choice = resp.Tasks[task.Task];
                for (int i = 0; i < task.Alternatives.Length; i++)
                {
                    int c = task.Alternatives[i];
                    double[] adRow = coding == VariableCodingMethod.Dummy ? CBCEstimationHelpers.CodeAlternative(attributes, lstBlocks, choice, c) :
                        IndexAttributes().Select(a => c < 0 ? 0 : choice.Concepts[c, a]).Concat(bWithNone ? new[] { c < 0 ? 1.0 : 0.0 } : new double[0]).ToArray();
                    List<string> lstCells = new List<string> { resp.ID, (task.Task + 1).ToString(culture), (c + 1).ToString(culture), task.Responses[i].ToString(culture) };
                    lstCells.AddRange(adRow.Select(d => (task.Negated && d != 0 ? -d : d).ToString(culture)));
                    oFile.WriteLine(lstCells.FormatLine(culture));
                }
            }

            return true;
        }

        public void Dispose()
        {
            oFile.Dispose();
        }
    }
}
