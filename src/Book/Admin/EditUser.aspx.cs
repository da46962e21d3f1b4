/*
 * An admin form to add, edit or delete one user record. The id query value picks the mode: absent
 * or zero shows only Add with an editable username. A positive id loads the user through
 * UsersHelper.GetUserInfoById, locks the username, and shows Update and Delete. On first load it
 * also renders department names into lb_dept as menu DIVs. The button handlers pass the text
 * fields to UsersHelper and report the outcome through Helper.Result alerts.
 */
using System;
using System.Data;

namespace Book.Admin
{
    public partial class EditUser : System.Web.UI.Page
    {
        /// <summary>
        /// Stays 0 when no id is given, which selects add mode.
        /// </summary>
        private int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if(Request.QueryString["id"]!=null)
            {
                // Parsed on every request, postbacks included, because the update and delete
                // handlers need uid. A non-numeric id throws FormatException.
                uid = int.Parse(Request.QueryString["id"]);
            }
            if(!this.Page.IsPostBack)
            {
                DataSet ds= DBHelper.Instance.ExeDataSet(" select catname from users_dept order by orderid asc");
                int i=0;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // The DIV ids run dept0, dept1, … in orderid order, and catname is written
                    // into the markup as stored.
                    lb_dept.Text += "     <DIV class=menuItem id=dept" + i + ">" + row["catname"] +"</DIV>";
                    i++;
                }
            }

            if (!this.Page.IsPostBack)
            {
                if(uid<=0)
                {
                    this.update.Visible = false;
                    this.del.Visible = false;
                    this.add.Visible = true;
                    this.username.ReadOnly = false;
                }
                else
                {
                    this.username.ReadOnly = true;
                    this.update.Visible = true;
                    this.del.Visible = true;
                    this.add.Visible = false;
                     // If no row matches the id, the page stays in edit mode with empty fields.
                     DataTable dt = UsersHelper.GetUserInfoById(uid);
                     if (dt.Rows.Count > 0)
                     {
                         DataRow row = dt.Rows[0];
                         this.username.Text = row["username"].ToString();
                         this.email.Text = row["email"].ToString();
                         this.txt_department.Text = row["department"].ToString();
                         this.txt_displayname.Text = row["displayname"].ToString();
                         this.tel.Text = row["tel"].ToString();
                         this.fax.Text = row["fax"].ToString();
                         this.office.Text = row["office"].ToString();
                         this.txt_title.Text = row["title"].ToString();
                         this.txt_staffcode.Text = row["staffcode"].ToString();
                        
                         this.image_small.Text = row["avtor"].ToString();
                         this.txt_intro.Text = row["intro"].ToString();

                         // Only the exact text "1" checks a box; any other stored value leaves it
                         // unchecked.
                         this.cb_issec.Checked = row["issec"].ToString() == "1";
                         this.cb_ismgr.Checked = row["ismgr"].ToString() == "1";
                         this.cb_isstaff.Checked = row["isstaff"].ToString() == "1";

                         try
                         {
                             // FindByValue returns null when the stored sex value is not in the
                             // list. The resulting exception is swallowed, so the dropdown keeps
                             // its default selection.
                             this.ddl_sex.Items.FindByValue(row["sex"].ToString()).Selected = true;
                         }
                         catch { }
                     }
                }
                
            }
        }
        protected void update_Click(object sender, EventArgs e)
        {
            // In AD mode the database is not touched; only an alert is shown.
            if(Helper.IsUseAd)
            {
                Helper.Result(this, "AD模式下，请联系管理员到Windows Server上修改");
            }else
            {
            UsersHelper.UpdateUser(uid, username.Text, password.Text, email.Text, txt_department.Text,
                txt_displayname.Text, tel.Text, fax.Text,
                office.Text,
                txt_title.Text,
                txt_staffcode.Text,
                this.image_small.Text,
                ddl_sex.SelectedItem.Value,
                txt_intro.Text);
            Helper.Result(this, "更新成功");
            }
        }
        protected void add_Click(object sender, EventArgs e)
        {
            string username = this.username.Text;
            string pw = password.Text;
            string email = this.email.Text;
            string department = txt_department.Text;
            string tel = this.tel.Text;
            string office = this.office.Text;
            string fax = this.fax.Text;
            
            // A result above zero means the user was created; any other result is reported as a
            // duplicate username.
            int flag=UsersHelper.AddUser(username, pw, txt_displayname.Text, office, fax, tel,  email, department, image_small.Text,ddl_sex.SelectedItem.Value, txt_title.Text, txt_staffcode.Text,txt_intro.Text);
            if(flag>0)
            {
                // Drops cached entries whose keys start with users_users_, so later cached user
                // queries reread the table.
                Helper.Refresh("users_users_");
                Helper.Result(this, "添加成功");
            }else
                Helper.Result(this, "用户名存在");
        }
        protected void del_Click(object sender, EventArgs e)
        {
            // Shows the same alert text as a successful update.
            UsersHelper.DeleteUser(uid);
            Helper.Result(this, "更新成功");
        }
        
    }
}
