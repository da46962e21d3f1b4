/*
 * Holds role names as static semicolon-separated strings for purchase auditing, stock keeping and
 * administration; the last two end with a trailing semicolon.
 */
using Purchase.BLL;
using Book;

public class PurchaseConst
{

    public PurchaseConst()
    {

    }
    /// <summary>
    /// 采购审核角色 分号隔开
    /// </summary>
    public static string AutidRole = "administrators;admin manager;admin operator";
    /// <summary>
    /// 库管角色 分号隔开
    /// </summary>
    public static string PowerUsers = "administrators;" ;
    /// <summary>
    /// 管理员角色 分号隔开
    /// </summary>
    public static string Administrator = "administrators;" ;
 
}
