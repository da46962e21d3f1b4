/*
 * Admin page that adds a new product or edits an existing one. A non-empty proid in the query
 * string puts the page into edit mode. On the first load the page fills the group radio list, then
 * does one of two things: it loads the product into the form through Restore, or, for a new
 * product, it selects the first group and preselects the category stored in Session["catid"].
 * Changing the radio selection rebinds the category drop-down. The button saves through
 * ProductHelper and stores the chosen category in session for the next add.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Purchase.BLL;

namespace Purchase.Admin
{
    public partial class productsmgr : System.Web.UI.Page
    {
        /// <summary>
        /// Set again from the query string on every request, postbacks included, because page
        /// fields are not kept between requests.
        /// </summary>
        int proid = 0;
        bool isedit = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["proid"]))
            {
                // int.Parse throws if proid is not a whole number.
                proid = int.Parse(Request.QueryString["proid"]);
                isedit = true;
            }
            if (!this.Page.IsPostBack)
            {
                CategoryHelper.BindCatPro(rbl_catpro);

                if (isedit)
                {

                    Button1.Text = "更新";
                    Restore();
                }
                else
                {
                    Button1.Text = "添加";
                    rbl_catpro.SelectedIndex = 0;
                    BindCat();

                    if (Session["catid"] != null)
                    {
                        try
                        {
                            // FindByValue returns null when the saved category is not in the
                            // current list. The empty catch swallows that case, so the drop-down
                            // keeps its default item.
                            ddl_types.Items.FindByValue(Session["catid"].ToString()).Selected = true;
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        ///绑定 用办公用品 办公耗材
        /// </summary>
        public void BindCat()
        {
            

           
            // Reads the selected group from rbl_catpro, so that list must already have a
            // selection. Otherwise SelectedItem is null.
            ddl_types.DataSource = CategoryHelper.GetCategory(int.Parse(rbl_catpro.SelectedItem.Value));
            ddl_types.DataTextField = "catname";
            ddl_types.DataValueField = "id";
            ddl_types.DataBind();

           
        }

        /// <summary>
        /// Only the first returned row is used. If no row matches proid, the form stays empty and
        /// the category lists are not rebound.
        /// </summary>
        public void Restore()
        {
            string types = "1";
            DataTable dt = ProductHelper.GetProductById(proid);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                txt_productname.Text = dr["productname"].ToString();
                txt_code.Text = dr["code"].ToString();
                txt_price.Text = dr["price"].ToString();

                txt_orderid.Text = dr["orderid"].ToString();
                txt_piece.Text = dr["piece"].ToString();
                txt_note.Text = dr["note"].ToString();
                txt_spec.Text = dr["spec"].ToString();
                txt_storein.Text = dr["storein"].ToString();
                types = dr["types"].ToString();

               
                try
                {
                    // Clears any earlier selection so that only the product's group is marked. If
                    // types is not in the list, the catch falls back to the first item.
                    rbl_catpro.SelectedIndex = -1;
                    rbl_catpro.Items.FindByValue(types).Selected = true;
                }
                catch { rbl_catpro.SelectedIndex = 0; }


                // Rebinding has to follow the group selection, because BindCat reads the group
                // from rbl_catpro.
                BindCat();

                try
                {
                    ddl_types.Items.FindByValue(dr["catid"].ToString()).Selected = true;
                }
                catch { }
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (isedit)
            {
                // Both branches store the chosen category in session. Page_Load reads it on the
                // next add, so products entered one after another default to the same category.
                Session["catid"] = ddl_types.SelectedItem.Value;

                // The argument order differs from AddProducts below: here note comes before
                // storein, and proid is last. int.Parse on orderid and storein throws if those
                // boxes do not hold whole numbers.
                ProductHelper.UpdateProducts(int.Parse(ddl_types.SelectedItem.Value), txt_productname.Text, txt_code.Text, txt_piece.Text, txt_price.Text, int.Parse(txt_orderid.Text), txt_spec.Text, txt_note.Text,int.Parse(txt_storein.Text),proid);
                Helper.Result(this, "操作成功", "productslist.aspx");
            }
            else
            {
                Session["catid"] = ddl_types.SelectedItem.Value;

                ProductHelper.AddProducts(int.Parse(ddl_types.SelectedItem.Value), txt_productname.Text, txt_code.Text, txt_piece.Text, txt_price.Text, int.Parse(txt_orderid.Text), txt_spec.Text, int.Parse(txt_storein.Text), txt_note.Text);
               
                // After an add, this page is named again, without proid, so another product can be
                // entered. After an update, productslist.aspx is named instead.
                Helper.Result(this, "操作成功", "productsmgr.aspx");
            }
        }

        protected void rbl_catpro_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindCat();
        }
    }
}
