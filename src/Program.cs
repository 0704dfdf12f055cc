/*
 * Reads four semicolon-separated text files of job count, process time and last-job values, sorts
 * each by job count, and writes them side by side into a new out.xls with one sheet per metric.
 * Rows follow the first file's records, and the other three lists are read at the same position,
 * so each needs at least as many records or indexing throws. Row 0 of each sheet holds column
 * titles, and column 0 is left for job counts.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.IO;

namespace GenerateExcel
{
    class Program
    {
        static void Main(string[] args)
        {
            // FileMode.CreateNew throws an IOException if out.xls already exists, so earlier
            // output has to be removed before a run.
            using (FileStream stream = new FileStream("out.xls", FileMode.CreateNew))
            {
                var workbook = new HSSFWorkbook();
                ISheet sheet = workbook.CreateSheet("ProcesingTime");
                IRow row = sheet.CreateRow(0);
                row.CreateCell(1).SetCellValue("DEFAULT");
                row.CreateCell(2).SetCellValue("K MEANS");
                row.CreateCell(3).SetCellValue("ACA");
                row.CreateCell(4).SetCellValue("RANDOM");

                List<Data> defaultData = ReadFile("Statistical/0.txt");
                List<Data> kmeansData = ReadFile("Statistical/1.txt");
                List<Data> acaData = ReadFile("Statistical/2.txt");
                List<Data> randomData = ReadFile("Statistical/3.txt");

                // index is both the sheet row and, minus one, the list position, so row 1 takes
                // element 0 of every list.
                var index = 1;
                foreach (var data in defaultData)
                {
                    var r = sheet.CreateRow(index);
                    // Only the first file's job count is written, so a row describes all four
                    // columns only when the sorted files hold the same counts in the same order.
                    r.CreateCell(0).SetCellValue(data.JobCount);
                    r.CreateCell(1).SetCellValue(data.ProcessTime);
                    r.CreateCell(2).SetCellValue(kmeansData[index - 1].ProcessTime);
                    r.CreateCell(3).SetCellValue(acaData[index - 1].ProcessTime);
                    r.CreateCell(4).SetCellValue(randomData[index - 1].ProcessTime);

                    index++;
                }

                var lastJobSheet = workbook.CreateSheet("LastJobTime");
                var lastJobRow = lastJobSheet.CreateRow(0);
                lastJobRow.CreateCell(1).SetCellValue("DEFAULT");
                lastJobRow.CreateCell(2).SetCellValue("K MEANS");
                lastJobRow.CreateCell(3).SetCellValue("ACA");
                lastJobRow.CreateCell(4).SetCellValue("RANDOM");
                // Reset so the second sheet also starts directly below its title row.
                index = 1;
                foreach (var data in defaultData)
                {
                    var r = lastJobSheet.CreateRow(index);
                    r.CreateCell(0).SetCellValue(data.JobCount);
                    r.CreateCell(1).SetCellValue(data.LastJob);
                    r.CreateCell(2).SetCellValue(kmeansData[index - 1].LastJob);
                    r.CreateCell(3).SetCellValue(acaData[index - 1].LastJob);
                    r.CreateCell(4).SetCellValue(randomData[index - 1].LastJob);

                    index++;
                }
                workbook.Write(stream);
                stream.Flush();
                stream.Close();
            }
        }

        private static List<Data> ReadFile(string fileName)
        {
            List<Data> data = new List<Data>();
            string[] lines = File.ReadAllLines(fileName);
            for (var i = 0; i < lines.Length; i++)
            {
                var line = lines[i];
                // Reading stops at the first empty line, so nothing after a blank line is loaded.
                if (string.IsNullOrEmpty(line)) break;
                // Each line needs at least three fields; the parses use the current culture and
                // throw on malformed numbers.
                var values = line.Split(';');
                data.Add(new Data()
                {
                    JobCount = int.Parse(values[0]),
                    ProcessTime = double.Parse(values[1]),
                    LastJob = int.Parse(values[2])
                });

            }
            // Sorts ascending by JobCount through Data.CompareTo; List.Sort is not stable, so
            // records with equal counts may end up in any order.
            data.Sort();
            return data;
        }
    }

    class Data : IComparable
    {
        public int JobCount { get; set; }
        public double ProcessTime { get; set; }
        public int LastJob { get; set; }

        public int CompareTo(object obj)
        {
            Data d = obj as Data;
            return JobCount.CompareTo(d.JobCount);
        }
    }
}
