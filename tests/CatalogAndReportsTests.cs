/*
 * Drives the running purchase site over HTTP and checks both the rendered pages and the database
 * rows behind them for suppliers, products, merchants, store-out, reports, category and department
 * administration, the rule file and the user pickers. Each test seeds rows with Site.Sql or
 * Site.Id, signs in with Site.SignedIn, then walks pages with Get and Post while the Site keeps
 * the last response in Html. The regex helpers pick rows, inputs and attributes out of that HTML,
 * so form fields and postback targets can be named the way the page renders them. Every name a
 * test creates carries Tag, which keeps its rows apart from those of other tests sharing the same
 * database.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Suppliers, products, merchants, store-out, reports, catalog administration and the user pickers.</summary>
public class CatalogAndReportsTests
{
    /// <summary>
    /// Six hex characters of a new GUID, fixed once for the class because the field is static, so
    /// every test here shares one suffix; tests still keep apart by using different prefixes such
    /// as "sup", "pen" or "kind".
    /// </summary>
    private static readonly string Tag = Guid.NewGuid().ToString("N").Substring(0, 6);

    /// <summary>
    /// Runs the statement through Site.Sql and turns the single value it returns into a string, so
    /// numeric columns compare as text such as "2.5" or "0".
    /// </summary>
    private static string Col(string sql, params object[] nameValues)
    {
        return Convert.ToString(Site.Sql(sql, nameValues));
    }

    /// <summary>A request line of product for user in dept, filed today; returns the request id.</summary>
    private static int Request(string user, string dept, string product)
    {
        // The list row is tied to uid 1 and gets type "type"+Tag; the report chart test later
        // expects exactly one request under that type.
        int sid = Site.Id("insert into purchase_session_lists(uid,username,appusername,appdept,types) values(1,@u,@u,@d,@t)", "@u", user, "@d", dept, "@t", "type" + Tag);
        // One detail line of quantity 2 under category "group"+Tag, so each product, type, group
        // and department counts 1 in the reports.
        Site.Sql("insert into purchase_sessiondetails(sid,category2name,category3name,number,spec,piece) values(@s,@c,@p,2,'A4','box')",
            "@s", sid, "@c", "group" + Tag, "@p", product);
        return sid;
    }

    /// <summary>The first table row holding text.</summary>
    private static string Row(string html, string text)
    {
        // The lazy .*? with Singleline stops each match at the first closing tr, so a row spanning
        // several lines is still one match; First throws if no row holds the text.
        return Regex.Matches(html, "<tr[^>]*>.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text)).Value;
    }

    private static IEnumerable<string> Inputs(string html, string type)
    {
        // Keeps only tags containing type=" followed by the given type, so an empty type keeps
        // every input that has a type attribute, which Press relies on to search all buttons.
        return Regex.Matches(html, "<input[^>]*>").Cast<Match>().Select(m => m.Value).Where(t => t.Contains("type=\"" + type));
    }

    private static string Attr(string tag, string attr)
    {
        // The leading \s keeps a search for "name" from matching inside a longer attribute name
        // that ends with it; the first capture is the quoted value.
        return Regex.Match(tag, "\\s" + attr + "=\"([^\"]*)\"").Groups[1].Value;
    }

    /// <summary>Names of the text boxes in html, in order.</summary>
    private static string[] Texts(string html)
    {
        // Used on a cut of the page or a single row, so the index into the result picks a field by
        // its position on screen rather than by its generated name.
        return Inputs(html, "text").Select(t => Attr(t, "name")).ToArray();
    }

    /// <summary>Presses the button in html showing value as a browser does: a submit, or the __doPostBack it runs.</summary>
    private static void Press(Site s, string html, string value, Dictionary<string, string> fields = null)
    {
        // Matches on the value attribute, the caption the button shows; First throws when no
        // button has that caption.
        string tag = Inputs(html, "").First(t => Attr(t, "value") == value);
        // The tag is decoded first because the page may write the quotes of the onclick call as
        // entities, which would hide the two arguments from the pattern.
        Match pb = Regex.Match(WebUtility.HtmlDecode(tag), "__doPostBack\\('([^']*)','([^']*)'\\)");
        fields = fields ?? new Dictionary<string, string>();
        // A postback link carries its own target and argument, while a plain submit button is sent
        // by its name.
        if (pb.Success) s.Post(fields, eventTarget: pb.Groups[1].Value, eventArgument: pb.Groups[2].Value);
        else s.Post(fields, Attr(tag, "name"));
    }

    [Fact]
    public void SupplierIsAddedWithContactAndShown()
    {
        Site s = Site.SignedIn();
        // The page is loaded before posting so the Site holds that form and its hidden state to
        // post back.
        s.Get("/purchase/AddSupply.aspx");
        s.Post(new Dictionary<string, string> { { "supplyname", "sup" + Tag }, { "fullname", "Supplies " + Tag + " Ltd" }, { "zip", "100000" } }, "save");
        // Saving alone does not refresh the merchant list, so the test asserts the page's fixed
        // alert text and then reads the new id straight from the database.
        Assert.Equal("操作成功,只有刷新商户列表页面后才会显示", s.Alert());
        int sid = int.Parse(Col("select id from purchase_supply where supplyname=@n", "@n", "sup" + Tag));
        s.Get("/purchase/addcontact.aspx?sid=" + sid);
        s.Post(new Dictionary<string, string> { { "contactname", "Li " + Tag }, { "tel", "555-0101" } }, "save");
        Assert.Equal("操作成功,只有重新刷新商户信息后才会显示", s.Alert());
        s.Get("/purchase/Supply.aspx");
        // The cell pattern ends with "<" so a supplier whose name only begins with this one cannot
        // match.
        Press(s, Row(s.Html, "<td>sup" + Tag + "<"), "查看");
        Assert.Contains("Supplies " + Tag + " Ltd", s.Html);
        Assert.Contains("<td>555-0101</td>", s.Html);
        // The contact link must carry the supplier id followed by a closing quote, so a longer id
        // with the same leading digits would not pass.
        Assert.Contains("addcontact.aspx?sid=" + sid + "'", s.Html);
    }

    [Fact]
    public void SupplierProductNeedsSupplierAndCategory()
    {
        // Supplier and category are inserted directly, leaving the form test to check only the two
        // required choices.
        int sid = Site.Id("insert into purchase_supply(supplyname) values(@n)", "@n", "psup" + Tag);
        int cid = Site.Id("insert into purchase_categories(catname,parentid,orderid,depth) values(@n,0,0,2)", "@n", "pcat" + Tag);
        Site s = Site.SignedIn();
        s.Get("/purchase/product.aspx");
        var f = new Dictionary<string, string> { { "txt_productname", "pen" + Tag }, { "txt_price", "2.5" }, { "txt_unit", "pcs" } };
        // With no supplier chosen the page refuses; the test adds the supplier and then the
        // category one post at a time to reach each refusal in order.
        s.Post(f, "btn_add");
        Assert.Equal("请选择一个商户", s.Alert());
        f["ddl_supply"] = sid.ToString();
        s.Post(f, "btn_add");
        Assert.Equal("请选择一个类别", s.Alert());
        // The rejected posts must not have written a product row.
        Assert.Equal("0", Col("select count(*) from purchase_product where sid=@s", "@s", sid));
        f["ddl_category3"] = cid.ToString();
        s.Post(f, "btn_add");
        Assert.Equal("2.5", Col("select price from purchase_product where sid=@s and catid=@c and productname=@n", "@s", sid, "@c", cid, "@n", "pen" + Tag));
        // The list row shows supplier, category and product in adjacent cells.
        Assert.Contains("<td>psup" + Tag + "</td><td>pcat" + Tag + "</td><td>pen" + Tag + "</td>", s.Html);
    }

    [Fact]
    public void MerchantsAreSearchedAndListed()
    {
        // Two merchants whose names differ only in the suffix let the search tell a prefix match
        // from an exact one.
        foreach (string i in new[] { "01", "07" })
            Site.Sql("insert into purchase_merchant_list(company,username,tel,address) values(@c,'Wang','555','Road 1')", "@c", "m" + Tag + "-" + i);
        Site s = Site.SignedIn();
        s.Get("/purchase/Merchant.aspx");
        // Searching by the shared prefix finds both; the assertion checks only the first.
        s.Post(new Dictionary<string, string> { { "txt_key", "m" + Tag } }, "Button1");
        Assert.Contains("m" + Tag + "-01<", s.Html);
        s.Post(new Dictionary<string, string> { { "txt_key", "m" + Tag + "-07" } }, "Button1");
        Assert.Contains("m" + Tag + "-07<", s.Html);
        Assert.DoesNotContain("m" + Tag + "-01<", s.Html);
        // The ajax picker renders each merchant as a div whose onclick passes company, contact,
        // phone and address joined by commas, with the quotes written as entities.
        s.Get("/purchase/GetAjax_merchant.aspx");
        Assert.Contains("<div onclick=\"o(&quot;m" + Tag + "-07,Wang,555,Road 1&quot;)\">m" + Tag + "-07</div>", s.Html);
    }

    [Fact]
    public void MerchantPagesFollowTheQueryString()
    {
        // Adds 21 rows, so the table has at least 21 and a second page must exist.
        for (int i = 0; i < 21; i++)
            Site.Sql("insert into purchase_merchant_list(company) values(@c)", "@c", "page" + Tag + "-" + i);
        // Read in the order a plain select returns, which the test expects the page to follow:
        // index 20 is the first row of page 2 and index 19 the last of page 1, so 20 rows to a
        // page.
        var all = Site.Query("select company from purchase_merchant_list");
        Site s = Site.SignedIn();
        s.Get("/purchase/Merchant.aspx?page=2");
        Assert.Contains(">" + all.Rows[20][0] + "<", s.Html);
        Assert.DoesNotContain(">" + all.Rows[19][0] + "<", s.Html);
    }

    [Fact]
    public void StoreOutFiltersAndExports()
    {
        // Two requests differing in user, department and product; the first filter must keep only
        // the first.
        Request("ann" + Tag, "Sales" + Tag, "paper" + Tag);
        int other = Request("bob" + Tag, "Works" + Tag, "toner" + Tag);
        string today = DateTime.Today.ToString("yyyy-MM-dd");
        Site s = Site.SignedIn();
        s.Get("/purchase/Storeout.aspx");
        // Product is filtered by the partial name "paper" while the dates are today only, the day
        // Request files on.
        s.Post(new Dictionary<string, string> { { "txt_username", "ann" + Tag }, { "txt_dept", "Sales" + Tag }, { "txt_productname", "paper" },
            { "txt_start", today }, { "txt_end", today } }, "Button1");
        Assert.Contains("paper" + Tag, s.Html);
        Assert.DoesNotContain("toner" + Tag, s.Html);
        // Clearing the text filters and giving only the request id must show the other request
        // alone.
        s.Post(new Dictionary<string, string> { { "txt_username", "" }, { "txt_dept", "" }, { "txt_productname", "" }, { "txt_sid", other.ToString() } }, "Button1");
        Assert.Contains("toner" + Tag, s.Html);
        Assert.DoesNotContain("paper" + Tag, s.Html);
        // The export response holds the data and a column header but no form, which is what tells
        // it apart from the ordinary page.
        Press(s, s.Html, "导出Excel");
        Assert.Contains("toner" + Tag, s.Html);
        Assert.Contains("申请单号", s.Html);
        Assert.DoesNotContain("<form", s.Html);
    }

    [Fact]
    public void ReportsCountRequestsPerProduct()
    {
        Request("cat" + Tag, "Dev" + Tag, "ink" + Tag);
        Site s = Site.SignedIn();
        s.Get("/purchase/Reports.aspx");
        // The reports page links to the chart page.
        Assert.Contains("Reports_chart.aspx", s.Html);
        // The table header cell holds the product and the next cell its count, 1 from the single
        // detail line.
        Assert.Contains("<th>ink" + Tag + "</th><td>1</td>", s.Html);
        Assert.Contains("chart-column", s.Html);
        // Posting with no button changes the two radio lists; the test expects a pie chart and no
        // product row for the other type view.
        s.Post(new Dictionary<string, string> { { "rbl_types", "1" }, { "rbl_charttype", "pie" } });
        Assert.Contains("chart-pie", s.Html);
        Assert.DoesNotContain("ink" + Tag, s.Html);
    }

    [Fact]
    public void ReportChartsCountRequestsInTheDateRange()
    {
        Request("dan" + Tag, "Lab" + Tag, "glue" + Tag);
        Site s = Site.SignedIn();
        s.Get("/purchase/Reports_chart.aspx");
        // The date box defaults to today, the day the request was filed.
        Assert.Contains("value=\"" + DateTime.Today.ToString("yyyy-MM-dd") + "\"", s.Html);
        // Department, type, group and product each show a count of 1 for the one request Request
        // made.
        foreach (string x in new[] { "Lab", "type", "group", "glue" })
            Assert.Contains("<th>" + x + Tag + "</th><td>1</td>", s.Html);
        // Button8 moves the start date back seven days, and today's request is still inside the
        // range.
        s.Post(new Dictionary<string, string>(), "Button8");
        Assert.Contains("value=\"" + DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd") + "\"", s.Html);
        Assert.Contains("<th>glue" + Tag + "</th>", s.Html);
        // Button3 chooses a range that must leave out today's request.
        s.Post(new Dictionary<string, string>(), "Button3");
        Assert.DoesNotContain("glue" + Tag, s.Html);
    }

    [Fact]
    public void CategoriesAreAddedWithTypeAndReordered()
    {
        Site s = Site.SignedIn();
        s.Get("/admin/categories.aspx");
        // The page is cut at DetailsView1 so that only the insert form's text boxes are taken: the
        // first is the name and the second the order.
        string[] t = Texts(s.Html.Substring(s.Html.IndexOf("DetailsView1")));
        // DropDownList1 value 2 is the type; the added row must then show the type's label and
        // store 2.
        Press(s, s.Html, "添加", new Dictionary<string, string> { { t[0], "kind" + Tag }, { "DropDownList1", "2" }, { t[1], "5" } });
        Assert.Equal("2", Col("select types from purchase_categories where catname=@n", "@n", "kind" + Tag));
        Assert.Contains("IT设备", Row(s.Html, "kind" + Tag));
        // The grid row holds its own order box, posted with btn_updatecat to save the new order.
        s.Post(new Dictionary<string, string> { { Texts(Row(s.Html, "kind" + Tag))[0], "7" } }, "btn_updatecat");
        Assert.Equal("7", Col("select orderid from purchase_categories where catname=@n", "@n", "kind" + Tag));
    }

    [Fact]
    public void CategoryLevelsAreAddedWithResponsibleUsers()
    {
        Site s = Site.SignedIn();
        s.Get("/admin/category1.aspx");
        // A top category is added and looked up by name with parentid 0.
        s.Post(new Dictionary<string, string> { { "txt_catname", "top" + Tag }, { "txt_orderid", "1" } }, "btnAdd");
        Assert.Contains("top" + Tag, s.Html);
        string top = Col("select id from purchase_categories where catname=@n and parentid=0", "@n", "top" + Tag);
        s.Get("/admin/categories2.aspx");
        // The responsible users list names admin and a user that does not exist.
        s.Post(new Dictionary<string, string> { { "ddl_parentcategory", top }, { "txt_catname", "mid" + Tag }, { "txt_usernames", "admin;nobody" + Tag } }, "btnAdd");
        // Only admin's id is stored, between semicolons, so the unknown name is dropped.
        Assert.Equal(";1;", Col("select uids from purchase_categories where catname=@n and parentid=@p", "@n", "mid" + Tag, "@p", top));
        string mid = Col("select id from purchase_categories where catname=@n", "@n", "mid" + Tag);
        s.Get("/admin/categories3.aspx");
        // This post selects the top category without a button, so the page can fill the middle
        // dropdown before the next post.
        s.Post(new Dictionary<string, string> { { "ddl_parentcategory", top } });
        // An empty price is refused before anything is saved.
        s.Post(new Dictionary<string, string> { { "ddl_midparentcategory", mid }, { "txt_catname", "leaf" + Tag }, { "priece", "" } }, "btnAdd");
        Assert.Equal("请填写正确的价格", s.Alert());
        s.Post(new Dictionary<string, string> { { "ddl_midparentcategory", mid }, { "txt_catname", "leaf" + Tag }, { "code", "C-9" },
            { "spec", "A4" }, { "piece", "box" }, { "priece", "3.5" } }, "btnAdd");
        Assert.Equal("操作成功", s.Alert());
        Assert.Contains("<td>leaf" + Tag + "</td>", s.Html);
        // The leaf is stored at depth 2 under the middle category with its unit and price.
        Assert.Equal("box", Col("select piece from purchase_categories where parentid=@p and depth=2", "@p", mid));
        Assert.Equal("3.5", Col("select price from purchase_categories where parentid=@p", "@p", mid));
    }

    [Fact]
    public void CategoryTypeIsChangedInTheGrid()
    {
        // This row is inserted without types, so editing it first covers a row whose type is
        // missing before the paper row is edited.
        Site.Sql("insert into purchase_categories(catname,parentid,orderid,depth) values(@n,0,0,1)", "@n", "blank" + Tag);
        Site.Sql("insert into purchase_categories(catname,parentid,orderid,types) values(@n,0,0,1)", "@n", "paper" + Tag);
        Site s = Site.SignedIn();
        s.Get("/admin/categories.aspx");
        Press(s, Row(s.Html, "blank" + Tag), "编辑");
        Press(s, Row(s.Html, "paper" + Tag), "编辑");
        string row = Row(s.Html, "paper" + Tag);
        // The type dropdown in edit mode preselects the stored type 1.
        Assert.Contains("<option selected=\"selected\" value=\"1\">", row);
        // The first text box of the edited row is the name; the new type comes from ddl_types.
        Press(s, row, "更新", new Dictionary<string, string> { { Texts(row)[0], "laptop" + Tag }, { "ddl_types", "2" } });
        Assert.Equal("2", Col("select types from purchase_categories where catname=@n", "@n", "laptop" + Tag));
    }

    [Fact]
    public void LevelTwoCategoryIsEditedInTheGrid()
    {
        // A parent at depth 0 and a child at depth 1, the level this grid edits.
        int top = Site.Id("insert into purchase_categories(catname,parentid,orderid,depth) values(@n,0,0,0)", "@n", "up" + Tag);
        Site.Sql("insert into purchase_categories(catname,parentid,orderid,depth) values(@n,@p,0,1)", "@n", "sub" + Tag, "@p", top);
        Site s = Site.SignedIn();
        s.Get("/admin/categories2.aspx");
        Press(s, Row(s.Html, "sub" + Tag), "编辑");
        string row = Row(s.Html, "sub" + Tag);
        // The second text box holds the user names; the unknown user is dropped and admin is
        // stored by name between semicolons.
        Press(s, row, "更新", new Dictionary<string, string> { { Texts(row)[0], "sub2" + Tag }, { Texts(row)[1], "admin;nobody" + Tag } });
        Assert.Equal(";admin;", Col("select usernames from purchase_categories where catname=@n", "@n", "sub2" + Tag));
    }

    [Fact]
    public void ProductsAreAddedEditedListedAndDeleted()
    {
        // The category id goes in ddl_types, the field the product form uses for the category.
        int cid = Site.Id("insert into purchase_categories(catname,parentid,orderid,types) values(@n,0,0,1)", "@n", "stock" + Tag);
        Site s = Site.SignedIn();
        s.Get("/admin/productsmgr.aspx");
        s.Post(new Dictionary<string, string> { { "ddl_types", cid.ToString() }, { "txt_productname", "clip" + Tag }, { "txt_code", "K-1" },
            { "txt_price", "9.5" }, { "txt_storein", "3" } }, "Button1");
        Assert.Equal("操作成功", s.Alert());
        int id = int.Parse(Col("select id from purchase_products where productname=@n", "@n", "clip" + Tag));
        // Opening with proid loads the product for editing, with its code filled in.
        s.Get("/admin/productsmgr.aspx?proid=" + id);
        Assert.Contains("value=\"K-1\"", s.Html);
        // Only the name is posted, and the code must stay as it was.
        s.Post(new Dictionary<string, string> { { "txt_productname", "clip2" + Tag } }, "Button1");
        Assert.Equal("K-1|clip2" + Tag, Col("select code+'|'+productname from purchase_products where id=@i", "@i", id));
        s.Get("/admin/productslist.aspx");
        // The product's checkbox is found in its row, and its name is posted with the product id
        // as value.
        string box = Attr(Inputs(Row(s.Html, "clip2" + Tag), "checkbox").First(), "name");
        s.Post(new Dictionary<string, string> { { box, id.ToString() } }, "btn_del");
        Assert.Equal("操作成功", s.Alert());
        Assert.Equal("0", Col("select count(*) from purchase_products where id=@i", "@i", id));
    }

    [Fact]
    public void RulesSavedUnchangedStayTheSame()
    {
        // The rule file sits under App_Data of the site directory given by PURCHASE_SITEDIR.
        string path = Path.Combine(Environment.GetEnvironmentVariable("PURCHASE_SITEDIR"), "App_Data", "rule.txt");
        string rules = File.ReadAllText(path);
        DateTime before = File.GetLastWriteTimeUtc(path);
        Site s = Site.SignedIn();
        s.Get("/admin/ruleconfig.aspx");
        // Saving with no edits must write the file again, newer time stamp, while leaving its
        // content exactly as read before.
        s.Post(new Dictionary<string, string>(), "Button1");
        Assert.True(File.GetLastWriteTimeUtc(path) > before);
        Assert.Equal(rules, File.ReadAllText(path));
    }

    [Fact]
    public void AboutPageCarriesItsScript()
    {
        Site s = Site.SignedIn();
        s.Get("/admin/about.aspx");
        // The about page keeps its contents element and its version check script.
        Assert.Contains("id=\"contents\"", s.Html);
        Assert.Contains("function checkver(d)", s.Html);
    }

    [Fact]
    public void DepartmentsAreAddedEditedAndShownAsTree()
    {
        Site s = Site.SignedIn();
        s.Get("/admin/dept.aspx");
        // The insert form's text boxes are name, parent id and order, in that order.
        string[] t = Texts(s.Html.Substring(s.Html.IndexOf("DetailsView1")));
        Press(s, s.Html, "添加", new Dictionary<string, string> { { t[0], "dep" + Tag }, { t[1], "1" }, { t[2], "9" } });
        // The new department is looked up with parent 1, the value posted as its parent.
        string id = Col("select id from users_dept where catname=@n and parentid=1", "@n", "dep" + Tag);
        Press(s, Row(s.Html, "dep" + Tag), "编辑");
        string row = Row(s.Html, "dep" + Tag);
        Press(s, row, "更新", new Dictionary<string, string> { { Texts(row)[0], "dept" + Tag } });
        Assert.Equal("dept" + Tag, Col("select catname from users_dept where id=@i", "@i", id));
        s.Get("/admin/deptmgr.aspx");
        // The department tree links each node to dept.aspx with its id, and shows its new name as
        // the link text.
        Assert.Matches("dept\\.aspx\\?id=" + id + "\"[^>]*>dept" + Tag + "<", s.Html);
    }

    [Fact]
    public void UserPickersReturnTheChosenUser()
    {
        // The display name holds an apostrophe, so the value each picker writes into its script
        // must be escaped.
        Site.Sql("insert into users_users(username,loginname,staffcode,displayname,department,email) values(@n,'','',@d,'Sales','o@example.com')", "@n", "pick" + Tag, "@d", "O'Neil");
        // Each case gives the picker page, the value its list item carries with fields joined by
        // "$", and the opener function it calls; the two pages order the fields differently.
        foreach (var p in new[] { new[] { "accountsystem/Popup.aspx", "pick" + Tag + "$O'Neil$Sales$o@example.com", "SetValue" },
            new[] { "appform/Pop2.aspx", "O'Neil$pick" + Tag + "$o@example.com$$Sales", "SetOpValue" } })
        {
            Site s = Site.SignedIn();
            s.Get("/" + p[0]);
            s.Post(new Dictionary<string, string> { { "txtAD", "pick" + Tag } }, "Search");
            // The page is decoded because the apostrophe in the option value may be written as an
            // entity.
            Assert.Contains("value=\"" + p[1] + "\"", WebUtility.HtmlDecode(s.Html));
            // The found user is moved from the left list to the chosen list before closing.
            s.Post(new Dictionary<string, string> { { "left", p[1] } }, "move");
            s.Post(new Dictionary<string, string>(), "Close");
            // The pattern takes the quoted argument, allowing backslash escapes, and
            // Regex.Unescape undoes them, so the apostrophe comes back as written.
            Assert.Equal(p[1], Regex.Unescape(Regex.Match(s.Html, "window\\.opener\\." + p[2] + "\\('((?:[^'\\\\]|\\\\.)*)'\\)").Groups[1].Value));
        }
    }
}
