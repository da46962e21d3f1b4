// Stand-in for the Excel agent of the ReflectionStudio.Core report host (Excel is not available here):
// instead of copying a template sheet into a workbook it collects the cells of the new sheet and Save
// appends them to the target file as tab-separated lines under a "[sheet name]" line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ReflectionStudio.Core.Excel
{
    public class ExcelAgent
    {
        public string Company;
        public string strExcelFile;
        private string workbook;
        private string fileName;
        private string sheetName;
        private SortedDictionary<int, SortedDictionary<int, string>> cells = new SortedDictionary<int, SortedDictionary<int, string>>();

        /// <summary>Opens the template workbook; new sheets' files are placed relative to its folder.</summary>
        public void Open(string path)
        {
            workbook = path;
            cells.Clear();
        }

        /// <summary>Starts sheet sheetName (a copy of template) for file fileName; the last two values are not used here.</summary>
        public void CreateNewSheet(string fileName, string template, string sheetName, string para1, string para2)
        {
            this.fileName = fileName;
            this.sheetName = sheetName;
            cells.Clear();
        }

        public void SetCellValue(int row, int column, object value)
        {
            if (!cells.ContainsKey(row))
            {
                cells[row] = new SortedDictionary<int, string>();
            }
            cells[row][column] = Convert.ToString(value);
        }

        /// <summary>Writes the sheet to path, or to the sheet's file when path is "".</summary>
        public void Save(string path)
        {
            string target = !string.IsNullOrEmpty(path) ? path : Path.Combine(Path.GetDirectoryName(workbook), fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(target)));
            StringBuilder text = new StringBuilder("[" + sheetName + "]" + Environment.NewLine);
            foreach (KeyValuePair<int, SortedDictionary<int, string>> row in cells)
            {
                string[] line = new string[row.Value.Keys.Max() + 1];
                foreach (KeyValuePair<int, string> cell in row.Value)
                {
                    line[cell.Key] = cell.Value;
                }
                text.AppendLine(string.Join("\t", line, 1, line.Length - 1));
            }
            File.AppendAllText(target, text.ToString(), Encoding.UTF8);
        }

        public void Close()
        {
            cells.Clear();
            workbook = null;
        }
    }
}
