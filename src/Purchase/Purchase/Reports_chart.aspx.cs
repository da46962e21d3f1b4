/*
 * Report page that charts purchase counts per department, type and two category levels for a date
 * range. The start and end text boxes hold the range. Page_Load fills them from the st and et
 * query values, or from today, and the shared button handler rewrites them for a preset. BindData
 * then runs one SQL batch whose four result sets feed the four charts in order.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Purchase.BLL;
using System.Data;
using System.Web.UI.DataVisualization.Charting;


namespace Purchase.Purchase
{
    public class Reports_chart : System.Web.UI.Page
    {
        protected Button Button3;
        protected Button Button4;
        protected Button Button5;
        protected Button Button7;
        protected Button Button6;
        protected Button Button8;
        protected Button Button2;
        protected Button Button9;
        protected TextBox txt_startdate;
        protected TextBox txt_todate;
        protected Button Button1;
        protected Chart Chart1;
        protected Chart Chart2;
        protected Chart Chart3;
        protected Chart Chart4;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack == false)
            {
                if (Request.QueryString["st"] != null)
                {
                    // Any value that DateTime.Parse accepts is normalised to yyyy-MM-dd before it
                    // is shown.
                    txt_startdate.Text = DateTime.Parse(Request.QueryString["st"]).ToString("yyyy-MM-dd");
                }
                else
                {
                    txt_startdate.Text = DateTime.Today.ToString("yyyy-MM-dd");
                }

                if (Request.QueryString["et"] != null)
                {
                    txt_todate.Text = DateTime.Parse(Request.QueryString["et"]).ToString("yyyy-MM-dd");
                }
                else
                {
                    txt_todate.Text = DateTime.Today.ToString("yyyy-MM-dd");
                }
                BindData();
            }


        }
        public void BindData()
        {
            // The end date goes through DateTime.Parse and AddDays(1), so the range covers the
            // whole end day. An end of day D gives createdate before midnight of D+1, and the
            // start keeps its own midnight lower bound.
            string startdate = txt_startdate.Text.Replace("'", "''");
            string sql = @"
;select appdept,count(*) as count   from purchase_session_lists where createdate>='" + startdate + @"' and createdate<'" + DateTime.Parse(txt_todate.Text).AddDays(1).ToString() + @"'   group by appdept

;select types,count(*) as count   from purchase_session_lists  where createdate>='" + startdate + @"' and createdate<'" + DateTime.Parse(txt_todate.Text).AddDays(1).ToString() + @"'  group by types




;select category2name,count(*) as count   from purchase_sessiondetails  where createdate>='" + startdate + @"' and createdate<'" + DateTime.Parse(txt_todate.Text).AddDays(1).ToString() + @"'  group by category2name


;select category3name,count(*) as count   from purchase_sessiondetails  where createdate>='" + startdate + @"' and createdate<'" + DateTime.Parse(txt_todate.Text).AddDays(1).ToString() + @"'  group by category3name

";

            // Tables come back in batch order: 0 departments, 1 types, 2 level-two categories, 3
            // level-three categories. Each chart must have a series named "Column".
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            Chart1.DataSource = ds.Tables[0];
            Chart1.Series["Column"].XValueMember = "appdept";
            Chart1.Series["Column"].YValueMembers = "count";
            Chart1.DataBind();


            Chart2.DataSource = ds.Tables[1];
            Chart2.Series["Column"].XValueMember = "types";
            Chart2.Series["Column"].YValueMembers = "count";
            Chart2.DataBind();

            Chart3.DataSource = ds.Tables[2];
            Chart3.Series["Column"].XValueMember = "category2name";
            Chart3.Series["Column"].YValueMembers = "count";
            Chart3.DataBind();


            Chart4.DataSource = ds.Tables[3];
            Chart4.Series["Column"].XValueMember = "category3name";
            Chart4.Series["Column"].YValueMembers = "count";
            Chart4.DataBind();

        }














        /// <summary>
        /// Shared by all range buttons. CommandArgument picks the preset, the text boxes are
        /// rewritten and the charts are rebound. "search" keeps the dates the user typed.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            string bstr = ((Button)sender).CommandArgument.ToString();

            switch (bstr)
            {
                case "search":
                    break;
                case "today":
                    txt_startdate.Text = txt_todate.Text = DateTime.Today.ToString("yyyy-MM-dd");
                    break;
                case "yestoday":
                    txt_startdate.Text = txt_todate.Text = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");

                    break;

                case "lastest7":
                    // The start is seven days back and the end is today, both inclusive, so eight
                    // calendar days are counted. lastest30 likewise counts thirty-one.
                    txt_startdate.Text = (DateTime.Today.AddDays(-7)).ToString("yyyy-MM-dd");
                    txt_todate.Text = (DateTime.Today).ToString("yyyy-MM-dd");
                    break;

                case "lastest30":
                    txt_startdate.Text = (DateTime.Today.AddDays(-30)).ToString("yyyy-MM-dd");
                    txt_todate.Text = (DateTime.Today).ToString("yyyy-MM-dd");

                    break;
                case "prev":
                    // Moves one day from the current start date and narrows the range to that
                    // single day, whatever the end date was.
                    txt_todate.Text = txt_startdate.Text = (DateTime.Parse(txt_startdate.Text).AddDays(-1)).ToString("yyyy-MM-dd");
                    break;

                case "next":
                    txt_todate.Text = txt_startdate.Text = (DateTime.Parse(txt_startdate.Text).AddDays(1)).ToString("yyyy-MM-dd");
                    break;

                case "thismonth":

                    DateTime dt = DateTime.Now;

                    // Subtracting Day-1 lands on the first of the month. For example, on day 15 it
                    // subtracts 14.
                    txt_startdate.Text = dt.AddDays(-1 * (dt.Day - 1)).ToString("yyyy-MM-dd");

                    txt_todate.Text = dt.ToString("yyyy-MM-dd");
                    break;
                case "thisweek":


                    dt = DateTime.Now;

                    // DayOfWeek counts Sunday as 0. Mapping it to 7 makes weeks start on Monday:
                    // Wednesday (3) goes back 2 days, and Sunday goes back 6.
                    int dayofweek = Convert.ToInt32(dt.DayOfWeek.ToString("d"));
                    if (dayofweek == 0)
                    {
                        dayofweek = 7;
                    }
                    txt_startdate.Text = dt.AddDays(1 - dayofweek).ToString("yyyy-MM-dd");

                    txt_todate.Text = dt.ToString("yyyy-MM-dd");
                    break;
            }


            // An unknown CommandArgument leaves the dates unchanged and only rebinds the charts.
            BindData();


        }

    }
}
