/*
 * On the first request, asks PurchaseHelper for the current user's audit list with status "0" and
 * binds its first table to gv_list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Purchase.BLL;
namespace Purchase.Purchase
{
    public partial class AuditingList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                this.BindWaitAuidt();
            }
        }

        public void BindWaitAuidt()
        {
            DataSet dslist = new DataSet();
            // UserHelper.GetUserId is read as a property that gives the signed-in user's id.
            dslist = PurchaseHelper.GetAuditList(UserHelper.GetUserId, "0");
            gv_list.DataSource = dslist.Tables[0];
            gv_list.DataBind();
        }
    }
}
