// Stand-in for ReflectionStudio.Core.Database.INTEXDataSet, the typed data set of the ReflectionStudio.Core
// report host (not available here): only the tables and columns that purchase.xaml binds and
// purchase.xaml.cs fills and reads.
using System.Data;

namespace ReflectionStudio.Core.Database
{
    public class INTEXDataSet : DataSet
    {
        public INTEXDataSet()
        {
            DataSetName = "INTEXDataSet";
            AddTable("GSDAT", "GSART", "GSVAR");
            AddTable("GSCOLOR", "GSCART", "GSCVAR", "GSCFARBE", "GSCBEZ");
            AddTable("LIEFDAT", "LSLIEFNR", "LSLIEFNA", "LSNAME1");
        }

        /// <summary>Articles and their variants (the article combo box binds to it).</summary>
        public DataTable GSDAT
        {
            get { return Tables["GSDAT"]; }
        }

        /// <summary>Suppliers (the supplier combo box binds to it).</summary>
        public DataTable LIEFDAT
        {
            get { return Tables["LIEFDAT"]; }
        }

        private void AddTable(string name, params string[] columns)
        {
            DataTable table = Tables.Add(name);
            foreach (string column in columns)
            {
                table.Columns.Add(column, typeof(string));
            }
        }
    }
}
