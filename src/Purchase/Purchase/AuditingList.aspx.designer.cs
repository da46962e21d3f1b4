namespace Purchase.Purchase
{
    public partial class AuditingList
    {
        protected global::System.Web.UI.WebControls.GridView gv_list;
    }
}
