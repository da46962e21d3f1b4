/*
 * Lists the signed-in user's audit archive through SqlDataSource1, whose Selecting handler sets
 * @uid to that user's id before each query.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Purchase.Purchase
{
    public partial class AuditArchive : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            e.Command.Parameters["@uid"].Value = UserHelper.GetUserId;

        }
    }
}
