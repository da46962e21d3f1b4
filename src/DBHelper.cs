using System.Data;
using System.Data.SqlClient;

/// <summary>
/// 数据库访问 (SQL Server, connection string "ConnectionString" of web.config)
/// </summary>
public class DBHelper
{
    public static readonly DBHelper Instance = new DBHelper();

    private DBHelper()
    {
    }

    private SqlCommand CreateCommand(SqlConnection con, string sql, SqlParameter[] p)
    {
        SqlCommand cmd = new SqlCommand(sql, con);
        if (p != null)
            cmd.Parameters.AddRange(p);
        return cmd;
    }

    public DataSet ExeDataSet(string sql)
    {
        return ExeDataSet(sql, null);
    }

    public DataSet ExeDataSet(string sql, SqlParameter[] p)
    {
        using (SqlConnection con = new SqlConnection(Helper.GetCon()))
        {
            DataSet ds = new DataSet();
            SqlCommand cmd = CreateCommand(con, sql, p);
            new SqlDataAdapter(cmd).Fill(ds);
            cmd.Parameters.Clear();
            return ds;
        }
    }

    public int ExeNonquery(string sql)
    {
        return ExeNonquery(sql, null);
    }

    public int ExeNonquery(string sql, SqlParameter[] p)
    {
        using (SqlConnection con = new SqlConnection(Helper.GetCon()))
        {
            con.Open();
            SqlCommand cmd = CreateCommand(con, sql, p);
            int n = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return n;
        }
    }

    public object ExeScalar(string sql)
    {
        return ExeScalar(sql, null);
    }

    public object ExeScalar(string sql, SqlParameter[] p)
    {
        using (SqlConnection con = new SqlConnection(Helper.GetCon()))
        {
            con.Open();
            SqlCommand cmd = CreateCommand(con, sql, p);
            object o = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return o;
        }
    }
}
