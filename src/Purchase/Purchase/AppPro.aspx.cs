/*
 * Builds a purchase application. On the first visit it fills the applicant fields from the
 * signed-in user's record and binds three cascading category lists, each bound from its parent's
 * current selection. Add_Click collects product lines in a DataTable kept in
 * ViewState["appdetail"], numbered by a counter in ViewState["tid"], and the grid is rebound from
 * that table after every change. Button1_Click saves the header first, then the lines under the
 * returned sid, logs the submission and sends the user to the next-step page.
 */
using System;
using System.Linq;
using System.Data;

using Purchase.BLL;
using System.Web.UI.WebControls;

namespace Purchase.Purchase
{
    public partial class AppPro : System.Web.UI.Page
    {
        private bool isedit = false;
        /// <summary>
        /// Set only by Button1_Click; the page object is new on each request, so it holds 0
        /// otherwise.
        /// </summary>
        public int sid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response by default, so an anonymous request
            // stops here before any binding.
            if (UserHelper.GetUserId <= 0)
            {
                Response.Redirect("../login.aspx");
            }

            if (!Page.IsPostBack)
            {
                // A fresh visit always starts with an empty line list.
                ViewState["appdetail"] = null;
                DataTable dt = UsersHelper.GetUserInfoById(UserHelper.GetUserId);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    txt_appusername.Text = dr["username"].ToString();
                    txt_apptel.Text = dr["tel"].ToString();
                    txt_appdept.Text = dr["department"].ToString();
                    txt_appemail.Text = dr["email"].ToString();
                }
                // Order matters: each lower list is bound from the selection of the one above, and
                // GetProductDetail reads the third list's selection.
                BindCategory();
                BindCategory2();
                BindCategory3();
                GetProductDetail();
            }
        }

        //绑定大类
        public void BindCategory()
        {
            CategoryHelper.BindCategory1(ddl_category1);
        }

        public void BindCategory2()
        {
            CategoryHelper.BindSubCategory(ddl_category1, ddl_category2);
        }

        public void BindCategory3()
        {
            CategoryHelper.BindSubCategory(ddl_category2, ddl_category3);
        }


        protected void ddl_category1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Level 3 must be rebound too, because level 2's selection has just changed.
            BindCategory2();
            BindCategory3();
            GetProductDetail();
        }
        protected void ddl_category2_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindCategory3();
            GetProductDetail();
        }

        protected void Add_Click(object sender, EventArgs e)
        {
            // The first line gets 1, then 2, 3 and so on; the counter is stored only at the end,
            // so an early return below leaves it unchanged.
            int tid = ViewState["tid"] == null ? 1 : int.Parse(ViewState["tid"].ToString()) + 1;

            DataTable dt = ViewState["appdetail"] as DataTable;
            if (dt == null)
            {
                dt = PurchaseHelper.CreateDataTable();
            }

            if (this.ddl_category1.SelectedItem == null)
            {
                return;
            }
            if (this.ddl_category2.SelectedItem == null)
            {
                return;
            }
            if (this.ddl_category3.SelectedItem == null)
            {
                return;
            }

            DataRow dr = dt.NewRow();
            dr["tid"] = tid;
            dr["category1id"] = this.ddl_category1.SelectedItem.Value;
            dr["category1name"] = this.ddl_category1.SelectedItem.Text;
            dr["category2id"] = this.ddl_category2.SelectedItem.Value;
            dr["category2name"] = this.ddl_category2.SelectedItem.Text;
            dr["category3id"] = this.ddl_category3.SelectedItem.Value;
            dr["category3name"] = this.ddl_category3.SelectedItem.Text;
            dr["number"] = this.txt_number.Text;
            dr["spec"] = txt_spec.Text;
            dr["piece"] = txt_piece.Text;
            dr["intro"] = txt_intro.Text;
            dr["appuid"] = UserHelper.GetUserId;
            dr["appuname"] = UserHelper.GetUserName;
            dr["code"] = txt_code.Text;

            // If the product is already listed, its quantity is raised instead of adding a row.
            // For example, an existing 5 plus 3 entered gives 8. The new row's other fields are
            // dropped, and both quantities must parse as integers.
            DataRow[] drs = dt.Select("category3id=" + this.ddl_category3.SelectedItem.Value);
            if (drs.Length > 0)
            {
                DataRow drrow = drs[0];
                drrow["number"] = (int.Parse(drrow["number"].ToString()) + int.Parse(this.txt_number.Text)).ToString();
            }
            else
            {
                dt.Rows.Add(dr);
            }

            // The table goes back into ViewState so it survives the next postback.
            ViewState["appdetail"] = dt;

            this.gv_applist.DataSource = dt;
            this.gv_applist.DataBind();


            ViewState["tid"] = tid;
        }

        protected void gv_applist_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "del")
            {
                string tid = e.CommandArgument.ToString();
                DataTable dt = ViewState["appdetail"] as DataTable;
                if (dt == null)
                {
                    dt = PurchaseHelper.CreateDataTable();
                }
                // Rows.Find needs a primary key on the table. Delete only marks the row, and the
                // grid and dt.Select both skip marked rows.
                dt.Rows.Find(tid).Delete();

                ViewState["appdetail"] = dt;

                this.gv_applist.DataSource = dt;
                this.gv_applist.DataBind();
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // The header is saved first because the returned sid keys the detail rows below; the
            // checkbox is stored as 1 or 0.
            sid = ProductHelper.AddSessionList(txt_appusername.Text, txt_appdept.Text, txt_apptel.Text, txt_appemail.Text,
                txt_useritname.Text, txt_useridemail.Text, txt_useritdept.Text, cb_useritinfo.Checked ? 1 : 0, txt_reason.Text, UserHelper.GetUserId, UserHelper.GetUserName, rbl_apptype.SelectedItem.Value);
            DataTable dt = ViewState["appdetail"] as DataTable;
            ProductHelper.AddSessionDetail(dt, sid);

            PurchaseHelper.InsertLog(sid.ToString(), LogText.New, EnumStatus.新提交.ToString());

            Helper.ResultAjax(this, "操作成功,请进行下一步操作", "purchase_nextstep.aspx?sid=" + sid);
        }

        /// <summary>
        /// Checked hides both extra user-info rows, and unchecked shows them again.
        /// </summary>
        protected void cb_useritinfo_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_useritinfo.Checked)
            {
                tr_useitinfo.Visible = false;
                tr_useitinfo2.Visible = false;
            }
            else
            {
                tr_useitinfo.Visible = true;
                tr_useitinfo2.Visible = true;
            }
        }

        protected void ddl_category3_SelectedIndexChanged(object sender, EventArgs e)
        {
            GetProductDetail();
        }
        /// <summary>
        /// Copies code, spec and piece from the first product row for the selected level-3
        /// category; with no selection or no row, the boxes keep their previous text.
        /// </summary>
        public void GetProductDetail()
        {
            if (ddl_category3.SelectedItem != null)
            {
                DataSet ds = CategoryHelper.GetProductById(int.Parse(ddl_category3.SelectedItem.Value));
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    txt_code.Text = dr["code"].ToString();
                    txt_spec.Text = dr["spec"].ToString();
                    txt_piece.Text = dr["piece"].ToString();
                }
            }
        }
    }
}
