using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

// All tests share one database and one site (whose web.config a test may rewrite): run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A browser for the tests: keeps cookies, GETs pages and posts their form back the way a browser does
/// (hidden fields, current field values, the pressed button or __EVENTTARGET). ./test.sh sets PURCHASE_SITE.
/// </summary>
public class Site
{
    public static readonly string Root = (Environment.GetEnvironmentVariable("PURCHASE_SITE") ?? "http://127.0.0.1:8080/").TrimEnd('/') + "/";
    private readonly HttpClient client;
    public string Html = "";
    public Uri Url;

    public Site()
    {
        client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        client.Timeout = TimeSpan.FromMinutes(2);
    }

    /// <summary>A browser signed in as the given user (the seeded administrator by default).</summary>
    public static Site SignedIn(string username = "admin", string password = "admin")
    {
        Site s = new Site();
        s.Get("login.aspx");
        s.Post(new Dictionary<string, string> { { "txt_username", username }, { "txt_pwd", password } }, "Button1");
        Assert.DoesNotContain("txt_pwd", s.Html);
        return s;
    }

    public string Get(string path)
    {
        return Send(new HttpRequestMessage(HttpMethod.Get, new Uri(Url ?? new Uri(Root), path.StartsWith("/") ? Root + path.Substring(1) : path)));
    }

    /// <summary>
    /// Posts the page's form. Fields are matched by the end of their name (ctl00$ContentPlaceHolder1$x -> x);
    /// button is the end of the pressed submit button's name, or null with eventTarget for a __doPostBack.
    /// </summary>
    public string Post(Dictionary<string, string> fields, string button = null, string eventTarget = null, string eventArgument = "")
    {
        var values = FormValues();
        foreach (var f in fields)
            values[FullName(f.Key)] = f.Value;
        if (button != null)
            values[FullName(button)] = Regex.Match(Html, "name=\"" + Regex.Escape(FullName(button)) + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value;
        if (eventTarget != null)
        {
            values["__EVENTTARGET"] = eventTarget.Contains("$") ? eventTarget : FullName(eventTarget);
            values["__EVENTARGUMENT"] = eventArgument;
        }
        string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
        var req = new HttpRequestMessage(HttpMethod.Post, new Uri(Url, action));
        req.Content = new FormUrlEncodedContent(values);
        return Send(req);
    }

    private string Send(HttpRequestMessage req)
    {
        HttpResponseMessage resp = client.SendAsync(req).Result;
        Url = resp.RequestMessage.RequestUri;
        Html = resp.Content.ReadAsStringAsync().Result;
        Assert.True(resp.IsSuccessStatusCode, (int)resp.StatusCode + " " + Url + "\n" + Html);
        Assert.DoesNotContain("Server Error in", Html);
        return Html;
    }

    /// <summary>The full name of the form field whose name ends with the given one.</summary>
    public string FullName(string name)
    {
        foreach (Match m in Regex.Matches(Html, "name=\"([^\"]+)\""))
        {
            string n = m.Groups[1].Value;
            if (n == name || n.EndsWith("$" + name))
                return n;
        }
        return name;
    }

    private Dictionary<string, string> FormValues()
    {
        var values = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            string tag = m.Value;
            string name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLower();
            if (name == null || type == "submit" || type == "button" || type == "image") continue;
            if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(tag, "checked", RegexOptions.IgnoreCase)) continue;
            values[name] = WebUtility.HtmlDecode(Attr(tag, "value") ?? (type == "checkbox" ? "on" : ""));
        }
        foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            Match sel = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"|<option[^>]*value=\"([^\"]*)\"[^>]*selected");
            Match first = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
            if (sel.Success) values[m.Groups[1].Value] = WebUtility.HtmlDecode(sel.Groups[1].Value + sel.Groups[2].Value);
            else if (first.Success && !Regex.IsMatch(m.Value, "multiple|size=", RegexOptions.IgnoreCase)) values[m.Groups[1].Value] = WebUtility.HtmlDecode(first.Groups[1].Value);
        }
        // as a browser: the newline right after <textarea> is dropped, line breaks go back as CRLF
        foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>\r?\n?(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            values[m.Groups[1].Value] = Regex.Replace(WebUtility.HtmlDecode(m.Groups[2].Value), "\r?\n", "\r\n");
        return values;
    }

    private static string Attr(string tag, string attr)
    {
        Match m = Regex.Match(tag, "\\s" + attr + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? m.Groups[1].Value : null;
    }

    /// <summary>The alert text the page shows through Helper.Result and its kin.</summary>
    public string Alert()
    {
        return Regex.Unescape(Regex.Match(Html, "alert\\('((?:[^'\\\\]|\\\\.)*)'\\)").Groups[1].Value);
    }

    /// <summary>Runs parameterised SQL (name, value, name, value...) through DBHelper; the first value back.</summary>
    public static object Sql(string sql, params object[] nameValues)
    {
        var ps = new List<SqlParameter>();
        for (int i = 0; i < nameValues.Length; i += 2)
            ps.Add(new SqlParameter((string)nameValues[i], nameValues[i + 1]));
        return DBHelper.Instance.ExeScalar(sql, ps.ToArray());
    }

    /// <summary>Runs an insert and returns the new identity.</summary>
    public static int Id(string insert, params object[] nameValues)
    {
        return Convert.ToInt32(Sql(insert + " select scope_identity()", nameValues));
    }

    /// <summary>Reads the stand-in database through the product's own DBHelper.</summary>
    public static DataTable Query(string sql)
    {
        return DBHelper.Instance.ExeDataSet(sql).Tables[0];
    }
}
