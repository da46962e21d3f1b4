/*
 * Holds message templates and category names, and writes audit rows through
 * DBHelper.Instance.ExeNonquery using parameterised statements. LogTip title fields and content
 * properties are string.Format patterns that a caller fills in before passing the text to
 * InsertLog as contents. The shorter InsertLog overloads forward to the six-argument form with
 * fromid and toid fixed at "0". Each insert reads HttpContext.Current or UserHelper, so these
 * methods expect to run during a web request.
 */
using System;
using System.Web;
using System.Data.SqlClient;

/// <summary>
/// The Content strings read DateTime.Now each time they are read, so each message shows the time
/// it was formatted. {0} and {1} are string.Format slots.
/// </summary>
public class LogTip
{
	public LogTip()
	{ }

    ///加班日志
    public static string OvertimeNewTipTitle = "{0}申请ID为{1}的加班单";
    public static string OvertimeNewTipContent { get { return "{0}于" + System.DateTime.Now + " 申请了ID为{1}的加班单"; } }

    ///取消加班单日志
    public static string OvertimeCancelTipTitle = "{0}取消ID为{1}的加班单";
    public static string OvertimeCancelTipContent { get { return "{0}于" + System.DateTime.Now + " 取消了ID为{1}的加班单"; } }


    ////采购
    public static string OvertimeDeleteTipTitle = "新采购ID:";
    public static string OvertimeDeleteTipContent { get { return "于" + System.DateTime.Now + " 采购了新的系统"; } }

    ///取消请假单日志
    public static string LeaveCancelTipTitle = "{0}取消ID为{1}的请假单";
    public static string LeaveCancelTipContent { get { return "{0}于" + System.DateTime.Now + " 取消了ID为{1}的请假单"; } }
}


/// <summary>
/// Fixed category strings. Each value is spelled the same as its field name.
/// </summary>
public class LogType
{
    public LogType()
    { }
    public static string Overtime = "Overtime";
    public static string Leave = "Leave";
    public static string Audit = "Audit";
    public static string ImportMember = "ImportMember";
    public static string ImportLeave = "ImportLeave";
    public static string ImportOvertime = "ImportOvertime";
  
}
public class LogHelper
{
    /// <summary>
    /// Takes the operator name from UserHelper.GetUserName and passes types on as the result
    /// column. fromid and toid are both set to "0".
    /// </summary>
    public static void InsertLog(string appid, string contents, string types)
    {
        InsertLog(appid, UserHelper.GetUserName, contents, types, "0", "0");
    }
    /// <summary>
    /// Works like the three-argument form, except that the operator name comes from the caller
    /// instead of UserHelper.
    /// </summary>
    public static void InsertLog(string appid, string opuser, string contents, string result)
    {
        InsertLog(appid, opuser, contents, result, "0", "0");
    }

    /// <summary>
    /// Inserts one purchase_log row. The client address comes from the current request's
    /// UserHostAddress, so a call with no current HTTP request cannot get the ip value.
    /// </summary>
    public static void InsertLog(string appid, string opusername, string contents, string result, string fromid, string toid)
    {
        SqlParameter[] ps = new SqlParameter[]{
                new SqlParameter("@appid",appid),
                new SqlParameter("@opusername",opusername),
                new SqlParameter("@contents",contents),
                new SqlParameter("@result",result),
                new SqlParameter("@ip",HttpContext.Current.Request.UserHostAddress),
                new SqlParameter("@fromid",fromid),
                new SqlParameter("@toid",toid)
            };
        string sql = " insert into  purchase_log(appid,opusername,contents,result,ip,fromid, toid)values(@appid,@opusername,@contents,@result,@ip,@fromid, @toid) ";
        DBHelper.Instance.ExeNonquery(sql, ps);
    }

    public static void InsertOpLog(string id, string username, string reason, string status)
    {
        // A null username, reason or status becomes an empty string, so every parameter carries a
        // value. id is passed as given, and opdate is filled by the database with getdate().
        SqlParameter[] ps = new SqlParameter[]{
                new SqlParameter("@listid",id),
                new SqlParameter("@opusername",username ?? ""),
                new SqlParameter("@reason",reason ?? ""),
                new SqlParameter("@optype",status ?? "")
            };
        string sql = " INSERT INTO [process_lists](listid,opusername,opdate,reason,optype) values(@listid, @opusername , getdate(), @reason ,@optype )";

        DBHelper.Instance.ExeNonquery(sql, ps);
    }
}
