/*
 * On each load, this admin master page redirects any user outside the administrators role to
 * deny.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Purchase.Admin
{
    public partial class Admin : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 权限设置
            if (!UserHelper.IsInRole("administrators"))
            {
                // Redirect ends the current response, so no further output is sent.
                Response.Redirect("deny.aspx");
            }
            #endregion

        }
    }
}
