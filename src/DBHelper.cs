/*
 * Runs SQL against the database through the one shared instance. Each call opens a fresh
 * connection from Helper.GetCon(), builds a command with the optional parameters, and hands it to
 * a delegate that produces a data set, a row count or a scalar. The connection is closed when the
 * call returns.
 */
using System;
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

    private T Execute<T>(string sql, SqlParameter[] p, Func<SqlCommand, T> run)
    {
        using (SqlConnection con = new SqlConnection(Helper.GetCon()))
        {
            con.Open();
            SqlCommand cmd = new SqlCommand(sql, con);
            if (p != null)
                cmd.Parameters.AddRange(p);
            T result = run(cmd);
            // Detaches the parameters so a caller can add the same SqlParameter objects to another
            // command. A parameter that still belongs to a collection would make AddRange throw.
            cmd.Parameters.Clear();
            return result;
        }
    }

    /// <summary>
    /// 每个结果集一张表
    /// </summary>
    public DataSet ExeDataSet(string sql)
    {
        return ExeDataSet(sql, null);
    }

    public DataSet ExeDataSet(string sql, SqlParameter[] p)
    {
        return Execute(sql, p, cmd =>
        {
            DataSet ds = new DataSet();
            new SqlDataAdapter(cmd).Fill(ds);
            return ds;
        });
    }

    public int ExeNonquery(string sql)
    {
        return ExeNonquery(sql, null);
    }

    public int ExeNonquery(string sql, SqlParameter[] p)
    {
        return Execute(sql, p, cmd => cmd.ExecuteNonQuery());
    }

    /// <summary>
    /// 第一行第一列, 没有行时为 null
    /// </summary>
    public object ExeScalar(string sql)
    {
        return ExeScalar(sql, null);
    }

    public object ExeScalar(string sql, SqlParameter[] p)
    {
        // ExecuteScalar gives null when no row comes back and DBNull.Value when the first column
        // holds NULL, so callers must check for both.
        return Execute(sql, p, cmd => cmd.ExecuteScalar());
    }
}
