/*
 * User control that lists purchase requests in lv_lists. On first load, PreRender binds
 * ProductHelper.GetSessionList for the current user, or with uid 0 for users in
 * PurchaseConst.AutidRole. ItemDataBound turns each row's numeric codes into display text.
 * ItemCommand handles cancel ("del") and edit ("update"), and a cancel rebinds with the same uid
 * rule.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Purchase.BLL;
namespace Purchase.UserControl
{
    public partial class AppListUserControl : System.Web.UI.UserControl
    {
        /// <summary>
        /// This is the uid passed to GetSessionList; 0 is used for audit-role users.
        /// </summary>
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {


        }


        protected void Page_PreRender(object sender, EventArgs e)
        {
            // Binds only on the first request; on postbacks the list stays as it is unless a
            // command rebinds it.
            if (!Page.IsPostBack)
            {
                uid = UserHelper.GetUserId;
                if (UserHelper.IsInAnyRoles(PurchaseConst.AutidRole))
                {
                    uid = 0;
                }
                Bind();
            }

        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        public void Bind()
        {
            lv_lists.DataSource = ProductHelper.GetSessionList(uid);
            lv_lists.DataBind();


        }

        /// <summary>
        /// 显示申请列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            // Only data items carry these labels, so other item types are skipped.
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                var ditem = (ListViewDataItem)e.Item;
                var dirow = (System.Data.DataRowView)(ditem.DataItem);
                Label lb_pro = (Label)e.Item.FindControl("lb_typesname");
                Label lb_useritname = (Label)e.Item.FindControl("lb_useritname");
                Label lb_status = (Label)e.Item.FindControl("lbl_process");
                Label lb_audit1status = (Label)e.Item.FindControl("lbl_auditstatus");
                HiddenField hf_types = (HiddenField)e.Item.FindControl("hf_types");
                // The row must provide types, process, audit1status, isthesame, appusername and
                // useritname.
                string types = dirow.Row["types"].ToString();

                string status = dirow.Row["process"].ToString();
                string audit1status = dirow.Row["audit1status"].ToString();

                lb_pro.Text = CategoryHelper.GetProNameByValue(types);
                // The type is stored per item so the "update" command can read it back.
                hf_types.Value = types;
                // When types is "1", the audit status label is hidden; otherwise it shows the
                // AuditStatus name for the stored number.
                if (types == "1")
                {
                    lb_audit1status.Visible = false;
                }
                else
                {
                    lb_audit1status.Visible = true;
                    lb_audit1status.Text = PurchaseHelper.FormatEnum(EnumHelper.GetEnumbyNumber<AuditStatus>(audit1status).ToString());
                }


                // The process number is mapped to its ApplyingStatus name for display.
                lb_status.Text =  PurchaseHelper.FormatEnum(EnumHelper.GetEnumbyNumber<ApplyingStatus>(status).ToString());
                if (dirow.Row["isthesame"].ToString() == "1")
                {
                    lb_useritname.Text = dirow.Row["appusername"].ToString();
                }
                else
                {
                    lb_useritname.Text = dirow.Row["useritname"].ToString();
                }



            }
        }


        protected void lv_lists_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            // The command name is lower-cased, so matching ignores case.
            if (e.CommandName.ToLower() == "del")
            {
                // The cancel status depends on role: a user cancel for ordinary users, an admin
                // cancel for audit-role users. uid is reset to the PreRender rule so the rebind
                // shows the same set of rows.
                ApplyingStatus status = ApplyingStatus.UserCancel;
                uid = UserHelper.GetUserId;
                if (UserHelper.IsInAnyRoles(PurchaseConst.AutidRole))
                {
                    status = ApplyingStatus.AdminCancel;
                    uid = 0;
                }
                // CommandArgument carries the request id.
                ProductHelper.CancelSession(int.Parse(e.CommandArgument.ToString()), status);
                Bind();
            }
            if (e.CommandName.ToLower() == "update")
            {
                string types = ((HiddenField)e.Item.FindControl("hf_types")).Value;
                // Editing reopens AppPro.aspx with the request id and its type.
                Response.Redirect("AppPro.aspx?sid=" + e.CommandArgument + "&types=" + types);
            }
        }


    }
}
