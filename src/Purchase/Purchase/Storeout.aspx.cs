/*
 * Exports gv_list as a download named storeout.xls. It turns off paging and sorting and rebinds so
 * every row is included, renders the grid's HTML into a string, writes that with gb2312 encoding,
 * and ends the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Purchase.Purchase
{
    public partial class Storeout : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_export_click(object sender, EventArgs e)
        {
            this.gv_list.AllowPaging = false;
            this.gv_list.AllowSorting = false;
            this.gv_list.DataBind();

            Response.Clear();
            Response.Charset = "gb2312";
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");
            Response.AddHeader("content-disposition", "attachment;filename=storeout.xls");
            Response.ContentType = "application/ms-excel";
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            gv_list.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            // Ending the response stops the page here, so the normal page output is not added
            // after the grid's HTML.
            Response.End();

        }
        /// <summary>
        /// The empty override stops the base check, which would throw when gv_list is rendered
        /// outside the page's server form in btn_export_click.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
           
        }
    }
}
