/*
 * Static helpers for the purchase module. They fetch a URL with optional proxy settings, map
 * status codes to HTML labels or images, and fill approver drop-downs. They also build SQL for
 * audit lists and approver lookups, write purchase_log, purchase_oplist and process_lists rows,
 * and define the columns of in-memory detail tables. Database work goes through DBHelper.Instance.
 * BindAuditUser reads four tables from GetAuditUser(int), one per SELECT in that method's batch.
 * Several members read HttpContext.Current, UserHelper or AppHelper, so they expect to run inside
 * a request.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net;
using System.IO;
using System.Data.SqlClient;

namespace Purchase.BLL
{
    public class PurchaseHelper
    {

        /// <summary>
        /// Returns the response body stream for url, and the caller should close it. Closing the
        /// stream also releases the HttpWebResponse, which this method does not keep.
        /// </summary>
        public static System.IO.Stream GetResponseStream(string url)
        {
            System.IO.Stream r = null;
            // The proxy file is read again on every call, so a change to it applies to the next
            // request without a restart.
            DataTable dt_proxy = Helper.ReadConfigXml("~/app_data/proxy.xml");
            // Any value other than "1" means a direct connection.
            bool isuseproxy = Helper.ReadConfigValue(dt_proxy, "isuseproxy").ToString() == "1";

            string proxyip = Helper.ReadConfigValue(dt_proxy, "ip").ToString();
            // The port is parsed even when the proxy is off, so a missing or non-numeric port
            // throws before any request is made.
            int proxyport = int.Parse(Helper.ReadConfigValue(dt_proxy, "port").ToString());
            string proxyusername = Helper.ReadConfigValue(dt_proxy, "proxyusername").ToString();
            string proxypassword = Helper.ReadConfigValue(dt_proxy, "proxypassword").ToString();

            if (isuseproxy) //使用代理
            {
                WebProxy proxyObject = new WebProxy(proxyip, proxyport);
                proxyObject.Credentials = new NetworkCredential(proxyusername, proxypassword);
                proxyObject.BypassProxyOnLocal = true;
                // Assigning WebRequest.DefaultWebProxy changes the default proxy for every later
                // WebRequest in the process, not only for this call.
                System.Net.WebRequest.DefaultWebProxy = proxyObject;

                System.Net.WebRequest wr = System.Net.WebRequest.Create(url);
                // The 60 000 ms timeout is set only in the proxy branch. The direct branch keeps
                // the framework default.
                wr.Timeout = 60 * 1000; //一分钟超时
                // The cast to HttpWebResponse requires an http or https url.
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)wr.GetResponse();
                r = response.GetResponseStream();
            }
            else
            {
                System.Net.WebRequest wr = System.Net.WebRequest.Create(url);
                // Direct requests send the process's default network credentials.
                wr.Credentials = System.Net.CredentialCache.DefaultCredentials;
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)wr.GetResponse();
                r = response.GetResponseStream();
            }
            return r;
        }



        /// <summary>
        /// 审批完成情况
        /// </summary>
        public static string GetAudit(string status)
        {
            // Maps "1", "-1" and "0" to coloured HTML spans. Any other value, including null,
            // gives " -- ".
            if (status == "1") return " <span style='color:green'>审批完成同意</span>"; else if (status == "-1") return " <span style='color:red'>审批完成拒绝</span>"; else if (status == "0") return " <span style='color:Orange'>未完成</span>";
            return " -- ";
        }


        /// <summary>
        /// Returns a coloured span for codes "1" to "5" and an empty string for anything else,
        /// including null. Codes 2 and 4 share their text but differ in colour, while 3 and 5
        /// produce identical markup.
        /// </summary>
        public static string GetProcess(string process)
        {
            string str = "";
            switch (process)
            {
                case "1":
                    
                    str = "<span style='color:green'>正常</span>";
                    break;
                case "2":
                    str = "<span style='color:gray'>已取消</span>";
                    break;
                case "3":
                    str = "<span style='color:red'>已更新</span>";
                    break;
                case "4":
                    str = "<span style='color:red'>已取消</span>";
                    break;
                case "5":
                    str = "<span style='color:red'>已更新</span>";
                    break;
            }

            return str;
        }



        public static void GetAdminOperateUser(DropDownList ddl)
        {
            // AppendDataBoundItems keeps the header item added below when DataBind adds the user
            // rows after it.
            ddl.AppendDataBoundItems = true;
            // The header's value is empty, so code reading the selection can tell it apart from a
            // real uid.
            ListItem li = new ListItem("==行政部门操作人员==", "");
            li.Attributes.Add("style", "color:orange");
            ddl.Items.Add(li);

            string sql = @"  

select  department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where rolename='admin operator' 
group by displayname ,department  ,users_users.uid 
";
            // Grouping by display name, department and uid collapses repeated join rows into one
            // item per user. The item text is "department-displayname".
            ddl.DataSource = DBHelper.Instance.ExeDataSet(sql);
            ddl.DataTextField = "displayname";
            ddl.DataValueField = "uid";
            ddl.DataBind();
        }



        /// <summary>
        /// Appends four groups to ddl_to for the current user, each starting with an orange header
        /// whose value is empty. The groups are: managers and supervisors of the user's own
        /// department, admin and general managers, managers and supervisors of other departments,
        /// and audit-role users. Existing items are kept, and a person matching several groups is
        /// listed under each of them.
        /// </summary>
        public static void BindAuditUser(DropDownList ddl_to)
        {
            DataSet ds = GetAuditUser(UserHelper.GetUserId);


            // The table order follows the order of the SELECT statements in GetAuditUser(int).
            // Reordering those statements would put users under the wrong headers.
            DataTable tableone = ds.Tables[0];
            DataTable tabletwo = ds.Tables[1];
            DataTable tablethree = ds.Tables[2];
            DataTable tablefour = ds.Tables[3];



            ListItem li = new ListItem("==1.本部门主管与经理==", "");
            li.Attributes.Add("style", "color:orange");
            ddl_to.Items.Add(li);

            foreach (DataRow dr in tableone.Rows)
            {
                ddl_to.Items.Add(new ListItem(dr["displayname"].ToString(), dr["uid"].ToString()));
            }

            ListItem li2 = new ListItem("==2.行政部与总经理==", "");
            li2.Attributes.Add("style", "color:orange");
            ddl_to.Items.Add(li2);

            foreach (DataRow dr in tabletwo.Rows)
            {
                ddl_to.Items.Add(new ListItem(dr["displayname"].ToString(), dr["uid"].ToString()));
            }


            ListItem li3 = new ListItem("==3.其他部门主管与经理==", "");
            li3.Attributes.Add("style", "color:orange");
            ddl_to.Items.Add(li3);

            foreach (DataRow dr in tablethree.Rows)
            {
                ddl_to.Items.Add(new ListItem(dr["displayname"].ToString(), dr["uid"].ToString()));
            }



            ListItem li4 = new ListItem("==4.其他具有Audit角色人员==", "");
            li4.Attributes.Add("style", "color:orange");
            ddl_to.Items.Add(li4);

            foreach (DataRow dr in tablefour.Rows)
            {
                ddl_to.Items.Add(new ListItem(dr["displayname"].ToString(), dr["uid"].ToString()));
            }



        }

        /// <summary>
        /// Lists purchase sessions that are still pending (auditstatus 0, process not '2' or '4')
        /// and have a purchase_log row with toid equal to uid and the given isprocess value, newest
        /// id first. uid is an int, so only digits go into the SQL text. process has its single
        /// quotes doubled before it is placed inside the quoted literal, and a null process becomes
        /// an empty literal.
        /// </summary>
        public static DataSet GetAuditList(int uid ,string process)
        {
            string safeProcess = process == null ? null : process.Replace("'", "''");
            // The product column comes from the database function dbo.GetSessionDetail, evaluated
            // for each returned session id.
            string sql = @" 
  
select process,id,appusername,appdept,reason,auditstatus,createdate, dbo.GetSessionDetail(id) as product   
from purchase_session_lists   
where  auditstatus=0 and  process<>'2' and process<>'4' 
 and  id in
(  
  select appid from purchase_log where toid=" + uid + " and isprocess='" + safeProcess + "'  " +
@"
)  order by id desc ;

";
            return DBHelper.Instance.ExeDataSet(sql);
        }



        /// <summary>
        /// Looks up the user's department, treating a missing row or NULL as an empty string. It
        /// then runs four SELECTs as one batch, which BindAuditUser reads as four tables. For a
        /// user in department "IT", the first query returns IT managers and supervisors, and the
        /// third returns those of every other department.
        /// </summary>
        public static DataSet GetAuditUser(int uid)
        {
            object userdept = " ";
            // uid is an int, so the concatenated text holds only digits and possibly a minus sign.
            userdept = DBHelper.Instance.ExeScalar(" select department from users_users where uid="+uid );
            if (userdept == null || userdept == DBNull.Value)
            {
                userdept = "";
            }
            // Doubling single quotes keeps a department name that contains an apostrophe inside
            // the string literal.
            string safeDept = userdept.ToString().Replace("'", "''");

            string sql = "";
            sql += @"
           
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='manager' or rolename='supervisor') and department='" + safeDept + @"'
group by displayname ,department  ,users_users.uid           
            ";

            // This query has no department filter, so admin and general managers appear for every
            // caller, even when they also match the first or third query.
            sql += @"  

select  department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where rolename='admin manager' or rolename='general manager'
group by displayname ,department  ,users_users.uid  

";

            // Under SQL comparison rules a NULL department is neither equal nor unequal to
            // safeDept. Such users appear in neither the first nor the third table.
            sql += @"
           
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='manager' or rolename='supervisor') and department<>'" + safeDept + @"'
group by displayname ,department  ,users_users.uid           
            ";


            // The fourth table lists every user with the audit role, whatever their department.
            sql += @"
           
select  department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='audit')  
group by displayname ,department  ,users_users.uid           
            ";


            return DBHelper.Instance.ExeDataSet(sql);
        }


        /// <summary>
        /// Returns every purchase_log row for one application. appid is an int, so the concatenated
        /// filter holds only a number.
        /// </summary>
        public static DataSet BindProcessLog(int appid)
        {
            DataSet ds = new DataSet();
            ds = DBHelper.Instance.ExeDataSet(" select * from purchase_log where   appid=" + appid);
            return ds;
        }



        /// <summary>
        /// Maps "1", "0" and "-2" to text and anything else to an empty string. DBNull.Value gives
        /// "", but a null argument throws because ToString is called on it.
        /// </summary>
        public static string GetStatus(object i)
        {
            if (i.ToString() == "1")
            {
                return "已完成";
            }
            else if (i.ToString() == "0")
            {
                return "未完成";
            }
            else if (i.ToString() == "-2")
            {
                return "取消";
            }
            return "";
        }


        /// <summary>
        /// Records that session sid was sent to approver audituid. submitdate is stamped by the
        /// database clock.
        /// </summary>
        public static void InsertAudit(string sid,string audituid)
        {
            SqlParameter[] ps = new SqlParameter[]{
                new SqlParameter("@sid",sid),
                new SqlParameter("@audituid",audituid)
            };
            string sql = " insert into purchase_oplist(sid,audituid,submitdate) values(@sid,@audituid,getdate()) ";
            DBHelper.Instance.ExeNonquery(sql, ps);
        }


        /// <summary>
        /// Overload taking a department name, which returns two tables holding only display names
        /// and no uid. The first holds managers and supervisors of that department, and the second
        /// holds users in the purchasing or general-manager roles. A null dept is treated as empty.
        /// </summary>
        public static DataSet GetAuditUser(string dept)
        {
            string safeDept = (dept ?? "").Replace("'", "''");
            string sql = "";
            // Grouping by displayname and email keeps two users who share a display name but have
            // different emails as two rows with identical text.
            sql += @"
           
select displayname from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='部门经理' or rolename='部门主管') and department='"+safeDept+@"'
group by displayname,email            
            ";

            sql += @"  

select displayname from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where rolename='采购部' or rolename='总经理'
group by displayname,email  

";

            return DBHelper.Instance.ExeDataSet(sql);
        }


        /// <summary>
        /// Builds an absolute http URL from the current request's host, then appends
        /// AppHelper.GetAppPath() and url. The port is written only when it is not 80: port 8080
        /// gives host ":8080" followed by the app path and url, while port 80 gives the host alone.
        /// </summary>
        public static string GetFullUrl(string url)
        {
            if (System.Web.HttpContext.Current.Request.Url.Port == 80)
            {
                return "http://" + HttpContext.Current.Request.Url.Host + AppHelper.GetAppPath() + url;
            }
            else
            {
                return "http://" + HttpContext.Current.Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + AppHelper.GetAppPath() + url;
            }
        }

        /// <summary>
        /// Forwards to the six-argument overload, taking the operator from UserHelper.GetUserName
        /// and setting fromid and toid to "0".
        /// </summary>
        public static void InsertLog(string sid, string contents, string types)
        {
            InsertLog(sid, UserHelper.GetUserName, contents, types, "0", "0");
        }


        /// <summary>
        /// Writes one purchase_log row, storing tpyes in the types column. LogHelper.InsertLog
        /// writes to result instead. The ip comes from the current request, so this must run during
        /// a request.
        /// </summary>
        public static void InsertLog(string sid, string opusername, string contents, string tpyes, string fromid, string toid)
        {
            SqlParameter[] ps = new SqlParameter[]{
                new SqlParameter("@appid",sid),
                new SqlParameter("@opusername",opusername),
                new SqlParameter("@contents",contents),
                new SqlParameter("@types",tpyes),
                new SqlParameter("@ip",HttpContext.Current.Request.UserHostAddress),
                new SqlParameter("@fromid",fromid),
                new SqlParameter("@toid",toid)
            };
            string sql = " insert into  purchase_log(appid,opusername,contents,types,ip,fromid, toid)values(@appid,@opusername,@contents,@types,@ip,@fromid, @toid) ";
            DBHelper.Instance.ExeNonquery(sql, ps);
        }


        /// <summary>
        /// Same statement as LogHelper.InsertOpLog. username, reason and status fall back to empty
        /// strings, and opdate comes from getdate().
        /// </summary>
        public static void InsertOpLog(string id, string username, string reason, string status)
        {
            SqlParameter[] ps = new SqlParameter[]{
                new SqlParameter("@listid",id),
                new SqlParameter("@opusername",username ?? ""),
                new SqlParameter("@reason",reason ?? ""),
                new SqlParameter("@optype",status ?? "")
            };
            string sql=" INSERT INTO [process_lists](listid,opusername,opdate,reason,optype) values(@listid, @opusername , getdate(), @reason ,@optype )";

            DBHelper.Instance.ExeNonquery(sql, ps);


        }

        /// <summary>
        /// Returns an img tag that picks its image by status group: green for Normal or Pass,
        /// yellow for UserUpdate, AdminUpdate or Wait, and red for UserCancel, AdminCancel or Deny.
        /// Comparisons are case-sensitive, and any other value yields an empty string. The image
        /// path starts with AppHelper.GetAppPath().
        /// </summary>
        public static string FormatEnum(string status)
        {
            if (status == "Normal"||status== "Pass")
            {
                return "<img src=" + AppHelper.GetAppPath() + "images/green.jpg alt=" + status + " border=0px>";
            }
            else if(status == "UserUpdate" || status=="AdminUpdate"||status=="Wait")
            {
                return "<img src=" + AppHelper.GetAppPath() + "images/yellow.jpg alt="+status +" border=0px>";
            }
            else if(status == "UserCancel" || status=="AdminCancel" ||status=="Deny")
            {
                return "<img src=" + AppHelper.GetAppPath() + "images/red.jpg alt="+status +" border=0px>";
            }
            return "";
        }


        

        /// <summary>
        /// Builds an empty DataTable named "details" with the column layout of a purchase detail
        /// list. price and totalprice are strings here, while CreateStoreinDetailTable types them
        /// as Decimal. tid is unique and is the primary key, so adding a second row with the same
        /// tid throws a ConstraintException.
        /// </summary>
        public static DataTable CreateDataTable()
        {

            // Create new DataTable instance.
            DataTable table = new DataTable("details");
            // Create new DataColumn, set DataType, 
            // ColumnName and add to DataTable.    
            DataColumn column = new DataColumn();
            // Type.GetType with a core type name such as "System.Int32" returns that type, so the
            // column is typed exactly like typeof(int).
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "tid";
            column.AutoIncrement = false;
            column.Caption = "tID";
            column.ReadOnly = false;
            column.Unique = true;
            // Add the Column to the DataColumnCollection.
            table.Columns.Add(column);


            // Create second column.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "category1id";
            column.AutoIncrement = false;
            column.Caption = "大类ID";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);



            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "category1name";
            column.AutoIncrement = false;
            column.Caption = "大类名称";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);



            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "category2id";
            column.AutoIncrement = false;
            column.Caption = "中类ID";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);


            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "category2name";
            column.AutoIncrement = false;
            column.Caption = "中类名称";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);


            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "category3id";
            column.AutoIncrement = false;
            column.Caption = "产品ID";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "category3name";
            column.AutoIncrement = false;
            column.Caption = "产品名称";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "number";
            column.AutoIncrement = false;
            column.Caption = "数量";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);


            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "spec";
            column.AutoIncrement = false;
            column.Caption = "规格";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);



            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "piece";
            column.AutoIncrement = false;
            column.Caption = "单位";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);


            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "code";
            column.AutoIncrement = false;
            column.Caption = "编码";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);



            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "price";
            column.AutoIncrement = false;
            column.Caption = "单价";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);


            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "totalprice";
            column.AutoIncrement = false;
            column.Caption = "总价";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);


            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "intro";
            column.AutoIncrement = false;
            column.Caption = "申请说明";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);


            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "appuid";
            column.AutoIncrement = false;
            column.Caption = "用户ID";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);


            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "appuname";
            column.AutoIncrement = false;
            column.Caption = "用户名称";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);

            // sessiontypeid is a string column despite its name, so its values are stored and
            // compared as text.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "sessiontypeid";
            column.AutoIncrement = false;
            column.Caption = "用品ID";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "sessiontype";
            column.AutoIncrement = false;
            column.Caption = "类别属性";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);


            // Make the ID column the primary key column.
            DataColumn[] PrimaryKeyColumns = new DataColumn[1];
            PrimaryKeyColumns[0] = table.Columns["tid"];
            // Making tid the primary key also disallows nulls in it, so every row needs a tid
            // before it is added. Rows.Find(tid) can then locate a row by that value.
            table.PrimaryKey = PrimaryKeyColumns;

            return table;
        }


        /// <summary>
        /// Builds an empty "details" table for stock-in lines. It holds category and product ids
        /// and names, number, price, piece, spec, intro, totalprice and user id and name. The same
        /// primary-key rule on tid applies as in CreateDataTable.
        /// </summary>
        public static DataTable CreateStoreinDetailTable()
        {
            //创建新DataTable实例
            DataTable table = new DataTable("details");
            //创建新DataColumn,然后设置DataType集
            //和ColumnName并添加到DataTable
            DataColumn column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "tid";
            column.AutoIncrement = false;
            column.Caption = "tID";
            column.ReadOnly = false;
            column.Unique = true;
            //将列添加到DataColumCollection
            table.Columns.Add(column);

            //创建第二个列
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "catid";
            column.AutoIncrement = false;
            column.Caption = "类别ID";
            column.ReadOnly = false;
            column.Unique = false;
            //将列添加到表中
            table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "catname";
            column.AutoIncrement = false;
            column.Caption = "类别名称";
            column.ReadOnly = false;
            column.Unique = false;
            //将列添加到表中
            table.Columns.Add(column);


            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "productid";
            column.AutoIncrement = false;
            column.Caption = "产品ID";
            column.ReadOnly = false;
            column.Unique = false;
            //将列添加到表中
            table.Columns.Add(column);


            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "productname";
            column.AutoIncrement = false;
            column.Caption = "产品名称";
            column.ReadOnly = false;
            column.Unique = false;
            //将列添加到表中
            table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "number";
            column.AutoIncrement = false;
            column.Caption = "数量";
            column.ReadOnly = false;
            column.Unique = false;
            //将列添加到表中
            table.Columns.Add(column);

            column = new DataColumn();
            // Decimal here, whereas price is a String column in CreateDataTable. The two tables
            // cannot share rows without converting this value.
            column.DataType = System.Type.GetType("System.Decimal");
            column.ColumnName = "price";
            column.AutoIncrement = false;
            column.Caption = "价格";
            column.ReadOnly = false;
            column.Unique = false;
            //将列添加到表中
            table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "piece";
            column.AutoIncrement = false;
            column.Caption = "单位";
            column.ReadOnly = false;
            column.Unique = false;
            //将列添加到表中
            table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "spec";
            column.AutoIncrement = false;
            column.Caption = "规格";
            column.ReadOnly = false;
            column.Unique = false;
            //将列添加到表中
            table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "intro";
            column.AutoIncrement = false;
            column.Caption = "申请说明";
            column.ReadOnly = false;
            column.Unique = false;
            //将列添加到表中
            table.Columns.Add(column);

            column = new DataColumn();
            // Decimal like price, so it can be summed or used in DataTable expressions without
            // parsing.
            column.DataType = System.Type.GetType("System.Decimal");
            column.ColumnName = "totalprice";
            column.AutoIncrement = false;
            column.Caption = "总金额";
            column.ReadOnly = false;
            column.Unique = false;
            //将列添加到表中
            table.Columns.Add(column);


            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "appuid";
            column.AutoIncrement = false;
            column.Caption = "用户ID";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);


            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "appuname";
            column.AutoIncrement = false;
            column.Caption = "用户名称";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);

            DataColumn[] PrimaryKeyColumns = new DataColumn[1];
            PrimaryKeyColumns[0] = table.Columns["tid"];
            // As in CreateDataTable, tid becomes required and must be unique per row.
            table.PrimaryKey = PrimaryKeyColumns;

            return table;
        }

    }
}
