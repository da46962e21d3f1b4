namespace Purchase.Purchase
{
    public partial class AuditArchive
    {
        protected global::System.Web.UI.WebControls.ListView ListView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
