/*
 * On first load only, fills TreeView1 from DeptHelper.GetDept's table through
 * DeptHelper.CreateTreeViewRecursive, passing 0 and "dept.aspx".
 */
using System;
using System.Linq.Expressions;
using System.Data;

namespace Worklog.Settings
{
    public partial class Deptmgr : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                DataTable dt = DeptHelper.GetDept();
                DeptHelper.CreateTreeViewRecursive(this.TreeView1, dt, 0, "dept.aspx");
            }
        }
    }
}
