/*
 * Charts the row count per category3name. rbl_types picks the table, either store-in details or
 * session details, and rbl_charttype picks the chart style. Bind runs in Page_Load on every
 * request, postbacks included, so any change of selection is applied on the next postback, and the
 * empty SelectedIndexChanged handlers need no code.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.UI.DataVisualization.Charting;
namespace Purchase.Purchase
{
    public partial class Reports : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Bind();
        }
        protected void rbl_types_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        protected void rbl_charttype_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        public void Bind()
        {
            string sqlstr = "";
            // "1" counts purchase_storeindetails; any other value counts purchase_sessiondetails.
            // If nothing is selected, SelectedItem is null and this throws.
            if (rbl_types.SelectedItem.Value == "1")
            {
                sqlstr = @" select category3name,count(*) as numbers   from purchase_storeindetails group by category3name ";
            }
            else
            {
                sqlstr = @" select category3name,count(*) as numbers   from purchase_sessiondetails group by category3name ";
            }
            Chart1.Series["Series1"].XValueMember = "category3name";
            Chart1.Series["Series1"].YValueMembers = "numbers";
            // A value other than column, line or pie leaves the series' chart type as it was.
            switch (rbl_charttype.SelectedItem.Value)
            {
                case "column":
                    Chart1.Series["Series1"].ChartType = SeriesChartType.Column;
                    break;
                case "line":
                    Chart1.Series["Series1"].ChartType = SeriesChartType.Line;
                    break;
                case "pie":
                    Chart1.Series["Series1"].ChartType = SeriesChartType.Pie;
                    // Pie only: each slice is labelled with its percentage and the legend shows
                    // the axis label, which is the category name.
                    Chart1.Series[0].Label = "#PERCENT";
                    Chart1.Series[0].LegendText = "#AXISLABEL";
                    break;
            }

            Chart1.DataSource = DBHelper.Instance.ExeDataSet(sqlstr);
            Chart1.DataBind();
        }

    }
}
