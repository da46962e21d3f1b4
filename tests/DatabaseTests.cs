/*
 * Calls the product's data layer directly, DBHelper and the helpers built over it, against the
 * test database and checks what those calls return. AddUser makes a user with a random name and
 * given roles through the same helpers, and the tests read back requests, joined role strings,
 * approver tables grouped by department and role, SQL errors and a date-range count. Random
 * department names keep each test's rows apart from the others sharing the database.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Purchase.BLL;
using Xunit;

/// <summary>
/// The product's own data access (DBHelper and the helpers over it) against the SQL Server stand-in
/// that ./test.sh starts with a new database made from web/App_Data/purchase.sql.
/// </summary>
public class DatabaseTests
{
    private static int AddUser(string dept, params string[] roles)
    {
        // Eight random hex characters keep the user name unique across runs on the same database.
        string name = "db" + Guid.NewGuid().ToString("N").Substring(0, 8);
        // The insert and scope_identity run in one batch, so ExeScalar returns the new user's id.
        int uid = int.Parse(DBHelper.Instance.ExeScalar(
            " insert into users_users(username,password,displayname,department,email) values(@n,'',@n,@d,'') select scope_identity() ",
            new[] { new SqlParameter("@n", name), new SqlParameter("@d", dept) }).ToString());
        UsersHelper.UpdateUserRoles(uid, roles);
        return uid;
    }

    [Fact]
    public void NewRequestGetsItsIdAndReadsBackAsTwoTables()
    {
        // The returned sid must be positive, the id of the new list row.
        int sid = ProductHelper.AddSessionList("Ann", "IT", "123", "ann@x", "", "", "", 1, "need pens", 7, "Ann", "1");
        Assert.True(sid > 0);
        DataSet ds = ProductHelper.GetSessionListById(sid);
        // The request reads back as two tables, with the list row first.
        Assert.Equal(2, ds.Tables.Count);
        DataRow row = ds.Tables[0].Rows[0];
        Assert.Equal("need pens", row["reason"]);
        // A new request starts with process 1 and auditstatus 0.
        Assert.Equal("1", row["process"].ToString());
        Assert.Equal("0", row["auditstatus"].ToString());
        Assert.True((DateTime)row["createdate"] > DateTime.Now.AddHours(-1));
    }

    [Fact]
    public void MyRoleJoinsEveryRoleOfTheUser()
    {
        int uid = AddUser("Roles", "staff", "audit");
        string roles = AppRuleHelper.GetMyRole(uid);
        // Each role ends in ";", so splitting and dropping empty parts counts two for two roles.
        Assert.Equal(2, roles.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Length);
        Assert.Contains("staff;", roles);
        Assert.Contains("audit;", roles);
    }

    [Fact]
    public void AuditUsersComeAsFourTablesByDepartmentAndRole()
    {
        // A fresh department makes the department table hold only this test's users.
        string dept = "D" + Guid.NewGuid().ToString("N").Substring(0, 6);
        int me = AddUser(dept, "staff");
        int boss = AddUser(dept, "supervisor");
        int gm = AddUser("Head", "general manager");
        int auditor = AddUser("Head", "audit");
        DataSet ds = PurchaseHelper.GetAuditUser(me);
        Assert.Equal(4, ds.Tables.Count);
        // Table 0 holds the supervisor of the user's department, and table 2 must not repeat that
        // supervisor.
        Assert.Single(ds.Tables[0].Select("uid=" + boss));
        Assert.Empty(ds.Tables[2].Select("uid=" + boss));
        Assert.Single(ds.Tables[1].Select("uid=" + gm));
        Assert.Single(ds.Tables[3].Select("uid=" + auditor));
        // The supervisor's display name in table 0 begins with the department name and a hyphen.
        Assert.Equal(dept + "-", ds.Tables[0].Select("uid=" + boss)[0]["displayname"].ToString().Substring(0, dept.Length + 1));
    }

    [Fact]
    public void BadStatementRaisesSqlException()
    {
        // A bad column reaches the caller as a SqlException rather than an empty result.
        Assert.Throws<SqlException>(() => DBHelper.Instance.ExeDataSet(" select nosuchcolumn from users_users "));
    }

    [Fact]
    public void DateRangeFilterAsTheChartsWriteItCountsTheRightRows()
    {
        string dept = "R" + Guid.NewGuid().ToString("N").Substring(0, 6);
        // Rows at 9:00 today, yesterday and ten days ago.
        foreach (int days in new[] { 0, -1, -10 })
        {
            DBHelper.Instance.ExeNonquery(" insert into purchase_session_lists(appdept,uid,createdate) values(@d,0,@c) ",
                new[] { new SqlParameter("@d", dept), new SqlParameter("@c", DateTime.Today.AddDays(days).AddHours(9)) });
        }
        // The start is yesterday's date and the end is before tomorrow, so for example the rows at
        // today 9:00 and yesterday 9:00 count and the one ten days back does not, giving 2.
        string start = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
        string sql = " select appdept,count(*) as count from purchase_session_lists where createdate>='" + start
            + "' and createdate<'" + DateTime.Today.AddDays(1).ToString() + "' and appdept='" + dept + "' group by appdept ";
        Assert.Equal("2", DBHelper.Instance.ExeDataSet(sql).Tables[0].Rows[0]["count"].ToString());
    }
}
