/*
 * Saves a new supplier from the form's six text boxes into purchase_supply with one parameterized
 * insert, then reports success through Helper.Result.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Purchase.BLL;

namespace Purchase.Purchase
{
    public partial class AddSupply : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void save_Click(object sender, EventArgs e)
        {
            string strsql = @" INSERT INTO [purchase_supply] ([supplyname], [address], [website], [fax], [zip],fullname) VALUES (@supplyname, @address, @website, @fax, @zip,@fullname) ";
            // Text box values go in unchanged, so empty boxes store empty strings rather than
            // NULL.
            SqlParameter[] p = { 
                               new SqlParameter("@supplyname",supplyname.Text)
                               ,new SqlParameter("@address",address.Text)
                               ,new SqlParameter("@website",website.Text)
                               ,new SqlParameter("@fax",fax.Text)
                               ,new SqlParameter("@zip",zip.Text)
                               ,new SqlParameter("@fullname",fullname.Text)
                               };
            // Nothing is refreshed after the insert, which is why the message tells the user to
            // reload the supplier list.
            DBHelper.Instance.ExeNonquery(strsql, p);
            Helper.Result(this, "操作成功,只有刷新商户列表页面后才会显示");
        }
    }
}
