/*
 * Renders a printable order for one purchase session. It runs one batch of three selects (the
 * session header, its detail lines, and the sum of realprice), fills the labels and repeater, then
 * pads the line table to ten rows.
 */
using System;
using System.Data;

namespace Purchase.Purchase
{
    public partial class order :  System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string sid = "0";
            // Without sid the page renders with empty labels.
            if (string.IsNullOrEmpty(Request.QueryString["sid"]))
            {
                return;
            }
            else
            {
                // Parsing and converting back means only an integer string is put into the query;
                // non-numeric input throws.
                sid = int.Parse(Request.QueryString["sid"]).ToString();
                string sqlstr = @"
select * from purchase_session_lists  where id=" + sid + @"

select productname, number,realprice,realprice as total   from purchase_sessiondetails where sid=" + sid + @"

select  sum(realprice)    from purchase_sessiondetails where sid=" + sid + @"
";
                DataSet ds = DBHelper.Instance.ExeDataSet(sqlstr);
                // Rows[0] throws if no session has that id.
                DataRow dr = ds.Tables[0].Rows[0];
                id.Text = dr["id"].ToString();
                // When isthesame is "1", appusername is shown on both sides of the slash;
                // otherwise the text is appusername/useritname.
                if (dr["isthesame"].ToString() == "1")
                {
                    appuse.Text = dr["appusername"].ToString() + "/" + dr["appusername"].ToString();
                }
                else
                {
                    appuse.Text = dr["appusername"].ToString() + "/" + dr["useritname"].ToString();
                }
                apptel.Text = dr["apptel"].ToString();
                dept.Text = dr["useritdept"].ToString(); ;
                reason.Text = dr["reason"].ToString();

                rpt_list.DataSource = ds.Tables[1];
                rpt_list.DataBind();

                sumtotal.Text = ds.Tables[2].Rows[0][0].ToString();


                string trstr = "<tr><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td></tr>";
                int trcount = ds.Tables[1].Rows.Count;
                // For example, 3 detail rows give 7 blank rows. With 10 or more rows trremain is
                // zero or negative and the loop adds nothing.
                int trremain = 10 - trcount;
                for (int i = 1; i <= trremain; i++)
                {
                    lbl_tr.Text += trstr;
                }
            }
        }

    }
}
