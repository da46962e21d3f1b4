namespace Purchase.Purchase
{
    public partial class product
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_supply;
        protected global::System.Web.UI.WebControls.DropDownList ddl_category3;
        protected global::System.Web.UI.WebControls.TextBox txt_productname;
        protected global::System.Web.UI.WebControls.TextBox txt_price;
        protected global::System.Web.UI.WebControls.TextBox txt_unit;
        protected global::System.Web.UI.WebControls.TextBox txt_servicename;
        protected global::System.Web.UI.WebControls.TextBox txt_serviceprice;
        protected global::System.Web.UI.WebControls.Button btn_add;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
