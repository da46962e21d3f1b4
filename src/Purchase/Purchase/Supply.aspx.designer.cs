namespace Purchase.Purchase
{
    public partial class Supply
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel SupplyPanel;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        protected global::System.Web.UI.UpdatePanel ContactPanel;
        protected global::System.Web.UI.WebControls.DetailsView DetailsView3;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource3;
        protected global::System.Web.UI.WebControls.Label addcontact;
        protected global::System.Web.UI.WebControls.GridView GridView3;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource2;
    }
}
