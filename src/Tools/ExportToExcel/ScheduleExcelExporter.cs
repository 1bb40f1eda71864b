using Autodesk.Revit.DB;
using ClosedXML.Excel;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TaldaTix.Tools.ExportToExcel
{
    /// <summary>
    /// Writes schedules to .xlsx: one workbook with a sheet for each schedule, or one workbook for each.
    /// </summary>
    public static class ScheduleExcelExporter
    {
        /// <summary>
        /// Exports the schedules into the folder and returns the files written.
        /// </summary>
        public static List<string> Export(IList<ViewSchedule> schedules, string folderPath, bool oneFileWithSheets, string fileName)
        {
            var files = new List<string>();
            if (oneFileWithSheets)
            {
                using var workbook = new XLWorkbook();
                foreach (var schedule in schedules)
                {
                    WriteSheet(workbook, schedule);
                }
                string path = Path.Combine(folderPath, GetSafeFileName(fileName) + ".xlsx");
                workbook.SaveAs(path);
                files.Add(path);
            }
            else
            {
                foreach (var schedule in schedules)
                {
                    using var workbook = new XLWorkbook();
                    WriteSheet(workbook, schedule);
                    string path = Path.Combine(folderPath, GetSafeFileName(schedule.Name) + ".xlsx");
                    workbook.SaveAs(path);
                    files.Add(path);
                }
            }
            return files;
        }

        /// <summary>
        /// Number of rows in the body of the schedule (the heading row included).
        /// </summary>
        public static int GetRowCount(ViewSchedule schedule)
        {
            return schedule.GetTableData().GetSectionData(SectionType.Body).NumberOfRows;
        }

        private static void WriteSheet(XLWorkbook workbook, ViewSchedule schedule)
        {
            var worksheet = workbook.Worksheets.Add(GetSheetName(workbook, schedule.Name));
            var section = schedule.GetTableData().GetSectionData(SectionType.Body);
            for (int row = 0; row < section.NumberOfRows; row++)
            {
                for (int column = 0; column < section.NumberOfColumns; column++)
                {
                    worksheet.Cell(row + 1, column + 1).Value = schedule.GetCellText(SectionType.Body, row, column);
                }
            }
            if (section.NumberOfRows > 0)
            {
                worksheet.Row(1).Style.Font.Bold = true;
            }
            worksheet.Columns().AdjustToContents();
        }

        // Excel sheet names: at most 31 characters, none of : \ / ? * [ ], and unique in the workbook
        private static string GetSheetName(XLWorkbook workbook, string name)
        {
            string sheetName = new string(name.Select(c => ":\\/?*[]".Contains(c) ? '_' : c).ToArray());
            if (string.IsNullOrWhiteSpace(sheetName)) sheetName = "Sheet";
            if (sheetName.Length > 31) sheetName = sheetName.Substring(0, 31);
            string baseName = sheetName;
            int index = 1;
            while (workbook.Worksheets.Contains(sheetName))
            {
                string suffix = $" ({index++})";
                sheetName = (baseName.Length + suffix.Length > 31 ? baseName.Substring(0, 31 - suffix.Length) : baseName) + suffix;
            }
            return sheetName;
        }

        private static string GetSafeFileName(string name)
        {
            // the characters Windows refuses in file names, whatever the machine
            return new string(name.Select(c => c < ' ' || "<>:\"/\\|?*".Contains(c) ? '_' : c).ToArray());
        }
    }
}
