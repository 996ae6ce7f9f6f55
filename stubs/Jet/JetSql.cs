// Stand-in for the Jet (Access) engine: rewrites the Access SQL the blog sends into SQLite SQL.
// TOP n (nested too) becomes LIMIT n, dbo. / [dbo]. prefixes go, SELECT @@IDENTITY reads
// last_insert_rowid(), and "SELECT @x=@@IDENTITY" is taken out and reported as the output
// parameter x. Quoted text is left as written.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Jet
{
    internal static class JetSql
    {
        private static readonly Regex Literal = new Regex("'(?:[^']|'')*'");
        private static readonly Regex LiteralMark = new Regex("\u0001(\\d+)\u0002");
        private static readonly Regex Top = new Regex(@"\bselect\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);
        private static readonly Regex Dbo = new Regex(@"\[dbo\]\.|\bdbo\.", RegexOptions.IgnoreCase);
        private static readonly Regex IdentityInto = new Regex(@"\bselect\s+@(\w+)\s*=\s*@@identity\b\s*;?", RegexOptions.IgnoreCase);
        private static readonly Regex Identity = new Regex(@"@@identity\b", RegexOptions.IgnoreCase);

        public static string Translate(string sql, out string identityParameter)
        {
            List<string> literals = new List<string>();
            sql = Literal.Replace(sql, m =>
            {
                literals.Add(m.Value);
                return "\u0001" + (literals.Count - 1) + "\u0002";
            });

            identityParameter = null;
            Match into = IdentityInto.Match(sql);
            if (into.Success)
            {
                identityParameter = into.Groups[1].Value;
                sql = sql.Remove(into.Index, into.Length);
            }
            sql = Identity.Replace(sql, "last_insert_rowid()");
            sql = Dbo.Replace(sql, string.Empty);
            sql = TopToLimit(sql);

            return LiteralMark.Replace(sql, m => literals[int.Parse(m.Groups[1].Value)]);
        }

        /// <summary>
        /// Works from the last "select top n" back to the first, so inner selects are done before
        /// the ones around them; each LIMIT goes where its select ends (its closing parenthesis,
        /// a ";" or the end of the text).
        /// </summary>
        private static string TopToLimit(string sql)
        {
            MatchCollection matches = Top.Matches(sql);
            StringBuilder text = new StringBuilder(sql);
            for (int i = matches.Count - 1; i >= 0; i--)
            {
                Match top = matches[i];
                text.Remove(top.Index, top.Length);
                text.Insert(top.Index, "select ");
                int end = top.Index + "select ".Length;
                int depth = 0;
                for (; end < text.Length; end++)
                {
                    char c = text[end];
                    if (c == '(')
                    {
                        depth++;
                    }
                    else if (c == ')' && depth-- == 0)
                    {
                        break;
                    }
                    else if (c == ';' && depth == 0)
                    {
                        break;
                    }
                }
                text.Insert(end, " LIMIT " + top.Groups[1].Value + " ");
            }
            return text.ToString();
        }
    }
}
