/*
 * Purchase home page. On every load, it counts unprocessed purchase_log rows addressed to the
 * current user and shows popupWin when there are any. It also shows a notice through Helper.Result
 * once web.config is more than 60 months old.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Purchase.BLL;
using System.IO;

namespace Purchase.Purchase
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string count = DBHelper.Instance.ExeScalar(
                " select count(*) from purchase_log where toid=" + UserHelper.GetUserId + " and isprocess=0 ").ToString();
            // count(*) comes back as a string, so "0" means there is nothing pending.
            if (count != "0")
            {
                this.popupWin.Visible = true;
            }

            DateTime dt = File.GetCreationTime(Server.MapPath("../web.config"));
            if (DateTime.Now > dt.AddMonths(60))
            {
                Helper.Result(this, "本系统似乎是在商业使用，如果商业使用，请购买商业版，联系QQ100000001");
            }
        }
    }

}
