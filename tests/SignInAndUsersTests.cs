/*
 * End-to-end xUnit tests that drive the running site through the Site helper and check the results
 * in both the returned pages and the database. Each test gets its own Site, signs in where needed,
 * loads a page with Get, and then submits that page's form with Post. Tests that need a user first
 * create one through AddUser, using a fresh name from NewName. They then read the stored values
 * back with Field, RolesOf or Site.Query. Mail tests also read files found through the
 * PURCHASE_SITEDIR and PURCHASE_MAILDIR environment variables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Sign-in and user administration screens, through the running site.</summary>
public class SignInAndUsersTests
{
    private static string NewName(string prefix)
    {
        // The "N" format gives 32 hex digits with no hyphens, and the first 8 are kept, so
        // NewName("prof") yields something like "prof3f2a9c1b". This keeps names unique across
        // runs that share one database.
        return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
    }

    /// <summary>Adds a user through admin/EditUser.aspx and returns their uid.</summary>
    private static int AddUser(Site admin, string name, string sex = "男")
    {
        // The edit page is loaded before posting. Every Post in this class follows a Get of the
        // same page, or an earlier Post on it.
        admin.Get("/admin/EditUser.aspx");
        admin.Post(new Dictionary<string, string> { { "username", name }, { "password", "pw" }, { "email", name + "@example.com" },
            { "txt_displayname", name.ToUpper() }, { "ddl_sex", sex } }, "add");
        Assert.Equal("添加成功", admin.Alert());
        // The uid is looked up by the unique name just added, and Rows[0] throws if the insert did
        // not happen.
        return Convert.ToInt32(Site.Query("select uid from users_users where username='" + name + "'").Rows[0]["uid"]);
    }

    private static string Field(int uid, string col)
    {
        // Returns the first column of the single matching row as text, so Field(uid, "tel") gives
        // "555-1234" after the profile test's update. The column name is put straight into the
        // query.
        return Site.Query("select " + col + " from users_users where uid=" + uid).Rows[0][0].ToString();
    }

    [Fact]
    public void HomeSendsToPurchase()
    {
        Site s = new Site();
        s.Get("/default.aspx");
        // The return path is URL-encoded, and the comparison ignores case, so both %2f and %2F are
        // accepted.
        Assert.Contains("ReturnUrl=%2fpurchase", s.Url.Query, StringComparison.OrdinalIgnoreCase);
    }

    [Fact]
    public void SignInReturnsToTheAskedPage()
    {
        Site s = new Site();
        s.Get("/admin/Userlists.aspx");
        Assert.Contains("login.aspx", s.Url.AbsolutePath);
        // Credentials are posted on the login page reached by the redirect, and the test expects
        // to land back on the page first asked for.
        s.Post(new Dictionary<string, string> { { "txt_username", "admin" }, { "txt_pwd", "admin" } }, "Button1");
        Assert.EndsWith("/admin/Userlists.aspx", s.Url.AbsolutePath);
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        Site s = new Site();
        s.Get("/login.aspx");
        s.Post(new Dictionary<string, string> { { "txt_username", "admin" }, { "txt_pwd", "wrong" } }, "Button1");
        Assert.Equal("用户名或者密码错误", s.Alert());
        s.Get("/admin/default.aspx");
        // A refused sign-in must leave no session, so a protected page still sends the client to
        // the login page.
        Assert.Contains("login.aspx", s.Url.AbsolutePath);
    }

    [Fact]
    public void SignOutEndsTheSession()
    {
        Site s = Site.SignedIn();
        s.Get("/logout.aspx");
        s.Get("/admin/default.aspx");
        Assert.Contains("login.aspx", s.Url.AbsolutePath);
    }

    [Fact]
    public void UserEditsOwnProfile()
    {
        string name = NewName("prof");
        int uid = AddUser(Site.SignedIn(), name);
        Site s = Site.SignedIn(name, "pw");
        s.Get("/MyProfile.aspx");
        Assert.Contains("value=\"" + name + "\"", s.Html);
        // Checks that the department chooser renders an entry with this exact markup.
        Assert.Contains("class=menuItem id=dept0>Administration</DIV>", s.Html);
        s.Post(new Dictionary<string, string> { { "txt_department", "Administration" }, { "tel", "555-1234" }, { "password", "pw2" } }, "submit");
        Assert.Equal("更新成功", s.Alert());
        Assert.Equal("Administration", Field(uid, "department"));
        Assert.Equal("555-1234", Field(uid, "tel"));
        // Signing in again with the new password exercises the password change. No result is
        // checked here beyond what SignedIn itself does.
        Site.SignedIn(name, "pw2");
    }

    [Fact]
    public void AdminFrameLinksTheAdminPages()
    {
        Site s = Site.SignedIn();
        s.Get("/admin/default.aspx");
        foreach (string page in new[] { "Userlists.aspx", "EditUser.aspx", "roles.aspx", "emailconfig.aspx", "dept.aspx", "productslist.aspx" })
            Assert.Contains("href=\"" + page + "\"", s.Html);
        s.Get("/admin/UserRoles.aspx");
        Assert.Contains("<form", s.Html);
    }

    [Fact]
    public void NonAdministratorIsDenied()
    {
        string name = NewName("deny");
        AddUser(Site.SignedIn(), name);
        Site s = Site.SignedIn(name, "pw");
        s.Get("/admin/roles.aspx");
        Assert.EndsWith("/admin/deny.aspx", s.Url.AbsolutePath);
    }

    [Fact]
    public void UserListSearchesAndLinks()
    {
        string name = NewName("list");
        Site s = Site.SignedIn();
        int uid = AddUser(s, name);
        s.Get("/admin/Userlists.aspx");
        // Before searching, the list includes the admin row. After the search it must not, which
        // shows the search filters the list.
        Assert.Contains(">admin<", s.Html);
        s.Post(new Dictionary<string, string> { { "txtsearchname", name } }, "Button1");
        Assert.DoesNotContain(">admin<", s.Html);
        // Quotes are normalised to single quotes so the link matches whichever quote style the
        // page uses.
        Assert.Contains("EditUser.aspx?id=" + uid + "'", s.Html.Replace('"', '\''));
        Assert.Contains("right.aspx?id=" + uid + "'", s.Html.Replace('"', '\''));
    }

    [Fact]
    public void UserListUpdatesStaffCodes()
    {
        string name = NewName("code");
        Site s = Site.SignedIn();
        int uid = AddUser(s, name);
        s.Get("/admin/Userlists.aspx");
        s.Post(new Dictionary<string, string> { { "txtsearchname", name } }, "Button1");
        // The update is posted from the filtered page the search returned, not from a fresh load
        // of the list.
        s.Post(new Dictionary<string, string> { { "txt_staffcode", "S-77" } }, "btn_updatestaffcode");
        Assert.Equal("操作成功", s.Alert());
        Assert.Equal("S-77", Field(uid, "staffcode"));
    }

    [Fact]
    public void UserListUpdatesDepartments()
    {
        string name = NewName("dept");
        Site s = Site.SignedIn();
        int uid = AddUser(s, name);
        s.Get("/admin/Userlists.aspx");
        s.Post(new Dictionary<string, string> { { "txtsearchname", name } }, "Button1");
        s.Post(new Dictionary<string, string> { { "txt_dept", "Sales" } }, "btn_updatedept");
        Assert.Equal("操作成功", s.Alert());
        Assert.Equal("Sales", Field(uid, "department"));
    }

    [Fact]
    public void DuplicateUserNameIsRefused()
    {
        Site s = Site.SignedIn();
        s.Get("/admin/EditUser.aspx");
        s.Post(new Dictionary<string, string> { { "username", "admin" }, { "email", "x@example.com" } }, "add");
        Assert.Equal("用户名存在", s.Alert());
        // Exactly one admin row must remain after the refused add.
        Assert.Equal(1, Site.Query("select uid from users_users where username='admin'").Rows.Count);
    }

    [Fact]
    public void AdminEditsUser()
    {
        string name = NewName("edit");
        Site s = Site.SignedIn();
        int uid = AddUser(s, name);
        s.Get("/admin/EditUser.aspx?id=" + uid);
        Assert.Contains(name.ToUpper(), s.Html);
        s.Post(new Dictionary<string, string> { { "txt_title", "Buyer" }, { "office", "B2" } }, "update");
        Assert.Equal("更新成功", s.Alert());
        Assert.Equal("Buyer", Field(uid, "title"));
        Assert.Equal("B2", Field(uid, "office"));
    }

    [Fact]
    public void NewUserKeepsTheChosenSex()
    {
        Site s = Site.SignedIn();
        int uid = AddUser(s, NewName("sex"), "女");
        s.Get("/admin/EditUser.aspx?id=" + uid);
        Assert.Equal("女", Field(uid, "sex"));
        // Reloading the edit page must mark the stored value as the selected option.
        Assert.Contains("<option selected=\"selected\" value=\"女\">", s.Html);
    }

    [Fact]
    public void AdminDeletesUser()
    {
        string name = NewName("del");
        Site s = Site.SignedIn();
        int uid = AddUser(s, name);
        s.Get("/admin/EditUser.aspx?id=" + uid);
        s.Post(new Dictionary<string, string>(), "del");
        // Deletion is confirmed by the row being gone from the table, not by an alert.
        Assert.Equal(0, Site.Query("select uid from users_users where uid=" + uid).Rows.Count);
    }

    /// <summary>Clicks the GridView command link (改名, 保存, 删除) in the row showing the role.</summary>
    private static void RoleCommand(Site s, string role, string link, Dictionary<string, string> fields = null)
    {
        // Finds one table row that contains the role text, bounded by > or " before it and < or "
        // after it, so the text may be a cell's content or an input's value. The tempered
        // (?:(?!</tr>).)* keeps the match inside one row, and Singleline lets it span line breaks.
        // For example, role "roleab12" does not match the row for "roleab12x", because the
        // character after it is x.
        Match row = Regex.Match(s.Html, "<tr>(?:(?!</tr>).)*[>\"]" + Regex.Escape(role) + "[<\"](?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
        // The command link's javascript holds __doPostBack('target','arg') with HTML-encoded
        // quotes. The event target and argument are captured here and replayed as the post, the
        // same way the browser would submit them.
        Match m = Regex.Match(row.Value, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;([^&]*)&#39;\\)\">" + link + "<");
        Assert.True(m.Success, link + " " + role + "\n" + row.Value);
        s.Post(fields ?? new Dictionary<string, string>(), eventTarget: m.Groups[1].Value, eventArgument: m.Groups[2].Value);
    }

    [Fact]
    public void RolesAreAddedRenamedAndDeleted()
    {
        string role = NewName("role"), renamed = role + "x";
        Site s = Site.SignedIn();
        s.Get("/admin/roles.aspx");
        s.Post(new Dictionary<string, string> { { "txtNewRole", role } }, "btnAdd");
        Assert.Contains(role, s.Html);
        RoleCommand(s, role, "改名");
        // After the rename link, the row shows a text box whose value is the old name. Its
        // generated field name is captured so the new name can be posted under it.
        string box = Regex.Match(Regex.Match(s.Html, "<input[^>]*value=\"" + role + "\"[^>]*>").Value, "name=\"([^\"]+)\"").Groups[1].Value;
        RoleCommand(s, role, "保存", new Dictionary<string, string> { { box, renamed } });
        Assert.Equal(1, Site.Query("select id from users_roles where rolename='" + renamed + "'").Rows.Count);
        RoleCommand(s, renamed, "删除");
        Assert.Equal(0, Site.Query("select id from users_roles where rolename='" + renamed + "'").Rows.Count);
    }

    [Fact]
    public void SystemRolesCannotBeChanged()
    {
        Site s = Site.SignedIn();
        s.Get("/admin/roles.aspx");
        Match row = Regex.Match(s.Html, "<tr[^>]*>(?:(?!</tr>).)*>administrators<(?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
        // The administrators row must show the system-role mark and contain no command links.
        Assert.Contains("是", row.Value);
        Assert.DoesNotContain("__doPostBack", row.Value);
    }

    [Fact]
    public void AdminSetsUserRoles()
    {
        string name = NewName("right");
        Site s = Site.SignedIn();
        int uid = AddUser(s, name);
        s.Get("/admin/right.aspx?id=" + uid);
        Assert.Contains(name.ToUpper(), s.Html);
        var picks = new Dictionary<string, string>();
        foreach (string role in new[] { "staff", "manager" })
        {
            // Each role checkbox is an input followed by a label with the role's text. Its field
            // name is captured so the post can tick it.
            Match box = Regex.Match(s.Html, "<input[^>]*name=\"([^\"]+)\"[^>]*>\\s*<label[^>]*>" + role + "</label>");
            picks[box.Groups[1].Value] = role;
        }
        s.Post(picks, "Button1");
        Assert.Equal("操作成功", s.Alert());
        // Both ticked roles must be stored in the order they were ticked.
        Assert.Equal("staff,manager", RolesOf(uid));
    }

    private static string RolesOf(int uid)
    {
        var roles = new List<string>();
        // Rows are ordered by id so the joined list follows insertion order. A user with no roles
        // gives an empty string.
        foreach (System.Data.DataRow r in Site.Query("select rolename from users_usersinroles where uid=" + uid + " order by id").Rows)
            roles.Add(r[0].ToString());
        return string.Join(",", roles);
    }

    [Fact]
    public void MailSettingsAreSaved()
    {
        Site s = Site.SignedIn();
        s.Get("/admin/emailconfig.aspx");
        Assert.Contains("purchase@localhost", s.Html);
        s.Post(new Dictionary<string, string> { { "txt_friendlyname", "Buying Office" } }, "Button1");
        Assert.Equal("操作成功", s.Alert());
        // The saved settings are checked in App_Data/email.xml under the site folder. Path.Combine
        // throws if PURCHASE_SITEDIR is unset.
        Assert.Contains("Buying Office", File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("PURCHASE_SITEDIR"), "App_Data", "email.xml")));
    }

    [Fact]
    public void TestMailIsSent()
    {
        Site s = Site.SignedIn();
        s.Get("/admin/emailconfig.aspx");
        s.Post(new Dictionary<string, string> { { "txt_testemail", "tester@example.com" } }, "Button2");
        // The test mail is looked for in the maildir's "new" folder. Any delivered file that
        // contains the test address satisfies the check.
        string dir = Path.Combine(Environment.GetEnvironmentVariable("PURCHASE_MAILDIR"), "new");
        Assert.Contains(Directory.GetFiles(dir), f => File.ReadAllText(f).Contains("tester@example.com"));
    }
}
