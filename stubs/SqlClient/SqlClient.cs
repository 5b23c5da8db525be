// Stand-in of System.Data.SqlClient (not SQL Server): the members the app calls, handing its T-SQL
// to one SQLite file per catalog (Microsoft.Data.Sqlite). Files live in the folder the setting
// TELRERO_SQLSERVER names (datos/sqlserver unless set) and are made from db/<catalog>.sql when
// missing. Only a data source naming this machine opens; any other fails as an unreachable server.
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlException : DbException
    {
        public SqlException(string mensaje) : base(mensaje) { }
    }

    public class SqlConnection : IDisposable
    {
        public SqlConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString { get; set; }
        internal SqliteConnection Base { get; private set; }

        public void Open()
        {
            DbConnectionStringBuilder cadena = new DbConnectionStringBuilder { ConnectionString = ConnectionString ?? "" };
            string servidor = cadena.TryGetValue("data source", out object ds) ? ds.ToString() : "";
            string catalogo = cadena.TryGetValue("initial catalog", out object ic) ? ic.ToString() : "";
            if (!EsEstaMaquina(servidor))
                throw new SqlException("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible. (" + servidor + ")");

            string carpeta = Path.GetFullPath(Environment.GetEnvironmentVariable("TELRERO_SQLSERVER") ?? Path.Combine("datos", "sqlserver"));
            string archivo = Path.Combine(carpeta, catalogo + ".db");
            lock (creando)
                if (!File.Exists(archivo)) Crear(catalogo, carpeta, archivo);
            Base = new SqliteConnection("Data Source=" + archivo + ";Pooling=False");
            Base.Open();
        }

        static readonly object creando = new object();

        /// <summary>A missing catalog is made whole from its schema before anyone can open it.</summary>
        static void Crear(string catalogo, string carpeta, string archivo)
        {
            string esquema = Path.Combine(AppContext.BaseDirectory, "db", catalogo + ".sql");
            if (!File.Exists(esquema))
                throw new SqlException("Cannot open database \"" + catalogo + "\" requested by the login. The login failed.");
            Directory.CreateDirectory(carpeta);
            string nuevo = archivo + ".nuevo";
            File.Delete(nuevo);
            using (SqliteConnection conexion = new SqliteConnection("Data Source=" + nuevo + ";Pooling=False"))
            {
                conexion.Open();
                using SqliteCommand crear = conexion.CreateCommand();
                crear.CommandText = Traductor.Esquema(File.ReadAllText(esquema));
                crear.ExecuteNonQuery();
            }
            File.Move(nuevo, archivo);
        }

        /// <summary>localhost, 127.0.0.1, ".", "(local)" or the host name, with any tcp:, \INSTANCE or ,port.</summary>
        static bool EsEstaMaquina(string servidor)
        {
            string nombre = Regex.Replace(servidor.Trim(), @"^tcp:|\\.*$|,\d*$", "", RegexOptions.IgnoreCase).Trim();
            string[] locales = { "localhost", "127.0.0.1", ".", "(local)", Dns.GetHostName() };
            return locales.Any(l => string.Equals(l, nombre, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Closing the connection before Commit rolls the transaction back, as SQL Server does.</summary>
        public SqlTransaction BeginTransaction() => new SqlTransaction(Base.BeginTransaction());

        public void Close()
        {
            Base?.Dispose();
            Base = null;
        }

        public void Dispose() => Close();
    }

    public class SqlTransaction
    {
        internal SqlTransaction(SqliteTransaction transaccion) { Base = transaccion; }
        internal SqliteTransaction Base { get; }
        public void Commit() => Base.Commit();
    }

    public class SqlParameter
    {
        public SqlParameter(string nombre, SqlDbType? tipo, object valor) { ParameterName = nombre; Tipo = tipo; Value = valor; }
        public string ParameterName { get; }
        internal SqlDbType? Tipo { get; }
        public object Value { get; set; }
    }

    public class SqlParameterCollection
    {
        internal readonly List<SqlParameter> Lista = new List<SqlParameter>();

        public SqlParameter AddWithValue(string parameterName, object value) => Agregar(new SqlParameter(parameterName, null, value));

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType) => Agregar(new SqlParameter(parameterName, sqlDbType, null));

        SqlParameter Agregar(SqlParameter parametro)
        {
            Lista.Add(parametro);
            return parametro;
        }
    }

    public class SqlCommand
    {
        public SqlCommand() { }
        public SqlCommand(string cmdText, SqlConnection connection) { CommandText = cmdText; Connection = connection; }

        public SqlConnection Connection { get; set; }
        public SqlTransaction Transaction { get; set; }
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public int CommandTimeout { get; set; }
        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        public int ExecuteNonQuery()
        {
            using SqliteCommand comando = Preparar();
            return comando.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            using SqliteCommand comando = Preparar();
            using SqliteDataReader lector = comando.ExecuteReader();
            return lector.Read() ? Tipos.Valor(lector, 0) : null;
        }

        /// <summary>The SQLite command for the T-SQL text, or for the stored procedure of that name.</summary>
        internal SqliteCommand Preparar()
        {
            if (Connection?.Base == null) throw new InvalidOperationException("ExecuteNonQuery requires an open and available Connection.");
            SqliteCommand comando = Connection.Base.CreateCommand();
            comando.Transaction = Transaction?.Base;
            comando.CommandText = CommandType == CommandType.StoredProcedure
                ? Procedimientos.Texto(CommandText, Parameters.Lista.Select(p => Traductor.Parametro(p.ParameterName)))
                : Traductor.Sentencia(CommandText);
            foreach (SqlParameter p in Parameters.Lista)
                comando.Parameters.AddWithValue("@" + Traductor.Parametro(p.ParameterName), Tipos.Enviar(p.Value, p.Tipo));
            return comando;
        }
    }

    public class SqlDataAdapter
    {
        public SqlDataAdapter() { }
        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection) { SelectCommand = new SqlCommand(selectCommandText, selectConnection); }
        public SqlDataAdapter(string selectCommandText, string selectConnectionString)
            : this(selectCommandText, new SqlConnection(selectConnectionString)) { }

        public SqlCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet)
        {
            DataTable tabla = dataSet.Tables.Count > 0 ? dataSet.Tables[0] : dataSet.Tables.Add("Table");
            return Fill(tabla);
        }

        /// <summary>Rows with typed columns: bit as bool, decimal/money as decimal, date as DateTime, time as TimeSpan.</summary>
        public int Fill(DataTable dataTable)
        {
            SqlConnection conexion = SelectCommand.Connection;
            bool abrir = conexion.Base == null;
            if (abrir) conexion.Open();
            try
            {
                using SqliteCommand comando = SelectCommand.Preparar();
                using SqliteDataReader lector = comando.ExecuteReader();
                List<object[]> filas = new List<object[]>();
                while (lector.Read())
                    filas.Add(Enumerable.Range(0, lector.FieldCount).Select(i => Tipos.Valor(lector, i)).ToArray());
                for (int i = 0; i < lector.FieldCount; i++)
                {
                    if (dataTable.Columns.Contains(lector.GetName(i))) continue;
                    Type tipo = filas.Select(f => f[i]).FirstOrDefault(v => v != DBNull.Value)?.GetType() ?? typeof(string);
                    dataTable.Columns.Add(lector.GetName(i), tipo);
                }
                foreach (object[] fila in filas) dataTable.Rows.Add(fila);
                return filas.Count;
            }
            finally
            {
                if (abrir) conexion.Close();
            }
        }
    }

    /// <summary>Values to and from SQLite as SQL Server would take and give them.</summary>
    static class Tipos
    {
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        internal static object Enviar(object valor, SqlDbType? tipo)
        {
            switch (valor)
            {
                case null: return DBNull.Value;
                case bool b: return b ? 1 : 0;
                case char c: return c.ToString();
                case decimal d: return (double)d;
                case TimeSpan t: return t.ToString(@"hh\:mm\:ss", inv);
                case DateTime f: return tipo == SqlDbType.Date ? f.ToString("yyyy-MM-dd", inv) : f.ToString("yyyy-MM-dd HH:mm:ss", inv);
                // The client converts a string given to a typed date or time parameter itself, in
                // the device's culture: a time alone takes today's date.
                case string s when tipo == SqlDbType.Time: return Enviar(TimeSpan.Parse(s, CultureInfo.CurrentCulture), tipo);
                case string s when tipo == SqlDbType.DateTime || tipo == SqlDbType.Date: return Enviar(Convert.ToDateTime(s, CultureInfo.CurrentCulture), tipo);
                case string s when Regex.IsMatch(s, @"^\d{1,2}/\d{1,2}/\d{4}( \d{1,2}:\d{2}(:\d{2})?)?$"):
                    // SQL Server here reads dates day first.
                    if (!DateTime.TryParseExact(s, new[] { "d/M/yyyy", "d/M/yyyy H:mm", "d/M/yyyy H:mm:ss" }, inv, DateTimeStyles.None, out DateTime fecha))
                        throw new SqlException("Conversion failed when converting date and/or time from character string.");
                    return fecha.TimeOfDay == TimeSpan.Zero ? fecha.ToString("yyyy-MM-dd", inv) : fecha.ToString("yyyy-MM-dd HH:mm:ss", inv);
                default: return valor;
            }
        }

        internal static object Valor(SqliteDataReader lector, int i)
        {
            if (lector.IsDBNull(i)) return DBNull.Value;
            string declarado = lector.GetDataTypeName(i).ToLowerInvariant();
            declarado = declarado.Contains('(') ? declarado.Substring(0, declarado.IndexOf('(')).Trim() : declarado;
            object valor = lector.GetValue(i);
            switch (declarado)
            {
                case "bit": return Convert.ToInt64(valor, inv) != 0;
                case "decimal": case "money": return Convert.ToDecimal(valor, inv);
                case "date": case "datetime": return DateTime.Parse(valor.ToString(), inv);
                case "time": return TimeSpan.Parse(valor.ToString(), inv);
                case "bigint": return Convert.ToInt64(valor, inv);
                case "char": case "varchar": return Convert.ToString(valor, inv);
                default: return valor is long l && l >= int.MinValue && l <= int.MaxValue ? (int)l : valor;
            }
        }
    }
}
