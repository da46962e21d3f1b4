/*
 * Code-behind for a master page; its load handler does nothing, adding no behavior.
 */
using System;

namespace Purchase.Purchase
{
    public partial class Reports_ : System.Web.UI.MasterPage 
    {
       
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        
    }
}
