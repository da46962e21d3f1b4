/*
 * Reads the users_dept table and turns its parentid/id links into ASP.NET TreeView nodes.
 * CreateTreeViewRecursive adds the nodes that CreateNodes builds by recursively selecting the rows
 * whose parentid equals the given id.
 */
using System.Data;
using System.Web.UI.WebControls;

public class DeptHelper
{
    /// <summary>
    /// 所有部门
    /// </summary>
    public static DataTable GetDept()
    {
        return DBHelper.Instance.ExeDataSet(" select * from users_dept order by orderid asc").Tables[0];
    }

    /// <summary>
    /// 从 parentId 开始生成部门树, 每个节点链接到 url?id=部门ID
    /// </summary>
    public static void CreateTreeViewRecursive(TreeView treeView, DataTable table, int parentId, string url)
    {
        foreach (TreeNode node in CreateNodes(table, parentId, url))
            treeView.Nodes.Add(node);
    }

    private static TreeNodeCollection CreateNodes(DataTable table, int parentId, string url)
    {
        TreeNodeCollection nodes = new TreeNodeCollection();
        foreach (DataRow row in table.Select("parentid=" + parentId))
        {
            TreeNode node = new TreeNode(row["catname"].ToString(), row["id"].ToString());
            // For example, url "dept.aspx" and id 5 give "dept.aspx?id=5".
            node.NavigateUrl = url + "?id=" + row["id"];
            // The tree is as deep as the parentid chain. Rows whose parentid matches no reachable
            // id never appear.
            foreach (TreeNode child in CreateNodes(table, int.Parse(row["id"].ToString()), url))
                node.ChildNodes.Add(child);
            nodes.Add(node);
        }
        return nodes;
    }
}
