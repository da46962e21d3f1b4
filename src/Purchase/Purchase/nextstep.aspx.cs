/*
 * Sends purchase session sid to the next approver. On the first request it fills an audit-user
 * list and an admin-operator list, then preselects the next step that AppRuleHelper suggests for
 * the session's owner and the current user. Submitting takes the chosen user, writes a log entry,
 * mails them if issendmail is "1", and goes back to the detail page.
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
    public partial class purchase_nextstep : System.Web.UI.Page
    {
        int sid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Request.QueryString["sid"]))
            {
                
                // Without sid the submit button is disabled and sid stays 0.
                this.btn_submit.Enabled = false ;
            }
            else
            {
                // Parsed on every request so btn_submit_Click has it; non-numeric input throws.
                this.sid = int.Parse(Request.QueryString["sid"]);
                if (!Page.IsPostBack)
                {
                    PurchaseHelper.BindAuditUser(ddl_audit);

                    PurchaseHelper.GetAdminOperateUser(ddl_admin);

                    string uid = "0";
                    uid =DBHelper.Instance.ExeScalar(@" select uid from purchase_session_lists where id="+sid).ToString();
                    string next = AppRuleHelper.GetMyNextStep(int.Parse(uid), UserHelper.GetUserId);
                    if (next != "")
                    {
                        // The suggestion is looked for in the audit list first. If it is found
                        // only in the admin list, it is selected there and the radio buttons
                        // switch to admin. If it is in neither list, the defaults stay.
                        if (ddl_audit.Items.FindByValue(next) != null)
                            ddl_audit.Items.FindByValue(next).Selected = true;
                        else if (ddl_admin.Items.FindByValue(next) != null)
                        {
                            ddl_admin.Items.FindByValue(next).Selected = true;
                            rbl_admin.Checked = true;
                            rbl_audit.Checked = false;
                        }
                    }
                }
            }
        }

        protected void btn_submit_Click(object sender, EventArgs e)
        {
            string uid = "";
            
            // The checked radio button decides which dropdown supplies the user.
            if (this.rbl_audit.Checked)
            {
                uid = this.ddl_audit.SelectedItem.Value;
            }
            else
            {
                uid = this.ddl_admin.SelectedItem.Value;
            }
            // An item whose value is empty stops here with a prompt to choose a user.
            if (uid=="")
            {
                Helper.Result(this, "请选择用户");
                return;
            }

            DataSet dsuser = DBHelper.Instance.ExeDataSet(" select * from users_users where uid="+ int.Parse(uid));
            // If no user has that uid, nothing is logged, mailed or shown.
            if (dsuser.Tables[0].Rows.Count>0)
            {
                string mail=dsuser.Tables[0].Rows[0]["email"].ToString();
                string messagetouser=dsuser.Tables[0].Rows[0]["displayname"].ToString();

                string title = UserHelper.GetUserName+"提交了申请，等待"+messagetouser+"审批，留言："+this.txt_msg.Text;
                LogHelper.InsertLog(sid.ToString(), UserHelper.GetUserName, title, "提交审批", UserHelper.GetUserId.ToString(), uid);

                // The same issendmail flag that the Emailconfig page writes through
                // Helper.UpdateWebconfig.
                if (Helper.GetWebconfig("issendmail").ToString() == "1")
                {

                    string oplog = "请求审批通知:" + UserHelper.GetUserName + " 请求审批ID为" + sid + "的采购单";
                    string context = "具体请访问采购系统";
                    Helper.Sendmail(mail, oplog, context);
                }

                // The message is shown and then the browser goes to this session's detail page.
                Helper.ResultAjax(this, "操作成功", "detail.aspx?sid=" + sid);
            }
        }
    }
}
