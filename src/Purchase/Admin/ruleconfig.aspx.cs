/*
 * Admin page for editing the approval rules file that AppRuleHelper reads. The whole file is shown
 * in one text box, and saving replaces the file with that text.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Purchase.Admin
{
    public class ruleconfig : System.Web.UI.Page
    {
        protected Panel pnl;
        protected TextBox txt_rule;
        protected Button Button1;

        public string rulepath = "~/app_data/rule.txt";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Loading only on the first request keeps the file from overwriting the
            // administrator's edits on postback.
            if (!Page.IsPostBack)
            {
                Read();
            }
        }

        public void Read()
        {            
            FileStream fs = new FileStream(HttpContext.Current.Server.MapPath(rulepath), FileMode.OpenOrCreate, FileAccess.Read);
            StreamReader r = new StreamReader(fs);
            txt_rule.Text=r.ReadToEnd();
            r.Dispose();
        }

        protected void Write()
        {
            // With append set to false the file is truncated, so the text box content becomes the
            // entire file.
            StreamWriter sw = new StreamWriter(Server.MapPath(rulepath), false);
            sw.Write(txt_rule.Text);
            sw.Close();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            Write();
        }
    }
}
