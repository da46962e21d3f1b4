/*
 * Reads and writes rows of purchase_categories through DBHelper.Instance and binds them to
 * drop-down lists, showing catname and submitting id. The rows form a tree: rows with parentid 0
 * are the top level, and each row's id serves as the parentid of its children. BindCategory1 and
 * BindSubCategory chain two lists, so the child list is rebuilt from the parent's selected id
 * whenever the parent is bound or its selection changes. Sub-category lookups through the v_subcat
 * view are cached per parent id, while the other queries hit the database on every call. A
 * separate XML file, named in catpro, supplies name/value pairs for list binding and name lookup.
 */
using System.Linq;
using System.Data.SqlClient;
using System.Data;
namespace Purchase.BLL
{
    public class CategoryHelper
    {
        /// <summary>
        /// App-relative path, passed unchanged to Helper.ReadDataFromXml and Helper.Readxml.
        /// </summary>
        public static string catpro = "~/app_data/catpro.xml";
        public static void BindCategory1(System.Web.UI.WebControls.DropDownList ddl_category1)
        {
            DataSet ds = GetTopCategory();
            ddl_category1.DataTextField = "catname";
            ddl_category1.DataValueField = "id";
            ddl_category1.DataSource = ds;
            ddl_category1.DataBind();
        }

       
        public static void BindSubCategory(System.Web.UI.WebControls.DropDownList ddl_parent, System.Web.UI.WebControls.DropDownList ddl_this)
        {
            // Cleared first, so a parent with no selection leaves this list empty instead of
            // keeping stale items.
            ddl_this.Items.Clear();
            if (ddl_parent.SelectedItem == null) return;
            // int.Parse throws FormatException if the selected value is not an integer, for
            // example a placeholder item with a text value.
            DataSet ds = GetSubCategory(int.Parse(ddl_parent.SelectedItem.Value));
            if (ds != null)
            {
                ddl_this.DataTextField = "catname";
                ddl_this.DataValueField = "id";
                ddl_this.DataSource = ds;
                ddl_this.DataBind();
            }
        }

        /// <summary>
        /// A null uids or usernames leaves its parameter with no value, which SqlClient rejects at
        /// execution, so pass empty strings for blanks.
        /// </summary>
        public static void InsertCategory(string catname, int parentid, int orderid, int depth, string uids, string usernames)
        {
            string strSql = @" insert into purchase_categories
       (catname,parentid,orderid,depth,uids,usernames)
values(@catname,@parentid,@orderid,@depth,@uids,@usernames)";
            SqlParameter[] pms = 
            { 
                new SqlParameter("@catname", catname),
             new SqlParameter("@parentid", parentid),
            new SqlParameter("@orderid", orderid),
            new SqlParameter("@depth", depth),
            new SqlParameter("@uids", uids),
            new SqlParameter("@usernames", usernames)
            };
            DBHelper.Instance.ExeNonquery(strSql, pms);
        }

        /// <summary>
        /// Columns not listed here, such as uids or price, take whatever the table supplies by
        /// default.
        /// </summary>
        public static void InsertCategory(string catname, int parentid, int orderid, int depth)
        {
            string strSql = @" insert into purchase_categories(catname,parentid,orderid,depth)
values(@catname,@parentid,@orderid,@depth)";
            SqlParameter[] pms = 
            { 
                new SqlParameter("@catname", catname),
             new SqlParameter("@parentid", parentid),
            new SqlParameter("@orderid", orderid),
            new SqlParameter("@depth", depth)
  
            };
            DBHelper.Instance.ExeNonquery(strSql, pms);
        }

        /// <summary>
        /// SqlParameter infers a SQL real type from the float price.
        /// </summary>
        public static void InsertCategory(string catname, int parentid, int orderid, int depth, string uids, string usernames, string code, string spec, string piece, float price)
        {
            string strSql = @" insert into purchase_categories(catname,parentid,orderid,depth,uids,usernames,code,spec,piece,price)
values(@catname,@parentid,@orderid,@depth,@uids,@usernames,@code,@spec,@piece,@price)";
            SqlParameter[] pms = 
            { 
                new SqlParameter("@catname", catname),
             new SqlParameter("@parentid", parentid),
            new SqlParameter("@orderid", orderid),
            new SqlParameter("@depth", depth),
            new SqlParameter("@uids", uids),
            new SqlParameter("@usernames", usernames),
            new SqlParameter("@code", code),
            new SqlParameter("@spec", spec),
            new SqlParameter("@piece", piece),
             new SqlParameter("@price", price)
            };
            DBHelper.Instance.ExeNonquery(strSql, pms);
        }
        public static DataSet GetTopCategory()
        {
            string strSql = @" select * from purchase_categories where parentid=0 ";
            return DBHelper.Instance.ExeDataSet(strSql);
        }
        public static DataSet GetSubCategory(int pid)
        {
            // The id is concatenated into the text, so pid 3 gives "where parentid=3".
            string strSql = @" select * from purchase_categories where parentid=" + pid;
            return DBHelper.Instance.ExeDataSet(strSql);
        }
        public static DataSet GetSubCategoryByPid(int pid)
        {
            // Reads the v_subcat view, not the table, so the rows can differ from
            // GetSubCategory's.
            string strSql = @" select * from v_subcat where parentid=" + pid;
            // One cache entry per parent, for example GetSubCategoryByPid_3; the as cast returns
            // null if the cached object is not a DataSet.
            string key = "GetSubCategoryByPid_" + pid;
          return  Helper.GetCache(key, strSql) as DataSet;
        }
        public static DataSet GetProductById(int id)
        {
            string strSql = @" select * from purchase_categories where id=" + id;
            return DBHelper.Instance.ExeDataSet(strSql);
        }
        /// <summary>
        /// 按类型获取数据 案件
        /// </summary>
        public static DataSet GetCategory(int types)
        {
            string strSql = "";
            // A types value of 0 returns every row, and any other value filters on it (2 gives
            // "where types=2"); both branches order by orderid ascending.
            if (types == 0)
            {
                strSql = @" select * from purchase_categories order by orderid asc ";
            }
            else
            {
                strSql = @" select * from purchase_categories where types="+types+" order by orderid asc ";
            }
           
            return DBHelper.Instance.ExeDataSet(strSql);
        }

        public static DataSet GetStoreInCategoryReport()
        {
            // The left join keeps categories with no store-in details, and their sums come back as
            // NULL, not 0; grouping by id and catname gives one row per category.
            string strSql = @"
select purchase_categories.id,purchase_categories.catname,
sum(totalprice) totalprice,
sum(number) number
from purchase_categories left join purchase_storeindetails on purchase_categories.id=purchase_storeindetails.catid
group by purchase_categories.catname,purchase_categories.id


";
            return DBHelper.Instance.ExeDataSet(strSql);
        }

        #region 类型和材料
        public static void BindCatPro(System.Web.UI.WebControls.ListControl lc)
        {
            Helper.ReadDataFromXml(lc, catpro);
        }
        /// <summary>
        /// 根据案件和类型的值得到案件和类型的名称
        /// </summary>
        public static string GetProNameByValue(string values)
        {
            // The XML is re-read on each call, and only its first table is scanned.
            DataSet ds = Helper.Readxml(catpro);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string v = dr["value"].ToString();
                string n = dr["name"].ToString();
                // The comparison is exact and case-sensitive, and the first matching row wins; no
                // match falls through to an empty string.
                if (v == values)
                    return n;
            }
            return "";
        }
        public static DataSet GetProNames()
        {
            // Returns the same parsed XML that GetProNameByValue scans, for callers that need
            // every pair.
            return Helper.Readxml(catpro);
        }
        #endregion
    }
}
