namespace Purchase.Admin
{
    public partial class productslist
    {
        protected global::System.Web.UI.WebControls.ListView lv_lists;
    }
}
