using System;
using BRASATEC.Data.CBC;

namespace BRASATEC.Forms.CBC
{
    /// <summary>
    /// Tools > Convert CHO to CSV: writes a .cho or .chs data file as a single CSV file (the
    /// layout CSVChoiceFile reads) in the chosen culture.
    /// </summary>
    public class ChoToCSVConverterForm : ChoConverterFormBase
    {
        public ChoToCSVConverterForm()
            : base("Convert CHO to CSV", "CSV Files (*.csv)|*.csv", ".csv")
        {
            AddButtons();
        }

        public override string Convert(string strInputFile, string strOutputFile)
        {
            try
            {
                int nRespondents = CSVChoiceFile.Write(strOutputFile, LegacyChoiceFileReader.ReadRespondents(strInputFile), CurrentCulture);
                return string.Format("'{0}' was converted to '{1}': {2} respondents.", strInputFile, strOutputFile, nRespondents);
            }
            catch (Exception e)
            {
                return string.Format("'{0}' could not be converted to '{1}':\n{2}", strInputFile, strOutputFile, e.Message);
            }
        }
    }
}
