/*
 * Lists users from UsersHelper.GetAllUsers, filtered by the search box text, and lets an admin
 * edit staff codes or departments in place. Binding happens in PreRender on every request, after
 * any click handler has run, so the list always reflects the search box and any edits just saved.
 * The two update buttons walk the ListView's data items and send every row's value in one batched
 * statement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Purchase.BLL;

namespace Book.Admin
{
    public partial class Userlists : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
          
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            // Click handlers read the row text boxes before this runs, so rebinding here does not
            // lose the values they save.
            Bind(txtsearchname.Text);
            
        }

        public void Bind(string key)
        {
            // Only the first table of the returned DataSet is bound, and key is passed through
            // unchanged.
            lv_lists.DataSource = UsersHelper.GetAllUsers(key).Tables[0];
            lv_lists.DataBind();
        }
        public void search_Click(object sender, EventArgs e)
        {
            
        }

        protected void lv_lists_PagePropertiesChanging1(object sender, PagePropertiesChangingEventArgs e)
        {

        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            Bind(txtsearchname.Text);
        }
        protected void btn_updatestaffcode_Click(object sender, EventArgs e)
        {
            string uid = "";
            string stuffcode = "";
            string sql = "";
            List<SqlParameter> p = new List<SqlParameter>();
            int i = 0;
            // Each data item adds one update and two parameters, with the loop index as a suffix
            // so names stay unique within the batch; for example, two rows use @staffcode0/@uid0
            // and @staffcode1/@uid1.
            foreach (ListViewDataItem li in lv_lists.Items)
            {
                if (li.ItemType == ListViewItemType.DataItem)
                {
                    uid = ((Label)li.FindControl("lbl_id")).Text;
                    stuffcode = ((TextBox)li.FindControl("txt_staffcode")).Text;
                    sql += "  update users_users set staffcode=@staffcode" + i + " where uid=@uid" + i + " ; ";
                    p.Add(new SqlParameter("@staffcode" + i, stuffcode));
                    p.Add(new SqlParameter("@uid" + i, uid));
                    i++;
                }
            }
            // With no data items the batch stays empty, so nothing is executed or reported.
            if (sql!="")
            {
                // All rows go to ExeNonquery in one call, including rows whose values did not
                // change.
                DBHelper.Instance.ExeNonquery(sql, p.ToArray());
                Bind(txtsearchname.Text);
                Helper.Result(this, "操作成功");
            }
        }
        protected void btn_updatedept_Click(object sender, EventArgs e)
        {
            string uid = "";
            string dept = "";
            string sql = "";
            List<SqlParameter> p = new List<SqlParameter>();
            int i = 0;
            foreach (ListViewDataItem li in lv_lists.Items)
            {
                if (li.ItemType == ListViewItemType.DataItem)
                {
                    uid = ((Label)li.FindControl("lbl_id")).Text;
                    dept = ((TextBox)li.FindControl("txt_dept")).Text;
                    // This uses the same batching as the staff codes, with one update per row
                    // using @deptN and @uidN.
                    sql += "  update users_users set Department=@dept" + i + " where uid=@uid" + i + " ; ";
                    p.Add(new SqlParameter("@dept" + i, dept));
                    p.Add(new SqlParameter("@uid" + i, uid));
                    i++;
                }
            }
            if (sql!="")
            {
                DBHelper.Instance.ExeNonquery(sql, p.ToArray());
                Bind(txtsearchname.Text);
                Helper.Result(this, "操作成功");
            }
        }
    }
}
