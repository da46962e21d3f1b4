/*
 * Lets the signed-in user view and edit their own profile; the same file also holds a logout page.
 * On first load, MyProfile writes department names into lb_dept as numbered menu divs and sends
 * anonymous users to login.aspx. It then fills the form from the user's row. Submit writes the
 * changes back, except that when Helper.IsUseAd is set only the staff code is stored. Logout ends
 * the session through UsersHelper and then redirects to default.aspx.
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
namespace Book
{
    public partial class MyProfile : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                DataSet dsdept = DBHelper.Instance.ExeDataSet(" select catname from users_dept order by orderid asc");
                int i = 0;
                foreach (DataRow dr in dsdept.Tables[0].Rows)
                {
                    // Divs get ids dept0, dept1 and so on, in orderid order; Text is appended to,
                    // so the literal grows by one div per row.
                    lb_dept.Text += "     <DIV class=menuItem id=dept" + i + ">" + dr["catname"] + "</DIV>";
                    i++;
                }




                // A GetUserId at or below zero means nobody is signed in. Response.Redirect with a
                // single argument ends the request, so the profile lookup below never runs for
                // anonymous visitors.
                if (UserHelper.GetUserId <= 0)
                {
                    Response.Redirect("login.aspx");
                }

                // This is already inside the first-load block, so this check always holds here.
                if (!Page.IsPostBack)
                {
                    DataTable dt = UsersHelper.GetUserInfoById(UserHelper.GetUserId);
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        username.Text = dr["username"].ToString();
                        email.Text = dr["email"].ToString();
                        txt_department.Text  = dr["department"].ToString();
                        txt_displayname.Text = dr["displayname"].ToString();
                        tel.Text = dr["tel"].ToString();
                        fax.Text = dr["fax"].ToString();
                        office.Text = dr["office"].ToString();
                        txt_title.Text = dr["title"].ToString();
                        txt_staffcode.Text = dr["staffcode"].ToString();
                        image_small.Text = dr["avtor"].ToString();
                        txt_intro.Text = dr["intro"].ToString();
                        // A checkbox is ticked only when its stored flag is exactly "1"; any other
                        // value leaves it unticked.
                        cb_issec.Checked = dr["issec"].ToString() == "1";
                        cb_ismgr.Checked = dr["ismgr"].ToString() == "1";
                        cb_isstaff.Checked = dr["isstaff"].ToString() == "1";
                        try
                        {
                            // FindByValue returns null when the stored sex has no matching item.
                            // The empty catch absorbs the resulting exception and keeps the list's
                            // default choice.
                            ddl_sex.Items.FindByValue(dr["sex"].ToString()).Selected = true;
                        }
                        catch { }


                    }
                }
            }
        }

        protected void submit_Click(object sender, EventArgs e)
        {
            string isstaff = "1";
            string ismgr = "0";
            string issec = "0";
            isstaff = this.cb_isstaff.Checked ? "1" : "0";
            ismgr = this.cb_ismgr.Checked ? "1" : "0";
            issec = this.cb_issec.Checked ? "1" : "0";
            // In AD mode, only staffcode is written for the current uid, with quotes doubled. The
            // user sees the restriction message and then the success message below, because that
            // message runs in both branches.
            if (Helper.IsUseAd)
            {
                string sql = " update users_users set staffcode='" + this.txt_staffcode.Text.Replace("'", "''") + "' where uid=" + UserHelper.GetUserId + "";
                DBHelper.Instance.ExeNonquery(sql);
                Helper.Result(this, "AD模式下，只能够修改员工号");
            }
            else
                UsersHelper.UpdateUser(UserHelper.GetUserId, username.Text, password.Text, email.Text,
                    txt_department.Text, txt_displayname.Text, tel.Text, fax.Text, office.Text, txt_title.Text, txt_staffcode.Text,
                    image_small.Text, ddl_sex.SelectedItem.Value, txt_intro.Text);
            Helper.Result(this, "更新成功");

        }


    }

    /// <summary>
    /// 退出
    /// </summary>
    public partial class Logout : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any error from UsersHelper.Logout is ignored so that the redirect below always runs.
            try
            {
                UsersHelper.Logout();
            }
            catch
            {
            }
            Response.Redirect("default.aspx");
        }
    }
}
