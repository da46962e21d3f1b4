/*
 * Writes the merchant list, sorted by company, as a fragment of divs. Each div shows a company
 * and, when clicked, calls o with company, contact, phone and address joined by commas.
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

namespace Purchase.Purchase
{
    public partial class GetAjax_merchant : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            DataSet ds = DBHelper.Instance.ExeDataSet(" select company,username,tel,address from purchase_merchant_list order by company asc ");
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The joined text is JavaScript-encoded with surrounding quotes and then
                // attribute-encoded for the onclick attribute.
                sb.Append("<div onclick=\"o(" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(dr["company"].ToString() + "," + dr["username"].ToString() + "," + dr["tel"].ToString() + "," + dr["address"].ToString(), true)) + ")\">" + HttpUtility.HtmlEncode(dr["company"].ToString()) + "</div>");

            }


            Response.ContentType = "text/plain";

            Response.Write(sb.ToString());
        }
    }

}
