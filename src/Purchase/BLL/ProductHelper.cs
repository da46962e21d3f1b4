/*
 * Data access for products, purchase requests, their detail lines and stock-in records, all
 * through DBHelper.Instance. A request is a row in purchase_session_lists, and AddSessionList
 * returns its new id. Callers pass that id as sid to the detail, store-in and lookup methods.
 * Product writes call Helper.Refresh with the products_ prefix, while request writes call nothing
 * after the database. States are stored as the numbers EnumHelper.GetNumberByEnum gives, so the
 * filters here compare against the same numbers.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
namespace Purchase.BLL
{
    /// <summary>
    /// 采购申请的匹配 [此类为采购和库存提供服务]
    /// </summary>
    public class ProductHelper
    {
        /// <summary>
        /// 后台添加采购产品时使用 2012-8-22
        /// </summary>
        /// <param name="catid"></param>
        /// <param name="productname"></param>
        /// <param name="code"></param>
        /// <param name="piece"></param>
        /// <param name="price"></param>
        /// <param name="orderid"></param>
        /// <param name="spec"></param>
        /// <param name="storein"></param>
        /// <param name="note"></param>
        public static void AddProducts(int catid, string productname, string code, string piece
            , string price, int orderid, string spec, int storein, string note)
        {
            // Parameters follow the column order below; piece and price are sent as strings, so
            // converting them to the column types is left to the database.
            SqlParameter[] p ={
                                  new SqlParameter ("@catid",catid)
                                  ,new SqlParameter ("@productname",productname)
                                  ,new SqlParameter ("@code",code)
                                  ,new SqlParameter ("@piece",piece)
                                  ,new SqlParameter ("@price",price)
                                  ,new SqlParameter ("@orderid",orderid)
                                  ,new SqlParameter ("@spec",spec)

                                  ,new SqlParameter ("@storein",storein)
                                  ,new SqlParameter ("@note",note)
                              };
            // The inserted row's id is not read back, unlike in AddSessionList.
            string sql = @" insert into purchase_products(catid,productname, code,piece,price,orderid,spec,storein,note)values(@catid,@productname,@code, @piece,@price,@orderid,@spec,@storein,@note) ";
            // Helper.Refresh with the products_ prefix is called only after the insert returns; an
            // exception from ExeNonquery skips it.
            DBHelper.Instance.ExeNonquery(sql, p);
            //刷新缓存
            Helper.Refresh("products_");
        }
        /// <summary>
        /// The argument order differs from AddProducts (note comes before storein, and id is last),
        /// so positional callers must follow this signature.
        /// </summary>
        public static void UpdateProducts(int catid, string productname, string code, string piece
            , string price, int orderid, string spec, string note, int storein, int id)
        {
            SqlParameter[] p ={
                                  new SqlParameter ("@catid",catid)
                                  ,new SqlParameter ("@productname",productname)
                                  ,new SqlParameter ("@code",code)
                                  ,new SqlParameter ("@piece",piece)
                                  ,new SqlParameter ("@price",price)
                                  ,new SqlParameter ("@orderid",orderid)
                                  ,new SqlParameter ("@spec",spec)
                                  ,new SqlParameter ("@storein",storein)
                                  ,new SqlParameter ("@note",note)
                                  ,new SqlParameter ("@id",id)
                              };
            // All nine columns are rewritten, so a caller changing one field must pass the current
            // values for the rest. An id that matches no row changes nothing and raises no error.
            string sql = @" update purchase_products set catid=@catid,productname=@productname, code=@code,
piece=@piece,price=@price, orderid=@orderid ,spec=@spec,storein=@storein, note=@note where id=@id  ";
            // As in AddProducts, the refresh runs only after a successful update.
            DBHelper.Instance.ExeNonquery(sql, p);
            //刷新缓存
            Helper.Refresh("products_");
        }
        /// <summary>
        /// 通过ID取储备品详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataTable GetProductById(int id)
        {
            // Joins purchase_categories for types, catname and the category's orderid, aliased as
            // catorderid so it stays distinct from the product's own orderid. The inner join drops
            // products whose catid has no category, so such an id yields an empty table.
            string strsql = "  select purchase_products.*,[types],catname,purchase_categories.orderid as catorderid from purchase_products inner join "
                + " purchase_categories on purchase_products.catid=purchase_categories.id where purchase_products.id=" + id;
            // The first table is returned, and it is empty when no row matches.
            return DBHelper.Instance.ExeDataSet(strsql).Tables[0];
        }
        /// <summary>
        /// 2012-10-9 获取所有储备品返回DataTable
        /// </summary>
        /// <returns></returns>
        public static DataTable GetProducts()
        {
            // Same join and columns as GetProductById, with the highest id first; products without
            // a matching category are left out.
            string strsql = "  select purchase_products.*,[types],catname,purchase_categories.orderid as catorderid from purchase_products inner join "
                + " purchase_categories on purchase_products.catid=purchase_categories.id  order by id desc ";
            return DBHelper.Instance.ExeDataSet(strsql).Tables[0];
        }
        /// <summary>
        /// 2012-10-10 通过catid获取某类储备品
        /// </summary>
        /// <param name="catid"></param>
        /// <returns></returns>
        public static DataTable GetProductsByCatid(int catid)
        {
            // Filtering on the category side of the join returns the same rows as filtering on the
            // product's catid.
            string strsql = "  select purchase_products.*,[types],catname,purchase_categories.orderid as catorderid from purchase_products inner join "
                + " purchase_categories on purchase_products.catid=purchase_categories.id  where purchase_categories.id=" + catid + " order by id desc ";
            return DBHelper.Instance.ExeDataSet(strsql).Tables[0];
        }
        /// <summary>
        /// 提交一个新的采购申请
        /// </summary>
        /// <param name="appusername"></param>
        /// <param name="appdept"></param>
        /// <param name="apptel"></param>
        /// <param name="appemail"></param>
        /// <param name="useritname"></param>
        /// <param name="useritemail"></param>
        /// <param name="useritdept"></param>
        /// <param name="isthesame"></param>
        /// <param name="reason"></param>
        /// <param name="uid"></param>
        /// <param name="username"></param>
        /// <param name="types"></param>
        /// <returns></returns>
        public static int AddSessionList(string appusername, string appdept
            , string apptel, string appemail, string useritname, string useritemail, string useritdept,
            int isthesame, string reason,
            int uid, string username, string types
            )
        {
            // The insert and select scope_identity() run as one batch, so the scalar is the id
            // generated by this insert in this scope. createdate, process and auditstatus are not
            // set, so they take the table's defaults or NULL.
            string sql = @"
insert into purchase_session_lists (appusername,appdept,apptel,appemail,useritname,useritemail,useritdept,reason,uid,username,types,isthesame)
values(@appusername,@appdept,@apptel,@appemail,@useritname,@useritemail,@useritdept,@reason,@uid,@username,@types,@isthesame)
select  scope_identity();

";
            SqlParameter[] p ={
                                 new SqlParameter ("@appusername",appusername),
                                    new SqlParameter ("@appdept",appdept),
                                    new SqlParameter ("@apptel",apptel),
                                    new SqlParameter ("@appemail",appemail),
                                    new SqlParameter ("@useritname",useritname),
                                    new SqlParameter ("@useritemail",useritemail),
                                    new SqlParameter ("@useritdept",useritdept),
                                    new SqlParameter ("@reason",reason),
                                    new SqlParameter ("@uid",uid),
                                    new SqlParameter ("@username",username),
                                    new SqlParameter ("@types",types),
                                    new SqlParameter ("@isthesame",isthesame)

                              };
            // ExeScalar returns the first column of the first row, here the new id as a decimal;
            // for example, its string form 57 parses to 57.
            object r = DBHelper.Instance.ExeScalar(sql, p);
            // A null result gives -1, so only a positive return is a usable sid.
            if (r == null) return -1; else return int.Parse(r.ToString());
        }
        /// <summary>
        /// Overwrites the applicant, user, reason and type fields and sets both state columns,
        /// leaving uid, username and createdate unchanged.
        /// </summary>
        public static void UpdateSessionList(string appusername, string appdept
          , string apptel, string appemail, string useritname, string useritemail, string useritdept,
          int isthesame, string reason,
          ApplyingStatus appstatus,
         string types
          , AuditStatus auditstatus, int sid)
        {
            string sql = @"
update purchase_session_lists
set appusername=@appusername,
appdept=@appdept,
apptel=@apptel,
appemail=@appemail,
useritname=@useritname,
useritemail=@useritemail,
useritdept=@useritdept,
isthesame=@isthesame,
reason=@reason,
process=@process,
types=@types,
auditstatus=@auditstatus
where id=@sid



";
            // process and auditstatus are stored as enum numbers, matching what
            // GetAuditSessionList and ProductAllGetOut compare against.
            SqlParameter[] p ={
                                 new SqlParameter ("@appusername",appusername),
                                    new SqlParameter ("@appdept",appdept),
                                    new SqlParameter ("@apptel",apptel),
                                    new SqlParameter ("@appemail",appemail),
                                    new SqlParameter ("@useritname",useritname),
                                    new SqlParameter ("@useritemail",useritemail),
                                    new SqlParameter ("@useritdept",useritdept),
                                    new SqlParameter ("@isthesame",isthesame),
                                    new SqlParameter ("@reason",reason),
                                    new SqlParameter ("@process",EnumHelper.GetNumberByEnum<ApplyingStatus>(appstatus)),
                                    new SqlParameter ("@types",types),
                                    new SqlParameter ("@auditstatus",EnumHelper.GetNumberByEnum<AuditStatus>(auditstatus))
                                    ,new SqlParameter ("@sid",sid)

                              };
            DBHelper.Instance.ExeNonquery(sql, p);
        }

        /// <summary>
        /// Calling this before AddSessionDetail(DataTable, sid) replaces a request's lines instead
        /// of adding a second copy.
        /// </summary>
        public static void DeleteSessionDetail(int sid)
        {
            DBHelper.Instance.ExeNonquery(" delete from purchase_sessiondetails where sid=" + sid);
        }
        /// <summary>
        /// 添加采购明细
        /// </summary>
        /// <param name="cat1id"></param>
        /// <param name="cat1name"></param>
        /// <param name="cat2id"></param>
        /// <param name="cat2name"></param>
        /// <param name="cat3id"></param>
        /// <param name="cat3name"></param>
        /// <param name="number"></param>
        /// <param name="spec"></param>
        /// <param name="piece"></param>
        /// <param name="code"></param>
        /// <param name="intro"></param>
        /// <param name="sid"></param>
        public static void AddSessionDetail(int cat1id, string cat1name, int cat2id, string cat2name, int cat3id, string cat3name, int number, string spec,
            string piece, string code, string intro, int sid, int appuid, string appuname)
        {
            // Each category level is stored with both its id and its name, so a line keeps the
            // names it was given even if a category is later renamed.
            string sql = @"

insert into purchase_sessiondetails( 
category1id, category1name, category2id, category2name, category3id, category3name,
number,spec,piece,code,intro,
sid,appuid,appuname
)
values(
 
@category1id, @category1name, @category2id, @category2name, @category3id, @category3name,
@number,@spec,@piece,@code,@intro,
@sid,@appuid,@appuname

)
";
            SqlParameter[] p = {
                                  new SqlParameter("@category1id",cat1id),
                                  new SqlParameter("@category1name",cat1name),
                                  new SqlParameter("@category2id",cat2id),
                                  new SqlParameter("@category2name",cat2name),
                                  new SqlParameter("@category3id",cat3id),
                                  new SqlParameter("@category3name",cat3name),
                                  
                                  new SqlParameter("@number",number),
                                  new SqlParameter("@spec",spec),
                                  new SqlParameter("@piece",piece),
                                  new SqlParameter("@code",code),
                                  new SqlParameter("@intro",intro),
                                  new SqlParameter("@sid",sid),
                                  new SqlParameter("@appuid",appuid),
                              new SqlParameter("@appuname",appuname)
                              };
            DBHelper.Instance.ExeNonquery(sql, p);
        }
        /// <summary>
        /// 添加采购明细
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="sid"></param>
        public static void AddSessionDetail(DataTable dt, int sid)
        {
            // A null table adds nothing. Otherwise each row is a separate insert, so a failure
            // midway leaves earlier rows saved.
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Each row must carry these thirteen columns by name. Numeric ones are parsed
                    // from their string form, so a DBNull or empty value throws FormatException.
                    AddSessionDetail(int.Parse(dr["category1id"].ToString()), dr["category1name"].ToString(), int.Parse(dr["category2id"].ToString())
                        , dr["category2name"].ToString(), int.Parse(dr["category3id"].ToString()), dr["category3name"].ToString(), int.Parse(dr["number"].ToString()),
                         dr["spec"].ToString(), dr["piece"].ToString(), dr["code"].ToString(), dr["intro"].ToString(), sid, int.Parse(dr["appuid"].ToString()), dr["appuname"].ToString());

                }
            }
        }
        /// <summary>
        /// A uid of 0 returns all requests, and any other uid returns only that user's. The product
        /// column comes from the database function dbo.GetSessionDetail for each request id.
        /// </summary>
        public static DataSet GetSessionList(int uid)
        {
            string strsql = "";
            if (uid == 0)//取所有
            {
                strsql = @" select process,id,appusername,appdept,reason,auditstatus,createdate, dbo.GetSessionDetail(id) as product    from purchase_session_lists order by id desc";
            }
            else
            {
                strsql = @"  select  process, id,appusername,appdept,reason,auditstatus,createdate ,dbo.GetSessionDetail(id) as product  from purchase_session_lists where uid=" + uid + " order by id desc";
            }
            return DBHelper.Instance.ExeDataSet(strsql);
        }
        public static DataSet GetSessionListById(int id)
        {
            // Two statements in one batch produce two tables: Tables[0] holds the request row and
            // Tables[1] its detail lines, which detail.aspx binds separately.
            string strsql = " select * from purchase_session_lists where id=" + id + "; ";
            strsql += " select * from purchase_sessiondetails where sid=" + id;
            return DBHelper.Instance.ExeDataSet(strsql);
        }
        /// <summary>
        /// Only process is changed; auditstatus is left as it was.
        /// </summary>
        public static void CancelSession(int sid, ApplyingStatus _as)
        {
            string strsql = " update purchase_session_lists set process=" + EnumHelper.GetNumberByEnum<ApplyingStatus>(_as)
                + " where id=" + sid;
            DBHelper.Instance.ExeNonquery(strsql);
        }

        /// <summary>
        /// A uid of 0 returns every request in the given audit state, and any other uid also
        /// filters by owner; the newest come first in both cases.
        /// </summary>
        public static DataSet GetAuditSessionList(int uid, AuditStatus auditstatus)
        {
            string strsql = "";
            if (uid == 0)
            {
                strsql = " select * from purchase_session_lists where  auditstatus=" + EnumHelper.GetNumberByEnum<AuditStatus>(auditstatus) + "  order by id desc ";
            }
            else
            {
                strsql = " select * from purchase_session_lists where  auditstatus=" +
                  EnumHelper.GetNumberByEnum<AuditStatus>(auditstatus) + " and uid=" + uid + "  order by id desc ";
            }
            return DBHelper.Instance.ExeDataSet(strsql);
        }

        public static void UpdateAuditStatus(int sid, int audituid, string auditusername, AuditStatus auditstatus)
        {
            // Sets the audit state, the auditor's id and name, and the database's current time; a
            // null name is stored as an empty string.
            string strsql = " update purchase_session_lists set auditstatus=" + EnumHelper.GetNumberByEnum<AuditStatus>(auditstatus) +
                ", audituid=" + audituid + ", auditusername=@auditusername , auditdate=getdate()  where id=" + sid;
            SqlParameter[] p = { new SqlParameter("@auditusername", auditusername ?? "") };
            DBHelper.Instance.ExeNonquery(strsql, p);
        }
        /// <summary>
        /// 获取采购的所有明细（库管进行出库操作）
        /// </summary>
        /// <returns></returns>
        public static DataSet GetAllStoreOut()
        {

            // The left join keeps detail lines that have no request row, with that row's columns
            // NULL. With no where clause, every line is returned.
            string strsql = @"

select purchase_sessiondetails.*, 
auditstatus,process,
appdept,types,useritname,appusername,isthesame,useritdept
from purchase_sessiondetails left   join purchase_session_lists on
purchase_sessiondetails.sid=purchase_session_lists.id

";
            return DBHelper.Instance.ExeDataSet(strsql);


        }

        /// <summary>
        /// 2012-8-22 库管出库产品
        /// </summary>
        /// <param name="auditstatus"></param>
        /// <returns></returns>
        public static DataSet ProductAllGetOut(AuditStatus auditstatus, ApplyingStatus applystatus)
        {
            // The where clause tests columns from purchase_session_lists, so lines without a
            // request row are dropped despite the left join.
            string strsql = @"

select purchase_sessiondetails.*, 
auditstatus,process,
appdept,types
from purchase_sessiondetails left   join purchase_session_lists on
purchase_sessiondetails.sid=purchase_session_lists.id 
where auditstatus=@auditstatus and process=@process
";
            SqlParameter[] p = { new SqlParameter("@auditstatus", EnumHelper.GetNumberByEnum<AuditStatus>(auditstatus)),
                                   new SqlParameter("@process", EnumHelper.GetNumberByEnum<ApplyingStatus>(applystatus)) };
            return DBHelper.Instance.ExeDataSet(strsql, p);


        }





        /// <summary>
        /// createdate is set by the database with getdate(), and totalprice is stored as the float
        /// passed in.
        /// </summary>
        public static void AddStoreinDetail(int catid, string catname, int productid, string productname, int number, string spec, string piece, string intro, int sid
            , int appuid, string appuname, float totalprice)
        {
            string strsql = @"

insert into purchase_storeindetails(catid,catname,productid,productname,number,spec,piece,intro,sid,appuid,appuname,totalprice,createdate)
values(@catid,@catname,@productid,@productname,@number,@spec,@piece,@intro,@sid,@appuid,@appuname,@totalprice,getdate())
";
            SqlParameter[] p ={
                                  new SqlParameter("@catid",catid),
                                  new SqlParameter("@catname",catname),
                                  new SqlParameter("@productid",productid),
                                  new SqlParameter("@productname",productname),
                                  new SqlParameter("@number",number),
                                  new SqlParameter("@spec",spec),
                                  new SqlParameter("@piece",piece),
                                  new SqlParameter("@intro",intro),
                                  new SqlParameter("@sid",sid),
                                  new SqlParameter("@appuid",appuid),
                                  new SqlParameter("@appuname",appuname) , 
                                  new SqlParameter("@totalprice",totalprice) 
                              };
            DBHelper.Instance.ExeNonquery(strsql, p);
        }
        /// <summary>
        ///  添加采购入库明细
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="sid"></param>
        public static void AddStoreinDetail(DataTable dt, int sid)
        {
            // These locals are reused across rows, and each row overwrites all of them before its
            // insert.
            int catid = 0;
            string catname = "";
            int productid = 0;
            string productname = "";
            string piece = "";
            string spec = "";
            int number = 0;
            string intro = "";
            float price = 0;
            float totalprice = 0;
            int appuid = -1;
            string appuname = "";
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {

                    catid = int.Parse(dr["catid"].ToString());
                    catname = dr["catname"].ToString();
                    productid = int.Parse(dr["productid"].ToString());
                    productname = dr["productname"].ToString();
                    piece = dr["piece"].ToString();
                    spec = dr["spec"].ToString();
                    number = int.Parse(dr["number"].ToString());
                    intro = dr["intro"].ToString();
                    // Each row must include price even though only the computed totalprice is
                    // stored.
                    price = float.Parse(dr["price"].ToString());
                    // For example, number 3 and price 12.5 give 37.5; the product is a float, so
                    // large values may be rounded.
                    totalprice = number * price;
                    appuid = int.Parse(dr["appuid"].ToString());
                    appuname = dr["appuname"].ToString();
                    AddStoreinDetail(catid, catname, productid, productname, number, spec, piece, intro, sid, appuid, appuname, totalprice);
                }
            }
        }
        /// <summary>
        /// 获取入库清单
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static DataSet GetStoreinDetailBysid(int sid)
        {
            // Returns every stock-in line recorded for request sid, in one table.
            string strsql = " select * from purchase_storeindetails where sid=" + sid;
            return DBHelper.Instance.ExeDataSet(strsql);
        }
        /// <summary>
        ///  获取入库清单 按目录
        /// </summary>
        /// <param name="categoryid"></param>
        /// <returns></returns>
        public static DataSet GetStoreinDetailBycatid(int categoryid)
        {
            // Returns every stock-in line of one category across all requests.
            string strsql = " select * from purchase_storeindetails where catid=" + categoryid;
            return DBHelper.Instance.ExeDataSet(strsql);
        }
        /// <summary>
        ///  获取入库清单 按目录加时间过滤
        /// </summary>
        /// <param name="categoryid"></param>
        /// <returns></returns>
        public static DataSet GetStoreinDetailBycatid(int categoryid, string start, string end)
        {
            // Both bounds go in as quoted text with single quotes doubled, and null becomes empty
            // text. The range includes both ends, so an end with no time part stops at the start
            // of that day.
            string strsql = " select * from purchase_storeindetails where catid=" + categoryid
                + " and (createdate>='" + (start ?? "").Replace("'", "''") + "' and createdate<='" + (end ?? "").Replace("'", "''") + "')";
            return DBHelper.Instance.ExeDataSet(strsql);
        }
        /// <summary>
        /// 获取出库清单
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static DataSet GetStoreOutDetailBysid(int sid)
        {
            // Store-out lines are the request's own detail lines, read from
            // purchase_sessiondetails.
            string strsql = " select * from purchase_sessiondetails where sid=" + sid;
            return DBHelper.Instance.ExeDataSet(strsql);
        }
    }
}
