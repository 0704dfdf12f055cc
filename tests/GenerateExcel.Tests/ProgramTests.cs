/*
 * Runs the GenerateExcel program's entry point inside a fresh temporary folder and checks the
 * workbook it writes to out.xls. The constructor fixes the culture, creates the Statistical input
 * folder and moves into the temporary folder. Dispose moves back out and deletes everything. xUnit
 * builds a new instance for each test, so every test starts with empty inputs.
 */
using NPOI.HSSF.UserModel;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace GenerateExcel.Tests
{
    // Both tests change the current folder, so they stay in one class and never run in parallel.
    public class ProgramTests : IDisposable
    {
        private readonly string previousFolder = Directory.GetCurrentDirectory();
        private readonly string folder = Directory.CreateTempSubdirectory("GenerateExcel").FullName;

        public ProgramTests()
        {
            // Fixes the culture so that decimals written with a dot, such as 2.5, read the same on
            // any machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Directory.CreateDirectory(Path.Combine(folder, "Statistical"));
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previousFolder);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Main is static and non-public, so it is reached through reflection with no arguments;
        /// anything it throws comes back wrapped in TargetInvocationException.
        /// </summary>
        private static void RunMain() =>
            Assembly.Load("GenerateExcel").GetType("GenerateExcel.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new string[0] });

        [Fact]
        public void WritesBothSheetsInAscendingJobCount()
        {
            // File 0 has rows out of order, a blank line and an extra job count of 30; the
            // expected sheets have only rows for 10 and 20, in ascending order.
            File.WriteAllText("Statistical/0.txt", "20;2.5;21\n10;1.5;11\n\n30;3.5;31\n");
            File.WriteAllText("Statistical/1.txt", "10;1.25;12\n20;2.25;22\n");
            File.WriteAllText("Statistical/2.txt", "20;2.75;23\n10;1.75;13\n");
            File.WriteAllText("Statistical/3.txt", "10;1;14\n20;2;24\n");

            RunMain();

            using var file = File.OpenRead("out.xls");
            var workbook = new HSSFWorkbook(file);
            var expected = new[]
            {
                ("ProcesingTime", new double[,] { { 10, 1.5, 1.25, 1.75, 1 }, { 20, 2.5, 2.25, 2.75, 2 } }),
                ("LastJobTime", new double[,] { { 10, 11, 12, 13, 14 }, { 20, 21, 22, 23, 24 } })
            };
            foreach (var (name, rows) in expected)
            {
                var sheet = workbook.GetSheet(name);
                Assert.Equal(new[] { "DEFAULT", "K MEANS", "ACA", "RANDOM" },
                    Enumerable.Range(1, 4).Select(i => sheet.GetRow(0).GetCell(i).StringCellValue));
                // LastRowNum is zero-based, so 2 means a header row plus two data rows.
                Assert.Equal(2, sheet.LastRowNum);
                for (var r = 0; r < 2; r++)
                    for (var c = 0; c < 5; c++)
                        Assert.Equal(rows[r, c], sheet.GetRow(r + 1).GetCell(c).NumericCellValue);
            }
        }

        [Fact]
        public void LeavesAnExistingOutputAsItWas()
        {
            File.WriteAllText("out.xls", "earlier output");

            // The output file already exists, so Main must fail with an IOException and leave that
            // file's text untouched.
            var error = Assert.Throws<TargetInvocationException>(RunMain);
            Assert.IsAssignableFrom<IOException>(error.InnerException);
            Assert.Equal("earlier output", File.ReadAllText("out.xls"));
        }
    }
}
