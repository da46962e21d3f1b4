namespace Purchase.Purchase
{
    public partial class order
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label appuse;
        protected global::System.Web.UI.WebControls.Label id;
        protected global::System.Web.UI.WebControls.Label dept;
        protected global::System.Web.UI.WebControls.Label apptel;
        protected global::System.Web.UI.WebControls.Repeater rpt_list;
        protected global::System.Web.UI.WebControls.Label lbl_tr;
        protected global::System.Web.UI.WebControls.Label sumtotal;
        protected global::System.Web.UI.WebControls.Label reason;
    }
}
