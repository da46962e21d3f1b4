/*
 * Adds products. On the first request one batch of two selects fills the supplier and category
 * dropdowns. btn_add checks that both are chosen, inserts the product with parameters and rebinds
 * GridView1.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace Purchase.Purchase
{
    public partial class product : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Bind();
            }
        }

        public void Bind()
        {
            string sqlstr = " select id,supplyname from  purchase_supply order by supplyname asc ";
            // Two selects in one batch give two result tables in this order: Tables[0] holds
            // suppliers and Tables[1] holds categories.
            sqlstr += " select id,catname from purchase_categories order by catname asc ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sqlstr);

            this.ddl_supply.DataSource = ds.Tables[0];
            this.ddl_supply.DataTextField = "supplyname";
            this.ddl_supply.DataValueField = "id";
            this.ddl_supply.DataBind();


            this.ddl_category3.DataSource = ds.Tables[1];
            this.ddl_category3.DataTextField = "catname";
            this.ddl_category3.DataValueField = "id";
            this.ddl_category3.DataBind();
        }

        protected void ddl_supply_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        protected void ddl_category3_SelectedIndexChanged(object sender, EventArgs e)
        {
           
        }

        protected void btn_add_Click(object sender, EventArgs e)
        {
            // An item with an empty value is rejected with a message. If a list has no items at
            // all, SelectedItem is null and this throws.
            if (this.ddl_supply.SelectedItem.Value == "")
            {
                Helper.Result(this, "请选择一个商户");
                return;
            }
            if (this.ddl_category3.SelectedItem.Value == "")
            {
                Helper.Result(this, "请选择一个类别");
                return;
            }
            string sqlstr=" insert into purchase_product (catid,sid,productname,price,servicename, serviceprice,unit) values(@catid,@sid,@productname,@price,@servicename, @serviceprice,@unit)";
           // Every value is passed as a string and converted to the column type by the database.
           // An empty price or serviceprice becomes "0", so a blank field stores zero.
           SqlParameter[] _params={
                                       new SqlParameter("@catid",this.ddl_category3.SelectedItem.Value ),
                                       new SqlParameter("@sid",this.ddl_supply.SelectedItem.Value ),
                                       new SqlParameter("@productname",this.txt_productname.Text) ,
                                       new SqlParameter("@price",this.txt_price.Text==""?"0":txt_price.Text),
                                       new SqlParameter("@servicename",this.txt_servicename.Text),
                                       new SqlParameter("@serviceprice",this.txt_serviceprice.Text==""?"0":txt_serviceprice.Text),
                                       new SqlParameter("@unit",this.txt_unit.Text)

                                };
            DBHelper.Instance.ExeNonquery(sqlstr, _params);
            
            // Rebinding makes GridView1 query its data source again, so the new product shows.
            this.GridView1.DataBind();

        }
    }
}
