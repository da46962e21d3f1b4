// Stand-in for Dotnetcms.Controls.ListPicker (not served by any registry here): a list of check boxes
// bound to one field; the picked entries are SelectedItems.
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace Dotnetcms.Controls
{
    public class ListPicker : CheckBoxList
    {
        private string[] picked = new string[0];

        public string DataField
        {
            get { return DataTextField; }
            set { DataTextField = value; DataValueField = value; }
        }

        public string[] SelectedItems
        {
            get
            {
                List<string> list = new List<string>();
                foreach (ListItem li in Items)
                    if (li.Selected) list.Add(li.Value);
                return list.ToArray();
            }
            set { picked = value ?? new string[0]; }
        }

        protected override void OnDataBound(EventArgs e)
        {
            foreach (ListItem li in Items)
                li.Selected = Array.IndexOf(picked, li.Value) >= 0;
            base.OnDataBound(e);
        }
    }
}
