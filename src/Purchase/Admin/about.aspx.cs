/*
 * Emits a browser script through a label on page load, fetching remote JSONP data.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Purchase.Admin
{
    public class about : System.Web.UI.Page
    {
        protected Label copyright;

        protected void Page_Load(object sender, EventArgs e)
        {

            // Label text renders unencoded, so the script runs; checkver writes d.txt into
            // #contents as HTML.
            copyright.Text = @"<script>
             $.getJSON('http://www.vendor.example/update.aspx?t=puchase&jsoncallback=?');
    function checkver(d) {
        $('#contents').html(d.txt);
       }
        </script>
";

        }
    }
}
