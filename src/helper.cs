/*
 * Shared static helpers for the web pages. They show browser alerts through startup scripts, cache
 * DataSets by key with prefix-based clearing, and read name/value tables from XML files. They also
 * read and write web.config appSettings and send HTML mail with settings taken from an XML file.
 * LogText and AppStatus turn stored status codes into display text and HTML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Net.Mail;
using System.Web;
using System.Web.Caching;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// 公共方法: 提示, 缓存, XML 配置, web.config, 邮件
/// </summary>
public class Helper
{
    public static string GetCon()
    {
        // Throws NullReferenceException when no connection string named ConnectionString is
        // configured.
        return ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
    }

    /// <summary>
    /// 是否使用 AD 域账号登录 (appSettings isusead = 1)
    /// </summary>
    public static bool IsUseAd
    {
        // A missing key yields "", so AD mode is off unless the setting is exactly "1".
        get { return GetWebconfig("isusead") == "1"; }
    }

    private static string Alert(string msg)
    {
        // The message is JavaScript-encoded so quotes and line breaks stay inside the
        // single-quoted literal.
        return "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');";
    }

    public static void Result(Page page, string msg)
    {
        // All alert helpers use the key "result" with the page type. A second call in the same
        // request is ignored, so only the first message appears.
        page.ClientScript.RegisterStartupScript(page.GetType(), "result", Alert(msg), true);
    }

    public static void Result(Page page, string msg, string url)
    {
        page.ClientScript.RegisterStartupScript(page.GetType(), "result",
            Alert(msg) + "window.location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';", true);
    }

    public static void ResultAjax(Page page, string msg)
    {
        // ScriptManager registration lets the alert run after partial postbacks. Pages without a
        // ScriptManager fall back to Result.
        if (ScriptManager.GetCurrent(page) == null) { Result(page, msg); return; }
        ScriptManager.RegisterStartupScript(page, page.GetType(), "result", Alert(msg), true);
    }

    public static void ResultAjax(Page page, string msg, string url)
    {
        if (ScriptManager.GetCurrent(page) == null) { Result(page, msg, url); return; }
        ScriptManager.RegisterStartupScript(page, page.GetType(), "result",
            Alert(msg) + "window.location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';", true);
    }

    public static void ResultRefresh(Page page, string msg)
    {
        // After the alert the page reloads its own URL.
        page.ClientScript.RegisterStartupScript(page.GetType(), "result", Alert(msg) + "window.location.href=window.location.href;", true);
    }

    /// <summary>
    /// 缓存 sql 的 DataSet
    /// </summary>
    public static object GetCache(string key, string sql)
    {
        // On a miss the SQL runs and its DataSet is stored with no expiry. It stays until Refresh
        // removes it or the cache evicts it; callers cast the returned object.
        object o = HttpRuntime.Cache[key];
        if (o == null)
        {
            o = DBHelper.Instance.ExeDataSet(sql);
            HttpRuntime.Cache.Insert(key, o);
        }
        return o;
    }

    /// <summary>
    /// 清除以 prefix 开头的缓存
    /// </summary>
    public static void Refresh(string prefix)
    {
        // Keys are gathered first and removed afterwards, so the cache is not modified during its
        // own enumeration. For example, prefix "users_users_" removes every key that starts with
        // it.
        List<string> keys = new List<string>();
        foreach (DictionaryEntry entry in HttpRuntime.Cache)
        {
            if (entry.Key.ToString().StartsWith(prefix))
                keys.Add(entry.Key.ToString());
        }
        foreach (string key in keys)
            HttpRuntime.Cache.Remove(key);
    }

    public static DataSet Readxml(string path)
    {
        DataSet ds = new DataSet();
        // MapPath turns a virtual path such as "~/app_data/email.xml" into a file path on the
        // server.
        ds.ReadXml(HttpContext.Current.Server.MapPath(path));
        return ds;
    }

    public static void ReadDataFromXml(ListControl lc, string path)
    {
        // The first table must have columns named name and value.
        lc.DataSource = Readxml(path).Tables[0];
        lc.DataTextField = "name";
        lc.DataValueField = "value";
        lc.DataBind();
    }

    public static DataTable ReadConfigXml(string path)
    {
        return Readxml(path).Tables[0];
    }

    /// <summary>
    /// name/value 配置表中 key 的值
    /// </summary>
    public static object ReadConfigValue(DataTable dt, string key)
    {
        // The first row whose name matches wins. A missing key returns "" rather than null.
        foreach (DataRow dr in dt.Rows)
        {
            if (dr["name"].ToString() == key)
                return dr["value"];
        }
        return "";
    }

    public static string GetWebconfig(string key)
    {
        return WebConfigurationManager.AppSettings[key] ?? "";
    }

    public static void UpdateWebconfig(string key, string value)
    {
        // The key must already exist in appSettings, or Settings[key] is null and the assignment
        // throws. Saving rewrites web.config, which ASP.NET treats as a configuration change that
        // restarts the application.
        Configuration config = WebConfigurationManager.OpenWebConfiguration("~");
        config.AppSettings.Settings[key].Value = value;
        config.Save(ConfigurationSaveMode.Modified);
    }

    /// <summary>
    /// 按 ~/app_data/email.xml (用户名, 密码, SMTP 服务器[:端口], 发件地址, 发件人) 发送 HTML 邮件
    /// </summary>
    public static void Sendmail(string to, string subject, string body)
    {
        DataTable dt = Readxml("~/app_data/email.xml").Tables[0];
        // Rows are read by position, so the XML must list its five entries in the order the
        // summary gives. "host:587" yields port 587, and "host" alone uses port 25.
        string[] smtp = dt.Rows[2]["value"].ToString().Split(':');
        MailMessage mail = new MailMessage(new MailAddress(dt.Rows[3]["value"].ToString(), dt.Rows[4]["value"].ToString()), new MailAddress(to));
        mail.Subject = subject;
        mail.Body = body;
        mail.IsBodyHtml = true;
        SmtpClient client = new SmtpClient(smtp[0], smtp.Length > 1 ? int.Parse(smtp[1]) : 25);
        // Credentials are set only when the first row (the user name) is non-empty; otherwise mail
        // is sent without a login.
        if (dt.Rows[0]["value"].ToString() != "")
            client.Credentials = new System.Net.NetworkCredential(dt.Rows[0]["value"].ToString(), dt.Rows[1]["value"].ToString());
        client.Send(mail);
    }
}

public static class LogText
{
    /// <summary>
    /// Built on each read from the current user's name, so it always reflects the signed-in user.
    /// </summary>
    public static string New { get { return UserHelper.GetUserName + "提交了一个新的申请。"; } }
}

public class AppStatus
{
  
    public string ReceiveStatus(object _status)
    {
        // Codes "0" and "1" both display as Accepted, in green and blue; null or any other code
        // gives "".
        if (_status == null) return "";
        if (_status.ToString()== "0")
        {
              return  "<font color=green>Accepted </font>";
           
                
        }
        else if (_status.ToString() == "1") 
        {
            return "<font color=blue>Accepted </font>";
        
        }
        else if (_status.ToString() == "2") 
        {
            return "<font color=red>Rejected </font>";
        }
        return "";
    }
    /// <summary>
    /// Codes 1, -1, 0, -2 and -9 each get their own colored label. Any other value, including "" or
    /// null, falls through to the gray cancelled label.
    /// </summary>
    public static string GetAudit(string status)
    {
        if (status == "1")
            return " <span style='color:green'>同意</span>";
        if (status == "-1")
            return " <span style='color:red'>拒绝</span>";
        
       
        if (status == "0")
            return " <span style='color:blue'>等待中</span>";
        if (status == "-2")
            return " <span style='color:Orange'>部分拒绝</span>";
        
        
        if (status == "-9")
        {
            return " <span style='color:gray'>--</span>";
        }
        return " <span style='color:gray'>取消</span>";
    }
    public static string GetProcess(string process)
    {
        string str = "";
        // Codes 2 and 4 share the cancelled text in gray and red, and 3 and 5 share the updated
        // text. Unknown codes return "".
        switch (process)
        {
            case "1":
                str = "<span style='color:green'>正常</span>";
                break;
            case "2":
                str = "<span style='color:gray'>已取消</span>";
                break;
            case "3":
                str = "<span style='color:red'>有更新</span>";
                break;
            case "4":
                str = "<span style='color:red'>已取消</span>";
                break;
            case "5":
                str = "<span style='color:red'>有更新</span>";
                break;
            case "6":
                str = "<span style='color:black'>已经完成</span>";
                break;
            default:
                break;
        }
        return str;
    }
    /// <summary>
    /// Appends three items without clearing the list first. Their values 1, -1 and 0 match the
    /// codes GetAudit displays.
    /// </summary>
    public static void FillAuditStatus(ListControl status)
    {
        ListItem pass = new ListItem("Pass", "1");
        pass.Attributes.Add("style", "color:green");
        ListItem deny = new ListItem("Deny", "-1");
        deny.Attributes.Add("style", "color:red");
        ListItem wait = new ListItem("Wait", "0");
        wait.Attributes.Add("style", "color:orange");

        status.Items.Add(pass);
        status.Items.Add(deny);
        status.Items.Add(wait);

    }

}
