namespace Purchase.Purchase
{
    public partial class Default
    {
        protected global::System.Web.UI.WebControls.Label lbl_tip;
        protected global::EeekSoft.Web.PopupWin popupWin;
    }
}
