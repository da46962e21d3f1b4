namespace Purchase.Purchase
{
    public partial class AppPro
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.TextBox txt_appusername;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.TextBox txt_appdept;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
        protected global::System.Web.UI.WebControls.TextBox txt_apptel;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txt_appemail;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.CheckBox cb_useritinfo;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_useitinfo;
        protected global::System.Web.UI.WebControls.TextBox txt_useritname;
        protected global::System.Web.UI.WebControls.TextBox txt_useritdept;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_useitinfo2;
        protected global::System.Web.UI.WebControls.TextBox txt_useridemail;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl_apptype;
        protected global::System.Web.UI.WebControls.DropDownList ddl_category1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_category2;
        protected global::System.Web.UI.WebControls.DropDownList ddl_category3;
        protected global::System.Web.UI.WebControls.TextBox txt_code;
        protected global::System.Web.UI.WebControls.TextBox txt_piece;
        protected global::System.Web.UI.WebControls.TextBox txt_spec;
        protected global::System.Web.UI.WebControls.TextBox txt_number;
        protected global::System.Web.UI.WebControls.TextBox txt_intro;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.GridView gv_applist;
        protected global::System.Web.UI.WebControls.TextBox txt_reason;
        protected global::System.Web.UI.WebControls.Button Button2;
    }
}
