// Stand-in for the host application's database access library (namespace Secullum.DBA), which no
// registry serves, nor do the Access, SQL Server and Oracle engines it drives. It keeps only the
// members the program calls and hands the work to SQLite through Mono.Data.Sqlite: every
// connection opens the SQLite file named by its connection string's Data Source.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Mono.Data.Sqlite;

namespace Secullum.DBA
{
    public enum TiposCampos
    {
        Integer,
        Caracter,
        Logico,
        Blob
    }

    public interface IDBConnection
    {
        DataTable RetornaTabela(string sql, int opcao);
        void Inicia_Insert(string tabela);
        void Inicia_Update(string tabela);
        void Inicia_Delete(string tabela);
        void Insere_Campo(string nome, object valor, TiposCampos tipo);
        void Insere_Where(string nome, object valor, TiposCampos tipo);
        void Atualiza();
    }

    /// <summary>
    /// Runs the given SQL as written, and builds INSERT, UPDATE and DELETE statements with
    /// parameters from the fields and conditions handed in since the last Inicia_*.
    /// </summary>
    public class ConexaoSqlite : IDBConnection
    {
        private readonly string m_arquivo;
        private string m_comando;
        private string m_tabela;
        private readonly List<KeyValuePair<string, object>> m_campos = new List<KeyValuePair<string, object>>();
        private readonly List<KeyValuePair<string, object>> m_where = new List<KeyValuePair<string, object>>();

        static ConexaoSqlite()
        {
            SqliteFunction.RegisterFunction(typeof(FuncaoUcase));
        }

        public ConexaoSqlite(string conexao)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = conexao };
            m_arquivo = builder["Data Source"].ToString().Replace('\\', '/');
        }

        private SqliteConnection Abrir()
        {
            var conexao = new SqliteConnection($"Data Source={m_arquivo};FailIfMissing=True");
            conexao.Open();
            return conexao;
        }

        /// <summary>
        /// The second argument is taken and not used: every caller passes 0.
        /// </summary>
        public DataTable RetornaTabela(string sql, int opcao)
        {
            using (var conexao = Abrir())
            using (var adaptador = new SqliteDataAdapter(sql, conexao))
            {
                var tabela = new DataTable();
                adaptador.Fill(tabela);
                return tabela;
            }
        }

        public void Inicia_Insert(string tabela) => Iniciar("INSERT", tabela);

        public void Inicia_Update(string tabela) => Iniciar("UPDATE", tabela);

        public void Inicia_Delete(string tabela) => Iniciar("DELETE", tabela);

        private void Iniciar(string comando, string tabela)
        {
            m_comando = comando;
            m_tabela = tabela;
            m_campos.Clear();
            m_where.Clear();
        }

        public void Insere_Campo(string nome, object valor, TiposCampos tipo)
            => m_campos.Add(new KeyValuePair<string, object>(nome, Converter(valor, tipo)));

        public void Insere_Where(string nome, object valor, TiposCampos tipo)
            => m_where.Add(new KeyValuePair<string, object>(nome, Converter(valor, tipo)));

        private static object Converter(object valor, TiposCampos tipo)
        {
            if (valor == null || valor is DBNull) return DBNull.Value;
            switch (tipo)
            {
                case TiposCampos.Integer: return Convert.ToInt64(valor);
                case TiposCampos.Logico: return Convert.ToBoolean(valor);
                case TiposCampos.Caracter: return valor.ToString();
                default: return valor;
            }
        }

        public void Atualiza()
        {
            string where = string.Join(" AND ", m_where.Select((w, i) => $"{w.Key} = @w{i}"));
            string sql;
            if (m_comando == "INSERT")
                sql = $"INSERT INTO {m_tabela} ({string.Join(", ", m_campos.Select(c => c.Key))}) VALUES ({string.Join(", ", m_campos.Select((c, i) => "@c" + i))})";
            else if (m_comando == "UPDATE")
                sql = $"UPDATE {m_tabela} SET {string.Join(", ", m_campos.Select((c, i) => $"{c.Key} = @c{i}"))}";
            else
                sql = $"DELETE FROM {m_tabela}";
            if (m_comando != "INSERT" && m_where.Count > 0)
                sql += " WHERE " + where;

            using (var conexao = Abrir())
            using (var comando = new SqliteCommand(sql, conexao))
            {
                for (int i = 0; i < m_campos.Count; i++)
                    comando.Parameters.AddWithValue("@c" + i, m_campos[i].Value);
                for (int i = 0; i < m_where.Count; i++)
                    comando.Parameters.AddWithValue("@w" + i, m_where[i].Value);
                comando.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// The Access function ucase, so that the program's SQL runs as written.
    /// </summary>
    [SqliteFunction(Name = "ucase", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class FuncaoUcase : SqliteFunction
    {
        public override object Invoke(object[] args)
            => args[0] is string texto ? texto.ToUpperInvariant() : args[0];
    }

    public class clsACCESS : ConexaoSqlite
    {
        public clsACCESS(string conexao) : base(conexao) { }
    }

    public class clsSQLSERVER : ConexaoSqlite
    {
        public clsSQLSERVER(string conexao) : base(conexao) { }
    }

    public class clsORACLE : ConexaoSqlite
    {
        public clsORACLE(string conexao) : base(conexao) { }
    }

    public class clsMS_ORACLE : ConexaoSqlite
    {
        public clsMS_ORACLE(string conexao) : base(conexao) { }
    }
}
