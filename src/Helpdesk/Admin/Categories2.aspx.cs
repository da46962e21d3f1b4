/*
 * Admin page for second-level categories. Each one sits under a top-level parent chosen in
 * ddl_parentcategory and carries a list of responsible users. Adding (Button1_Click) and grid
 * editing (GridView1_RowUpdating) both take a semicolon-separated list of usernames. They look up
 * each name in users_users and keep only names that exist, building matching ";uid;" and ";name;"
 * strings. The chosen parent is kept in Session["selectid"], so after an add reloads this page the
 * same parent is selected again.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Purchase.BLL;
namespace Helpdesk.Admin
{
    public partial class categories2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                ddl_parentcategory.DataSource = CategoryHelper.GetTopCategory();
                ddl_parentcategory.DataTextField = "catname";
                ddl_parentcategory.DataValueField = "id";
                ddl_parentcategory.DataBind();

                // Restores the parent used for the last add. If that parent has disappeared,
                // FindByValue returns null, the catch absorbs the error, and the first item stays
                // selected.
                if (Session["selectid"] != null)
                {

                    try
                    {
                        ddl_parentcategory.Items.FindByValue(Session["selectid"].ToString()).Selected = true;
                    }
                    catch { }
                }
            }
        }



        /// <summary>
        /// Runs before SqlDataSource1 performs its update. Setting the DefaultValue of the uids and
        /// usernames parameters supplies the resolved lists for the row being saved.
        /// </summary>
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            GridViewRow row = GridView1.Rows[e.RowIndex];
            // The user list is read from the edit TextBox in the fifth cell, so that field must
            // stay at column index 4 of GridView1.
            string username = ((TextBox)row.Cells[4].Controls[0]).Text;
            SqlCommand cmd = new SqlCommand();
            SqlConnection con = new SqlConnection(Helper.GetCon());
            cmd.Connection = con;
            con.Open();
            string sql = "";
            string uids = ";";
            string usernames = ";";
            // Empty pieces, produced by leading, trailing or doubled semicolons, are skipped
            // below. Each remaining name costs one scalar query on the shared open connection.
            string[] sArray = username.Split(';');
            foreach (string temp in sArray)
            {
                // 获取username
                if (temp != "")
                {
                    sql = " select uid from users_users where username=@username ";
                    cmd.CommandText = sql;
                    // The same command object is reused on every pass, so parameters are cleared
                    // first to stop @username from being added twice.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@username", temp);
                    object uid = cmd.ExecuteScalar();
                    if (uid != null && uid != DBNull.Value)
                    {
                        // Both strings start and end with ";". For example, "amy;bob;zed", where
                        // zed has no account and amy and bob have uids 3 and 7, gives uids ";3;7;"
                        // and usernames ";amy;bob;".
                        uids += uid + ";";
                        usernames += temp + ";";
                    }

                }

            }
            con.Close();
            this.SqlDataSource1.UpdateParameters["uids"].DefaultValue = uids;
            this.SqlDataSource1.UpdateParameters["usernames"].DefaultValue = usernames;


        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Saved before the insert so the reloaded page reselects this parent.
            Session["selectid"] = ddl_parentcategory.SelectedItem.Value;
            string title = (txt_catname.Text);
            string order = txt_orderid.Text;
            string username = txt_usernames.Text;
            // A blank order becomes 0, while non-numeric text makes int.Parse below throw.
            if (string.IsNullOrEmpty(order))
            {
                order = "0";
            }
            SqlCommand cmd = new SqlCommand();
            SqlConnection con = new SqlConnection(Helper.GetCon());
            cmd.Connection = con;
            con.Open();
            string sql = "";
            string uids = ";";
            string usernames = ";";
            string[] sArray = username.Split(';');
            foreach (string temp in sArray)
            {
                // 获取username
                if (temp != "")
                {
                    sql = " select uid from users_users where username=@username ";
                    cmd.CommandText = sql;
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@username", temp);
                    object uid = cmd.ExecuteScalar();
                    if (uid != null && uid != DBNull.Value)
                    {
                        uids += uid + ";";
                        usernames += temp + ";";
                    }
                }

            }
            con.Close();


            // Inserted at level 1 under the selected parent. Helper.Result then shows the message
            // and points back to categories2.aspx.
            CategoryHelper.InsertCategory(title, int.Parse(ddl_parentcategory.SelectedItem.Value), int.Parse(order), 1, uids, usernames);
            Helper.Result(this, "操作成功", "categories2.aspx");
        }
    }



}
