/*
 * Master page for the purchase pages. Once per session it runs a trial check based on the creation
 * time of web.config. Between 30 and 40 days old, a notice is shown. At 30 days or less, it
 * fetches a remote "date$url" line and warns when that date is within 15 days or already past. On
 * every load it also fills the greeting or login label, shows the approval and admin sections by
 * role, and writes the assembly version into the footer link.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Purchase.BLL;
using System.Reflection;

namespace Purchase.Purchase
{
    public class Purchase : System.Web.UI.MasterPage
    {
        protected HtmlHead Head1;
        protected ContentPlaceHolder head;
        protected HtmlForm Form1;
        protected HtmlGenericControl pnl_shenhe;
        protected Label lbl_user;
        protected HtmlGenericControl span_3;
        protected ContentPlaceHolder ContentPlaceHolder1;
        protected Label lbl_right;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["ischeck"] == null)
            {


                DateTime fi = System.IO.File.GetCreationTime( Server.MapPath("../web.config"));

                // Once the file is more than 40 days old, neither branch runs and no notice is
                // shown.
                if (fi.AddDays(40) > DateTime.Now && DateTime.Now > fi.AddDays(30))
                {
                    Helper.Result(Page, "本系统似乎是在商业使用，如果商业使用，请购买商业版，联系QQ123456789");

                }
                else if (fi.AddDays(40) > DateTime.Now)
                {
                    try
                    {
                        Stream stm = PurchaseHelper.GetResponseStream("http://files.vendor.example/trial/try.xml?r=" + Guid.NewGuid().ToString());

                        StreamReader sr = new StreamReader(stm);
                        string tmp = sr.ReadLine();
                        sr.Close();
                        // The line must hold the expiry date and a link separated by '$'. A
                        // malformed or unreachable response throws, and the empty catch ignores
                        // it.
                        string datestr = tmp.Split('$')[0];
                        string url = tmp.Split('$')[1];

                        if (DateTime.Parse(datestr) > DateTime.Now && DateTime.Now > DateTime.Parse(datestr).AddDays(-15))
                        {
                            Helper.Result(Page, "产品将于" + datestr + "后到期");

                        }
                        else if (DateTime.Now > DateTime.Parse(datestr))
                        {
                            Helper.Result(Page, "产品已经到期，欢迎购买", url);

                        }



                    }
                    catch
                    { 
                    
                    }
                

                }
                // Set whichever branch ran, or if none did, so the check happens only once per
                // session.
                Session["ischeck"] = 1;



            }

            if (UserHelper.GetUserId > 0)
            {

                lbl_user.Text = "<span>您好,<a href='../MyProfile.aspx'   target=_blank class='status'>" + UserHelper.GetUserName + "</a> <a  class='status'  href='../logout.aspx'>退出</a> </span> ";

            }
            else
            {
                lbl_user.Text = "<span><a href='../login.aspx'   class='status'>登陆</a></span> ";

            }

            // pnl_shenhe appears for any audit role, and span_3 appears only for administrators.
            if (UserHelper.IsInAnyRoles(PurchaseConst.AutidRole))
            {

                pnl_shenhe.Visible = true;

            }
            else
            {
                pnl_shenhe.Visible = false;
            }
            if (UserHelper.IsInAnyRoles(PurchaseConst.Administrator))
            {
                span_3.Visible = true;
            }
            else
            {
                span_3.Visible = false;
            }


            lbl_right.Text = "<a class=copyright href=http://www.vendor.example>启明星采购系统" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "</a>";




        }

    }
}
