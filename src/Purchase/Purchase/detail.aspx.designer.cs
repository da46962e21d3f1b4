namespace Purchase.Purchase
{
    public partial class detail
    {
        protected global::System.Web.UI.WebControls.HiddenField hf_uid;
        protected global::System.Web.UI.WebControls.Label lblactivename;
        protected global::System.Web.UI.WebControls.Label id;
        protected global::System.Web.UI.WebControls.Label createdate;
        protected global::System.Web.UI.WebControls.Label txt_appusername;
        protected global::System.Web.UI.WebControls.Label txt_appdept;
        protected global::System.Web.UI.WebControls.Label txt_apptel;
        protected global::System.Web.UI.WebControls.Label txt_appemail;
        protected global::System.Web.UI.WebControls.CheckBox cb_useritinfo;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_useitinfo;
        protected global::System.Web.UI.WebControls.Label txt_useritname;
        protected global::System.Web.UI.WebControls.Label txt_useritdept;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_useitinfo2;
        protected global::System.Web.UI.WebControls.Label txt_useridemail;
        protected global::System.Web.UI.WebControls.Label lbl_type;
        protected global::System.Web.UI.WebControls.TextBox txt_reason;
        protected global::System.Web.UI.WebControls.Panel pnl_app;
        protected global::System.Web.UI.WebControls.GridView gv_applist;
        protected global::System.Web.UI.WebControls.Repeater rpt_log;
        protected global::System.Web.UI.WebControls.DropDownList ddl_to;
        protected global::System.Web.UI.WebControls.TextBox txt_msg;
        protected global::System.Web.UI.WebControls.Button btn_msg;
    }
}
