namespace Purchase.Purchase
{
    public partial class purchase_nextstep
    {
        protected global::System.Web.UI.WebControls.RadioButton rbl_audit;
        protected global::System.Web.UI.WebControls.DropDownList ddl_audit;
        protected global::System.Web.UI.WebControls.RadioButton rbl_admin;
        protected global::System.Web.UI.WebControls.DropDownList ddl_admin;
        protected global::System.Web.UI.WebControls.TextBox txt_msg;
        protected global::System.Web.UI.WebControls.Button btn_submit;
    }
}
