namespace Purchase.Purchase
{
    public partial class search
    {
        protected global::System.Web.UI.WebControls.TextBox txt_id;
        protected global::System.Web.UI.WebControls.TextBox txt_useitname;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_startdate;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_enddate;
        protected global::System.Web.UI.WebControls.RadioButtonList rpt_types;
        protected global::System.Web.UI.WebControls.Button Button3;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
