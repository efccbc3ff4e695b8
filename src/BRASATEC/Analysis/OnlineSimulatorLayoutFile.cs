using System.Collections.Generic;
using System.Text;
using System.Xml;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis
{
    /// <summary>
    /// Writes the layout of a file of individual utilities for a market simulator: which column
    /// holds the respondent, which hold other respondent data, and which utility column belongs
    /// to each attribute level, interaction and the none.
    /// <para>Layout: a root UtilityLayout (model, study) holding RespondentColumn, FilterColumn
    /// and DataColumn elements, then one Attribute (label, coding) per attribute with its Level
    /// elements (label, value), then one Utility element (column, attribute, attribute2) per
    /// utility column in file order; attributes are 1-based, 0 where none applies.</para>
    /// </summary>
    public static class OnlineSimulatorLayoutFile
    {
        public static void Create(string strFile, string strModel, string strStudy, string strRespondentColumn,
            IEnumerable<string> astrFilterColumns, IEnumerable<string> astrDataColumns, IAttributeInfo info, bool bWithNone)
        {
            using (XmlWriter writer = XmlWriter.Create(strFile, new XmlWriterSettings() { Indent = true, Encoding = Encoding.UTF8 }))
            {
                writer.WriteStartElement("UtilityLayout");
                writer.WriteAttributeString("model", strModel);
                writer.WriteAttributeString("study", strStudy);
                writer.WriteElementString("RespondentColumn", strRespondentColumn);
                foreach (string strColumn in astrFilterColumns ?? new string[0])
                {
                    writer.WriteElementString("FilterColumn", strColumn);
                }
                foreach (string strColumn in astrDataColumns ?? new string[0])
                {
                    writer.WriteElementString("DataColumn", strColumn);
                }
                for (int a = 0; a < info.AttributeCount; a++)
                {
                    writer.WriteStartElement("Attribute");
                    writer.WriteAttributeString("label", info.GetAttributeLabel(a));
                    writer.WriteAttributeString("coding", info.GetAttributeCodingMethod(a).ToString());
                    for (int l = 0; l < info.GetAttributeLevelCount(a); l++)
                    {
                        writer.WriteStartElement("Level");
                        writer.WriteAttributeString("label", info.GetAttributeLevelLabel(a, l));
                        writer.WriteAttributeString("value", XmlConvert.ToString(info.GetAttributeLevelValue(a, l, false)));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                foreach (CBCEstimationHelpers.ParameterBlock block in CBCEstimationHelpers.GetParameterBlocks(info, bWithNone))
                {
                    foreach (string strLabel in block.Labels)
                    {
                        writer.WriteStartElement("Utility");
                        writer.WriteAttributeString("column", strLabel);
                        writer.WriteAttributeString("attribute", (block.Attribute + 1).ToString());
                        writer.WriteAttributeString("attribute2", (block.Attribute2 + 1).ToString());
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
        }
    }
}
