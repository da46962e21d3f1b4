/*
 * Shows a searchable, paged list of merchants. Bind builds the query from txt_key, sets the
 * pager's start row from the page query string and binds lv_lists. It runs in PreRender on the
 * first request and again when Button1 is clicked.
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
    public partial class MerchantLists : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            

        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                this.Bind();
            }
        }

        public void Bind()
        {
            string sqlstr ="";
            if (this.txt_key.Text=="")
	        {
                sqlstr="select  * from purchase_merchant_list" ;
	        }
	        else
	        {
		        // The key can match anywhere in company, username and address joined together;
		        // single quotes are doubled so a quote in the key stays part of the string
		        // literal.
		        sqlstr=" select  * from purchase_merchant_list where company+username+address like '%" +this.txt_key.Text.Replace("'", "''") +"%' " ;
	        }
            int page;
            int.TryParse(Request.QueryString["page"], out page);
            // On a postback, or when page is missing, invalid or below 1 (TryParse leaves 0),
            // paging starts at row 0; otherwise it starts at (page-1)*PageSize, so page 3 with a
            // PageSize of 10 starts at row 20.
            Pager.SetPageProperties(IsPostBack || page < 1 ? 0 : (page - 1) * Pager.PageSize, Pager.PageSize, false);
         lv_lists.DataSource = DBHelper.Instance.ExeDataSet(sqlstr);
            lv_lists.DataBind();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            this.Bind();
        }
    }
}
