// Stand-in for EeekSoft.Web.PopupWin (not served by any registry here): a notice box whose text is the
// markup inside it; the page shows it by setting Visible.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EeekSoft.Web
{
    public class PopupWin : Panel
    {
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute("border", "1px solid #888");
            writer.AddStyleAttribute("padding", "8px");
            base.AddAttributesToRender(writer);
        }
    }
}
