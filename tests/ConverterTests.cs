using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.CBC;
using BRASATEC.Forms.CBC;
using Xunit;

namespace LClassWin.Tests
{
    public class ConverterTests
    {
        private readonly string strFolder = StudyFiles.NewFolder();

        private static void AssertSameTasks(CBCRespondent[] aExpected, CBCRespondent[] aActual)
        {
            Assert.Equal(aExpected.Select(r => r.ID), aActual.Select(r => r.ID));
            for (int r = 0; r < aExpected.Length; r++)
            {
                Assert.Equal(aExpected[r].TaskCount, aActual[r].TaskCount);
                for (int t = 0; t < aExpected[r].TaskCount; t++)
                {
                    Assert.Equal(aExpected[r].Tasks[t].Concepts, aActual[r].Tasks[t].Concepts);
                    Assert.Equal(aExpected[r].Tasks[t].Responses, aActual[r].Tasks[t].Responses);
                }
            }
        }

        [Fact]
        public void ChoConvertedToCSVReadsBackTheSame()
        {
            string strCho = StudyFiles.WriteCho(strFolder);
            CultureInfo culture = CultureInfo.GetCultureInfo("de-DE");
            string strReport = new ChoToCSVConverterForm() { CurrentCulture = culture }.Convert(strCho, Path.ChangeExtension(strCho, ".csv"));
            Assert.Contains("2 respondents", strReport);
            AssertSameTasks(LegacyChoiceFileReader.ReadRespondents(strCho).ToArray(), CSVChoiceFile.ReadRespondents(Path.ChangeExtension(strCho, ".csv"), culture).ToArray());
            Assert.Equal(ChoiceTaskNoneOption.Present, CSVChoiceFile.GetQuickNoneOption(Path.ChangeExtension(strCho, ".csv"), culture));
        }

        [Fact]
        public void ChoConvertedToChsReadsBackWithTheAllocations()
        {
            string strCho = StudyFiles.WriteCho(strFolder);
            string strChs = Path.ChangeExtension(strCho, ".chs");
            new ChoToChsConverterForm().Convert(strCho, strChs);
            CBCRespondent[] aCho = LegacyChoiceFileReader.ReadRespondents(strCho).ToArray();
            AssertSameTasks(aCho, LegacyChoiceFileReader.ReadRespondents(strChs).ToArray());
            Assert.Equal(new[] { 5.0 }, LegacyChoiceFileReader.ReadRespondents(strChs).First().Demographics);

            // Allocations from a response file: one value per concept, task after task.
            ChoToChsConverterForm oForm = new ChoToChsConverterForm() { ResponseFile = StudyFiles.Write(strFolder, "alloc.txt", "101,7,3,0,5,5,0", "", "102;2;8;0;0;0;10") };
            oForm.Convert(strCho, strChs);
            CBCRespondent[] aChs = LegacyChoiceFileReader.ReadRespondents(strChs).ToArray();
            Assert.Equal(new[] { 7.0, 3, 0 }, aChs[0].Tasks[0].Responses);
            Assert.Equal(new[] { 0.0, 0, 10 }, aChs[1].Tasks[1].Responses);
            Assert.Equal(aCho[1].Tasks[1].Concepts, aChs[1].Tasks[1].Concepts);

            // A respondent missing from the response file stops the conversion with the reason.
            oForm.ResponseFile = StudyFiles.Write(strFolder, "short.txt", "101 1 1 1 1 1 1");
            Assert.Contains("(102) was not found", oForm.Convert(strCho, strChs));

            // Convert with the fields left empty reports the reason, as the other failures.
            string strReport = null;
            using (ChoToChsConverterForm oEmpty = new ChoToChsConverterForm())
            {
                oEmpty.ReportToUser += s => strReport = s;
                oEmpty.Show();
                oEmpty.Controls.OfType<Button>().Single(b => b.Text == "Convert").PerformClick();
            }
            Assert.StartsWith("'' could not be converted to ''.", strReport);
        }
    }
}
