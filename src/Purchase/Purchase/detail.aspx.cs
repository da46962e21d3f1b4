/*
 * Shows one purchase request, chosen by the sid query value, with its detail lines, process log
 * and a list of approvers, and lets the user send it to a chosen approver. Data loads only on the
 * first request. sid stays a string field so BindLog and the click handler reuse it on postback.
 * Sending writes a log entry, may mail the approver a link to the auditing page, and redirects
 * back to this page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using Purchase.BLL;

namespace Purchase.Purchase
{
    public partial class detail : System.Web.UI.Page
    {
        /// <summary>
        /// Starts as 0 and is replaced by the query value when one is present.
        /// </summary>
        public string sid = "0";//操作单id
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["sid"] != null)
            {
                sid = Request.QueryString["sid"];
            }
            else
            {
                // Without sid, nothing is loaded or bound on this request.
                return;
            }
            if (!Page.IsPostBack)
            {
               // int.Parse throws on a non-numeric sid. The result holds the request row in
               // Tables[0] and its detail lines in Tables[1].
               DataSet ds= ProductHelper.GetSessionListById(int.Parse(sid));
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    id.Text = dr["id"].ToString();
                    txt_appdept.Text = dr["appdept"].ToString();
                    txt_appemail.Text = dr["appemail"].ToString();
                    txt_apptel.Text = dr["apptel"].ToString();
                    txt_appusername.Text = dr["appusername"].ToString();
                    hf_uid.Value = dr["uid"].ToString();
                    lbl_type.Text = dr["types"].ToString();
                    // When isthesame is 1, the checkbox is ticked and the two rows holding the
                    // separate user's details are hidden.
                    if (dr["isthesame"].ToString() == "1")
                    {
                        cb_useritinfo.Checked = true;
                        tr_useitinfo.Visible = false;
                        tr_useitinfo2.Visible = false;
                    }

                    createdate.Text = dr["createdate"].ToString();

                    txt_useritdept.Text = dr["useritdept"].ToString();
                    txt_useritname.Text = dr["useritname"].ToString();
                    txt_useridemail.Text = dr["useritemail"].ToString();
                    txt_reason.Text = dr["reason"].ToString();
                    // Process values 2 and 4 are treated as cancelled: the send button is disabled
                    // and a message is shown.
                    if (dr["process"].ToString() == "2"
                        || dr["process"].ToString() == "4")
                    {
                        btn_msg.Enabled = false;
                        btn_msg.Text = "申请已经被取消";
                        Helper.Result(this, "此申请已被取消");
                    }
                    // Any auditstatus other than 0 also disables sending. This check runs after
                    // the cancel check, so its button text wins when both apply.
                    if (dr["auditstatus"].ToString() != "0")
                    {
                        btn_msg.Enabled = false;
                        btn_msg.Text = "申请已经完成";

                    }
                }
                // Bound even when no request row was found; the second table is then simply empty.
                gv_applist.DataSource = ds.Tables[1];
                gv_applist.DataBind();
                BindAuditUser();
                BindLog();
            }
        }
        public void BindAuditUser()
        {
            PurchaseHelper.BindAuditUser(ddl_to);
        }
        public void BindLog()
        {
            DataSet ds = PurchaseHelper.BindProcessLog(int.Parse(sid));
            rpt_log.DataSource = ds;
            rpt_log.DataBind();
        }

        protected void btn_msg_Click(object sender, EventArgs e)
        {
            // An empty selected value means no approver was chosen.
            if (ddl_to.SelectedValue == "")
            {
                Helper.Result(this, "请选择人员");
                return;
            }
            int touid;
            // TryParse leaves touid at 0 when the value is not a number, and the lookup then runs
            // with 0.
            int.TryParse(ddl_to.SelectedItem.Value, out touid);
            DataSet ds = DBHelper.Instance.ExeDataSet(" select * from users_users where uid=" + touid);
            if (ds.Tables[0].Rows.Count > 0)
            {
                string _touid = ds.Tables[0].Rows[0]["uid"].ToString();
                string _email = ds.Tables[0].Rows[0]["email"].ToString();
                string _tousername = ds.Tables[0].Rows[0]["displayname"].ToString();
                string logmsg, mailhref, mailcontent, subject;
                // The log text combines the current user's name, the approver's display name and
                // the typed message.
                logmsg = UserHelper.GetUserName + "提交了申请，等待" + _tousername + "审批，留言：" + txt_msg.Text;
                // The entry records sid, the current user's id and the chosen approver's id.
                LogHelper.InsertLog(sid.ToString(), UserHelper.GetUserName, logmsg,
                      "提交审批",
                     UserHelper.GetUserId.ToString()
                      , ddl_to.SelectedItem.Value);
                // Mail is sent only when the issendmail setting is exactly 1.
                if (Helper.GetWebconfig("issendmail").ToString() == "1")
                {
                    mailhref =  PurchaseHelper.GetFullUrl("purchase/auditing.aspx?sid=" + sid);
                    // The template is read from disk on each send, and its $url$ and $id$
                    // placeholders are replaced with the auditing link and sid.
                    mailcontent = System.IO.File.ReadAllText(Server.MapPath("~/template/Mailtemplate_leave.htm"));
                    mailcontent = mailcontent.Replace("$url$", mailhref);
                    mailcontent = mailcontent.Replace("$id$", sid.ToString());
                    subject = "请求审批通知:" + UserHelper.GetUserName + " 请求审批ID为" + sid + "的采购单";
                    Helper.Sendmail(_email, subject, mailcontent);
                }
                // Helper.ResultAjax is given this page with the same sid as its target, so the
                // reloaded page shows the new log entry.
                Helper.ResultAjax(this, "提交成功，请勿重复提交", "detail.aspx?sid=" + sid);
            }
            else
            {
                // Reached when no user row exists for the chosen uid.
                Helper.ResultAjax(this, "系统检测不到主管或者经理的账户");
            }

        }
    }
}
