/*
 * Tests Exp_Manager.ExpenseExcelReport against the seeded claims. Each test exports a date range
 * to an .xlsx file, reopens it with EPPlus, and checks header and data cells by 1-based column
 * number. Export hands back the open package, and each test disposes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BeldeRix;
using OfficeOpenXml;
using Xunit;

namespace BeldeRix.Tests
{
    // Claims 9201 (2031-05-15, two lines) and 9202 (2031-06-15) of employee 9201, branch RPT
    // (region RG55, area AR77), come from tests/seed_report.sql.
    public class ReportTests
    {
        // Runs the export and returns the data rows (row 2 on), each as its 55 cell values.
        private static List<object[]> Export(DateTime from, DateTime to, out ExcelWorksheet sheet, out ExcelPackage package, string path = null)
        {
            Directory.CreateDirectory("/tmp/belderix-report");
            // If no path is given, a new GUID-named file is used, so tests never share output.
            path = path ?? "/tmp/belderix-report/export-" + Guid.NewGuid().ToString("N") + ".xlsx";
            Exp_Manager manager = new Exp_Manager(1);
            Assert.True(manager.ExpenseExcelReport(path, from, to), manager.ErrorLog);

            package = new ExcelPackage(new FileInfo(path));
            sheet = package.Workbook.Worksheets["Sheet1"];
            List<object[]> rows = new List<object[]>();
            // Reading stops at the first row whose column 1 is empty, so every exported line must
            // fill column 1.
            for (int r = 2; sheet.Cells[r, 1].Value != null; r++)
            {
                // The array has 56 slots so that the index equals the column number, for example
                // row[28] is the NET VALUE column. Slot 0 is never filled.
                object[] row = new object[56];
                for (int c = 1; c <= 55; c++) row[c] = sheet.Cells[r, c].Value;
                rows.Add(row);
            }
            return rows;
        }

        [Fact]
        public void ExportWritesOneRowPerClaimLineWithNetGrossDimensionsAndLineCount()
        {
            ExcelWorksheet sheet;
            ExcelPackage package;
            // This range covers only the first seeded claim, whose two lines must give exactly two
            // rows.
            List<object[]> rows = Export(new DateTime(2031, 5, 1), new DateTime(2031, 5, 31), out sheet, out package);
            using (package)
            {
                Assert.Equal("CLAIMEE BP NUMBER", sheet.Cells[1, 3].Value);
                Assert.Equal("HOW MANY LINES ON CLAIM", sheet.Cells[1, 20].Value);
                Assert.Equal("NET VALUE", sheet.Cells[1, 28].Value);
                Assert.Equal("DIMENSION - REGIONAL", sheet.Cells[1, 35].Value);
                Assert.Equal("DIMENSION - AREA", sheet.Cells[1, 37].Value);

                Assert.Equal(2, rows.Count);
                // The line whose column 52 holds 120 is picked out, and its net value in column 28
                // is 100.
                object[] hotel = rows.Find(r => Convert.ToDouble(r[52]) == 120.0);
                Assert.NotNull(hotel);
                Assert.Equal("BP9201", hotel[3]);
                // Dates are written as yyyyMMdd text in columns 6 and 9.
                Assert.Equal("20310516", hotel[6]);
                Assert.Equal("20310515", hotel[9]);
                Assert.Equal(9201.0, Convert.ToDouble(hotel[14]));
                Assert.Equal("RPT", hotel[19]);
                // Column 20 repeats the claim's line count on every line of that claim.
                Assert.Equal(2.0, Convert.ToDouble(hotel[20]));
                Assert.Equal(100.0, Convert.ToDouble(hotel[28]));
                Assert.Equal("GB001", hotel[30]);
                Assert.Equal("RG55", hotel[35]);
                Assert.Equal("AR77", hotel[37]);

                object[] taxi = rows.Find(r => r != hotel);
                Assert.Equal(30.0, Convert.ToDouble(taxi[28]));
                Assert.Equal("GBNIL", taxi[30]);
                Assert.Equal(2.0, Convert.ToDouble(taxi[20]));
            }
        }

        [Fact]
        public void ClaimsOutsideTheDateRangeAreLeftOut()
        {
            ExcelWorksheet sheet;
            ExcelPackage package;
            // This range starts after the first claim's date, so only the second claim, a single
            // line, is exported.
            List<object[]> rows = Export(new DateTime(2031, 5, 16), new DateTime(2031, 6, 30), out sheet, out package);
            using (package)
            {
                Assert.Single(rows);
                Assert.Equal(9202.0, Convert.ToDouble(rows[0][14]));
                Assert.Equal(55.0, Convert.ToDouble(rows[0][28]));
                Assert.Equal(1.0, Convert.ToDouble(rows[0][20]));
            }
        }

        [Fact]
        public void ExportUnderAMonthFirstCultureReadsClaimDatesAfterThe12th()
        {
            // The export runs inside ExpenseTests.MonthFirst, and the range spans both claims,
            // giving three lines.
            ExpenseTests.MonthFirst(() =>
            {
                ExcelWorksheet sheet;
                ExcelPackage package;
                List<object[]> rows = Export(new DateTime(2031, 5, 1), new DateTime(2031, 6, 30), out sheet, out package);
                using (package)
                {
                    Assert.Equal(3, rows.Count);
                    // The last row belongs to the later claim. Its date has a day above 12, so it
                    // only comes out correctly if the claim date is read with day before month
                    // rather than by the culture's order.
                    Assert.Equal("20310615", rows[2][9]);
                }
            });
        }

        [Fact]
        public void ExportReplacesAnExistingFile()
        {
            ExcelWorksheet sheet;
            ExcelPackage package;
            string path = "/tmp/belderix-report/again-" + Guid.NewGuid().ToString("N") + ".xlsx";
            Assert.Equal(2, Export(new DateTime(2031, 5, 1), new DateTime(2031, 5, 31), out sheet, out package, path).Count);
            package.Dispose();
            List<object[]> rows = Export(new DateTime(2031, 6, 1), new DateTime(2031, 6, 30), out sheet, out package, path);
            using (package)
            {
                // The second export replaces the file instead of appending to it, so only the
                // later claim's row remains.
                Assert.Single(rows);
                Assert.Equal(9202.0, Convert.ToDouble(rows[0][14]));
            }
        }
    }
}
