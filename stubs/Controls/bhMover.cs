// Stand-in for MoverControl.bhMover (not served by any registry here): two lists; the user selects
// entries on the left and moves them to the right with the button; on postback RightItems holds them.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MoverControl
{
    public class bhMover : CompositeControl
    {
        private readonly ListBox left = new ListBox { ID = "left", SelectionMode = ListSelectionMode.Multiple, Rows = 10 };
        private readonly ListBox right = new ListBox { ID = "right", SelectionMode = ListSelectionMode.Multiple, Rows = 10 };

        public ListItemCollection LeftItems { get { EnsureChildControls(); return left.Items; } }
        public ListItemCollection RightItems { get { EnsureChildControls(); return right.Items; } }

        protected override void CreateChildControls()
        {
            Button move = new Button { ID = "move", Text = ">>" };
            move.Click += delegate(object sender, EventArgs e)
            {
                foreach (ListItem li in left.Items)
                {
                    if (li.Selected && right.Items.FindByValue(li.Value) == null)
                        right.Items.Add(new ListItem(li.Text, li.Value));
                }
            };
            Controls.Add(left);
            Controls.Add(move);
            Controls.Add(right);
        }
    }
}
