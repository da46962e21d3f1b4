namespace Purchase.Purchase
{
    public partial class Purchaselist
    {
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
