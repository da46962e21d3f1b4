// Stands in for SQL Server: reads the T-SQL this project sends (tokens, statements) and rewrites
// each statement into SQLite SQL. Only the T-SQL the project uses is understood.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Lex turns T-SQL text into tokens, Parse groups them into statements, and Rewriter turns each
    /// statement's tokens into SQLite SQL. Parse keeps BEGIN/END blocks, IF/ELSE and whole CREATE
    /// or ALTER FUNCTION/PROCEDURE/TRIGGER bodies as single statements. Rewriter maps arithmetic,
    /// variables, functions and dates written as text onto calls such as tadd, tvar and tconv. All
    /// Rewriter methods walk one shared token list with one position, so they must be called in
    /// token order.
    /// </summary>
    enum K { Id, QId, Var, Str, Num, Op }

    class Tok
    {
        public K K; public string S;
        public Tok(K k, string s) { K = k; S = s; }
        public bool Is(string w) => (K == K.Id) && string.Equals(S, w, StringComparison.OrdinalIgnoreCase);
        public bool Op(string o) => K == K.Op && S == o;
        public bool IsAny(params string[] ws) => ws.Any(Is);
        public override string ToString() => S;
    }

    class Stmt
    {
        public string Kind = "simple"; // simple, block, if, function
        public List<Tok> T = new List<Tok>();
        public Stmt Then, Else;
        public List<Stmt> Body = new List<Stmt>();
        public string First => T.Count > 0 ? T[0].S.ToUpperInvariant() : "";
    }

    static class TSql
    {
        public static List<Tok> Lex(string s)
        {
            var r = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; continue; }
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    var sb = new StringBuilder(); i++;
                    while (i < n) { if (s[i] == '\'') { if (i + 1 < n && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } i++; break; } sb.Append(s[i++]); }
                    r.Add(new Tok(K.Str, sb.ToString())); continue;
                }
                if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"'; var sb = new StringBuilder(); i++;
                    while (i < n) { if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; } sb.Append(s[i++]); }
                    r.Add(new Tok(K.QId, sb.ToString())); continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    int b = i;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '.' || ((s[i] == '+' || s[i] == '-') && (s[i - 1] == 'e' || s[i - 1] == 'E')))) i++;
                    r.Add(new Tok(K.Num, s.Substring(b, i - b))); continue;
                }
                if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
                {
                    int b = i; i++;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                    string w = s.Substring(b, i - b);
                    r.Add(c == '@' ? new Tok(K.Var, w.Substring(1).ToLowerInvariant()) : new Tok(K.Id, w)); continue;
                }
                string two = i + 1 < n ? s.Substring(i, 2) : "";
                if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "!<" || two == "!>") { r.Add(new Tok(K.Op, two)); i += 2; continue; }
                r.Add(new Tok(K.Op, c.ToString())); i++;
            }
            return r;
        }

        static readonly HashSet<string> Starts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "SELECT","INSERT","UPDATE","DELETE","DECLARE","SET","IF","ELSE","CREATE","DROP","ALTER","EXEC","EXECUTE",
          "RETURN","BEGIN","END","PRINT","USE","TRUNCATE","COMMIT","ROLLBACK" };

        // Splits a batch into statements; `;` is optional between them, as in T-SQL.
        public static List<Stmt> Parse(List<Tok> t)
        {
            int p = 0; var list = new List<Stmt>();
            while (p < t.Count) { if (t[p].Op(";")) { p++; continue; } list.Add(ParseStmt(t, ref p)); }
            return list;
        }

        static Stmt ParseStmt(List<Tok> t, ref int p)
        {
            var s = new Stmt();
            if (t[p].Is("BEGIN") && !(p + 1 < t.Count && t[p + 1].IsAny("TRAN", "TRANSACTION")))
            {
                s.Kind = "block"; p++;
                while (p < t.Count && !t[p].Is("END")) { if (t[p].Op(";")) { p++; continue; } s.Body.Add(ParseStmt(t, ref p)); }
                p++; return s;
            }
            if (t[p].Is("IF"))
            {
                s.Kind = "if"; p++;
                s.T = Collect(t, ref p, true);
                s.Then = ParseStmt(t, ref p);
                while (p < t.Count && t[p].Op(";")) p++;
                if (p < t.Count && t[p].Is("ELSE")) { p++; s.Else = ParseStmt(t, ref p); }
                return s;
            }
            if (t[p].IsAny("CREATE", "ALTER") && p + 1 < t.Count && t[p + 1].IsAny("FUNCTION", "PROCEDURE", "PROC", "TRIGGER"))
            {
                s.Kind = "function"; int depth = 0, cs = 0; bool began = false;
                while (p < t.Count)
                {
                    var x = t[p++]; s.T.Add(x);
                    if (x.Is("CASE")) cs++;
                    else if (x.Is("BEGIN") && !(p < t.Count && t[p].IsAny("TRAN", "TRANSACTION"))) { depth++; began = true; }
                    else if (x.Is("END")) { if (cs > 0) cs--; else if (--depth == 0 && began) break; }
                }
                return s;
            }
            s.T = Collect(t, ref p, false);
            if (p < t.Count && t[p].Op(";")) p++;
            return s;
        }

        // Tokens of one statement (or of an IF condition) up to the next statement start at depth 0.
        static List<Tok> Collect(List<Tok> t, ref int p, bool cond)
        {
            var r = new List<Tok>(); int depth = 0, cs = 0; bool seenSet = false, seenValues = false, seenSelect = false;
            string first = cond ? "IF" : t[p].S.ToUpperInvariant();
            while (p < t.Count)
            {
                var x = t[p];
                if (depth == 0 && cs == 0 && (r.Count > 0 || cond))
                {
                    if (x.Op(";")) break;
                    if (x.K == K.Id && Starts.Contains(x.S))
                    {
                        var prev = r.Count > 0 ? r[r.Count - 1] : null;
                        bool cont = false;
                        if (x.Is("SELECT")) cont = (prev != null && prev.IsAny("UNION", "ALL", "EXCEPT", "INTERSECT"))
                                || (first == "INSERT" && !seenValues) || (first == "CREATE" && r.Count > 1 && r[1].Is("VIEW") && !seenSelect);
                        if (x.Is("SET")) cont = first == "UPDATE" && !seenSet;
                        if (x.Is("DELETE") || x.Is("UPDATE")) cont = prev != null && prev.Is("ON");
                        if (!cont) break;
                    }
                }
                if (x.Op("(")) depth++; else if (x.Op(")")) depth--;
                else if (x.Is("CASE")) cs++; else if (x.Is("END") && cs > 0) cs--;
                else if (x.Is("SET")) seenSet = true; else if (x.Is("VALUES")) seenValues = true; else if (x.Is("SELECT")) seenSelect = true;
                r.Add(x); p++;
            }
            return r;
        }

        static readonly HashSet<string> Reserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "SELECT","FROM","WHERE","GROUP","BY","ORDER","HAVING","AS","ON","JOIN","LEFT","RIGHT","INNER","OUTER","FULL","CROSS",
          "AND","OR","NOT","IN","IS","LIKE","BETWEEN","EXISTS","ASC","DESC","DISTINCT","TOP","UNION","ALL","INTO","VALUES","SET",
          "UPDATE","INSERT","DELETE","WHEN","THEN","ELSE","END","WITH","PERCENT","ESCAPE","COLLATE","DEFAULT","EXCEPT","INTERSECT",
          "OVER","PARTITION","ANY","SOME","OUTPUT","TABLE","VIEW","CREATE","DROP","IF","PRIMARY","KEY","IDENTITY","REFERENCES","FOREIGN",
          "UNIQUE","CONSTRAINT","CHECK","CLUSTERED","NONCLUSTERED","INDEX" };
        public static bool IsReserved(Tok t) => t.K == K.Id && Reserved.Contains(t.S);

        public static bool IsCmp(Tok t) => t != null && t.K == K.Op && (t.S == "=" || t.S == "<" || t.S == ">" || t.S == "<=" || t.S == ">=" || t.S == "<>" || t.S == "!=");

        static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.fff",
            "yyyy/M/d H:mm:ss", "yyyy/M/d H:mm", "yyyy/M/d", "yyyy-M-d H:mm:ss", "yyyy-M-d H:mm", "yyyy-M-d", "yyyy.M.d",
            "M/d/yyyy h:mm:ss tt", "M/d/yyyy h:mm tt", "M/d/yyyy H:mm:ss", "M/d/yyyy H:mm", "M/d/yyyy", "yyyy-MM-dd HH:mm:ss.FFFFFFF",
            "yyyy/M/d tt h:mm:ss", "d.M.yyyy H:mm:ss", "d.M.yyyy" };

        // Any common written form of a date/time -> the one sortable text form the stand-in stores.
        public static bool TryDate(string s, out DateTime d)
        {
            d = default; if (s == null) return false; s = s.Trim();
            if (s.Length < 6 || !char.IsDigit(s[0])) return false;
            s = s.Replace("上午", "AM").Replace("下午", "PM");
            return DateTime.TryParseExact(s, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d);
        }
        public static string Canon(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        public static string Lit(string s) => "'" + s.Replace("'", "''") + "'";
        public static string Q(string name) => "[" + name.Replace("]", "]]") + "]";
    }

    // Rewrites the tokens of one statement (or part of it) into SQLite SQL.
    class Rewriter
    {
        readonly List<Tok> t; int p; readonly int end;
        public Rewriter(List<Tok> toks, int start = 0, int stop = -1) { t = toks; p = start; end = stop < 0 ? toks.Count : stop; }
        public int Pos { get => p; set => p = value; }
        public bool AtEnd => p >= end;
        public Tok Cur => p < end ? t[p] : null;
        Tok At(int i) => i >= 0 && i < end ? t[i] : null;
        public Tok Next() => t[p++];
        public bool Peek(string w) => Cur != null && (Cur.Is(w) || Cur.Op(w));
        public void Expect(string s)
        {
            if (Cur != null && (Cur.Op(s) || Cur.Is(s))) { p++; return; }
            throw new SqlError(102, "Incorrect syntax near '" + (Cur?.S ?? s) + "'.");
        }

        static bool StartsPrimary(Tok x) => x.K == K.Num || x.K == K.Str || x.K == K.Var || x.K == K.QId || x.Op("(") || x.Op("-") || x.Op("+") || x.Op("~")
            || (x.K == K.Id && (!TSql.IsReserved(x) || x.IsAny("CASE", "NULL")));

        // Copies tokens up to `stop` (or an unmatched ')' or the end), rewriting every expression on the way.
        public string Seq(Func<Tok, bool> stop = null)
        {
            var sb = new StringBuilder();
            while (!AtEnd)
            {
                var x = Cur;
                if (x.Op(")") || (stop != null && stop(x))) break;
                // Table hints in WITH (...) are skipped unread here, while SQL Server applies
                // them.
                if (x.Is("WITH") && At(p + 1) != null && At(p + 1).Op("(")) { p += 2; Seq(); Expect(")"); continue; }
                if (x.Is("SELECT")) sb.Append(SelectStmt());
                else if (StartsPrimary(x)) sb.Append(Expr());
                else if (x.K == K.Id) { sb.Append(x.S.ToUpperInvariant()); p++; }
                else { sb.Append(x.S == "!=" ? "<>" : x.S); p++; }
                sb.Append(' ');
            }
            return sb.ToString();
        }

        public string Expr()
        {
            string a = Term();
            while (Cur != null && (Cur.Op("+") || Cur.Op("-")))
            {
                bool plus = Next().S == "+"; string b = Term();
                a = plus ? "tadd(" + a + "," + b + ")" : "tsub(" + a + "," + b + ")";
            }
            return a;
        }

        string Term()
        {
            string a = Unary();
            while (Cur != null && (Cur.Op("*") || Cur.Op("/") || Cur.Op("%"))) { string op = Next().S; a = a + " " + op + " " + Unary(); }
            return a;
        }

        string Unary()
        {
            if (Cur != null && (Cur.Op("-") || Cur.Op("+") || Cur.Op("~"))) { string op = Next().S; return op + Unary(); }
            return Primary();
        }

        // `=` of SET/UPDATE assignments, which is no comparison
        readonly HashSet<int> assigned = new HashSet<int>();
        public void Assign() { Expect("="); assigned.Add(p - 1); }

        // A date written as text and compared with something is read as a date (as SQL Server does for datetime columns).
        bool NearCmp(int i)
        {
            var prev = At(i - 1);
            return (TSql.IsCmp(prev) && !assigned.Contains(i - 1)) || TSql.IsCmp(At(i + 1)) || (prev != null && prev.Is("BETWEEN"))
                || (prev != null && prev.Is("AND") && At(i - 3) != null && At(i - 3).Is("BETWEEN"));
        }

        string Primary()
        {
            int at = p; var x = Cur;
            if (x == null) throw new SqlError(102, "Incorrect syntax near the end of the statement.");
            switch (x.K)
            {
                case K.Num: p++; return x.S;
                case K.Str:
                    p++;
                    if (NearCmp(at) && TSql.TryDate(x.S, out var d)) return TSql.Lit(TSql.Canon(d));
                    return TSql.Lit(x.S);
                case K.Var:
                    p++;
                    if (x.S == "@identity") return "tscopeid()";
                    if (x.S == "@rowcount") return "tvar('@rowcount')";
                    if (x.S == "@error") return "0";
                    return NearCmp(at) ? "tdt(tvar('" + x.S + "'))" : "tvar('" + x.S + "')";
                case K.Op:
                    if (x.Op("("))
                    {
                        p++; string inner = Peek("SELECT") ? SelectStmt() : Seq();
                        Expect(")"); return "(" + inner + ")";
                    }
                    throw new SqlError(102, "Incorrect syntax near '" + x.S + "'.");
            }
            if (x.Is("NULL")) { p++; return "NULL"; }
            if (x.Is("CASE")) { p++; string body = Seq(y => y.Is("END")); Expect("END"); return "CASE " + body + " END"; }
            var parts = Path();
            if (parts.Count > 1 && parts[parts.Count - 1].Op("*")) return string.Join(".", parts.Take(parts.Count - 1).Skip(Math.Max(0, parts.Count - 2)).Select(q => TSql.Q(q.S))) + ".*";
            if (Peek("(") && parts[parts.Count - 1].K == K.Id) return Call(parts[parts.Count - 1].S.ToLowerInvariant());
            return string.Join(".", parts.Select(q => TSql.Q(q.S)));
        }

        // a.b.c names: the schema `dbo` and any database part are dropped, at most table.column stays.
        public List<Tok> Path()
        {
            var parts = new List<Tok> { Next() };
            while (Peek(".") && At(p + 1) != null && (At(p + 1).K == K.Id || At(p + 1).K == K.QId || At(p + 1).Op("*"))) { p++; parts.Add(Next()); }
            int dbo = parts.FindLastIndex(q => q.S.Equals("dbo", StringComparison.OrdinalIgnoreCase));
            if (dbo >= 0 && dbo < parts.Count - 1) parts = parts.Skip(dbo + 1).ToList();
            if (parts.Count > 2 && !parts[parts.Count - 1].Op("*")) parts = parts.Skip(parts.Count - 2).ToList();
            return parts;
        }

        public string TypeName()
        {
            string n = Next().S.ToLowerInvariant();
            if (Peek("("))
            {
                p++; var a = new List<string>();
                while (!AtEnd && !Cur.Op(")")) { var y = Next(); if (!y.Op(",")) a.Add(y.S.ToLowerInvariant()); }
                Expect(")");
                if (!a.Contains("max")) n += "(" + string.Join(",", a) + ")";
            }
            return n;
        }

        static readonly Dictionary<string, string> Renames = new Dictionary<string, string>
        { {"isnull","ifnull"}, {"len","tlen"}, {"substring","substr"}, {"scope_identity","tscopeid"} };

        string Call(string name)
        {
            Expect("(");
            string r;
            if (name == "cast") { string e = Expr(); Expect("AS"); r = "tconv('" + TypeName() + "'," + e + ")"; }
            else if (name == "convert")
            {
                string ty = TypeName(); Expect(","); string e = Expr();
                string style = "NULL"; if (Peek(",")) { p++; style = Expr(); }
                r = "tconv('" + ty + "'," + e + "," + style + ")";
            }
            else if (name == "datediff" || name == "dateadd")
            {
                string part = Next().S.ToLowerInvariant(); Expect(",");
                r = "t" + name + "('" + part + "'," + Seq() + ")";
            }
            else if (name == "getdate" || name == "getutcdate" || name == "sysdatetime" || name == "current_timestamp")
                r = name == "getutcdate" ? "strftime('%Y-%m-%d %H:%M:%f','now')" : "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
            else r = (Renames.TryGetValue(name, out var m) ? m : name) + "(" + Seq() + ")";
            Expect(")");
            return r;
        }

        static bool ItemStop(Tok y) => y.Op(",") || y.IsAny("FROM", "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "INTO", "EXCEPT", "INTERSECT");

        // SELECT ... ; assignments `@v = expr` become tset() calls, recorded in Assigns.
        public bool Assigns;
        public string SelectStmt()
        {
            Expect("SELECT");
            var sb = new StringBuilder("SELECT ");
            if (Cur != null && Cur.IsAny("DISTINCT", "ALL")) sb.Append(Next().S.ToUpperInvariant()).Append(' ');
            string limit = null;
            if (Peek("TOP"))
            {
                p++;
                if (Cur.Op("(")) { p++; limit = Expr(); Expect(")"); } else limit = Next().S;
                // PERCENT is skipped, so TOP 10 PERCENT limits the result to 10 rows here instead
                // of SQL Server's ten percent of the rows.
                if (Peek("PERCENT")) p++;
            }
            bool firstItem = true;
            while (!AtEnd)
            {
                if (!firstItem) { if (Cur.Op(",")) p++; else break; }
                firstItem = false;
                if (Cur.K == K.Var && At(p + 1) != null && At(p + 1).Op("="))
                {
                    string v = Next().S; Assign();
                    sb.Append("tset('" + v + "'," + Seq(ItemStop) + ")");
                    Assigns = true; sb.Append(", "); continue;
                }
                int s0 = p; string item = Seq(ItemStop);
                sb.Append(item).Append(Named(s0, p - s0) ? "" : " AS []").Append(", ");
            }
            sb.Length -= 2;
            sb.Append(' ').Append(Seq());
            if (limit != null) sb.Append(" LIMIT ").Append(limit);
            return sb.ToString();
        }

        // An item keeps its own name when it is a column, a `*`, or carries an alias.
        bool Named(int s, int n)
        {
            if (n == 1) return t[s].K == K.Id || t[s].K == K.QId || t[s].Op("*");
            var last = t[s + n - 1]; var prev = t[s + n - 2];
            if (n == 3 && prev.Op(".")) return true;
            bool lastName = (last.K == K.Id && !TSql.IsReserved(last)) || last.K == K.QId || last.K == K.Str;
            return lastName && (prev.Is("AS") || prev.Op(")") || prev.K == K.Id || prev.K == K.QId || prev.K == K.Num || prev.K == K.Str || prev.Is("END"));
        }
    }

    class SqlError : Exception
    {
        public int Number;
        public SqlError(int number, string msg) : base(msg) { Number = number; }
    }
}
