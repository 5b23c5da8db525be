// Stand-in of System.Data.SqlClient (not SQL Server): reads the T-SQL the app sends and writes it
// for SQLite: '+' joining strings, CONVERT(VARCHAR(n), x, style), TOP n, 'True'/'False' against
// bit columns, [names], and parameter and non-ASCII names compared without case as SQL Server does.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Data.SqlClient
{
    static class Traductor
    {
        static readonly Regex fichas = new Regex(@"'(?:[^']|'')*'|\[[^\]]*\]|@\w+|\w+|\s+|.", RegexOptions.Singleline);

        /// <summary>Parameter names come with or without '@' and are compared without case.</summary>
        internal static string Parametro(string nombre) => nombre.TrimStart('@').ToLowerInvariant();

        /// <summary>A catalog's T-SQL schema for SQLite: IDENTITY keys become autoincrement keys, and
        /// text columns compare without letter case, as SQL Server's default collation does.</summary>
        internal static string Esquema(string ddl) => Sentencia(Regex.Replace(Regex.Replace(ddl,
            @"\b(big|small)?int\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase),
            @"\bn?(var)?char\s*\(\s*(\d+|max)\s*\)|\bn?text\b", "$0 COLLATE NOCASE", RegexOptions.IgnoreCase));

        internal static string Sentencia(string sql)
        {
            List<string> t = fichas.Matches(sql).Select(m => m.Value).ToList();
            for (int i = 0; i < t.Count; i++)
            {
                string f = t[i];
                if (f.Equals("'True'", StringComparison.OrdinalIgnoreCase)) t[i] = "1";
                else if (f.Equals("'False'", StringComparison.OrdinalIgnoreCase)) t[i] = "0";
                else if (f.StartsWith("@")) t[i] = "@" + Parametro(f);
                else if (f.StartsWith("[")) t[i] = "\"" + f.Substring(1, f.Length - 2) + "\"";
                else if (char.IsLetter(f[0]) && f.Any(c => c > 127)) t[i] = f.ToLowerInvariant();
            }
            for (int i = 0; i < t.Count; i++)
                if (Es(t, i, "CONVERT")) Convertir(t, i);
            for (int i = 0; i < t.Count; i++)
            {
                if (Es(t, i, "TOP") && Es(t, Anterior(t, i), "SELECT"))
                {
                    int n = Siguiente(t, i);
                    t.Add(" LIMIT " + t[n]);
                    t[i] = t[n] = "";
                }
                if (t[i] == "+" && (EsTexto(t, Anterior(t, i), true) || EsTexto(t, Siguiente(t, i), false))) t[i] = "||";
            }
            return string.Concat(t);
        }

        static bool Es(List<string> t, int i, string palabra) => i >= 0 && i < t.Count && t[i].Equals(palabra, StringComparison.OrdinalIgnoreCase);

        static int Anterior(List<string> t, int i)
        {
            do i--; while (i >= 0 && (t[i].Trim().Length == 0));
            return i;
        }

        static int Siguiente(List<string> t, int i)
        {
            do i++; while (i < t.Count && t[i].Trim().Length == 0);
            return i;
        }

        /// <summary>A string literal, or a CAST/CONVERT that makes text, beside a '+'.</summary>
        static bool EsTexto(List<string> t, int i, bool antes)
        {
            if (i < 0 || i >= t.Count) return false;
            if (t[i].StartsWith("'")) return true;
            if (!antes) return Es(t, i, "CAST") || t[i].StartsWith("substr(");
            if (t[i].StartsWith("substr(")) return true;
            if (t[i] != ")") return false;
            int nivel = 0;
            for (int j = i; j >= 0; j--)
            {
                if (t[j] == ")") nivel++;
                else if (t[j] == "(" && --nivel == 0) return Es(t, Anterior(t, j), "CAST");
            }
            return false;
        }

        /// <summary>CONVERT(VARCHAR(n), x, style) becomes the first n characters of x as text.</summary>
        static void Convertir(List<string> t, int i)
        {
            int abre = Siguiente(t, i), nivel = 0, cierra = abre;
            List<List<string>> argumentos = new List<List<string>> { new List<string>() };
            for (int j = abre + 1; j < t.Count; j++)
            {
                if (t[j] == "(") nivel++;
                if (t[j] == ")" && nivel-- == 0) { cierra = j; break; }
                if (t[j] == "," && nivel == 0) argumentos.Add(new List<string>());
                else argumentos.Last().Add(t[j]);
            }
            string tipo = string.Concat(argumentos[0]);
            string valor = "CAST(" + string.Concat(argumentos[1]) + " AS TEXT)";
            Match largo = Regex.Match(tipo, @"\(\s*(\d+)\s*\)");
            t[i] = largo.Success ? "substr(" + valor + ", 1, " + largo.Groups[1].Value + ")" : valor;
            for (int j = i + 1; j <= cierra; j++) t[j] = "";
        }
    }
}
