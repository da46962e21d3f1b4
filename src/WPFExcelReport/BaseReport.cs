using System;
using System.Collections.Generic;
using System.Data;
using ReflectionStudio.Core.Excel;

namespace WPFExcelReport
{
    /// <summary>
    /// Base of this library's Excel exports. A derived report lists the column names it exports in
    /// columns, is handed the source tables in dsSource and the host's Excel agent in exAgent, and
    /// writes a table into the agent's current sheet with FillInData.
    /// </summary>
    public class BaseReport
    {
        public List<string> columns = new List<string>();
        public DataSet dsSource;
        public ExcelAgent exAgent;

        public BaseReport()
        {
        }

        /// <summary>
        /// The derived report reads the keys it needs ("Company", "ExcelFile") itself.
        /// </summary>
        public BaseReport(Dictionary<string, Object> dicParamater)
        {
        }

        /// <summary>
        /// Writes each row of table, one sheet row per table row from startRow on, with the listed
        /// columns in list order from startColumn on. A listed column the table does not have leaves
        /// its cell empty.
        /// </summary>
        public void FillInData(List<string> columns, DataTable table, int startRow, int startColumn)
        {
            int row = startRow;
            foreach (DataRow dataRow in table.Rows)
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    if (table.Columns.Contains(columns[i]))
                    {
                        exAgent.SetCellValue(row, startColumn + i, dataRow[columns[i]]);
                    }
                }
                row++;
            }
        }
    }
}
