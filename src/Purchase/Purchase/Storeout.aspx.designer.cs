namespace Purchase.Purchase
{
    public partial class Storeout
    {
        protected global::System.Web.UI.WebControls.TextBox txt_id;
        protected global::System.Web.UI.WebControls.TextBox txt_sid;
        protected global::System.Web.UI.WebControls.TextBox txt_start;
        protected global::System.Web.UI.WebControls.TextBox txt_end;
        protected global::System.Web.UI.WebControls.TextBox txt_username;
        protected global::System.Web.UI.WebControls.TextBox txt_productname;
        protected global::System.Web.UI.WebControls.TextBox txt_dept;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.GridView gv_list;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
