/*
 * Manages accounts and role memberships in users_users, users_roles and users_usersinroles through
 * DBHelper.Instance. Passwords are written and compared only as the hash from Hash, and Login puts
 * the uid into the forms ticket that UserHelper reads back. Memberships store role names, so
 * UpdateRoles and DeleteRoles also rewrite users_usersinroles.
 */
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;

/// <summary>
/// 用户和角色管理 (users_users, users_usersinroles, users_roles)
/// </summary>
public class UsersHelper
{
    private static string Hash(string password)
    {
        // Null becomes an empty string before hashing, so every caller gets a hash. Login only
        // succeeds when the stored value equals this hex MD5 string.
        return FormsAuthentication.HashPasswordForStoringInConfigFile(password ?? "", "MD5");
    }

    /// <summary>
    /// 登录成功返回 uid 并写入身份验证票据, 失败返回 0
    /// </summary>
    public static int Login(string username, string password)
    {
        object o = DBHelper.Instance.ExeScalar(" select uid from users_users where username=@username and password=@password",
            new SqlParameter[] { new SqlParameter("@username", username), new SqlParameter("@password", Hash(password)) });
        // A null result means no username and hash pair matched; DBNull means the matched uid is
        // NULL. Both count as a failed login.
        if (o == null || o == System.DBNull.Value)
            return 0;
        int uid = int.Parse(o.ToString());
        // The ticket name is the uid as text (42 becomes "42"), which UserHelper.GetUserId parses
        // back. Passing false makes the cookie end with the browser session.
        FormsAuthentication.SetAuthCookie(uid.ToString(), false);
        return uid;
    }

    public static void Logout()
    {
        FormsAuthentication.SignOut();
    }

    public static DataTable GetUserInfoById(int uid)
    {
        return DBHelper.Instance.ExeDataSet(" select * from users_users where uid=" + uid).Tables[0];
    }

    /// <summary>
    /// 用户名已存在时返回 0, 否则返回新用户的 uid
    /// </summary>
    public static int AddUser(string username, string password, string displayname, string office, string fax, string tel,
        string email, string department, string avtor, string sex, string title, string staffcode, string intro)
    {
        // Any existing row with this username returns 0 here, before anything is inserted.
        if (DBHelper.Instance.ExeScalar(" select uid from users_users where username=@username",
            new SqlParameter[] { new SqlParameter("@username", username) }) != null)
            return 0;
        string sql = @" insert into users_users(username,password,displayname,office,fax,tel,email,department,avtor,sex,title,staffcode,intro)
 values(@username,@password,@displayname,@office,@fax,@tel,@email,@department,@avtor,@sex,@title,@staffcode,@intro)
 select scope_identity() ";
        object o = DBHelper.Instance.ExeScalar(sql, new SqlParameter[] {
            new SqlParameter("@username", username), new SqlParameter("@password", Hash(password)),
            new SqlParameter("@displayname", displayname), new SqlParameter("@office", office),
            new SqlParameter("@fax", fax), new SqlParameter("@tel", tel), new SqlParameter("@email", email),
            new SqlParameter("@department", department), new SqlParameter("@avtor", avtor),
            new SqlParameter("@sex", sex), new SqlParameter("@title", title),
            new SqlParameter("@staffcode", staffcode), new SqlParameter("@intro", intro) });
        return o == null || o == System.DBNull.Value ? 0 : int.Parse(o.ToString());
    }

    /// <summary>
    /// 密码为空时保留原密码
    /// </summary>
    public static void UpdateUser(int uid, string username, string password, string email, string department, string displayname,
        string tel, string fax, string office, string title, string staffcode, string avtor, string sex, string intro)
    {
        string sql = @" update users_users set email=@email,department=@department,displayname=@displayname,tel=@tel,fax=@fax,
 office=@office,title=@title,staffcode=@staffcode,avtor=@avtor,sex=@sex,intro=@intro where uid=@uid ";
        // @password is always sent, hashed even when empty, but only this appended statement uses
        // it. An empty or null password therefore leaves the stored hash unchanged.
        if (!string.IsNullOrEmpty(password))
            sql += " update users_users set password=@password where uid=@uid ";
        DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] {
            new SqlParameter("@uid", uid), new SqlParameter("@password", Hash(password)),
            new SqlParameter("@email", email), new SqlParameter("@department", department),
            new SqlParameter("@displayname", displayname), new SqlParameter("@tel", tel), new SqlParameter("@fax", fax),
            new SqlParameter("@office", office), new SqlParameter("@title", title),
            new SqlParameter("@staffcode", staffcode), new SqlParameter("@avtor", avtor),
            new SqlParameter("@sex", sex), new SqlParameter("@intro", intro) });
    }

    public static void DeleteUser(int uid)
    {
        DBHelper.Instance.ExeNonquery(" delete from users_usersinroles where uid=@uid delete from users_users where uid=@uid ",
            new SqlParameter[] { new SqlParameter("@uid", uid) });
    }

    public static DataSet GetAllUsers(string key)
    {
        // The key is wrapped in %, so it matches anywhere in username or displayname. A null or
        // empty key lists every user, and % or _ in the key act as wildcards.
        return DBHelper.Instance.ExeDataSet(" select * from users_users where username like @key or displayname like @key order by uid asc",
            new SqlParameter[] { new SqlParameter("@key", "%" + (key ?? "") + "%") });
    }

    public static DataTable GetAllRoles()
    {
        // Reads through Helper.GetCache under the key users_roles_all. The role methods below
        // write users_roles directly and never touch that key.
        DataSet ds = Helper.GetCache("users_roles_all", " select id,rolename as RoleName,issystem from users_roles order by id asc") as DataSet;
        return ds.Tables[0];
    }

    public static void CreateRoles(string rolename)
    {
        DBHelper.Instance.ExeNonquery(" insert into users_roles(rolename,issystem) values(@rolename,0) ",
            new SqlParameter[] { new SqlParameter("@rolename", rolename) });
    }

    /// <summary>
    /// 改名后角色成员不变
    /// </summary>
    public static void UpdateRoles(int id, string rolename)
    {
        // The first statement must run while users_roles still holds the old name for its
        // subquery. If the statements were swapped, the subquery would find the new name and no
        // membership would change.
        DBHelper.Instance.ExeNonquery(@" update users_usersinroles set rolename=@rolename where rolename=(select rolename from users_roles where id=@id)
 update users_roles set rolename=@rolename where id=@id ",
            new SqlParameter[] { new SqlParameter("@id", id), new SqlParameter("@rolename", rolename) });
    }

    public static void DeleteRoles(int id)
    {
        // Same order as UpdateRoles: memberships are found by the role's name before the role row
        // is deleted.
        DBHelper.Instance.ExeNonquery(@" delete from users_usersinroles where rolename=(select rolename from users_roles where id=@id)
 delete from users_roles where id=@id ",
            new SqlParameter[] { new SqlParameter("@id", id) });
    }

    /// <summary>
    /// 用户的角色, 逗号隔开
    /// </summary>
    public static string GetUserRolesString(int uid)
    {
        DataSet ds = DBHelper.Instance.ExeDataSet(" select rolename from users_usersinroles where uid=" + uid);
        string roles = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
            roles += (roles == "" ? "" : ",") + dr["rolename"];
        return roles;
    }

    public static void UpdateUserRoles(int uid, string[] roles)
    {
        // Replaces rather than merges: all rows for uid are removed, then each entry is inserted
        // by its own call. An empty array leaves the user with no roles.
        DBHelper.Instance.ExeNonquery(" delete from users_usersinroles where uid=@uid ",
            new SqlParameter[] { new SqlParameter("@uid", uid) });
        foreach (string role in roles)
        {
            DBHelper.Instance.ExeNonquery(" insert into users_usersinroles(uid,rolename) values(@uid,@rolename) ",
                new SqlParameter[] { new SqlParameter("@uid", uid), new SqlParameter("@rolename", role) });
        }
    }
}
