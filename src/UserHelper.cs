/*
 * Gives the signed-in user's uid, display name and role checks. The uid is parsed from the
 * authentication ticket name of the current request, the display name is read from users_users,
 * and role checks compare against AppRuleHelper.GetMyRole.
 */
using System;
using System.Data.SqlClient;
using System.Web;

/// <summary>
/// 当前登录用户 (Forms 身份验证的票据名称是用户的 uid)
/// </summary>
public class UserHelper
{
    public static int GetUserId
    {
        get
        {
            HttpContext context = HttpContext.Current;
            int uid = 0;
            if (context != null && context.User != null && context.User.Identity.IsAuthenticated)
                int.TryParse(context.User.Identity.Name, out uid);
            return uid;
        }
    }

    public static string GetUserName
    {
        get
        {
            object o = DBHelper.Instance.ExeScalar(" select displayname from users_users where uid=@uid",
                new SqlParameter[] { new SqlParameter("@uid", GetUserId) });
            return o == null ? "" : o.ToString();
        }
    }

    public static bool IsInRole(string role)
    {
        return IsInAnyRoles(role);
    }

    /// <summary>
    /// roles 用分号隔开, 有其中任何一个角色即为 true (角色一次读出, 见 AppRuleHelper.GetMyRole)
    /// </summary>
    public static bool IsInAnyRoles(string roles)
    {
        string myroles = ";" + AppRuleHelper.GetMyRole(GetUserId);
        foreach (string role in roles.Split(';'))
        {
            // Matches whole names only: role Admin must appear as ";Admin;", so it never matches
            // inside "SuperAdmin". Blank entries in roles are skipped.
            if (role.Trim() != "" && myroles.IndexOf(";" + role.Trim() + ";", StringComparison.OrdinalIgnoreCase) >= 0)
                return true;
        }
        return false;
    }
}
