namespace Purchase.Purchase
{
    public partial class Reports_
    {
        protected global::System.Web.UI.WebControls.TreeView tv_nav;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder8;
    }
}
