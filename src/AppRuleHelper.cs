/*
 * Works out the next approver for a request from chains of roles stored one per line in
 * app_data/rule.txt. GetAppRule picks the applicant's chain by matching their first role, from
 * GetMyRole, against the start of each line. GetMyNextStep splits that chain on '-' and finds the
 * step after the applicant, or after the current approver's role. It then queries for a user who
 * holds that next role. Rules are read from disk again on each call, so edits to the file apply at
 * once.
 */
using System;
using System.Collections.Generic;
 
using System.Web;
using System.Linq;
 
using System.IO;

using System.Web.UI;

public class AppRuleHelper
{
    /// <summary>
    /// Returns each line of the rules file as one entry. OpenOrCreate means a missing file gives an
    /// empty list instead of an exception.
    /// </summary>
    private static List<string> GetRules()
    {

        FileStream fs = new FileStream(HttpContext.Current.Server.MapPath("~/app_data/rule.txt"), FileMode.OpenOrCreate, FileAccess.Read);
        StreamReader r = new StreamReader(fs);

        string tmpstr = "";
        List<string> lst = new List<string>();
        while ((tmpstr = r.ReadLine()) != null)
        {
            lst.Add(tmpstr);
        }

        r.Dispose();
        return lst;


    }

    public static string GetMyRole(int uid)
    {
        string Myrole = "";
        // Joins every role of the user with a trailing ';'. For example, roles staff and audit
        // give "staff;audit;", and a user with no roles gives "".
        Object o = DBHelper.Instance.ExeScalar(@" 
    declare @myrole nvarchar(500)
    set @myrole='';
    select @myrole=@myrole+rolename+';' from users_usersinroles 
    where uid=" + uid + @" select @myrole ");
        if (o == null || o == System.DBNull.Value)
        {
            Myrole = "";
        }
        else
        {
            Myrole = o.ToString();
        }
        return Myrole;

    }

    private static string GetAppRule(int uid)
    {

        string returnstr = "";
        string myrole = GetMyRole(uid);
        if (myrole.Contains(";"))
        {

            // Only the first listed role is used, so "staff;audit;" becomes "staff".
            myrole = myrole.Split(';')[0];
        }
        // A user without any role is handled as staff.
        if (myrole == "")
        {
            myrole = "staff";
        }
        List<string> lstrules = GetRules();
        string thiscompareStr = "";
        foreach (string str in lstrules)
        {
            thiscompareStr = str;

            // This is a prefix match, and the first line in file order wins. "staff" would also
            // match a line that begins with "staffing".
            if (thiscompareStr.StartsWith(myrole))
            {
                returnstr = thiscompareStr;
                return thiscompareStr;
            }
        }
        // Fallback for roles that only contain "staff": when no line starts with the exact role,
        // the first line starting with "staff" is used, otherwise "" is returned.
        if (myrole.Contains("staff"))
        {
            foreach (string str in lstrules)
            {
                thiscompareStr = str;

                if (thiscompareStr.StartsWith("staff"))
                {
                    returnstr = thiscompareStr;
                    return thiscompareStr;
                }
            }
        }
        return returnstr;

    }

    /// <summary>
    /// 获取下一步审批人的uid
    /// </summary>
    /// <param name="appuid">申请人的uid</param>
    /// <param name="myid">当前登陆人的uid</param>
    /// <returns></returns>
    public static string GetMyNextStep(int appuid, int myid)
    {



        string returnvalue = "";
        string nextRole = "";
        string AppRule = GetAppRule(appuid);

        string sqlGetNextUid = "";
        //执行申请操作

        if (appuid == myid || myid==0)//也可能是当前登陆人是 administrators
        {
            // On submission, the next role is the chain's second segment. For example, "staff-dept
            // manager-general manager" gives "dept manager". A chain with one segment leaves
            // nextRole "".
            string[] AppRules = AppRule.Split('-');
            int Muti_count = AppRules.Length;
            if (Muti_count > 1)
            {
                nextRole = AppRules[1];
            }
        }
        else
        {
            
            //执行审批操作
            string MyRole = GetMyRole(myid);

            string[] myroles = MyRole.Split(';');
            string myhighestrule = "";
            foreach (string r in myroles)
            {
                // The approver's place in the chain comes from their first role that is not one of
                // these overlay roles.
                if (r != "administrators" && r != "powerusers" && r != "" && r!="audit")
                {

                    myhighestrule = r;
                    break;
                }
            }




            string[] AppRules = AppRule.Split('-');
            int Muti_count = AppRules.Length;
            // No match, or a match on the last segment, leaves nextRole "", which ends the chain.
            for (int i = 0; i < Muti_count; i++)
            { 
                if (AppRules[i] == myhighestrule)
                {
                    if (i + 1 < Muti_count)
                    {
                        nextRole = AppRules[i + 1];
                    }
                    break;
                }
            }

        }


        //高级角色不按部门查找审批人
        if (nextRole == "general manager" || nextRole == "admin manager" || nextRole == "admin operator")
        {
            // If several users hold the role, @uid keeps only one of them and no ORDER BY decides
            // which. If nobody matches, it stays "".
            sqlGetNextUid = @"
declare @uid nvarchar(50)
set @uid=''
select @uid=users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where  rolename='" + nextRole.Replace("'", "''") + @"'
group by  users_users.uid 
select @uid
 
";

        }
        else
        {

            // Candidates must be in the same department as the applicant, read from users_users by
            // appuid.
            sqlGetNextUid = @"
declare @dept nvarchar(500) 
declare @uid nvarchar(500) 
set @uid=''; 
select @dept=department from users_users where uid=" + appuid + @"
select @uid=users_users.uid from users_users left join users_usersinroles
 on users_users.uid=users_usersinroles.uid
where  rolename='" + nextRole.Replace("'", "''") + @"' and department=@dept 
group by  users_users.uid 
select @uid

";
        }
        // The query is built before this check but never runs when there is no next step.
        if (nextRole == "")
        {
            return "";
        }

        Object o = DBHelper.Instance.ExeScalar(sqlGetNextUid);
        if (o == null || o == System.DBNull.Value)
        {
            return "";
        }
        else
        {
            returnvalue = o.ToString();
        }
        return returnvalue;


    }
}
