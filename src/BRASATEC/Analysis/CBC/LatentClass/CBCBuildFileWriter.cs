using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    /// <summary>
    /// Writes the build file the estimation engine reads (BinaryWriter, little-endian; a string is
    /// BinaryWriter's length-prefixed UTF-8):
    /// <code>
    /// int32 magic 0x4C434246; int32 L, then the L engine settings bytes
    /// int32 nParams, then nParams strings: the parameter labels
    /// int32 nBlocks, per block int32 first, count, kind, attribute, attribute2
    ///       (see CBCEstimationHelpers.ParameterBlock)
    /// int32 nRespondents, per respondent: string id; double weight; int32 nTasks; per task:
    ///       int32 nAlts; per alternative double response, then nParams doubles: the coded row
    /// </code>
    /// The parameters and the coding of the tasks are those of CBCEstimationHelpers (dummy
    /// coding); the none parameter is there when the none is offered and not ignored.
    /// </summary>
    public sealed class CBCBuildFileWriter : IDisposable
    {
        public enum BuildResult
        {
            Success,
            Warnings,
            Failed
        }

        private const int iMagic = 0x4C434246;

        private BinaryWriter oWriter;
        private long lCountPosition;
        private IAttributeInfo attributes;
        private IChoiceTaskListInfo tasks;
        private ChoiceTaskNoneOption enumNone;
        private BuildRespondentOptions options;
        private ChoiceTaskResponseType enumResponse;
        private double dTaskWeight;
        private IRespondentFilterInfo filter;
        private bool bListRespondents;
        private List<CBCEstimationHelpers.ParameterBlock> lstBlocks;
        private int nWritten, nTasksWritten;
        private readonly List<string> lstDropped = new List<string>();
        private readonly StringBuilder sbRespondents = new StringBuilder();

        private CBCBuildFileWriter()
        {
        }

        /// <summary>
        /// Creates the file and writes everything before the respondents. Only dummy coding is
        /// written. With bListRespondents the report lists every respondent written; a
        /// respondent filter of null lets every respondent through.
        /// </summary>
        public static CBCBuildFileWriter Create(string strFile, IAttributeInfo attributes, IChoiceTaskListInfo tasks, ChoiceTaskNoneOption enumNone,
            BuildRespondentOptions options, VariableCodingMethod coding, ChoiceTaskResponseType enumResponse, bool bListRespondents,
            double dTaskWeight, byte[] abEngineSettings, IRespondentFilterInfo filter)
        {
            CBCBuildFileWriter writer = new CBCBuildFileWriter
            {
                oWriter = new BinaryWriter(new FileStream(strFile, FileMode.Create)), attributes = attributes, tasks = tasks, enumNone = enumNone,
                options = options, enumResponse = enumResponse, bListRespondents = bListRespondents, dTaskWeight = dTaskWeight, filter = filter,
                lstBlocks = CBCEstimationHelpers.GetParameterBlocks(attributes, enumNone != ChoiceTaskNoneOption.NotPresent && (options & BuildRespondentOptions.IgnoreNone) == 0)
            };
            BinaryWriter w = writer.oWriter;
            w.Write(iMagic);
            w.Write(abEngineSettings.Length);
            w.Write(abEngineSettings);
            w.Write(writer.lstBlocks.Sum(b => b.Count));
            foreach (string strLabel in writer.lstBlocks.SelectMany(b => b.Labels))
                w.Write(strLabel);
            w.Write(writer.lstBlocks.Count);
            foreach (CBCEstimationHelpers.ParameterBlock block in writer.lstBlocks)
            {
                foreach (int i in new[] { block.First, block.Count, block.Kind, block.Attribute, block.Attribute2 })
                    w.Write(i);
            }
            writer.lCountPosition = w.BaseStream.Position;
            w.Write(0);
            return writer;
        }

        /// <summary>
        /// Writes a respondent's included tasks; false with the reason when the filter excludes
        /// the respondent or none of its tasks can be used.
        /// </summary>
        public bool AddRespondent(CBCRespondent resp, double dWeight, ref string strReason)
        {
            List<CBCEstimationHelpers.CodedTask> lstTasks = null;
            if (filter != null && !filter.IsQualified(resp.Demographics))
                strReason = string.Format("**Respondent '{0}' was excluded by the respondent filters.", resp.ID);
            else if ((lstTasks = CBCEstimationHelpers.CodeRespondent(resp, tasks.TaskInfoList, enumNone, options, enumResponse, dTaskWeight)).Count == 0)
                strReason = string.Format("**Respondent '{0}' was dropped because none of its tasks can be used.", resp.ID);
            else
            {
                oWriter.Write(resp.ID);
                oWriter.Write(dWeight);
                oWriter.Write(lstTasks.Count);
                foreach (CBCEstimationHelpers.CodedTask task in lstTasks)
                {
                    oWriter.Write(task.Alternatives.Length);
                    for (int i = 0; i < task.Alternatives.Length; i++)
                    {
                        oWriter.Write(task.Responses[i]);
                        foreach (double d in CBCEstimationHelpers.CodeAlternative(attributes, lstBlocks, resp.Tasks[task.Task], task.Alternatives[i]))
                            oWriter.Write(task.Negated ? -d : d);
                    }
                }
                nWritten++;
                nTasksWritten += lstTasks.Count;
                if (bListRespondents)
                    sbRespondents.AppendFormat("Respondent '{0}': {1} tasks\n", resp.ID, lstTasks.Count);
                return true;
            }

            lstDropped.Add(strReason);
            return false;
        }

        /// <summary>
        /// Writes the respondent count and closes the file. Total counts every respondent offered,
        /// dropped those not written; with bListReasons the reasons come back one a line. Failed
        /// when no respondent was written, Warnings when one was dropped.
        /// </summary>
        public BuildResult EndBuild(bool bListReasons, ref int iTotal, ref int iDropped, ref string strReasons)
        {
            oWriter.Seek((int)lCountPosition, SeekOrigin.Begin);
            oWriter.Write(nWritten);
            oWriter.Close();
            iTotal = nWritten + lstDropped.Count;
            iDropped = lstDropped.Count;
            if (bListReasons)
                strReasons = string.Join("\n", lstDropped.ToArray());
            return nWritten == 0 ? BuildResult.Failed : lstDropped.Count > 0 ? BuildResult.Warnings : BuildResult.Success;
        }

        /// <summary>
        /// The totals of the build, for the log.
        /// </summary>
        public string GetReport()
        {
            return string.Join("\n", ReportLines().ToArray()) + "\n" + sbRespondents;
        }

        /// <summary>
        /// The totals of the build, written as rows of the report.
        /// </summary>
        public void GetReport(ReportGridData grid)
        {
            foreach (string strLine in ReportLines())
            {
                grid.Write(strLine);
                grid.LineFeed();
            }
        }

        private IEnumerable<string> ReportLines()
        {
            yield return string.Format("Respondents written to the build file: {0}", nWritten);
            yield return string.Format("Respondents dropped: {0}", lstDropped.Count);
            yield return string.Format("Choice tasks written: {0}", nTasksWritten);
            yield return string.Format("Parameters per alternative: {0}", lstBlocks.Sum(b => b.Count));
            if (nWritten == 0)
                yield return "No respondent could be written, so the model cannot be estimated.";
        }

        public void Dispose()
        {
            oWriter.Dispose();
        }
    }
}
