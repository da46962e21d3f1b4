namespace Purchase.Purchase
{
    public partial class AddSupply
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox supplyname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox fax;
        protected global::System.Web.UI.WebControls.TextBox zip;
        protected global::System.Web.UI.WebControls.TextBox website;
        protected global::System.Web.UI.WebControls.TextBox fullname;
        protected global::System.Web.UI.WebControls.TextBox address;
        protected global::System.Web.UI.WebControls.Button save;
    }
}
