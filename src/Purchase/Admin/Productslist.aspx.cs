/*
 * Lists products and deletes those whose row checkboxes are ticked. Bind runs in PreRender on the
 * first request only. The del command gathers the ticked ids into one comma list and runs one
 * delete statement, then calls ResultRefresh.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Purchase.BLL;
namespace Purchase.Admin
{
    public partial class productslist : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        public void Bind()
        {
            lv_lists.DataSource = ProductHelper.GetProducts();
            lv_lists.DataBind();
        }
        protected void Page_PreRender(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                this.Bind();
            }
        }
        protected void lv_lists_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            if (e.CommandName == "del")
            {
                string ids = "";
                foreach (ListViewDataItem lvi in lv_lists.Items)
                {
                    foreach (Control item in lvi.Controls)
                    {
                        // Matching on the exact type name finds only HtmlInputCheckBox itself, and
                        // only among the direct child controls of each item.
                        if (item.GetType().FullName == "System.Web.UI.HtmlControls.HtmlInputCheckBox")
                        {
                            if (((HtmlInputCheckBox)item).Checked)
                            {
                                int productid;
                                // Values that are not integers are skipped, so ids holds only
                                // digits and commas; ticking ids 3 and 7 gives "3,7,".
                                if (int.TryParse(((HtmlInputCheckBox)item).Value, out productid))
                                {
                                    ids += productid + ",";
                                }
                            }
                        }
                    }
                }
                // When nothing is ticked, no delete runs and no message is shown.
                if (!string.IsNullOrEmpty(ids))
                {
                    if (ids.StartsWith(","))
                    {
                        ids = ids.Substring(1, ids.Length - 1);
                    }
                    // Removes the comma left after the last id, so "3,7," becomes "3,7" inside the
                    // in list.
                    if (ids.EndsWith(","))
                    {
                        ids = ids.Substring(0, ids.Length - 1);
                    }
                    DBHelper.Instance.ExeNonquery(" delete from purchase_products where id in ( " + ids + " )");
                    Helper.ResultRefresh(this, "操作成功");
                }
            }
        }
    }
}
