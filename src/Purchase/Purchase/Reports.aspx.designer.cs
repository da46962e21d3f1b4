namespace Purchase.Purchase
{
    public partial class Reports
    {
        protected global::System.Web.UI.WebControls.RadioButtonList rbl_types;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl_charttype;
        protected global::System.Web.UI.DataVisualization.Charting.Chart Chart1;
    }
}
