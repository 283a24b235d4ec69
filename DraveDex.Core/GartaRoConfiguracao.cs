/*
 * Keeps one settings object per equipment code and stores it as a text file of "Name:value" lines.
 * The file is named after that code and sits in the application base directory.
 * InformarCodigoEquipamento must be called first: it builds the file path and drops the cached
 * object when the code changes. CarregarArquivo then builds the object once, either from the file
 * or with a default port and NSR, and returns that same instance until the code changes. Loading
 * and saving go through reflection over the public properties, and the three enum properties are
 * written as their numeric value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DraveDex.Core
{
    public class GartaRoConfiguracao
    {
        public enum TipoDeComunicacao : byte
        {
            [Description("TCP/IP")]
            TCP_IP,
            [Description("USB")]
            USB,
        }

        public enum OrigemNumeroPIN : byte
        {
            [Description("Automático")]
            Automatico,
            [Description("Nº Identificador")]
            Identificador
        }

        public enum ModeloDeEquipamento : byte
        {
            [Description("RW Point 2000")]
            RWPoint2000,
            [Description("RW Inner Blue 671")]
            RWInnerBlue671
        }

        public enum TipoDeArquivo : byte
        {
            TXT,
            BIN
        }

        private const string PORTA_PADRAO = "1001";
        private const string PRIMEIRO_NSR = "0";
        /// <summary>
        /// Cached object for the current code; it is null until the first CarregarArquivo call and
        /// becomes null again after the code changes.
        /// </summary>
        private static GartaRoConfiguracao s_instancia;
        /// <summary>
        /// Current equipment code; 0 means none was given, and CarregarArquivo refuses to load in
        /// that state.
        /// </summary>
        private static int s_codigo;
        /// <summary>
        /// Shared by every instance, so SalvarArquivo always writes to the file of the most
        /// recently given code, even for an object loaded under an earlier code.
        /// </summary>
        private static string s_caminhoArquivoConfiguracao;

        /// <summary>
        /// Set by the start for 671 devices. A field, not a property, so it stays out of the .cfg.
        /// </summary>
        public static bool EhBlue671;

        public string Porta { get; set; }

        public string Ip { get; set; }

        public string Cpf { get; set; }

        public string Chave { get; set; }

        public string HorarioVeraoInicio { get; set; }

        public string HorarioVeraoFim { get; set; }

        public string UltimoNsr { get; set; }

        public ModeloDeEquipamento ModeloEquipamento { get; set; }

        public TipoDeComunicacao TipoComunicacao { get; set; }

        public OrigemNumeroPIN OrigemPIN { get; set; }

        public string UsarProvisorio { get; set; }

        private GartaRoConfiguracao()
        {

        }

        public static int RetornarCodigo()
        {
            return s_codigo;
        }

        public static void InformarCodigoEquipamento(int codigo)
        {
            // Another equipment's settings are loaded from its own file.
            if (codigo != s_codigo)
                s_instancia = null;
            s_codigo = codigo;
            // For example, code 7 gives "<base directory>\7.cfg".
            s_caminhoArquivoConfiguracao = String.Format(@"{0}\{1}.cfg", AppDomain.CurrentDomain.BaseDirectory, s_codigo);
        }

        public static GartaRoConfiguracao CarregarArquivo()
        {
            // Enforces the call order: the path only exists after InformarCodigoEquipamento has
            // run.
            if (s_codigo == 0)
            {
                throw new ArgumentException("Código do equipamento não informado", nameof(s_codigo));
            }

            if (s_instancia == null)
            {
                s_instancia = new GartaRoConfiguracao();

                // With no file, the object gets only Porta and UltimoNsr; the other strings stay
                // null and the enums stay at their first member.
                if (File.Exists(s_caminhoArquivoConfiguracao))
                {
                    string[] linhas = File.ReadAllLines(s_caminhoArquivoConfiguracao);
                    // Each line is "Name:value", split at its first colon; a line without one
                    // is skipped.
                    var dicionario = linhas.Where(l => l.Contains(':')).Select(l => l.Split(new[] { ':' }, 2)).ToDictionary(a => a[0], a => a[1]);
                    // Replaces the blank object built above, so the defaults are not applied to
                    // keys missing from the file. A name that appears on two lines makes
                    // ToDictionary throw ArgumentException.
                    s_instancia = FromDictionary(dicionario);
                }
                else
                {
                    s_instancia.Porta = PORTA_PADRAO;
                    s_instancia.UltimoNsr = PRIMEIRO_NSR;
                }
            }
            return s_instancia;
        }

        public void SalvarArquivo()
        {
            // Writes one line per public property, in the order reflection returns them; the file
            // is overwritten, not merged.
            IEnumerable<string> linhas = ToDictionary(this).Select(kvp => String.Format("{0}:{1}", kvp.Key, kvp.Value));
            File.WriteAllLines(s_caminhoArquivoConfiguracao, linhas);
        }

        private static object ObterPropCarregar(KeyValuePair<string, string> item)
        {
            // Enum properties are read back from the number ObterPropSalvar wrote, so "1" for
            // ModeloEquipamento becomes RWInnerBlue671. A non-numeric value makes Convert.ToInt16
            // throw, and an out-of-range number is cast without error.
            if (item.Key == nameof(ModeloEquipamento))
            {
                return (ModeloDeEquipamento)Convert.ToInt16(item.Value);
            }
            else if (item.Key == nameof(TipoComunicacao))
            {
                return (TipoDeComunicacao)Convert.ToInt16(item.Value);
            }
            else if (item.Key == nameof(OrigemPIN))
            {
                return (OrigemNumeroPIN)Convert.ToInt16(item.Value);
            }
            return item.Value;
        }

        private static string ObterPropSalvar(string nome, object valor)
        {
            if(nome == nameof(ModeloEquipamento)
                || nome == nameof(TipoComunicacao)
                || nome == nameof(OrigemPIN))
            {
                // The runtime allows unboxing an enum to its underlying byte type, so USB is
                // written as "1".
                return ((byte)valor).ToString();
            }
            // A setting never given (no file yet) is saved empty.
            return Convert.ToString(valor);
        }

        private static GartaRoConfiguracao FromDictionary(Dictionary<string, string> dicionario)
        {
            GartaRoConfiguracao result = new GartaRoConfiguracao();
            foreach (KeyValuePair<string, string> item in dicionario)
            {
                // GetProperty matches the key case-sensitively; a key that names no public
                // property gives null, and the SetValue call then throws NullReferenceException.
                result
                    .GetType()
                    .GetProperty(item.Key)
                    .SetValue(result, ObterPropCarregar(item), null);
            }
            return result;
        }

        private static Dictionary<string, string> ToDictionary(GartaRoConfiguracao config)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            PropertyInfo[] propriedades = config.GetType().GetProperties();
            foreach (var item in propriedades)
            {
                object value = item.GetValue(config, null);
                result.Add(item.Name, ObterPropSalvar(item.Name, value));
            }
            return result;
        }
    }
}
