/*
 * Lists the current user's messages and lets the user mark one read. The data source is filtered
 * by the signed-in user's id, and the read command updates purchase_log and then rebinds.
 */
using System;

namespace Purchase.Purchase
{
    public partial class Mymsg : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           
            
        }
        protected void SqlDataSource1_Selecting(object sender, System.Web.UI.WebControls.SqlDataSourceSelectingEventArgs e)
        {
            // Sets @toid on every select, so only messages addressed to the signed-in user are
            // returned.
            e.Command.Parameters["@toid"].Value = UserHelper.GetUserId;
        }
        protected void GridView1_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
        {
            if(e.CommandName.ToString()=="read")
            {
                int msgid;
                // A non-numeric argument skips the update, but the grid still rebinds.
                if (int.TryParse(Convert.ToString(e.CommandArgument), out msgid))
                {
                    DBHelper.Instance.ExeNonquery("update purchase_log set isread=1 where id=" + msgid);
                }
                this.GridView1.DataBind();
            }
            
        }
    }
}
