/*
 * Inserts one row into purchase_supply_contact from the page's text boxes when Save is clicked,
 * linking it to the sid taken from the query string rather than from the form, then reports the
 * outcome through Helper.Result.
 */
using System;
using System.Data.SqlClient;

namespace Purchase.Purchase
{
    public partial class AddContact : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void save_Click(object sender, EventArgs e)
        {
            string sql = "INSERT INTO [purchase_supply_contact] ([sid], [contactname], [qq], [tel], [email],job,title,address) VALUES (@sid, @contactname, @qq, @tel, @email,@job,@title,@address)";

            // The parameters are listed in a different order from the columns in the SQL, which is
            // fine because SqlClient matches them by name, not position.
            SqlParameter[] parms = { 
                                     new SqlParameter("@contactname",this.contactname.Text),
                                     new SqlParameter("@qq",this.qq.Text),
                                     new SqlParameter("@tel",this.tel.Text),
                                     new SqlParameter("@email",this.email.Text),
                                     new SqlParameter("@sid",Request.QueryString["sid"]),
                                     new SqlParameter("@job",this.job.Text),
                                     new SqlParameter("@title",this.title.Text),
                                     new SqlParameter("@address",this.address.Text)                                       
                                   };

            // The insert runs before the message is shown, so any exception from ExeNonquery skips
            // the message.
            DBHelper.Instance.ExeNonquery(sql, parms);

            Helper.Result(this, "操作成功,只有重新刷新商户信息后才会显示");
        }

    }
}
