/*
 * Admin page for third-level catalogue items. Choosing a top category refills the middle dropdown
 * through BindCategory2. An item with code, spec, unit and price is then added under the chosen
 * middle category. BindCategory1 must run before BindCategory2, because the second reads the
 * first's selection. After an insert, GridView1 is rebound so the new row appears.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Purchase.BLL;
namespace Helpdesk.Admin
{
    public partial class categories3 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                BindCategory1();
                BindCategory2();
            }
        }
        public void BindCategory1()
        {
            ddl_parentcategory.DataSource = CategoryHelper.GetTopCategory();
            ddl_parentcategory.DataTextField = "catname";
            ddl_parentcategory.DataValueField = "id";
            ddl_parentcategory.DataBind();
        }
        public void BindCategory2()
        {
            // With no top categories there is no selection, and the middle list is left unbound.
            if (ddl_parentcategory.SelectedItem != null)
            {
                ddl_midparentcategory.DataSource = CategoryHelper.GetSubCategory(int.Parse(ddl_parentcategory.SelectedItem.Value));
                ddl_midparentcategory.DataTextField = "catname";
                ddl_midparentcategory.DataValueField = "id";
                ddl_midparentcategory.DataBind();
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            string title = (txt_catname.Text);
            string order = txt_orderid.Text;
            if (string.IsNullOrEmpty(order))
            {
                order = "0";
            }
            string ext1 = "  ";
            float price;
            // The price is checked before anything is written; text that is not a number stops the
            // add with a message.
            if (!float.TryParse(priece.Text, out price))
            {
                Helper.Result(this, "请填写正确的价格");
                return;
            }
            // Inserted at level 2 with empty user lists. int.Parse on the middle selection throws
            // if that list has no items.
            CategoryHelper.InsertCategory(title, int.Parse(ddl_midparentcategory.SelectedItem.Value), int.Parse(order), 2, "", "", code.Text, spec.Text, piece.Text,price);

            Helper.Result(this, "操作成功");
            GridView1.DataBind();
        }
        protected void ddl_midparentcategory_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        protected void ddl_parentcategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindCategory2();
        }
    }



}
