/*
 * Serves a static page; Page_Load is empty, so the response comes only from the page's markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Purchase.BLL;

namespace Book.Admin
{
    public partial class deny : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
