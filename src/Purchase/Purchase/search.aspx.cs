/*
 * Purchase request search. Bind builds one SELECT over purchase_session_lists, adding a condition
 * for each filled filter (id, applicant name, start date, end date, type). It orders the results
 * newest first and binds them to GridView1. Bind runs on the search button and on paging, so
 * changing pages reapplies whatever filters are currently in the boxes.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Purchase.Purchase
{
    public partial class search : System.Web.UI.Page
    {
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {

        }

        protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridView1.PageIndex = e.NewPageIndex;
            Bind();
        }

        public void Bind()
        {
            // "where 1=1" lets every filter be appended the same way, as " and ...".
            string sql = @" select id,appusername,appdept, types, reason,createdate, dbo.GetSessionDetail(id) as product    from purchase_session_lists where 1=1    ";
            if (string.IsNullOrEmpty(txt_id.Text))
            {
                sql += " ";
            }
            else
            {
                // Non-numeric id text becomes id=0.
                sql += " and purchase_session_lists.id=" + (int.TryParse(txt_id.Text, out int id) ? id : 0);
            }
            if (string.IsNullOrEmpty(txt_useitname.Text))
            {
                sql += " ";
            }
            else
            {
                sql += " and appusername  like '%" + txt_useitname.Text.Replace("'", "''") + "%'";
            }
            if (string.IsNullOrEmpty(txt_startdate.Value))
            {
                sql += " ";
            }
            else
            {
                sql += " and  createdate>='" + txt_startdate.Value.Replace("'", "''") + "'";
            }
            if (string.IsNullOrEmpty(txt_enddate.Value))
            {
                sql += " ";
            }
            else
            {
                // One day is added and the comparison is strict, so the whole end day is included.
                // DateTime.Parse throws on text it cannot read.
                sql += " and  createdate< '" + DateTime.Parse(txt_enddate.Value).AddDays(1) + "'";

            }

            // An empty value in rpt_types means no type filter.
            if (rpt_types.SelectedItem.Value != "")
            {
                sql += " and types='" + rpt_types.SelectedItem.Value.Replace("'", "''") + "' ";
            }
            sql += " order by id desc ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            GridView1.DataSource = ds.Tables[0];
            GridView1.DataBind();
        }

        protected void searchs(object sender, EventArgs e)
        {
            Bind();
        }
    }

}
