/*
 * An admin page for purchase categories. GridView1 lists and edits rows, with a types dropdown in
 * edit mode; DetailsView1 adds new categories; and btn_updatecat saves the sort order typed into
 * each grid row. Every postback first drops cached entries whose keys start with categories_, so
 * later category reads come fresh from the database.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using Purchase.BLL;

namespace Purchase.Admin
{
    public partial class categories : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.IsPostBack)
            {
                // This runs before the button and grid handlers of the same postback, so the cache
                // is cleared whatever the postback does.
                Helper.Refresh("categories_");
            }
        }
        protected void cat_Click(object sender, EventArgs e)
        {
            string sql="";
            foreach (GridViewRow row in this.GridView1.Rows)
            {
                // Cell 4 must hold a TextBox named orderid with an integer; an empty or
                // non-numeric entry throws and nothing is saved.
                int orderid = int.Parse(((TextBox)row.Cells[4].FindControl("orderid")).Text);
                // Cell 1 is read as the row id. All rows go into one semicolon-separated batch
                // sent by a single ExeNonquery call.
                sql +=" update purchase_categories set orderid="+orderid+" where id="+row.Cells[1].Text+";  ";
            }
            DBHelper.Instance.ExeNonquery(sql);
            // Rebinding shows the rows in their new order.
            this.GridView1.DataBind();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                System.Data.DataRowView drv = e.Row.DataItem as System.Data.DataRowView;
                Label lbl_types = e.Row.FindControl("lbl_types") as Label;
                DropDownList  ddl_types=e.Row.FindControl("ddl_types") as DropDownList;
                // In display mode the stored types value is shown as its name through
                // CategoryHelper.GetProNameByValue.
                if(lbl_types!=null)
                    lbl_types.Text = CategoryHelper.GetProNameByValue(drv.Row["types"].ToString());
                if(ddl_types!=null)
                {
                    CategoryHelper.BindCatPro(ddl_types);
                    // When the stored value is not in the list, FindByValue gives null and IndexOf
                    // returns -1, which clears the selection.
                    ddl_types.SelectedIndex = ddl_types.Items.IndexOf(ddl_types.Items.FindByValue(drv.Row["types"].ToString()));
                }
            }
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Copies the dropdown choice into NewValues so the update receives it under the types
            // key.
            e.NewValues["types"] = ((DropDownList)GridView1.Rows[e.RowIndex].FindControl("ddl_types")).SelectedValue;
        }
        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            DropDownList ddl_category = this.DetailsView1.FindControl("DropDownList1") as DropDownList;

            if (ddl_category != null)
            {
                // Refills DetailsView1's DropDownList1 each time the data source selects, whenever
                // that control is present.
                CategoryHelper.BindCatPro(ddl_category);
            }
        }
    }
}
