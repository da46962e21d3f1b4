// Stand-in for ReflectionStudio.Core.Interface.BaseFunction of the ReflectionStudio.Core report host (not
// available here): a document's data helper - queries through the report-service client, table import,
// date-picker values, and an Excel agent of its own for each new helper.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Controls;
using ReflectionStudio.Core.Database;
using ReflectionStudio.Core.Excel;

namespace ReflectionStudio.Core.Interface
{
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public ExcelAgent exAgent = new ExcelAgent();

        public BaseFunction()
        {
        }

        public BaseFunction(Dictionary<string, Object> DicGlobalPara)
        {
        }

        /// <summary>Runs the query through the report service; the result's first table holds the rows.</summary>
        public DataSet Connect2Proxy(OracleCommand command)
        {
            return proxy.GetData(command);
        }

        /// <summary>Adds the table's columns and rows to the table of the same name in target (created if missing).</summary>
        public DataSet ImportDataTable(DataSet target, DataTable table)
        {
            target.Merge(table, false, MissingSchemaAction.Add);
            return target;
        }

        /// <summary>The date picked in the DatePicker sender as yyyyMMdd, or "" when none is picked.</summary>
        public string GetDate(object sender)
        {
            DateTime? date = ((DatePicker)sender).SelectedDate;
            return date.HasValue ? date.Value.ToString("yyyyMMdd") : "";
        }
    }
}
