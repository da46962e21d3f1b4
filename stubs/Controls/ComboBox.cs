// Stand-in for AjaxControlToolkit.ComboBox (not served by any registry here): a plain drop-down list
// with the data binding, SelectedItem, AutoPostBack and SelectedIndexChanged that the pages use.
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class ComboBox : DropDownList
    {
    }
}
