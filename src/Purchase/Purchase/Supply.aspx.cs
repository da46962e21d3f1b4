/*
 * Shows rows in GridView1. When a row is selected, its data key is passed to SqlDataSource2 and
 * SqlDataSource3, and the addcontact label becomes a link that opens addcontact.aspx for that key
 * in a popup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Purchase.BLL;

namespace Purchase.Purchase
{
    public partial class Supply : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both data sources take the same selected key, one through its sid parameter and the
            // other through its id parameter.
            SqlDataSource2.SelectParameters["sid"].DefaultValue = GridView1.SelectedDataKey.Value.ToString(); ;
            SqlDataSource3.SelectParameters["id"].DefaultValue = GridView1.SelectedDataKey.Value.ToString();
            addcontact.Visible = true;
            addcontact.Text = "<a href=# onclick=\"window.open('addcontact.aspx?sid="+GridView1.SelectedDataKey.Value.ToString() +"',null,'left=200,top=100,width=600px,height=400');return false;\">添加商户联系人</a>";
        }


    }
}
