/*
 * Runs purchase requests through the site end to end: filing, choosing the next approver,
 * approving or denying, sending on, processing into an order, and the lists, search, messages and
 * menu that follow. User makes a user with password "pw" and roles, As signs that user in, and
 * Request and SendTo place requests and log rows directly so a test can start at any step. Each
 * test gets a new instance, so Tag is new per test and the same short names can be reused.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Purchase requests: file, route, approve, process, order, through the running site.</summary>
public class PurchaseRequestTests
{
    private readonly string Tag = Guid.NewGuid().ToString("N").Substring(0, 6);

    /// <summary>A user (password "pw") in the given department with the given roles; returns the uid.</summary>
    private int User(string name, string dept, params string[] roles)
    {
        // The password is stored as the upper-case hex MD5 of "pw", the form sign-in must match
        // for As to work.
        string hash = string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("pw")).Select(b => b.ToString("X2")));
        int uid = Site.Id("insert into users_users(username,password,displayname,email,department,tel) values(@n,@p,@n,@e,@d,'555')",
            "@n", name + Tag, "@p", hash, "@e", name + "@example.com", "@d", dept + Tag);
        foreach (string r in roles)
            Site.Sql("insert into users_usersinroles(uid,rolename) values(@u,@r)", "@u", uid, "@r", r);
        return uid;
    }

    private Site As(string name)
    {
        // Signs in with the tagged name and the fixed password.
        return Site.SignedIn(name + Tag, "pw");
    }

    /// <summary>A request of uid, stored directly; auditstatus 1 = approved.</summary>
    private int Request(int uid, int auditstatus = 0)
    {
        // Stored straight into the table with applicant name 'x', which the search test queries
        // for.
        return Site.Id("insert into purchase_session_lists(uid,username,appusername,appdept,reason,types,isthesame,auditstatus) values(@u,'x','x','d',@r,'1',1,@a)",
            "@u", uid, "@r", "reason" + Tag, "@a", auditstatus);
    }

    private void SendTo(int sid, int toid)
    {
        // A log row to toid is what puts the request in front of that approver.
        Site.Sql("insert into purchase_log(appid,opusername,contents,fromid,toid) values(@a,'x',@c,0,@t)", "@a", sid, "@c", "please " + Tag, "@t", toid);
    }

    private static string Col(string sql)
    {
        // Takes the first column of the first row as text.
        return Site.Query(sql).Rows[0][0].ToString();
    }

    private static string Selected(Site s, string select)
    {
        // Finds the select whose name ends with the given name, then the value of its option that
        // has selected before value.
        Match m = Regex.Match(s.Html, "name=\"[^\"]*" + select + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
        return Regex.Match(m.Groups[1].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"").Groups[1].Value;
    }

    /// <summary>The __doPostBack target of the last link whose id ends with the given one.</summary>
    private static string Target(Site s, string id)
    {
        // Accepts the quote written plainly or as an entity and takes the last match, so with
        // several lines it picks the most recently added one.
        return Regex.Matches(s.Html, "__doPostBack\\((?:&#39;|')([^&']*" + id + ")(?:&#39;|')").Cast<Match>().Last().Groups[1].Value;
    }

    [Fact]
    public void StaffRequestGoesThroughSupervisorAndAdminOperatorToTheOrder()
    {
        int staff = User("st", "Sales", "staff"), sup = User("sup", "Sales", "supervisor"), op = User("op", "Admin", "admin operator");
        // A three-level category tree: pen has two suppliers, ink one and clip none.
        int c1 = Site.Id("insert into purchase_categories(catname,parentid,depth) values(@n,0,1)", "@n", "Office" + Tag);
        int c2 = Site.Id("insert into purchase_categories(catname,parentid,depth) values('Paper',@p,2)", "@p", c1);
        int pen = Site.Id("insert into purchase_categories(catname,parentid,depth,code,spec,piece) values('Pen',@p,3,'P1','blue','box')", "@p", c2);
        int ink = Site.Id("insert into purchase_categories(catname,parentid,depth,code,spec,piece) values('Ink',@p,3,'I1','black','bottle')", "@p", c2);
        int clip = Site.Id("insert into purchase_categories(catname,parentid,depth,code) values('Clip',@p,3,'C1')", "@p", c2);
        int s1 = Site.Id("insert into purchase_supply(supplyname) values('Acme')"), s2 = Site.Id("insert into purchase_supply(supplyname) values('Best')");
        Site.Sql("insert into purchase_product(sid,catid,productname,price,unit) values(@s,@c,'Acme pen',9,'box')", "@s", s1, "@c", pen);
        Site.Sql("insert into purchase_product(sid,catid,productname,price,unit) values(@s,@c,'Best pen',10,'box')", "@s", s2, "@c", pen);
        Site.Sql("insert into purchase_product(sid,catid,productname,price,unit) values(@s,@c,'Acme ink',2.5,'bottle')", "@s", s1, "@c", ink);

        // the staff user files it: lines chosen in cascade, the same product adds up, a third line is deleted
        Site s = As("st");
        s.Get("/purchase/AppPro.aspx");
        Assert.Contains("value=\"Sales" + Tag + "\"", s.Html);
        // Choosing the top category posts back and fills the lower lists down to the first leaf,
        // pen, whose code then shows.
        s.Post(new Dictionary<string, string> { { "ddl_category1", c1.ToString() } }, eventTarget: "ddl_category1");
        Assert.Contains("value=\"P1\"", s.Html);
        s.Post(new Dictionary<string, string> { { "txt_number", "3" } }, "Add");
        s.Post(new Dictionary<string, string> { { "ddl_category3", ink.ToString() } }, eventTarget: "ddl_category3");
        Assert.Contains("value=\"I1\"", s.Html);
        s.Post(new Dictionary<string, string> { { "txt_number", "4" } }, "Add");
        // Adding ink again adds to the same line, 4 and 1 giving 5.
        s.Post(new Dictionary<string, string> { { "txt_number", "1" } }, "Add");
        Assert.Contains(">5<", s.Html);
        s.Post(new Dictionary<string, string> { { "ddl_category3", clip.ToString() } }, eventTarget: "ddl_category3");
        s.Post(new Dictionary<string, string> { { "txt_number", "1" } }, "Add");
        Assert.Contains(">C1<", s.Html);
        // The last delete link belongs to the clip line added just before.
        s.Post(new Dictionary<string, string>(), eventTarget: Target(s, "lb_del"));
        Assert.DoesNotContain(">C1<", s.Html);
        s.Post(new Dictionary<string, string> { { "txt_useritname", "Bob" }, { "txt_reason", "reason" + Tag } }, "Button2");
        // After filing, the page links to the next-step page with the new request id.
        int sid = int.Parse(Regex.Match(s.Html, "purchase_nextstep.aspx\\?sid=(\\d+)").Groups[1].Value);
        Assert.Equal("Paper", Col("select category2name from purchase_sessiondetails where sid=" + sid + " and category3id=" + pen));

        // next approver by rule.txt: the supervisor of the department
        s.Get("/purchase/purchase_nextstep.aspx?sid=" + sid);
        // The rule picks the department supervisor as the default approver.
        Assert.Equal(sup.ToString(), Selected(s, "ddl_audit"));
        s.Post(new Dictionary<string, string> { { "txt_msg", "please" } }, "btn_submit");
        Assert.Contains("detail.aspx?sid=" + sid, s.Html);

        Site v = As("sup");
        v.Get("/purchase/Default.aspx");
        Assert.Contains("您有新的采购消息", v.Html);
        v.Get("/purchase/AuditingList.aspx");
        Assert.Contains("auditing.aspx?sid=" + sid, v.Html);
        v.Get("/purchase/auditing.aspx?sid=" + sid);
        v.Post(new Dictionary<string, string> { { "txt_auidtnote", "ok" } }, "pass");
        Assert.Contains("purchase_nextstep.aspx?sid=" + sid, v.Html);
        v.Get("/purchase/purchase_nextstep.aspx?sid=" + sid);
        // The supervisor sends it on by the admin route, to the operator.
        v.Post(new Dictionary<string, string> { { "next", "rbl_admin" }, { "ddl_admin", op.ToString() } }, "btn_submit");
        Assert.Contains("detail.aspx?sid=" + sid, v.Html);

        Site o = As("op");
        o.Get("/purchase/auditing.aspx?sid=" + sid);
        o.Post(new Dictionary<string, string>(), "pass");
        Assert.Contains("processPurchase.aspx?sid=" + sid, o.Html);
        // The operator's pass sets auditstatus 1 and logs a message back to the applicant.
        Assert.Equal("1", Col("select auditstatus from purchase_session_lists where id=" + sid));
        Assert.Equal(staff.ToString(), Col("select max(toid) from purchase_log where appid=" + sid + " and fromid=" + op));

        // processing: the pen line switches supplier (10 a box, 3 boxes), the ink line gets 50% off (2.5 x 5)
        o.Get("/purchase/processPurchase.aspx?sid=" + sid);
        // The supplier and discount fields are named by their grid rows; index 0 is the pen line
        // and 1 the ink line.
        string[] supply = Regex.Matches(o.Html, "name=\"([^\"]*\\$supplyname)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        string[] discount = Regex.Matches(o.Html, "name=\"([^\"]*\\$discount)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        o.Post(new Dictionary<string, string> { { supply[0], s2.ToString() } }, eventTarget: supply[0]);
        // Switching pen to the second supplier gives 3 boxes at 10, shown as 30.
        Assert.Contains("value=\"30\"", o.Html);
        o.Post(new Dictionary<string, string> { { discount[1], "50" } }, "Button1");
        Assert.Contains("order.aspx", o.Url.AbsolutePath);
        // Ink at 50% is 2.5 × 5 × 0.5 = 6.25, so the order totals 30 + 6.25 = 36.25.
        Assert.Contains(">36.25<", o.Html);
        Assert.Contains("Best pen", o.Html);
        // The order shows applicant and user as "name/Bob".
        Assert.Contains("st" + Tag + "/Bob<", o.Html);

        // a line whose category has no supplier is saved without one
        int sid2 = Request(staff, 1);
        Site.Sql("insert into purchase_sessiondetails(sid,category3id,category3name,number) values(@s,@c,'Clip',2)", "@s", sid2, "@c", clip);
        o.Get("/purchase/processPurchase.aspx?sid=" + sid2);
        o.Post(new Dictionary<string, string>(), "Button1");
        Assert.Contains("order.aspx", o.Url.AbsolutePath);
    }

    [Fact]
    public void EachNewRequestLogNamesItsOwnApplicant()
    {
        User("a", "Sales", "staff"); User("b", "Sales", "staff");
        foreach (string name in new[] { "a", "b" })
        {
            Site s = As(name);
            s.Get("/purchase/AppPro.aspx");
            s.Post(new Dictionary<string, string> { { "txt_reason", "reason" + Tag } }, "Button2");
            string sid = Regex.Match(s.Html, "purchase_nextstep.aspx\\?sid=(\\d+)").Groups[1].Value;
            // Each log names its own applicant, so the second request does not carry the first
            // one's name.
            Assert.Equal(name + Tag + "提交了一个新的申请。", Col("select contents from purchase_log where appid=" + sid));
        }
    }

    [Fact]
    public void NextStepWithoutApproverAsksToChoose()
    {
        int staff = User("st", "Ops", "staff");
        int sid = Request(staff);
        Site s = As("st");
        s.Get("/purchase/purchase_nextstep.aspx?sid=" + sid);
        // An empty approver is refused and nothing is logged.
        s.Post(new Dictionary<string, string> { { "ddl_audit", "" } }, "btn_submit");
        Assert.Equal("请选择用户", s.Alert());
        Assert.Equal("0", Col("select count(*) from purchase_log where appid=" + sid));
    }

    [Fact]
    public void RequestNotSentToYouCannotBeApproved()
    {
        int staff = User("st", "Hr", "staff"), sup = User("sup", "Hr", "supervisor");
        User("other", "Hr", "supervisor");
        int sid = Request(staff);
        // Only sup is sent the request, so the other supervisor in the same department must be
        // turned away.
        SendTo(sid, sup);
        Site s = As("other");
        s.Get("/purchase/auditing.aspx?sid=" + sid);
        Assert.Equal("您无权处理此采购", s.Alert());
        // The pass button is rendered disabled, and the request is missing from the other
        // supervisor's list.
        Assert.Matches("name=\"[^\"]*pass\"[^>]*disabled", s.Html);
        Assert.DoesNotContain("auditing.aspx?sid=" + sid, s.Get("/purchase/AuditingList.aspx"));
    }

    [Fact]
    public void DenyEndsTheRequestAndTellsTheApplicant()
    {
        int staff = User("st", "It", "staff"), sup = User("sup", "It", "supervisor");
        int sid = Request(staff);
        SendTo(sid, sup);
        Site s = As("sup");
        s.Get("/purchase/auditing.aspx?sid=" + sid);
        s.Post(new Dictionary<string, string> { { "txt_auidtnote", "no" } }, "deny");
        Assert.EndsWith("AuditingList.aspx", s.Url.AbsolutePath);
        // Deny sets auditstatus -1 and logs back to the applicant; the request then shows in the
        // archive.
        Assert.Equal("-1", Col("select auditstatus from purchase_session_lists where id=" + sid));
        Assert.Equal(staff.ToString(), Col("select toid from purchase_log where appid=" + sid + " and fromid=" + sup));
        Assert.Contains("detail.aspx?sid=" + sid, s.Get("/purchase/AuditArchive.aspx"));
    }

    [Fact]
    public void DetailSendsToAnotherApprover()
    {
        int staff = User("st", "Qa", "staff"), mgr = User("mgr", "Qa", "manager");
        int sid = Request(staff);
        Site s = As("st");
        s.Get("/purchase/detail.aspx?sid=" + sid);
        Assert.Contains("reason" + Tag, s.Html);
        // Sending from the detail page logs exactly one row to the chosen manager.
        s.Post(new Dictionary<string, string> { { "ddl_to", mgr.ToString() }, { "txt_msg", "look" } }, "btn_msg");
        Assert.Equal("提交成功，请勿重复提交", s.Alert());
        Assert.Equal("1", Col("select count(*) from purchase_log where appid=" + sid + " and toid=" + mgr));
    }

    [Fact]
    public void MyListCancelsMyRequestAndKeepsToMine()
    {
        int staff = User("st", "Fin", "staff"), other = User("ot", "Fin", "staff");
        int mine = Request(staff), others = Request(other);
        Site s = As("st");
        s.Get("/purchase/mylist.aspx");
        Assert.DoesNotContain("detail.aspx?sid=" + others + "'", s.Html);
        // The staff list shows only the user's own request, and cancelling sets its process to 2.
        s.Post(new Dictionary<string, string>(), "btn_del");
        Assert.Equal("2", Col("select process from purchase_session_lists where id=" + mine));
        Assert.DoesNotContain("detail.aspx?sid=" + others + "'", s.Html);
    }

    [Fact]
    public void CancellingAFinishedRequestIsRefused()
    {
        int staff = User("st", "Law", "staff");
        int sid = Request(staff, 1);
        Site s = As("st");
        s.Get("/purchase/mylist.aspx");
        // An approved request is refused cancelling, and process keeps the 1 a new request starts
        // with.
        s.Post(new Dictionary<string, string>(), "btn_del");
        Assert.Equal("该记录已经完成，无法在进行取消操作", s.Alert());
        Assert.Equal("1", Col("select process from purchase_session_lists where id=" + sid));
    }

    [Fact]
    public void AllRequestsListShowsEveryonesAndCancels()
    {
        int staff = User("st", "Ops2", "staff");
        int sid = Request(staff);
        // The default sign-in sees every user's requests and can cancel them.
        Site s = Site.SignedIn();
        s.Get("/purchase/purchaselist.aspx");
        Assert.Contains("detail.aspx?sid=" + sid + "'", s.Html);
        s.Post(new Dictionary<string, string>(), "btn_del");
        Assert.Equal("2", Col("select process from purchase_session_lists where id=" + sid));
    }

    [Fact]
    public void SearchFindsByApplicantAndId()
    {
        int staff = User("st", "Buy", "staff");
        int sid = Request(staff);
        Site s = As("st");
        s.Get("/purchase/search.aspx");
        // Requests made by Request carry 'x' as the name this search matches.
        s.Post(new Dictionary<string, string> { { "txt_id", sid.ToString() }, { "txt_useitname", "x" } }, "Button3");
        Assert.Contains("detail.aspx?sid=" + sid + "\"", s.Html);
    }

    [Fact]
    public void MyMessagesListAndMarkRead()
    {
        int sup = User("sup", "Ship", "supervisor");
        int sid = Request(sup);
        SendTo(sid, sup);
        Site s = As("sup");
        s.Get("/purchase/Mymsg.aspx");
        Assert.Contains("please " + Tag, s.Html);
        // Marking read sets isread to 1 on the log row.
        s.Post(new Dictionary<string, string>(), eventTarget: Target(s, "lb_read"));
        Assert.Equal("1", Col("select isread from purchase_log where appid=" + sid));
    }

    [Fact]
    public void MasterShowsApprovalAndAdminLinksByRole()
    {
        User("st", "Art", "staff");
        string staff = As("st").Get("/purchase/Default.aspx");
        // A staff user gets neither the full list nor the admin link, while the default sign-in
        // gets both.
        Assert.DoesNotContain("purchaselist.aspx", staff);
        Assert.DoesNotContain("../admin/default.aspx", staff);
        string admin = Site.SignedIn().Get("/purchase/Default.aspx");
        Assert.Contains("purchaselist.aspx", admin);
        Assert.Contains("../admin/default.aspx", admin);
    }
}
