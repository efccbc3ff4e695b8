using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRASATEC;
using BRASATEC.Analysis;
using BRASATEC.Application;
using BRASATEC.Forms;
using BRASATEC.Forms.Controls;
using BRASATEC.Forms.Controls.Analysis;
using ClosedXML.Excel;
using Xunit;

namespace LClassWin.Tests
{
    public class ControlsTests
    {
        [Fact]
        public void NumberSettingRefusesValuesOutsideItsRangeAndDecimals()
        {
            using (NumberSetting oSetting = new NumberSetting() { AllowDecimal = false, Min = 1, Max = 10, Value = 5 })
            {
                int iChanges = 0;
                oSetting.ValueChanged += (s, e) => iChanges++;
                TextBox txtNumber = oSetting.Controls.OfType<TextBox>().Single();

                txtNumber.Text = "11";
                Assert.False(oSetting.IsValid());
                txtNumber.Text = 2.5.ToString(CultureInfo.CurrentCulture);
                Assert.False(oSetting.IsValid());
                Assert.Equal(5, oSetting.Value);
                Assert.Equal(0, iChanges);

                txtNumber.Text = "7";
                Assert.True(oSetting.IsValid());
                Assert.Equal(7, oSetting.Value);
                Assert.Equal(1, iChanges);
            }
        }

        [Fact]
        public void ComboBoxHelperReplacesTheItemsAndGetsAndSetsTheEnumValue()
        {
            using (Form oForm = new Form())
            {
                ComboBox cb = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
                cb.Items.AddRange(new object[] { "first", "second" });
                oForm.Controls.Add(cb);

                ComboBoxHelper<StartupOption>.CreateHelpers(ref cb, EnumerationExtensions.GetValues<StartupOption>());
                cb.SelectedValue = StartupOption.NewProject;

                Assert.Equal(new[] { "Show Window", "Open Most Recent", "New Project" }, cb.Items.Cast<object>().Select(o => o.ToString()));
                Assert.Equal(StartupOption.NewProject, (StartupOption)cb.SelectedValue);
                Assert.Equal("New Project", cb.Text);
            }
        }

        [Fact]
        public void ReportGridSavesItsTabsAndCellsAsXlsx()
        {
            string strPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            using (ReportGrid oGrid = new ReportGrid() { Precision = 3 })
            {
                oGrid.BeginWriting(true, "Build: report");
                oGrid.Write("Attribute", StringAlignment.Near, FontStyle.Regular, ReportGridCellStyles.Bold);
                oGrid.Write();
                oGrid.Write(12, StringAlignment.Far, FontStyle.Regular, ReportGridCellStyles.RightBorder);
                oGrid.LineFeed(2);
                oGrid.Write(0.123456);
                oGrid.AddTab("Groups");
                oGrid.Write("2 groups");
                oGrid.FinishedWriting();
                oGrid.MoveTab(1, 0);
                oGrid.SaveExcel(strPath);
            }
            try
            {
                using (XLWorkbook oBook = new XLWorkbook(strPath))
                {
                    Assert.Equal(new[] { "Groups", "Build_ report" }, oBook.Worksheets.Select(w => w.Name));
                    Assert.Equal("2 groups", oBook.Worksheet(1).Cell(1, 1).GetString());
                    IXLWorksheet oSheet = oBook.Worksheet(2);
                    Assert.Equal("Attribute", oSheet.Cell(1, 1).GetString());
                    Assert.True(oSheet.Cell(1, 1).Style.Font.Bold);
                    Assert.True(oSheet.Cell(1, 2).IsEmpty());
                    Assert.Equal(12, oSheet.Cell(1, 3).GetDouble());
                    Assert.Equal(XLAlignmentHorizontalValues.Right, oSheet.Cell(1, 3).Style.Alignment.Horizontal);
                    Assert.Equal(XLBorderStyleValues.Thin, oSheet.Cell(1, 3).Style.Border.RightBorder);
                    Assert.Equal(0.123456, oSheet.Cell(3, 1).GetDouble());
                    Assert.Equal("0.000", oSheet.Cell(3, 1).Style.NumberFormat.Format);
                }
            }
            finally
            {
                File.Delete(strPath);
            }
        }

        [Fact]
        public void StatusStripExAdvancesItsProgressAndReportsACancel()
        {
            using (StatusStripEx oStatus = new StatusStripEx())
            {
                IStatus oMeter = oStatus;
                oMeter.Begin();
                oMeter.SetParameters(0, 10, 2);
                oMeter.IncrementPosition("");
                oMeter.IncrementPosition("Estimating");

                Assert.Equal(4, oStatus.Items.OfType<ToolStripProgressBar>().Single().Value);
                Assert.Equal("Estimating", oStatus.Items.OfType<ToolStripStatusLabel>().Single().Text);
                Assert.False(oMeter.CheckForCancel());

                oStatus.Items.OfType<ToolStripButton>().Single().PerformClick();
                Assert.True(oMeter.CheckForCancel());
                oMeter.End();
            }
        }
    }
}
