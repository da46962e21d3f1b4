/*
 * Lists, adds, renames and deletes roles in the RoleList grid. Every change goes through
 * UsersHelper, then Helper.Refresh with the users_roles_ prefix, then Bind to reload the grid.
 * pnlAddRole is hidden while a row is in edit mode, and is shown again after an update, delete or
 * cancel.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace Book.Admin
{
    public partial class Editroles : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Bind();
            }
        }

        /// <summary>
        /// Reloads every role on each call; the handlers below rebind after changing EditIndex or
        /// data.
        /// </summary>
        public void Bind()
        {
            RoleList.DataSource = UsersHelper.GetAllRoles();
            RoleList.DataBind();
        }

        /// <summary>EDIT COMMAND </summary>
        public void RoleList_EditCommand(Object s, GridViewEditEventArgs e)
        {
            // A new EditIndex only takes effect after the rebind that follows.
            RoleList.EditIndex = e.NewEditIndex;

            this.pnlAddRole.Visible = false;
            Bind();
        }


        protected void RoleList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DataRowView dr = (DataRowView)e.Row.DataItem;
                // Rows with issystem "1" show yes in cell 2 and have cells 3 and 4 emptied, so
                // those rows lose the controls in those columns; other rows show no.
                bool isSystemRole = dr["issystem"].ToString() == "1";
                if (isSystemRole)
                {
                    e.Row.Cells[2].Text = "是";
                    e.Row.Cells[3].Controls.Clear();
                    e.Row.Cells[4].Controls.Clear();
                }
                else
                {
                    e.Row.Cells[2].Text = "否";
                }
            }
        }

        /// <summary>UPDATE A LIST ITEM</summary>
        protected void RoleList_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            GridViewRow row = RoleList.Rows[e.RowIndex];

            // The id comes from DataKeys, so the grid's key field must be the role id column.
            int RoleId = int.Parse(RoleList.DataKeys[e.RowIndex].Value.ToString());
            // In edit mode the first control in cell 1 is the editor; if it is not a TextBox, this
            // cast throws.
            string updatedRole = ((TextBox)row.Cells[1].Controls[0]).Text;

            UsersHelper.UpdateRoles(RoleId, updatedRole);
            RoleList.EditIndex = -1;

            // Every change to roles (update, delete, add) is followed by this same Refresh call.
            Helper.Refresh("users_roles_");

            Bind();
            this.pnlAddRole.Visible = true;
        }


        /// <summary>DELETE A LIST ITEM</summary>
        protected void RoleList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            int RoleId = int.Parse(RoleList.DataKeys[e.RowIndex].Value.ToString());

            UsersHelper.DeleteRoles(RoleId);

            Helper.Refresh("users_roles_");

            Bind();
            this.pnlAddRole.Visible = true;
        }

        /// <summary>CANCEL EDIT</summary>
        protected void RoleList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            RoleList.EditIndex = -1;

            Bind();
            this.pnlAddRole.Visible = true;
        }

        /// <summary>ADD NEW LIST ITEM</summary>
        protected void btnAdd_Click(object s, EventArgs e)
        {
            string role = txtNewRole.Text;

            UsersHelper.CreateRoles(role);

            txtNewRole.Text = "";

            Helper.Refresh("users_roles_");

            Bind();
        }
    }
}
