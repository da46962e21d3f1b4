// Stand-in for System.Web.UI.DataVisualization.Charting (a chart renderer that Mono does not have):
// it binds the points of each series and renders them plainly as HTML, one labelled row per point.
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
    public enum SeriesChartType { Column, Line, Pie }

    public class Series
    {
        public string Name { get; set; }
        public string XValueMember { get; set; }
        public string YValueMembers { get; set; }
        public SeriesChartType ChartType { get; set; }
        public string Label { get; set; }
        public string LegendText { get; set; }
        internal List<KeyValuePair<string, string>> Points = new List<KeyValuePair<string, string>>();
    }

    public class SeriesCollection : List<Series>
    {
        public Series this[string name]
        {
            // A missing name gives null in this stub, unlike the real collection, whose name
            // indexer throws ArgumentException.
            get { return Find(s => s.Name == name); }
        }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class Chart : DataBoundControl
    {
        private readonly SeriesCollection series = new SeriesCollection();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public SeriesCollection Series
        {
            get { return series; }
        }

        protected override void PerformDataBinding(IEnumerable data)
        {
            foreach (Series s in series)
            {
                s.Points.Clear();
                if (data == null) continue;
                foreach (object row in data)
                {
                    // YValueMembers is read as one property name here. The real Series accepts a
                    // comma-separated list of members.
                    s.Points.Add(new KeyValuePair<string, string>(
                        Convert.ToString(DataBinder.GetPropertyValue(row, s.XValueMember)),
                        Convert.ToString(DataBinder.GetPropertyValue(row, s.YValueMembers))));
                }
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"" + ClientID + "\" class=\"chart\">");
            foreach (Series s in series)
            {
                writer.Write("<table class=\"chart-" + s.ChartType.ToString().ToLower() + "\">");
                foreach (KeyValuePair<string, string> p in s.Points)
                {
                    writer.Write("<tr><th>" + HttpUtility.HtmlEncode(p.Key) + "</th><td>" + HttpUtility.HtmlEncode(p.Value) + "</td></tr>");
                }
                writer.Write("</table>");
            }
            writer.Write("</div>");
        }
    }
}
