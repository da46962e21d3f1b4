namespace Purchase.Purchase
{
    public partial class auditing
    {
        protected global::System.Web.UI.WebControls.Label lbl_id;
        protected global::System.Web.UI.WebControls.HiddenField hf_appuid;
        protected global::System.Web.UI.WebControls.HiddenField hf_appusername;
        protected global::System.Web.UI.WebControls.HiddenField hf_appemail;
        protected global::System.Web.UI.WebControls.HiddenField hf_logid;
        protected global::System.Web.UI.WebControls.Label appusername;
        protected global::System.Web.UI.WebControls.Label apptel;
        protected global::System.Web.UI.WebControls.Label appdept;
        protected global::System.Web.UI.WebControls.Label appemail;
        protected global::System.Web.UI.WebControls.Label useritname;
        protected global::System.Web.UI.WebControls.Label useritdept;
        protected global::System.Web.UI.WebControls.Label types;
        protected global::System.Web.UI.WebControls.GridView gv_applist;
        protected global::System.Web.UI.WebControls.Label reason;
        protected global::System.Web.UI.WebControls.TextBox txt_auidtnote;
        protected global::System.Web.UI.WebControls.Button pass;
        protected global::System.Web.UI.WebControls.Button deny;
    }
}
