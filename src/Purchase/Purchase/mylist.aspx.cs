/*
 * Lists the signed-in user's purchase sessions with readable process and audit text, and lets the
 * user cancel a session. uid is set in Page_Load on every request, before any handler or PreRender
 * uses it in Bind. Bind runs on the first request, after a cancel and when the page changes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Purchase.BLL;
namespace Purchase.Purchase
{
    public partial class mylist : System.Web.UI.Page
    {
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;


        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                uid = UserHelper.GetUserId;
                this.Bind();
            }
        }

        public void Bind()
        {
            
            // Passes the current user's id; purchaselist passes 0 to the same call.
            lv_lists.DataSource = ProductHelper.GetSessionList(uid);
            lv_lists.DataBind();
        }

        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                ListViewDataItem lvi = (ListViewDataItem)e.Item;
                DataRowView rowview = (DataRowView)lvi.DataItem;
                Label lbl_process = e.Item.FindControl("lbl_process") as Label;
                
                Label lbl_auditstatus = e.Item.FindControl("lbl_auditstatus") as Label;

                Button btn_del = e.Item.FindControl("btn_del") as Button;

                String process1 = rowview.Row["process"].ToString();
                string auditstatus = rowview["auditstatus"].ToString();
                // PurchaseHelper turns the raw codes into display text.
                lbl_process.Text = PurchaseHelper.GetProcess(process1);
                lbl_auditstatus.Text =   PurchaseHelper.GetAudit(auditstatus);
                // The cancel button is disabled when process is 2 or 4; a cancel itself sets
                // process to 2, so a row that has been cancelled can't be cancelled again from
                // this list.
                if (process1 == "2" || process1 == "4")
                {
                    btn_del.Enabled = false;
                }
            }
        }

        protected void lv_lists_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            if (e.CommandName.ToLower() == "del")
            {
                // The id is parsed to an int and back, so only digits reach the SQL; a non-numeric
                // argument throws.
                string sid = int.Parse(e.CommandArgument.ToString()).ToString();
                string auditstatuscheck1 = DBHelper.Instance.ExeScalar(" select auditstatus from purchase_session_lists where id=" + sid).ToString();
                // auditstatus 1 or -1 means the session is finished, so it is refused with a
                // message. Any other status is cancelled by setting process 2 and auditstatus -2,
                // then logging the change and rebinding.
                if (auditstatuscheck1 == "1" || auditstatuscheck1 == "-1")
                {
                    Helper.Result(this.Page, "该记录已经完成，无法在进行取消操作");
                    return;
                }
                else
                {
                DBHelper.Instance.ExeNonquery(" update purchase_session_lists set process=2 , auditstatus=-2  where id=" + sid.ToString());
                PurchaseHelper.InsertLog(sid.ToString(), UserHelper.GetUserName, UserHelper.GetUserName+ "取消了ID为" + sid.ToString() + "的采购申请", EnumStatus.已取消.ToString(), UserHelper.GetUserId.ToString(),"0");
                this.Bind();
                }
            }
        }
        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            // The pager must be moved before Bind, or the rebind would show the old page.
            this.DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows,false);
            this.Bind();
        }
    }
}
