/*
 * The processing page for one purchase request, whose session id arrives as sid in the query
 * string. On first load ProductHelper.GetSessionListById returns a header table that fills the
 * applicant, user and reason labels, and a detail table bound to gv_applist. Each grid row has
 * supplier and product ComboBoxes limited to the row's category. Choosing a supplier rebinds
 * products; choosing a product looks up price and unit. Both recompute the total and discounted
 * price. Button1 recomputes every row, writes the results to purchase_sessiondetails in one batch,
 * and redirects to order.aspx for the same session.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Purchase.BLL;
using System.Data;

namespace Purchase.Purchase
{
    public partial class processPurchase : System.Web.UI.Page
    {
        /// <summary>
        /// Kept as text, defaulting to "0" when the query has no sid. It is parsed for the lookup
        /// and reused in the redirect.
        /// </summary>
        public string sid="0";
        protected void Page_Load(object sender, EventArgs e)
        {
            if(Request.QueryString["sid"]!=null)
            {
                sid = Request.QueryString["sid"];
            }
            if(!this.IsPostBack)
            {
                // int.Parse throws for a non-numeric sid. Tables[0] is read as the session header
                // and Tables[1] as its detail rows.
                DataSet ds=ProductHelper.GetSessionListById(int.Parse(sid));
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds.Tables[0].Rows[0];
                    this.txt_appdept.Text = row["appdept"].ToString();
                    this.txt_appemail.Text = row["appemail"].ToString();
                    this.txt_apptel.Text = row["apptel"].ToString();
                    this.txt_appusername.Text = row["appusername"].ToString();
                    this.hf_uid.Value = row["uid"].ToString();
                    this.lbl_type.Text = row["types"].ToString();
                    this.id.Text = Request.QueryString["id"];
                    // When isthesame is "1" the separate user-info rows are hidden and the
                    // checkbox is ticked.
                    if (row["isthesame"].ToString()== "1")
                    {
                        this.tr_useitinfo.Visible = false;
                        this.tr_useitinfo2.Visible = false;
                        this.cb_useritinfo.Checked = true;
                    }
                    this.createdate.Text = row["createdate"].ToString();
                    this.txt_useritdept.Text = row["useritdept"].ToString();
                    this.txt_useritname.Text = row["useritname"].ToString();
                    this.txt_useridemail.Text = row["useritemail"].ToString();
                    this.txt_reason.Text = row["reason"].ToString();
                    this.id.Text = row["id"].ToString();


                    // Process codes 2 and 4 both mean cancelled, as in AppStatus.GetProcess. The
                    // alert does not stop the page, so the fields and grid still load.
                    if (row["process"].ToString() == "2" || row["process"].ToString() == "4")
                    {
                        Helper.Result(this, "此申请已被取消");
                    }
                    // Both alerts register under the same key, and ClientScriptManager keeps only
                    // the first. A cancelled request that is also not approved therefore shows
                    // only the cancellation message.
                    if (row["auditstatus"].ToString() != "1")
                    {
                        Helper.Result(this, "此申请正在处理或者被拒绝");
                    }
                }
                // The detail grid is bound even when the header table is empty, so Tables[1] must
                // always be returned.
                this.gv_applist.DataSource = ds.Tables[1];
                this.gv_applist.DataBind();
            }
        }
       
        public void BindSupply(int catid,AjaxControlToolkit.ComboBox supply)
        {
            // Lists each supplier that has at least one product in the category once; the group by
            // removes duplicates from the join.
            string sql = @" select  supplyname, purchase_supply.id  from purchase_supply
left join purchase_product on purchase_supply.id=purchase_product.sid where catid=" + catid + @" group by supplyname, purchase_supply.id ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            // With no matching suppliers the ComboBox is not rebound and keeps whatever items it
            // already had.
            if (ds.Tables[0].Rows.Count > 0)
            {
                supply.DataSource = ds.Tables[0];
                supply.DataTextField = "supplyname";
                supply.DataValueField = "id";
                supply.DataBind();
            }
        }

        public void BindProduct(int catid,int sid, AjaxControlToolkit.ComboBox product)
        {
            // The product name serves as both text and value. With sid 0 (no supplier chosen) the
            // query looks for products whose sid is 0.
            string sql =
    @" select  productname   from  purchase_product  where catid="+catid+" and sid="+sid+"";
            DataSet  ds= DBHelper.Instance.ExeDataSet(sql);
            if (ds.Tables[0].Rows.Count > 0)
            {
                product.DataSource = ds.Tables[0];
                product.DataTextField = "productname";
                product.DataValueField = "productname";
                product.DataBind();
            }
        }

        public void BindPrice(int catid,int sid,string productname, TextBox price,TextBox unit)
        {
            string sql =
    @" select  price,unit  from  purchase_product  where catid=" + catid + " and sid=" + sid + " and productname='"+(productname ?? "").Replace("'", "''")+"' ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            // Only the first matching row is used. When nothing matches, price and unit keep their
            // previous text.
            if (ds.Tables[0].Rows.Count > 0)
            {
                 price.Text=ds.Tables[0].Rows[0]["price"].ToString() ;
                 unit.Text=ds.Tables[0].Rows[0]["unit"].ToString() ;
                
            }
        }
        /// <summary>
        /// Runs the full cascade for each data row as the grid binds: suppliers for the row's
        /// category, then products for the selected supplier, then price for the selected product.
        /// The totals are then computed from the result.
        /// </summary>
        protected void gv_applist_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                AjaxControlToolkit.ComboBox supplyname = e.Row.FindControl("supplyname") as AjaxControlToolkit.ComboBox;
                AjaxControlToolkit.ComboBox productname = e.Row.FindControl("productname") as AjaxControlToolkit.ComboBox;
                TextBox price = e.Row.FindControl("price") as TextBox;
                TextBox unit = e.Row.FindControl("unit") as TextBox;
                TextBox number = e.Row.FindControl("number") as TextBox;
                TextBox totalprice = e.Row.FindControl("totalprice") as TextBox;
                TextBox discount = e.Row.FindControl("discount") as TextBox;
                TextBox realprice = e.Row.FindControl("realprice") as TextBox;
                // The row's lbl_category3id label must hold an integer, or int.Parse throws.
                int catid = int.Parse(((Label)e.Row.FindControl("lbl_category3id")).Text);

                BindSupply(catid, supplyname);

                int sid = 0;
                if(supplyname.SelectedItem!=null)
                {
                    // A supplier value that is not an integer is ignored, leaving sid at 0.
                    try
                    {
                        sid = int.Parse(supplyname.SelectedItem.Value);
                    }
                    catch { }
                }
                BindProduct(catid, sid, productname);

                if (productname.SelectedItem != null)
                {
                BindPrice(catid, sid,productname.SelectedItem.Text,price,unit);
                }

                // An empty price counts as 0 and an empty quantity as 1. A non-numeric entry in
                // either throws.
                float _price = price.Text == "" ? 0 : float.Parse(price.Text);
                int _number = number.Text == "" ? 1 : int.Parse(number.Text);
                totalprice.Text =(_price * _number).ToString();

                // The discount is a percentage of the total, and empty means 100, i.e. full price.
                // For example, price 12.5, number 4 and discount 80 give total 50 and real price
                // 12.5 × 4 × 80 / 100 = 40.
                float _discount = discount.Text == "" ? 100f : float.Parse(discount.Text);
                realprice.Text = (_price * _number * _discount / 100d).ToString();
            }
        }

        protected void productname_SelectedIndexChanged(object sender,EventArgs ee)
        {
            // The ComboBox's parent is the table cell and the cell's parent is the GridViewRow.
            // This cast holds only while the ComboBox sits directly in its template cell.
            GridViewRow row = (GridViewRow)((AjaxControlToolkit.ComboBox)sender).Parent.Parent; 
            AjaxControlToolkit.ComboBox supplyname = row.FindControl("supplyname") as AjaxControlToolkit.ComboBox;
            AjaxControlToolkit.ComboBox productname = row.FindControl("productname") as AjaxControlToolkit.ComboBox;
            TextBox price = row.FindControl("price") as TextBox;
            TextBox unit = row.FindControl("unit") as TextBox;
            TextBox number = row.FindControl("number") as TextBox;
            TextBox totalprice = row.FindControl("totalprice") as TextBox;
            TextBox discount = row.FindControl("discount") as TextBox;
            TextBox realprice = row.FindControl("realprice") as TextBox;
            int catid = int.Parse(((Label)row.FindControl("lbl_category3id")).Text);

            
            int sid = 0;
            if (supplyname.SelectedItem != null)
            {
                try
                {
                    sid = int.Parse(supplyname.SelectedItem.Value);
                }
                catch { }
            }
            // A product change only refreshes price and unit; the supplier and product lists are
            // not rebound.
            if (productname.SelectedItem != null)
            {
                BindPrice(catid, sid, productname.SelectedItem.Text, price, unit);
            }

            float _price = price.Text == "" ? 0 : float.Parse(price.Text);
            int _number = number.Text == "" ? 1 : int.Parse(number.Text);
            totalprice.Text = (_price * _number).ToString();

            float _discount = discount.Text == "" ? 100f : float.Parse(discount.Text);
            realprice.Text = (_price * _number * _discount / 100d).ToString();
        }
        protected void supplyname_SelectedIndexChanged(object sender, EventArgs ee)
        {
        
            GridViewRow row = (GridViewRow)((AjaxControlToolkit.ComboBox)sender).Parent.Parent; 
            AjaxControlToolkit.ComboBox supplyname = row.FindControl("supplyname") as AjaxControlToolkit.ComboBox;
            AjaxControlToolkit.ComboBox productname = row.FindControl("productname") as AjaxControlToolkit.ComboBox;
            TextBox price = row.FindControl("price") as TextBox;
            TextBox unit = row.FindControl("unit") as TextBox;
            TextBox number = row.FindControl("number") as TextBox;
            TextBox totalprice = row.FindControl("totalprice") as TextBox;
            TextBox discount = row.FindControl("discount") as TextBox;
            TextBox realprice = row.FindControl("realprice") as TextBox;
            int catid = int.Parse(((Label)row.FindControl("lbl_category3id")).Text);


            int sid = 0;
            if (supplyname.SelectedItem != null)
            {
                try
                {
                    sid = int.Parse(supplyname.SelectedItem.Value);
                }
                catch { }
            }
            // A supplier change rebinds the product list first, so the price lookup uses whichever
            // product is selected after the rebind.
            BindProduct(catid, sid, productname);

            if (productname.SelectedItem != null)
            {
                BindPrice(catid, sid, productname.SelectedItem.Text, price, unit);
            }

            float _price = price.Text == "" ? 0 : float.Parse(price.Text);
            int _number = number.Text == "" ? 1 : int.Parse(number.Text);
            totalprice.Text = (_price * _number).ToString();

            float _discount = discount.Text == "" ? 100f : float.Parse(discount.Text);
            realprice.Text = (_price * _number * _discount / 100d).ToString();
        }

        protected void gv_applist_RowCommand(object sender, GridViewCommandEventArgs e)
        {
        }

        protected void Button1_Click(object sender ,EventArgs arg)
        {
            // Holds the data key of the row currently being written.
            object _id = "0";
            string sql = "";
            foreach (GridViewRow row in gv_applist.Rows)
            {

                if (row.RowType == DataControlRowType.DataRow)
                {
                    AjaxControlToolkit.ComboBox supplyname = row.FindControl("supplyname") as AjaxControlToolkit.ComboBox;
                    AjaxControlToolkit.ComboBox productname = row.FindControl("productname") as AjaxControlToolkit.ComboBox;
                    TextBox price = row.FindControl("price") as TextBox;
                    TextBox unit = row.FindControl("unit") as TextBox;
                    TextBox number = row.FindControl("number") as TextBox;
                    TextBox totalprice = row.FindControl("totalprice") as TextBox;
                    TextBox discount = row.FindControl("discount") as TextBox;
                    TextBox realprice = row.FindControl("realprice") as TextBox;
                    // Each row is recomputed from the looked-up price, so the stored totals follow
                    // the same formula as the on-screen values.
                    int catid = int.Parse(((Label)row.FindControl("lbl_category3id")).Text);


                    int sid = 0;
                    if (supplyname.SelectedItem != null)
                    {
                        try
                        {
                            sid = int.Parse(supplyname.SelectedItem.Value);
                        }
                        catch { }
                    }

                    if (productname.SelectedItem != null)
                    {
                        BindPrice(catid, sid, productname.SelectedItem.Text, price, unit);
                    }

                    float _price = price.Text == "" ? 0 : float.Parse(price.Text);
                    int _number = number.Text == "" ? 1 : int.Parse(number.Text);
                    totalprice.Text = (_price * _number).ToString();

                    float _discount = discount.Text == "" ? 100f : float.Parse(discount.Text);
                    realprice.Text = (_price * _number * _discount / 100d).ToString();
                    // Takes the first DataKeyNames field of this row as the
                    // purchase_sessiondetails id.
                    _id = gv_applist.DataKeys[row.RowIndex][0];

                    // Statements are joined by a leading space only, and all rows go in one
                    // ExeNonquery call. Text values have their quotes doubled; the numbers are
                    // written as their ToString text.
                    sql += " update purchase_sessiondetails set supplyname='" + supplyname.SelectedValue.Replace("'", "''") + "' , productname='" + productname.SelectedValue.Replace("'", "''") + "' ,  price=" + _price + ", number=" + _number + ", totalprice=" + totalprice.Text + ", realprice=" + realprice.Text + ", discount="+_discount+" where id=" + _id + "";
                }
            }
            // Nothing is executed when the grid has no data rows.
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql);
            }
            // This sid is the page field from the query string: the per-row supplier sid exists
            // only inside the loop's row block.
            Response.Redirect("order.aspx?sid=" + sid);
        }
    }
}
