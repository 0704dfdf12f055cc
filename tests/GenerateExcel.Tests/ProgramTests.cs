using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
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
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Directory.CreateDirectory(Path.Combine(folder, "Statistical"));
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previousFolder);
            Directory.Delete(folder, true);
        }

        private static void RunMain()
        {
            var main = Assembly.Load("GenerateExcel").GetType("GenerateExcel.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            try
            {
                main.Invoke(null, new object[] { new string[0] });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private static void AssertRow(ISheet sheet, int index, params double[] values)
        {
            var row = sheet.GetRow(index);
            for (var i = 0; i < values.Length; i++)
                Assert.Equal(values[i], row.GetCell(i).NumericCellValue);
        }

        [Fact]
        public void WritesBothSheetsInAscendingJobCount()
        {
            File.WriteAllText("Statistical/0.txt", "20;2.5;21\n10;1.5;11\n\n30;3.5;31\n");
            File.WriteAllText("Statistical/1.txt", "10;1.25;12\n20;2.25;22\n");
            File.WriteAllText("Statistical/2.txt", "20;2.75;23\n10;1.75;13\n");
            File.WriteAllText("Statistical/3.txt", "10;1;14\n20;2;24\n");

            RunMain();

            using var file = File.OpenRead("out.xls");
            var workbook = new HSSFWorkbook(file);
            foreach (var name in new[] { "ProcesingTime", "LastJobTime" })
            {
                var header = workbook.GetSheet(name).GetRow(0);
                Assert.Equal(new[] { "DEFAULT", "K MEANS", "ACA", "RANDOM" },
                    new[] { 1, 2, 3, 4 }.Select(i => header.GetCell(i).StringCellValue));
                Assert.Equal(2, workbook.GetSheet(name).LastRowNum);
            }
            AssertRow(workbook.GetSheet("ProcesingTime"), 1, 10, 1.5, 1.25, 1.75, 1);
            AssertRow(workbook.GetSheet("ProcesingTime"), 2, 20, 2.5, 2.25, 2.75, 2);
            AssertRow(workbook.GetSheet("LastJobTime"), 1, 10, 11, 12, 13, 14);
            AssertRow(workbook.GetSheet("LastJobTime"), 2, 20, 21, 22, 23, 24);
        }

        [Fact]
        public void LeavesAnExistingOutputAsItWas()
        {
            File.WriteAllText("out.xls", "earlier output");

            Assert.Throws<IOException>(RunMain);
            Assert.Equal("earlier output", File.ReadAllText("out.xls"));
        }
    }
}
