/*
 * A user picker page. It lists users from users_users in a two-list mover control, optionally
 * filtered by a username substring. On confirm it hands the chosen entry to the opener window's
 * SetValue function and closes itself. Each left-list item shows "displayname(department)" and
 * carries "username$displayname$department$email" as its value, and that packed value is what the
 * opener receives.
 */
using System;
using System.Data;

namespace AccountSystem
{
    public partial class Popup : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // On first load an empty search lists every user, ordered by username.
            if(!this.IsPostBack)
            {
                this.BhMover1.LeftItems.Clear();
                this.SearchAD(string.Empty);
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            this.BhMover1.LeftItems.Clear();

            string text="";
            // Each pass overwrites text, so the value sent is that of the last item in the right
            // list, or an empty string when the right list is empty.
            foreach (System.Web.UI.WebControls.ListItem li in this.BhMover1.RightItems)
            {
                text =li.Value; 
            }
            // The opener window must define SetValue. The value is JavaScript-encoded so quotes
            // and line breaks stay inside the single-quoted literal.
            string s = "<script language=javascript>window.opener.SetValue('" + System.Web.HttpUtility.JavaScriptStringEncode(text) + "');window.close();</script>";
            this.RegisterStartupScript("returnvalue", s);
        }
        protected void Search_Click(object sender, EventArgs e)
        {
            // The left list is cleared before refilling so repeated searches do not pile up
            // results.
            this.BhMover1.LeftItems.Clear();
            this.SearchAD(this.txtAD.Text);
        }
        private void SearchAD(string search)
        {
            string sql = "  select username,displayname,department,email from users_users  order by username asc ";

            if (search != "")
            {
                // Single quotes are doubled to keep the text inside the SQL literal: a search for
                // o'b becomes like '%o''b%'.
                sql = " select username,displayname,department,email from users_users  where username like '%"+(search ?? "").Replace("'", "''")+"%' order by username asc  ";
            }
                

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                this.BhMover1.LeftItems.Add(new System.Web.UI.WebControls.ListItem(row["displayname"].ToString() + "(" + row["department"] + ")", row["username"].ToString() + "$" + row["displayname"] + "$" + row["department"] + "$" + row["email"]));
            }
        }
    }
}
