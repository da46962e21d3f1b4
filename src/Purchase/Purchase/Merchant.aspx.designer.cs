namespace Purchase.Purchase
{
    public partial class MerchantLists
    {
        protected global::System.Web.UI.WebControls.TextBox txt_key;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager Pager;
    }
}
