/*
 * A popup for picking a person. On first load and on each search, it fills the left list of
 * BhMover1 with users from users_users. On confirm, it passes the chosen value back to the opener
 * window through a startup script. SearchAD stores each query's DataSet in session under a key
 * built from the search text, so repeating the same search reuses the stored rows instead of
 * querying again. The value of each list item packs several user fields into one "$"-joined
 * string.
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
using Purchase.BLL;
namespace Appform.Appform
{
    /// <summary>
    /// 人员弹出
    /// </summary>
    public partial class Pop2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // SearchAD only appends, so the left list is cleared first to avoid showing the
                // same users twice.
                BhMover1.LeftItems.Clear();
                SearchAD(string.Empty);
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            BhMover1.LeftItems.Clear();
            string returnstr = "";
            // Each pass overwrites returnstr, so only the last item in RightItems is returned;
            // with no items, the opener receives an empty string.
            foreach (ListItem rl in BhMover1.RightItems)
            {
                returnstr = rl.Value;
            }
            // The value is JavaScript-string-encoded because it sits inside a single-quoted
            // literal, and a quote in a name would otherwise end that literal.
            string script = "<script language=javascript>window.opener.SetOpValue('" + HttpUtility.JavaScriptStringEncode(returnstr) + "');window.close();</script>";
            Page.RegisterStartupScript("returnvalue", script);
        }

        protected void Search_Click(object sender, EventArgs e)
        {

            // The list is cleared before the search because SearchAD adds rows without removing
            // the earlier ones.
            BhMover1.LeftItems.Clear();
            SearchAD(txtAD.Text);
        }

        /// <summary>
        /// 模糊查询用户
        /// </summary>
        /// <param name="search">模糊查找文本</param>
        private void SearchAD(string search)
        {
            // An empty search maps to a single key that holds the full user table.
            string key = "searcdetail_" + search;
            DataSet ds = Session[key] as DataSet;
            if (ds == null)
            {
                if (search == "")
                {
                    ds = DBHelper.Instance.ExeDataSet(" select displayname,department, staffcode,username,email from users_users  ");
                }
                else
                {
                    // Single quotes are doubled so the text stays inside the literal. The match
                    // runs against username, loginname and staffcode joined together, so a search
                    // can hit any one of those fields.
                    ds = DBHelper.Instance.ExeDataSet(" select displayname,department, staffcode,username,email from users_users where    username+loginname+staffcode like '%" + search.Replace("'", "''") + "%'");
                }
                Session[key] = ds;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The text is the display name. The value is display name, username, email,
                // staffcode and department, in that order, joined by "$".
                BhMover1.LeftItems.Add(new ListItem(dr["displayname"].ToString(), dr["displayname"].ToString()
                    + "$" + dr["username"].ToString() + "$" + dr["email"].ToString()
                            + "$" + dr["staffcode"].ToString() + "$" + dr["department"].ToString()));

            }


        }
    }


}
