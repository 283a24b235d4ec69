using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DraveDex.Core;
using DraveDex.UI;
using Mono.Data.Sqlite;
using Relogio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DraveDex.Tests
{
    /// <summary>
    /// Puts the program's folder in the state a test starts from: equipment 1 with its .cfg, an
    /// empty database from the shipped schema beside the program's folder, and the unattended
    /// mode, so that messages go by without a box.
    /// </summary>
    static class Ambiente
    {
        public const int CODIGO = 1;
        public const string CHAVE = "000102030405060708090A0B0C0D0E0F";

        // The paths are built as the program builds them, from the base directory as it reads
        // it: the test host's has no trailing separator, so the database folder is "net48..".
        public static string Pasta => AppDomain.CurrentDomain.BaseDirectory;
        public static string PastaBanco => Pasta + "../";
        public static string Banco => PastaBanco + "psec.dat";
        public static string ArquivoCfg => Pasta + "/" + CODIGO + ".cfg";
        public static string ArquivoMemPin => Pasta + "MemPIN" + CODIGO + ".cfg";
        public static string ArquivoBatidas => Pasta + "batidas.txt";

        /// <summary>
        /// The .cfg is the default one with the given "Nome:valor" lines in place of its own.
        /// </summary>
        public static void Iniciar(bool blue671, params string[] alteracoes)
        {
            Agendamento.Load().Sirene = true;
            GartaRoConfiguracao.InformarCodigoEquipamento(CODIGO);
            GartaRoConfiguracao.EhBlue671 = blue671;
            typeof(GartaRoConfiguracao).GetField("s_instancia", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            var cfg = new Dictionary<string, string>
            {
                ["Porta"] = "1001", ["Ip"] = "127.0.0.1", ["Cpf"] = "12345678909", ["Chave"] = CHAVE,
                ["HorarioVeraoInicio"] = "", ["HorarioVeraoFim"] = "", ["UltimoNsr"] = "0",
                ["ModeloEquipamento"] = "0", ["TipoComunicacao"] = "0", ["OrigemPIN"] = "0", ["UsarProvisorio"] = "0"
            };
            foreach (var linha in alteracoes)
                cfg[linha.Substring(0, linha.IndexOf(':'))] = linha.Substring(linha.IndexOf(':') + 1);
            File.WriteAllLines(ArquivoCfg, cfg.Select(kvp => kvp.Key + ":" + kvp.Value));

            Directory.CreateDirectory(PastaBanco);
            foreach (var arquivo in new[] { Banco, PastaBanco + "bc_config.ini", ArquivoMemPin, ArquivoBatidas })
                File.Delete(arquivo);
            Executar(Banco, File.ReadAllText(Path.Combine(Pasta, "schema.sql")));
        }

        public static Dictionary<string, string> LerCfg()
            => File.ReadAllLines(ArquivoCfg).ToDictionary(l => l.Split(':')[0], l => l.Split(':')[1]);

        public static void Executar(string arquivo, string sql, params object[] valores)
        {
            using (var conexao = new SqliteConnection("Data Source=" + arquivo))
            using (var comando = new SqliteCommand(sql, conexao))
            {
                conexao.Open();
                for (int i = 0; i < valores.Length; i++)
                    comando.Parameters.AddWithValue("@p" + i, valores[i]);
                comando.ExecuteNonQuery();
            }
        }

        public static long Contar(string sql)
        {
            using (var conexao = new SqliteConnection("Data Source=" + Banco))
            using (var comando = new SqliteCommand(sql, conexao))
            {
                conexao.Open();
                return Convert.ToInt64(comando.ExecuteScalar());
            }
        }

        /// <summary>An 803-byte template, starting 01 20 03 as the device's do.</summary>
        public static byte[] Template(byte marca) => new byte[] { 0x01, 0x20, 0x03 }.Concat(Enumerable.Repeat(marca, 800)).ToArray();

        /// <summary>
        /// Runs the action and answers each message box that it opens (a modal form) with the
        /// given result; returns their texts, in order.
        /// </summary>
        public static List<string> Responder(DialogResult resposta, Action acao)
        {
            var textos = new List<string>();
            using (var temporizador = new Timer { Interval = 100 })
            {
                temporizador.Tick += (s, e) =>
                {
                    var caixa = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.DialogResult == DialogResult.None);
                    if (caixa == null) return;
                    textos.Add(Campo<string>(caixa, "msgbox_text"));
                    caixa.DialogResult = resposta;
                };
                temporizador.Start();
                acao();
            }
            return textos;
        }

        public static T Campo<T>(object alvo, string nome)
            => (T)alvo.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(alvo);

        public static object Chamar(object alvo, string metodo, params object[] argumentos)
        {
            try
            {
                return alvo.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(alvo, argumentos);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }

    /// <summary>
    /// A test that talks to the device stand-in: started on a free port of 127.0.0.1, with the
    /// .cfg pointing at it, and stopped after the test.
    /// </summary>
    public abstract class ComRelogio : IDisposable
    {
        protected RelogioSimulado Relogio;

        protected RelogioSimulado Ligar(bool blue671, params string[] cfg)
        {
            Relogio = new RelogioSimulado(Ambiente.CHAVE) { ArquivoBatidas = Ambiente.Pasta + "/afd.txt" };
            int porta = Relogio.Iniciar(0);
            Ambiente.Iniciar(blue671, new[] { "Porta:" + porta }.Concat(cfg).ToArray());
            File.Delete(Relogio.ArquivoBatidas);
            return Relogio;
        }

        public void Dispose() => Relogio?.Parar();
    }
}
