namespace Purchase.Admin
{
    public partial class productsmgr
    {
        protected global::System.Web.UI.WebControls.RadioButtonList rbl_catpro;
        protected global::System.Web.UI.WebControls.DropDownList ddl_types;
        protected global::System.Web.UI.WebControls.TextBox txt_productname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txt_code;
        protected global::System.Web.UI.WebControls.TextBox txt_orderid;
        protected global::System.Web.UI.WebControls.TextBox txt_piece;
        protected global::System.Web.UI.WebControls.TextBox txt_price;
        protected global::System.Web.UI.WebControls.TextBox txt_spec;
        protected global::System.Web.UI.WebControls.TextBox txt_storein;
        protected global::System.Web.UI.WebControls.TextBox txt_note;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
