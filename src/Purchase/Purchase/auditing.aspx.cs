/*
 * Approval page for one purchase request, identified by the sid query value. Bind loads the
 * request and its items and finds the purchase_log row addressed to the current user. That row's
 * id goes into hf_logid; without such a row, both buttons are disabled. pass_Click and deny_Click
 * mark that log row processed, write a history entry and optionally email the applicant, then
 * route on. An approval by admin or operator completes the audit, other approvals go on to a
 * next-step choice, and a denial sets status -1.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Purchase.BLL;
using System.Data.SqlClient;
namespace Purchase.Purchase
{
    public partial class auditing : System.Web.UI.Page
    {
        /// <summary>
        /// sid stays "0" when the query string lacks it. uid is set on every request, postbacks
        /// included, so the handlers always use the current user.
        /// </summary>
        public string sid = "0";
        public int uid = 0;
        private string username = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            if (string.IsNullOrEmpty(Request.QueryString["sid"]))
            {
            }
            else
            {
                sid = Request.QueryString["sid"];
                if (!Page.IsPostBack)
                {
                    // Binding happens only on first load; on postback, the labels and hidden
                    // fields keep their values through view state.
                    Bind();
                }
            }
            
        }

        public void Bind()
        {
            string sql = "";
            string loglid = "";
            string loglisprocess = "";

            // As used here, the first table holds the request row and the second table holds its
            // items.
            DataSet list = ProductHelper.GetSessionListById(int.Parse(sid));
            if (list.Tables[0].Rows.Count > 0)
            {
                // int.Parse(sid) has already succeeded above, so sid is numeric here. Only the
                // first matching log row is used.
                sql = @" select id,  isprocess from purchase_log where appid=" + sid + "    and  toid=" + uid + "";
                DataSet loglistds = DBHelper.Instance.ExeDataSet(sql);
                if (loglistds.Tables[0].Rows.Count > 0)
                {
                    loglid = loglistds.Tables[0].Rows[0]["id"].ToString();
                    loglisprocess = loglistds.Tables[0].Rows[0]["isprocess"].ToString();
                }
                this.gv_applist.DataSource = list.Tables[1];
                this.gv_applist.DataBind();

                var dirow = list.Tables[0].Rows[0];
                lbl_id.Text = dirow["id"].ToString();
                appdept.Text = dirow["appdept"].ToString();
                appemail.Text = dirow["appemail"].ToString();
                apptel.Text = dirow["apptel"].ToString();
                appusername.Text = dirow["appusername"].ToString();
                hf_appuid.Value = dirow["uid"].ToString();
                // When isthesame is "1", the end user is the applicant, so the applicant's
                // department and name are shown.
                if (dirow["isthesame"].ToString() == "1")
                {
                    useritdept.Text = dirow["appdept"].ToString();
                    useritname.Text = dirow["appusername"].ToString();
                }
                else
                {
                    useritdept.Text = dirow["useritdept"].ToString();
                    useritname.Text = dirow["useritname"].ToString();
                }
                types.Text = dirow["types"].ToString();
                reason.Text = dirow["reason"].ToString();
            }
            // loglid is set only inside the found-request branch, so a missing request also
            // disables both buttons.
            if (loglid == "")
            {
                pass.Enabled = false;
                deny.Enabled = false;
                Helper.Result(this, "您无权处理此采购");
            }
            else
            {
                // A row that is already processed only triggers a message; the buttons stay
                // enabled and hf_logid is still filled.
                if (loglisprocess == "1")
                {
                    Helper.Result(this, "您已经审批过了此采购单");
                }
                hf_logid.Value = loglid.ToString();
            }
        }

        protected void pass_Click(object sender, EventArgs e)
        {
            string appname = "";
            appname = this.txt_auidtnote.Text;
            // An empty note falls back to the default approval text.
            if (appname == "") appname = "同意";
            int totouid = UserHelper.GetUserId;
            string sql = "";
            // The WHERE clause ties the hidden log id to this sid and the current uid. A
            // hidden-field id that does not match updates no rows, and the handler stops before
            // logging or mailing.
            sql = " update purchase_log set isprocess=1 where   id=" + int.Parse(hf_logid.Value) + " and appid=@appid and toid=@toid";
            if (DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@appid", int.Parse(sid)), new SqlParameter("@toid", uid) }) == 0)
            {
                Helper.Result(this, "您无权处理此采购");
                return;
            }
            // The history entry records the approver's uid and the applicant's uid taken from
            // hf_appuid.
            LogHelper.InsertLog(sid, UserHelper.GetUserName, UserHelper.GetUserName + "审批同意了申请,留言为：" + appname, "审批同意", uid.ToString(), hf_appuid.Value);

            // 发邮件通知
            if (Helper.GetWebconfig("issendmail").ToString() == "1")
            {
                string subject = "请求审批通知+id:" + sid + " 已经通过";
                string body = "具体请访问采购系统";
                Helper.Sendmail(appemail.Text, subject, body);
            }

            // Admin or operator approval finishes the audit with auditstatus 1 and a completion
            // log, then leads to order processing. Everyone else goes on to choose the next step.
            if (UserHelper.IsInAnyRoles("admin operator"))
            {
                DBHelper.Instance.ExeNonquery(" update purchase_session_lists set auditstatus=1 where id=" + int.Parse(sid));
                LogHelper.InsertLog(sid.ToString(), "行政部处理采购完成", "行政部处理采购完成");
                Helper.Result(this, "接下来可以进行订单处理",  "processPurchase.aspx?sid=" + sid);
            }
            else
                Helper.Result(this, "请选择下一步操作", "purchase_nextstep.aspx?sid=" + sid);
        }

        protected void deny_Click(object sender, EventArgs e)
        {
            int totouid = UserHelper.GetUserId;

            string appname = "";
            appname = this.txt_auidtnote.Text;
            // An empty note falls back to the default denial text.
            if (appname == "") appname = "拒绝";
            string sql = "";
            sql = " update purchase_log set isprocess=1 where   id=" + int.Parse(hf_logid.Value) + " and appid=@appid and toid=@toid";
            if (DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@appid", int.Parse(sid)), new SqlParameter("@toid", uid) }) == 0)
            {
                Helper.Result(this, "您无权处理此采购");
                return;
            }
            LogHelper.InsertLog(sid, UserHelper.GetUserName, UserHelper.GetUserName + "审批<font color=red>拒绝</font>了该申请,流程终止。拒绝原因：" + appname, "审批拒绝", uid.ToString(), hf_appuid.Value);
            // Sets auditstatus -1 to end the flow. This line runs only after the log row update
            // succeeded above.
            DBHelper.Instance.ExeNonquery(" update purchase_session_lists set auditstatus=-1 where id=" + int.Parse(sid));


            // 发邮件通知
            if (Helper.GetWebconfig("issendmail").ToString() == "1")
            {
                string subject = "请求审批通知+id:" + sid + " 已经被拒绝";
                string body = "具体请访问采购系统";
                Helper.Sendmail(appemail.Text, subject, body);
            }

            // 跳转到待办转办
            Response.Redirect("AuditingList.aspx");

        }
    }

}
