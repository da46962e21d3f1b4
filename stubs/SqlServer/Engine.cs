// Stands in for SQL Server: runs T-SQL batches on one SQLite database (variables, IF, scalar
// functions, identity, SQL Server's conversions and date handling where the project needs them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    enum Ty { Int, BigInt, Float, Text, Date, Bit }

    class ResultSet
    {
        public string[] Names; public Ty[] Types; public int[] MaxLen; public List<object[]> Rows = new List<object[]>();
    }

    interface IOut
    {
        void Rows(ResultSet rs);
        void Done(int curCmd, long count, bool hasCount);
    }

    class Var { public string Type; public object Val; }
    class Scope { public Dictionary<string, Var> Vars = new Dictionary<string, Var>(); public bool Returned; public object Ret; }
    class Session { public object LastId; public bool NoCount; }
    class UserFn { public string Name; public List<(string name, string type)> Params = new List<(string, string)>(); public string Returns; public Stmt Body; }

    class Engine
    {
        public readonly object Lock = new object();
        readonly SqliteConnection db;
        readonly Dictionary<string, List<(string name, string type, bool identity)>> tables = new Dictionary<string, List<(string, string, bool)>>(StringComparer.OrdinalIgnoreCase);
        Scope cur = new Scope(); Session sess = new Session();
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly Regex CanonRx = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}$");

        public Engine(string file)
        {
            db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
            db.Open();
            Register();
            Sql("CREATE TABLE IF NOT EXISTS __tsql_functions(name TEXT PRIMARY KEY, src TEXT)");
            foreach (var src in Query("SELECT src FROM __tsql_functions").Select(r => (string)r[0]).ToList())
                DefineFunction(TSql.Lex(src), false);
        }

        public void Close() => db.Close();
        void Sql(string sql) { using var c = db.CreateCommand(); c.CommandText = sql; c.ExecuteNonQuery(); }
        List<object[]> Query(string sql)
        {
            using var c = db.CreateCommand(); c.CommandText = sql; using var r = c.ExecuteReader();
            var l = new List<object[]>();
            while (r.Read()) { var a = new object[r.FieldCount]; r.GetValues(a); l.Add(a.Select(Norm).ToArray()); }
            return l;
        }
        object Scalar(string sql) { var rows = Query(sql); return rows.Count > 0 ? rows[0][0] : null; }
        static object Norm(object v) => v is DBNull ? null : v;

        // Runs one batch under the engine lock; errors come out as SqlError.
        public void Run(string batch, Session s, Dictionary<string, Var> pars, IOut o)
        {
            // Every batch runs under one lock on a single SQLite connection, so batches run one at
            // a time, unlike SQL Server, which runs sessions side by side.
            lock (Lock)
            {
                sess = s; cur = new Scope();
                if (pars != null) foreach (var kv in pars) cur.Vars[kv.Key] = kv.Value;
                // Any error ends the whole batch here, including errors such as a key violation
                // after which SQL Server goes on with the next statement. Statements already run
                // keep their effect.
                try { foreach (var st in TSql.Parse(TSql.Lex(batch))) Exec(st, o); }
                catch (SqliteException e) { throw Map(e); }
            }
        }

        SqlError fnError;
        SqlError Map(SqliteException e)
        {
            string m = e.Message; int q = m.IndexOf('\''); if (q >= 0 && m.EndsWith("'.")) m = m.Substring(q + 1, m.Length - q - 3);
            if (fnError != null && m.Contains(fnError.Message)) { var f = fnError; fnError = null; return f; }
            Match x;
            if ((x = Regex.Match(m, "^no such table: (?:main\\.)?(.*)$")).Success) return new SqlError(208, $"Invalid object name '{x.Groups[1].Value}'.");
            if ((x = Regex.Match(m, "^no such column: (.*)$")).Success) return new SqlError(207, $"Invalid column name '{x.Groups[1].Value}'.");
            if ((x = Regex.Match(m, "^ambiguous column name: (.*)$")).Success) return new SqlError(209, $"Ambiguous column name '{x.Groups[1].Value}'.");
            if ((x = Regex.Match(m, "^near \"(.*)\": syntax error$")).Success) return new SqlError(102, $"Incorrect syntax near '{x.Groups[1].Value}'.");
            if ((x = Regex.Match(m, "^NOT NULL constraint failed: (.*)\\.(.*)$")).Success)
                return new SqlError(515, $"Cannot insert the value NULL into column '{x.Groups[2].Value}', table '{x.Groups[1].Value}'; column does not allow nulls. INSERT fails.");
            if ((x = Regex.Match(m, "^no such function: (.*)$")).Success) return new SqlError(195, $"'{x.Groups[1].Value}' is not a recognized built-in function name.");
            if (m == "incomplete input") return new SqlError(102, "Incorrect syntax near the end of the batch.");
            if (m.StartsWith("UNIQUE constraint failed")) return new SqlError(2627, "Violation of PRIMARY KEY or UNIQUE constraint. " + m);
            return new SqlError(50000, m);
        }

        void Exec(Stmt s, IOut o)
        {
            if (cur.Returned) return;
            switch (s.Kind)
            {
                case "block": foreach (var b in s.Body) Exec(b, o); return;
                case "if":
                    var cond = Scalar("SELECT CASE WHEN " + new Rewriter(s.T).Seq() + " THEN 1 ELSE 0 END");
                    if (Convert.ToInt64(cond) == 1) Exec(s.Then, o); else if (s.Else != null) Exec(s.Else, o);
                    return;
                case "function": DefineFunction(s.T, true); return;
            }
            var t = s.T; var rw = new Rewriter(t, 1); string first = s.First;
            switch (first)
            {
                case "DECLARE":
                    while (!rw.AtEnd)
                    {
                        if (rw.Peek(",")) { rw.Next(); continue; }
                        string name = rw.Next().S; if (rw.Peek("AS")) rw.Next();
                        var v = new Var { Type = rw.TypeName() };
                        if (rw.Peek("=")) { rw.Assign(); v.Val = Conv(v.Type, Scalar("SELECT " + rw.Expr()), null); }
                        cur.Vars[name] = v;
                    }
                    return;
                case "SET":
                    if (rw.Cur != null && rw.Cur.K == K.Var)
                    {
                        string name = rw.Next().S; rw.Assign();
                        SetVar(name, Scalar("SELECT " + rw.Seq()));
                    }
                    else if (rw.Peek("NOCOUNT")) sess.NoCount = t.Last().Is("ON");
                    return;
                case "SELECT":
                    {
                        rw.Pos = 0; string sql = rw.SelectStmt(); Rest(rw);
                        if (rw.Assigns) { long n = Query(sql).Count; cur.Vars["@rowcount"] = new Var { Type = "int", Val = n }; Done(o, 0xC1, n); }
                        else { var rs = Read(sql); o.Rows(rs); cur.Vars["@rowcount"] = new Var { Type = "int", Val = (long)rs.Rows.Count }; Done(o, 0xC1, rs.Rows.Count); }
                        return;
                    }
                case "INSERT": case "UPDATE": case "DELETE":
                    {
                        rw.Pos = 0; string table; string sql = Dml(rw, first, out table); Rest(rw);
                        long n; using (var c = db.CreateCommand()) { c.CommandText = sql; n = c.ExecuteNonQuery(); }
                        if (first == "INSERT" && n > 0 && Cols(table).Any(c => c.identity)) sess.LastId = Scalar("SELECT last_insert_rowid()");
                        cur.Vars["@rowcount"] = new Var { Type = "int", Val = n };
                        Done(o, first == "INSERT" ? 0xC3 : first == "DELETE" ? 0xC4 : 0xC5, n);
                        return;
                    }
                case "CREATE": Create(t); tables.Clear(); return;
                case "DROP":
                    // This only deletes the stored source. The function that DefineFunction
                    // registered on the connection stays callable until the engine is reopened,
                    // whereas SQL Server drops it at once.
                    if (t.Count > 2 && t[1].Is("FUNCTION")) { var fn = new Rewriter(t, 2).Path().Last().S; Sql("DELETE FROM __tsql_functions WHERE name=" + TSql.Lit(fn.ToLowerInvariant())); return; }
                    Sql("DROP " + new Rewriter(t, 1).Seq()); tables.Clear(); return;
                case "RETURN":
                    cur.Ret = rw.AtEnd ? null : Scalar("SELECT " + rw.Expr()); cur.Returned = true; return;
                // These do nothing here: ROLLBACK undoes no changes, unlike in SQL Server, PRINT
                // sends no message and USE switches nothing.
                case "USE": case "PRINT": case "BEGIN": case "COMMIT": case "ROLLBACK": return;
            }
            throw new SqlError(102, "Incorrect syntax near '" + t[0].S + "'.");
        }

        static void Rest(Rewriter rw) { if (!rw.AtEnd) throw new SqlError(102, "Incorrect syntax near '" + rw.Cur.S + "'."); }
        void Done(IOut o, int cmd, long n) => o.Done(cmd, n, !sess.NoCount);

        void SetVar(string name, object val)
        {
            if (!cur.Vars.TryGetValue(name, out var v)) throw new SqlError(137, $"Must declare the scalar variable \"@{name}\".");
            v.Val = v.Type == null ? val : Conv(v.Type, val, null);
        }

        // INSERT/UPDATE/DELETE; values going into non-text columns are converted as SQL Server converts them.
        string Dml(Rewriter rw, string kind, out string table)
        {
            rw.Next();
            if (kind == "DELETE" && rw.Peek("FROM")) rw.Next();
            if (kind == "INSERT" && rw.Peek("INTO")) rw.Next();
            table = rw.Path().Last().S;
            var cols = Cols(table);
            if (cols.Count == 0) throw new SqlError(208, $"Invalid object name '{table}'.");
            var sb = new StringBuilder();
            if (kind == "DELETE") return "DELETE FROM " + TSql.Q(table) + " " + rw.Seq();
            if (kind == "UPDATE")
            {
                rw.Expect("SET"); sb.Append("UPDATE " + TSql.Q(table) + " SET ");
                while (true)
                {
                    string c = rw.Path().Last().S; rw.Assign();
                    sb.Append(TSql.Q(c)).Append('=').Append(Wrap(cols, c, rw.Seq(y => y.Op(",") || y.IsAny("FROM", "WHERE"))));
                    if (rw.Peek(",")) { rw.Next(); sb.Append(", "); } else break;
                }
                return sb.Append(' ').Append(rw.Seq()).ToString();
            }
            List<string> names;
            if (rw.Peek("("))
            {
                rw.Next(); names = new List<string>();
                while (!rw.Cur.Op(")")) { var x = rw.Next(); if (!x.Op(",")) names.Add(x.S); }
                rw.Next();
            }
            else names = cols.Where(c => !c.identity).Select(c => c.name).ToList();
            sb.Append("INSERT INTO " + TSql.Q(table) + " (" + string.Join(",", names.Select(TSql.Q)) + ") ");
            if (rw.Peek("VALUES"))
            {
                rw.Next(); sb.Append("VALUES ");
                while (true)
                {
                    rw.Expect("("); var vals = new List<string>();
                    while (true) { vals.Add(Wrap(cols, names.Count > vals.Count ? names[vals.Count] : "", rw.Seq(y => y.Op(",")))); if (rw.Peek(",")) rw.Next(); else break; }
                    rw.Expect(")");
                    if (vals.Count != names.Count) throw new SqlError(109, "There are " + (vals.Count < names.Count ? "more" : "fewer") + " columns in the INSERT statement than values specified in the VALUES clause. The number of values in the VALUES clause must match the number of columns specified in the INSERT statement.");
                    sb.Append('(').Append(string.Join(",", vals)).Append(')');
                    if (rw.Peek(",")) { rw.Next(); sb.Append(','); } else break;
                }
                return sb.ToString();
            }
            if (rw.Peek("DEFAULT")) { rw.Next(); rw.Next(); return "INSERT INTO " + TSql.Q(table) + " DEFAULT VALUES"; }
            return sb.Append(rw.SelectStmt()).ToString();
        }

        static string Wrap(List<(string name, string type, bool identity)> cols, string col, string expr)
        {
            var c = cols.FirstOrDefault(x => x.name.Equals(col, StringComparison.OrdinalIgnoreCase));
            if (c.name == null) throw new SqlError(207, $"Invalid column name '{col}'.");
            string ty = c.type.ToLowerInvariant();
            // Text values go into columns unconverted, so a string longer than the declared length
            // is stored whole, where SQL Server rejects the statement with a truncation error.
            return Kind(ty) == Ty.Text ? expr : "tconv('" + ty + "'," + expr + ")";
        }

        List<(string name, string type, bool identity)> Cols(string table)
        {
            if (!tables.TryGetValue(table, out var l))
            {
                l = Query("PRAGMA table_info(" + TSql.Q(table) + ")").Select(r => ((string)r[1], (string)r[2], Convert.ToInt64(r[5]) == 1 && (string)r[2] == "INTEGER")).ToList();
                tables[table] = l;
            }
            return l;
        }

        // CREATE TABLE (identity -> INTEGER PRIMARY KEY AUTOINCREMENT, text compared case-insensitively), VIEW, INDEX.
        void Create(List<Tok> t)
        {
            var rw = new Rewriter(t, 1);
            if (rw.Peek("VIEW")) { rw.Next(); string name = rw.Path().Last().S; rw.Expect("AS"); Sql("CREATE VIEW " + TSql.Q(name) + " AS " + rw.SelectStmt()); return; }
            if (!rw.Cur.Is("TABLE")) { Sql("CREATE " + new Rewriter(t.Where(x => !x.IsAny("CLUSTERED", "NONCLUSTERED")).ToList(), 1).Seq()); return; }
            rw.Next(); string table = rw.Path().Last().S; rw.Expect("(");
            var defs = new List<string>();
            while (!rw.Cur.Op(")"))
            {
                if (rw.Peek(",")) { rw.Next(); continue; }
                if (rw.Cur.IsAny("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK", "INDEX")) // table constraints are not kept
                {
                    // As a result, foreign keys, checks and table-level keys are not enforced
                    // here, unlike in SQL Server.
                    for (int depth = 0; depth > 0 || !(rw.Peek(",") || rw.Peek(")"));) { var x = rw.Next(); depth += x.Op("(") ? 1 : x.Op(")") ? -1 : 0; }
                    continue;
                }
                string col = rw.Next().S, type = rw.TypeName();
                var d = new StringBuilder(); bool ident = false, pk = false;
                while (!rw.Cur.Op(",") && !rw.Cur.Op(")"))
                {
                    var x = rw.Next();
                    // IDENTITY's seed and increment in parentheses are skipped by the "(" branch
                    // below, so every identity column here starts at 1 and steps by 1.
                    if (x.Is("IDENTITY")) ident = true;
                    else if (x.Is("PRIMARY")) { rw.Expect("KEY"); pk = true; }
                    else if (x.Is("DEFAULT")) d.Append(" DEFAULT (" + rw.Expr().Replace("tadd(", "(") + ")");
                    else if (x.Is("NOT")) { rw.Expect("NULL"); d.Append(" NOT NULL"); }
                    else if (x.Is("UNIQUE")) d.Append(" UNIQUE");
                    else if (x.Op("(")) for (int depth = 1; depth > 0;) { var y = rw.Next(); depth += y.Op("(") ? 1 : y.Op(")") ? -1 : 0; }
                    // NULL, CLUSTERED, COLLATE, CONSTRAINT and REFERENCES names, CHECK: not kept
                }
                // The identity column is moved to the front of the table, so SELECT * lists it
                // first even where SQL Server would keep its declared position.
                if (ident) { defs.Insert(0, TSql.Q(col) + " INTEGER PRIMARY KEY AUTOINCREMENT"); continue; }
                defs.Add(TSql.Q(col) + " " + type + (pk ? " PRIMARY KEY" : "") + d + (Kind(type) == Ty.Text ? " COLLATE NOCASE" : ""));
            }
            Sql("CREATE TABLE " + TSql.Q(table) + " (" + string.Join(", ", defs) + ")");
        }

        static string Render(List<Tok> t) => string.Join(" ", t.Select(x => x.K == K.Str ? "N" + TSql.Lit(x.S) : x.K == K.QId ? TSql.Q(x.S) : x.K == K.Var ? "@" + x.S : x.S));

        // CREATE FUNCTION name(@p type, ...) RETURNS type AS BEGIN ... END: kept in the database and
        // registered as a SQLite function that runs the body.
        void DefineFunction(List<Tok> t, bool store)
        {
            var rw = new Rewriter(t, 2); var f = new UserFn { Name = rw.Path().Last().S.ToLowerInvariant() };
            if (!t[1].Is("FUNCTION")) throw new SqlError(50000, "Only scalar functions are supported by this stand-in.");
            rw.Expect("(");
            while (!rw.Cur.Op(")")) { if (rw.Peek(",")) { rw.Next(); continue; } string n = rw.Next().S; if (rw.Peek("AS")) rw.Next(); f.Params.Add((n, rw.TypeName())); }
            rw.Next(); rw.Expect("RETURNS"); f.Returns = rw.TypeName();
            while (!rw.Cur.Is("BEGIN")) rw.Next();
            f.Body = TSql.Parse(t.Skip(rw.Pos).ToList())[0];
            if (store) Sql($"INSERT OR REPLACE INTO __tsql_functions(name, src) VALUES({TSql.Lit(f.Name)}, {TSql.Lit(Render(t))})");
            db.CreateFunction(f.Name, (object[] args) => Invoke(f, args), false);
        }

        object Invoke(UserFn f, object[] args)
        {
            var saved = cur; cur = new Scope();
            try
            {
                for (int i = 0; i < f.Params.Count; i++) cur.Vars[f.Params[i].name] = new Var { Type = f.Params[i].type, Val = Conv(f.Params[i].type, i < args.Length ? Norm(args[i]) : null, null) };
                Exec(f.Body, new NoOut());
                return Conv(f.Returns, cur.Ret, null) ?? DBNull.Value;
            }
            catch (SqlError e) { fnError = e; throw; }
            finally { cur = saved; }
        }

        class NoOut : IOut { public void Rows(ResultSet rs) { } public void Done(int c, long n, bool h) { } }

        ResultSet Read(string sql)
        {
            using var c = db.CreateCommand(); c.CommandText = sql;
            using var r = c.ExecuteReader();
            var rs = new ResultSet { Names = new string[r.FieldCount], Types = new Ty[r.FieldCount], MaxLen = new int[r.FieldCount] };
            var decl = new string[r.FieldCount];
            for (int i = 0; i < r.FieldCount; i++) rs.Names[i] = r.GetName(i);
            bool first = true;
            while (r.Read())
            {
                if (first) { for (int i = 0; i < decl.Length; i++) decl[i] = Decl(r, i); first = false; }
                var a = new object[r.FieldCount]; r.GetValues(a); rs.Rows.Add(a.Select(Norm).ToArray());
            }
            if (first) for (int i = 0; i < decl.Length; i++) decl[i] = Decl(r, i);
            for (int i = 0; i < decl.Length; i++)
            {
                var vals = rs.Rows.Select(x => x[i]).Where(v => v != null).ToList();
                Ty k = Kind(decl[i]), ty;
                if (k == Ty.Date || k == Ty.Bit) ty = k;
                else if (vals.Count == 0) ty = decl[i] == "" ? Ty.Text : k;
                else if (vals.All(v => v is long)) ty = k == Ty.Float ? Ty.Float : vals.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) && k != Ty.BigInt ? Ty.Int : Ty.BigInt;
                else if (vals.All(v => v is long || v is double)) ty = Ty.Float;
                else if ((decl[i] == "" || k != Ty.Text) && vals.All(v => v is string s && CanonRx.IsMatch(s))) ty = Ty.Date;
                else ty = Ty.Text;
                rs.Types[i] = ty;
                foreach (var row in rs.Rows) row[i] = Out(ty, row[i]);
                if (ty == Ty.Text) rs.MaxLen[i] = rs.Rows.Select(x => ((string)x[i])?.Length ?? 0).DefaultIfEmpty(0).Max();
            }
            return rs;
        }

        static string Decl(SqliteDataReader r, int i)
        {
            try { string d = r.GetDataTypeName(i)?.ToLowerInvariant() ?? ""; return d == "integer" || d == "real" || d == "text" || d == "blob" ? (d == "integer" ? "int" : "") : d; }
            catch (Exception) { return ""; }
        }

        static object Out(Ty ty, object v)
        {
            if (v == null) return null;
            switch (ty)
            {
                case Ty.Int: case Ty.BigInt: case Ty.Bit: return v is long l ? l : Convert.ToInt64(Conv("bigint", v, null));
                case Ty.Float: return v is double d ? d : Convert.ToDouble(Conv("float", v, null));
                case Ty.Date: return ToDate(v) is DateTime dt ? (object)dt : null;
                default: return Str(v);
            }
        }

        static Ty Kind(string type)
        {
            string b = Base(type);
            switch (b)
            {
                case "int": case "smallint": case "tinyint": return Ty.Int;
                case "bigint": return Ty.BigInt;
                case "bit": return Ty.Bit;
                case "float": case "real": case "decimal": case "numeric": case "money": case "smallmoney": return Ty.Float;
                case "datetime": case "date": case "smalldatetime": case "datetime2": return Ty.Date;
                default: return Ty.Text;
            }
        }
        static string Base(string type) { int i = (type ?? "").IndexOf('('); return (i < 0 ? type ?? "" : type.Substring(0, i)).Trim().ToLowerInvariant(); }

        public static string Str(object v) => v switch
        {
            null => null, string s => s, double d => d.ToString("G15", Inv), DateTime dt => TSql.Canon(dt),
            byte[] b => Encoding.Unicode.GetString(b), _ => Convert.ToString(v, Inv)
        };

        static object ToDate(object v)
        {
            switch (v)
            {
                case null: return null;
                case DateTime d: return d;
                case long l: return new DateTime(1900, 1, 1).AddDays(l);
                case double x: return new DateTime(1900, 1, 1).AddDays(x);
                case string s:
                    if (s.Trim() == "") return new DateTime(1900, 1, 1);
                    if (TSql.TryDate(s, out var dt)) return dt;
                    break;
            }
            throw new SqlError(241, "Conversion failed when converting date and/or time from character string.");
        }

        static object Number(object v, bool integer, string type)
        {
            switch (v)
            {
                case null: return null;
                case long l: return integer ? l : (object)(double)l;
                case double d: return integer ? (object)(long)Math.Truncate(d) : d;
                case string s:
                    s = s.Trim(); if (s == "") return integer ? 0L : (object)0.0;
                    if (long.TryParse(s, NumberStyles.AllowLeadingSign, Inv, out var li)) return integer ? li : (object)(double)li;
                    if (!integer && double.TryParse(s, NumberStyles.Float, Inv, out var di)) return di;
                    throw new SqlError(245, $"Conversion failed when converting the nvarchar value '{s}' to data type {type}.");
            }
            return Number(Str(v), integer, type);
        }

        static readonly Dictionary<int, string> Styles = new Dictionary<int, string>
        { {20, "yyyy-MM-dd HH:mm:ss"}, {120, "yyyy-MM-dd HH:mm:ss"}, {23, "yyyy-MM-dd"}, {101, "MM/dd/yyyy"}, {108, "HH:mm:ss"}, {111, "yyyy/MM/dd"}, {112, "yyyyMMdd"} };

        // CAST/CONVERT, and every value stored into a typed column or variable.
        static object Conv(string type, object v, object style)
        {
            v = Norm(v); if (v == null) return null;
            string b = Base(type);
            switch (Kind(type))
            {
                // There is no range check: a value beyond int, smallint or tinyint range passes
                // unchanged, where SQL Server raises an arithmetic overflow error.
                case Ty.Int: case Ty.BigInt: return Number(v, true, b);
                case Ty.Bit: if (v is string bs && (bs.Equals("true", StringComparison.OrdinalIgnoreCase) || bs.Equals("false", StringComparison.OrdinalIgnoreCase))) return bs.Length == 4 ? 1L : 0L; return Convert.ToInt64(Number(v, false, b)) != 0 ? 1L : 0L;
                case Ty.Float:
                    var f = (double)Number(v, false, b);
                    // money and smallmoney are not rounded to four places as SQL Server rounds
                    // them, and decimal values are kept as double, with binary rounding.
                    var m = Regex.Match(type, @",\s*(\d+)\)"); if (m.Success) f = Math.Round(f, int.Parse(m.Groups[1].Value));
                    else if (b == "decimal" || b == "numeric") f = Math.Round(f);
                    return f;
                case Ty.Date: var dt = (DateTime)ToDate(v); return TSql.Canon(b == "date" ? dt.Date : dt);
            }
            // Only the styles in Styles reformat a date. Any other style number leaves the
            // canonical text, where SQL Server would apply that style's own layout or reject it.
            string r = v is string s && CanonRx.IsMatch(s) && style != null && Styles.TryGetValue(Convert.ToInt32(Norm(style)), out var fmt)
                ? ((DateTime)ToDate(s)).ToString(fmt, Inv) : Str(v);
            var len = Regex.Match(type, @"\((\d+)\)");
            // Without a length, text is cut to 30 characters, as SQL Server does in CAST and
            // CONVERT. Declared variables get 30 here too, whereas SQL Server gives a DECLARE
            // without a length a single character.
            int n = len.Success ? int.Parse(len.Groups[1].Value) : type.Contains("(") ? int.MaxValue : 30;
            return r.Length > n ? r.Substring(0, n) : r;
        }

        /// <summary>
        /// Only these parts are accepted. week, quarter, dayofyear, weekday and millisecond, which
        /// SQL Server takes, raise error 155 here.
        /// </summary>
        static int Part(string p) => p switch
        {
            "year" or "yy" or "yyyy" => 0, "month" or "mm" or "m" => 1, "day" or "dd" or "d" => 2,
            "hour" or "hh" => 3, "minute" or "mi" or "n" => 4, "second" or "ss" or "s" => 5,
            _ => throw new SqlError(155, $"'{p}' is not a recognized datediff option.")
        };

        void Register()
        {
            void F(string name, Func<object[], object> fn) => db.CreateFunction(name, (object[] a) => { try { return fn(a.Select(Norm).ToArray()) ?? DBNull.Value; } catch (SqlError e) { fnError = e; throw; } }, false);
            F("tvar", a => cur.Vars.TryGetValue((string)a[0], out var v) ? v.Val : throw new SqlError(137, $"Must declare the scalar variable \"@{a[0]}\"."));
            F("tset", a => { SetVar((string)a[0], a[1]); return cur.Vars[(string)a[0]].Val; });
            F("tscopeid", a => sess.LastId);
            F("tdt", a => a[0] is string s && TSql.TryDate(s, out var d) ? TSql.Canon(d) : a[0]);
            F("tconv", a => Conv((string)a[0], a[1], a.Length > 2 ? a[2] : null));
            F("tadd", a => Add(a[0], a[1], 1));
            F("tsub", a => Add(a[0], a[1], -1));
            F("tlen", a => a[0] == null ? null : (object)(long)Str(a[0]).TrimEnd(' ').Length);
            F("tdateadd", a =>
            {
                if (a[1] == null || a[2] == null) return null; var d = (DateTime)ToDate(a[2]); int n = (int)(long)Number(a[1], true, "int");
                return TSql.Canon(Part((string)a[0]) switch { 0 => d.AddYears(n), 1 => d.AddMonths(n), 2 => d.AddDays(n), 3 => d.AddHours(n), 4 => d.AddMinutes(n), _ => d.AddSeconds(n) });
            });
            F("tdatediff", a =>
            {
                if (a[1] == null || a[2] == null) return null; var x = (DateTime)ToDate(a[1]); var y = (DateTime)ToDate(a[2]);
                int part = Part((string)a[0]);
                // Hours, minutes and seconds count whole elapsed intervals rounded down, not
                // boundaries crossed as in SQL Server: from 10:59 to 11:01 this gives 0 hours
                // where SQL Server gives 1.
                return part == 0 ? y.Year - x.Year : part == 1 ? (y.Year - x.Year) * 12 + y.Month - x.Month : part == 2 ? (y.Date - x.Date).Days
                    : (long)Math.Floor((y - x).TotalSeconds / (part == 3 ? 3600 : part == 4 ? 60 : 1));
            });
        }

        // `+`: text + text concatenates, numbers add, text meeting a number is converted to it; NULL wins.
        static object Add(object x, object y, int sign)
        {
            if (x == null || y == null) return null;
            if (sign > 0 && x is string xs && y is string ys) return xs + ys;
            if (x is string ds && CanonRx.IsMatch(ds) && !(y is string)) return TSql.Canon(((DateTime)ToDate(ds)).AddDays(sign * Convert.ToDouble(y)));
            var a = Number(x, x is long || (x is string && y is long), "int"); var b = Number(y, y is long || (y is string && x is long), "int");
            if (a is long la && b is long lb) return la + sign * lb;
            return Convert.ToDouble(a) + sign * Convert.ToDouble(b);
        }
    }
}
