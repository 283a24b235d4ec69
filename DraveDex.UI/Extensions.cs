/*
 * Shared helpers for the UI: digit handling and CPF/PIS check-digit validation, WinForms
 * conveniences (centering, message boxes, folder and file pickers), finger letter/number mapping,
 * and database access. CriarConexaoBanco reads an optional bc_config.ini from the folder above the
 * application directory to choose Access, SQL Server or Oracle, and it builds a new connection on
 * each call. Mensagem consults the Agendamento singleton. The validators rely on what
 * SomenteNumeros and TirarZerosEsquerda return for empty input.
 */
using DraveDex.Core;
using Secullum.DBA;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DraveDex.UI
{
    static class Extensions
    {
        /// <summary>
        /// Byte values of the database kinds CriarConexaoBanco can choose; Access is used when the
        /// config names none.
        /// </summary>
        public enum TipoBancoDeDados : byte
        {
            Access = 0,
            SqlServer = 1,
            Oracle = 2
        }

        /// <summary>
        /// Captured once at type initialization; the database files and config are looked for in
        /// the parent of this directory.
        /// </summary>
        static string m_caminhoAplicacao = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Keeps every character for which char.IsNumber is true, which also admits non-ASCII
        /// numeric characters. It returns "0" rather than an empty string when none are found, and
        /// null input throws.
        /// </summary>
        public static string SomenteNumeros(this string campo)
        {
            var builder = new StringBuilder();
            for (int i = 0; i <= campo.Length - 1; i++)
            {
                if (char.IsNumber(campo[i]))
                {
                    builder.Append(campo[i]);
                }
            }

            if (builder.Length == 0)
            {
                builder.Append("0");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Formats up to 11 digits as 000.000.000-00 with zero left-padding, so "1234" becomes
        /// "000.000.012-34". Text with no digits becomes all zeros, and any digits beyond 11 stay
        /// in the last group.
        /// </summary>
        public static string PreencherMascaraCpf(this string cpf)
        {
            if (string.IsNullOrEmpty(cpf))
                return "";

            cpf = cpf.SomenteNumeros().PadLeft(11, '0');
            return $"{cpf.Substring(0, 3)}.{cpf.Substring(3, 3)}.{cpf.Substring(6, 3)}-{cpf.Substring(9)}";
        }

        /// <summary>
        /// Only CPF is checked; when utilizaCpf is false every document, including null or empty,
        /// is accepted.
        /// </summary>
        public static bool EhDocumentoValido(string documento, bool utilizaCpf)
        {
            return (utilizaCpf) ? EhCpfValido(documento) : true;            
        }

        /// <summary>
        /// Normalizes to 12 digits: the last is the check digit and the first 11 are weighted
        /// 4,3,2,9,8,7,6,5,4,3,2, with 10 or 11 mapping to 0. Example: "12345678900" pads to
        /// "012345678900", and the weighted sum is 231. Since 231 % 11 = 0, the result is 11, which
        /// maps to 0 and matches the last digit, so the number is valid.
        /// </summary>
        public static bool EhPisValido(string numero)
        {
            string entrada = numero.SomenteNumeros().TirarZerosEsquerda();

            if (entrada.Length < 12)
            {
                entrada = entrada.PadLeft(12, '0');

                // Input that is empty after dropping zeros, such as "0" or text with no digits, is
                // rejected here. TirarZerosEsquerda returns an empty string for it.
                if (string.IsNullOrEmpty(entrada.TirarZerosEsquerda()))
                {
                    return false;
                }
            }
            else if (entrada.Length > 12)
            {
                return false;
            }

            int soma;
            int resto = 0;

            int digito;
            digito = Convert.ToInt32(entrada.Substring(entrada.Length - 1, 1));

            soma = Convert.ToInt32(
                Convert.ToInt32(entrada.Substring(0, 1)) * 4 +
                Convert.ToInt32(entrada.Substring(1, 1)) * 3 +
                Convert.ToInt32(entrada.Substring(2, 1)) * 2 +
                Convert.ToInt32(entrada.Substring(3, 1)) * 9 +
                Convert.ToInt32(entrada.Substring(4, 1)) * 8 +
                Convert.ToInt32(entrada.Substring(5, 1)) * 7 +
                Convert.ToInt32(entrada.Substring(6, 1)) * 6 +
                Convert.ToInt32(entrada.Substring(7, 1)) * 5 +
                Convert.ToInt32(entrada.Substring(8, 1)) * 4 +
                Convert.ToInt32(entrada.Substring(9, 1)) * 3 +
                Convert.ToInt32(entrada.Substring(10, 1)) * 2);

            resto = 11 - (soma % 11);

            if (resto >= 10)
            {
                resto = 0;
            }

            return resto == digito;
        }

        /// <summary>
        /// Null, blank, all-same-digit values (all zeros included) and anything over 11 digits
        /// fail, and shorter inputs are zero-padded to 11 first.
        /// </summary>
        public static bool EhCpfValido(string cpf)
        {
            if (string.IsNullOrWhiteSpace(cpf)) return false;
            cpf = cpf.SomenteNumeros().PadLeft(11, '0');

            if (cpf.All(x => x == cpf[0])) return false;

            // Weights run from length+1 down to 2, which is 10..2 for nine digits and 11..2 for
            // ten. A remainder below 2 gives 0; otherwise the digit is 11 minus the remainder.
            string CalcularDigitoVerificador(string valor)
            {
                int[] pesos = Enumerable.Range(2, valor.Length).Reverse().ToArray();
                int totalPesos = 0;

                for (int i = 0; i < valor.Length; i++)
                {
                    totalPesos += int.Parse(valor[i].ToString()) * pesos[i];
                }

                int restoDivisoPor11 = totalPesos % 11;

                return (restoDivisoPor11 < 2 ? 0 : 11 - restoDivisoPor11).ToString();
            }

            // Recomputes both check digits from the first nine. Example: "123456789" sums to 210,
            // remainder 1, giving digit 0. "1234567890" then sums to 255, remainder 2, giving
            // digit 9, so "12345678909" is valid.
            string cpfAux = cpf.Substring(0, 9);
            cpfAux += CalcularDigitoVerificador(cpfAux);
            cpfAux += CalcularDigitoVerificador(cpfAux);

            return cpf == cpfAux;
        }

        /// <summary>
        /// Centers the control in the form's current client area using integer division. Clearing
        /// Anchor keeps it from being pinned to the top and left edges when the form is resized.
        /// </summary>
        public static void Centralizar(this Control controle, Form form)
        {
            controle.Location = new Point((form.ClientSize.Width / 2) - (controle.Size.Width / 2), (form.ClientSize.Height / 2) - (controle.Size.Height / 2));
            controle.Anchor = AnchorStyles.None;
        }
        /// <summary>
        /// Null or empty input gives an empty string, and an all-zero string such as "000" also
        /// gives an empty string rather than "0".
        /// </summary>
        public static String TirarZerosEsquerda(this String texto)
        {
            if (!String.IsNullOrEmpty(texto))
                return texto.TrimStart(new Char[] { '0' });
            
            return String.Empty;
        }

        /// <summary>
        /// Decomposes to FormD, drops non-spacing combining marks and recomposes, so "ação" becomes
        /// "acao"; null is returned as null.
        /// </summary>
        public static String TirarAcentos(this string texto)
        {
            if (texto == null) return null;

            return new String(texto.Normalize(NormalizationForm.FormD)
                            .ToCharArray()
                            .Select(c => new { c, uc = CharUnicodeInfo.GetUnicodeCategory(c) })
                            .Where(c => c.uc != UnicodeCategory.NonSpacingMark)
                            .Select(c => c.c)
                            .ToArray()).Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// While any Agendamento flag is set, no box is shown and OK is returned, so a caller
        /// cannot rely on the user having seen the message.
        /// </summary>
        public static System.Windows.Forms.DialogResult Mensagem(this string mensagem, MessageBoxIcon icone)
        {
            if (Agendamento.Load().Any())
                return DialogResult.OK;

            return MessageBox.Show(mensagem, "RW iPointLine", MessageBoxButtons.OK, icone);
        }

        /// <summary>
        /// Without bc_config.ini in the parent folder, Access over psec.dat in that folder is used.
        /// Otherwise the file's settings choose the database type, server, extra connection text
        /// and catalog name.
        /// </summary>
        public static IDBConnection CriarConexaoBanco()
        {
            string caminhoBc = m_caminhoAplicacao + "..\\";
            TipoBancoDeDados tipoBancoUsado = TipoBancoDeDados.Access;
            string server = string.Empty;
            string strConexao = string.Empty;
            string nomeBase = "PontoSecullum4";
            bool usaMicrosoft = false;

            IDBConnection ptDBA = null;

            if (File.Exists(caminhoBc + "bc_config.ini") == false)
            {
                ptDBA = new clsACCESS($"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={caminhoBc}psec.dat;");
            }
            else
            {
                //PEGAR NOME DO BANCO E SERVIDOR
                string tipoBanco;
                string auxiliar;
                using (StreamReader sr = new StreamReader(caminhoBc + "bc_config.ini"))
                {
                    while (sr.EndOfStream == false)
                    {
                        tipoBanco = sr.ReadLine();

                        if (string.IsNullOrWhiteSpace(tipoBanco) || tipoBanco.Substring(0, 1) == "#")
                            continue;

                        // Keys are matched by prefix on the upper-cased line, and each value is
                        // everything after the first colon. A line without a colon yields its
                        // whole text as the value, and later lines override earlier ones.
                        if (tipoBanco.ToUpper().StartsWith("TIPO_BANCO"))
                        {
                            auxiliar = tipoBanco.Substring(tipoBanco.IndexOf(':') + 1).ToUpper().Trim();

                            // An unrecognized TIPO_BANCO value leaves the previous choice in
                            // place, which is Access by default.
                            if (auxiliar == "ACCESS")
                                tipoBancoUsado = TipoBancoDeDados.Access;
                            else if (auxiliar == "SQL SERVER")
                                tipoBancoUsado = TipoBancoDeDados.SqlServer;
                            else if (auxiliar == "ORACLE")
                                tipoBancoUsado = TipoBancoDeDados.Oracle;
                        }
                        else if (tipoBanco.ToUpper().StartsWith("SERVIDOR-X"))
                        {
                            // The -X keys are tested before their plain forms because "SERVIDOR"
                            // and "CONEXAO" are prefixes of them. Their values go through
                            // DecodificarLinhaArquivoBanco.
                            server = DecodificarLinhaArquivoBanco(tipoBanco.Substring(tipoBanco.IndexOf(':') + 1).Trim());
                        }
                        else if (tipoBanco.ToUpper().StartsWith("SERVIDOR"))
                        {
                            server = tipoBanco.Substring(tipoBanco.IndexOf(':') + 1).Trim();
                        }
                        else if (tipoBanco.ToUpper().StartsWith("CONEXAO-X"))
                        {
                            strConexao = DecodificarLinhaArquivoBanco(tipoBanco.Substring(tipoBanco.IndexOf(':') + 1).Trim());
                        }
                        else if (tipoBanco.ToUpper().StartsWith("CONEXAO"))
                        {
                            strConexao = tipoBanco.Substring(tipoBanco.IndexOf(':') + 1).Trim();
                        }
                        else if (tipoBanco.ToUpper().StartsWith("NOME_BANCOS"))
                        {
                            nomeBase = tipoBanco.Substring(tipoBanco.IndexOf(':') + 1).Trim();
                        }
                        else if (tipoBanco.ToUpper().StartsWith("PROVEDOR") && (tipoBanco.Substring(tipoBanco.IndexOf(':') + 1).ToUpper().Trim() == "MICROSOFT"))
                        {
                            // Only the Oracle case reads this flag; it selects clsMS_ORACLE with
                            // Unicode=True instead of clsORACLE.
                            usaMicrosoft = true;
                        }
                    }
                }

                switch (tipoBancoUsado)
                {
                    case TipoBancoDeDados.Access:
                        ptDBA = new clsACCESS($"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={caminhoBc}psec.dat;");
                        break;

                    case TipoBancoDeDados.Oracle:
                        if (usaMicrosoft)
                        {
                            ptDBA = new clsMS_ORACLE($"Data Source={server};Unicode=True;{strConexao}");
                        }
                        else
                        {
                            ptDBA = new clsORACLE($"Data Source={server};{strConexao}");
                        }
                        break;

                    case TipoBancoDeDados.SqlServer:
                        ptDBA = new clsSQLSERVER($"Data Source={server};Initial Catalog={nomeBase};{strConexao}");
                        break;
                }
            }

            return ptDBA;
        }

        /// <summary>
        /// Turns each group of three decimal digits into one character whose code is the group's
        /// value minus 43, so "108" gives code 65. One or two leftover characters are ignored, and
        /// a non-numeric group throws.
        /// </summary>
        public static string DecodificarLinhaArquivoBanco(string linha)
        {
            string auxiliarDecode = null;
            string dadosDecodificados = string.Empty;

            while (linha.Length >= 3)
            {
                auxiliarDecode = (Convert.ToInt32(linha.Substring(0, 3)) - 43).ToString();
                dadosDecodificados += ((char)Convert.ToInt32(auxiliarDecode)).ToString();
                linha = linha.Substring(3);
            }
            return dadosDecodificados;
        }

        /// <summary>
        /// Maps finger numbers 2 to 10 to letters B to J. The number 1 and every other value,
        /// including 0 and out-of-range numbers, give "A".
        /// </summary>
        public static string RetornarDedo(int numeroDigital)
        {
            switch(numeroDigital)
                {
                case 2:
                    return "B";
                case 3:
                    return "C";
                case 4:
                    return "D";
                case 5:
                    return "E";
                case 6:
                    return "F";
                case 7:
                    return "G";
                case 8:
                    return "H";
                case 9:
                    return "I";
                case 10:
                    return "J";
            }

            return "A";
        }

        /// <summary>
        /// Inverse of the overload above. Matching is case-sensitive, and any other text, including
        /// "A", "b" or null, gives 1.
        /// </summary>
        public static int RetornarDedo(string dedo)
        {
            switch (dedo)
            {
                case "B":
                    return 2;
                case "C":
                    return 3;
                case "D":
                    return 4;
                case "E":
                    return 5;
                case "F":
                    return 6;
                case "G":
                    return 7;
                case "H":
                    return 8;
                case "I":
                    return 9;
                case "J":
                    return 10;
            }

            return 1;
        }

        /// <summary>
        /// Deferred LINQ: documents are checked only when the result is enumerated. When utilizaCpf
        /// is false, every employee's document is returned.
        /// </summary>
        public static IEnumerable<string> FiltrarValidos(this IEnumerable<Funcionario> funcionarios, bool utilizaCpf)
        {
            funcionarios = funcionarios.Where(x => EhDocumentoValido(x.Documento, utilizaCpf));
            return funcionarios.Select(f => f.Documento);
        }

        /// <summary>
        /// Overwrites envio_ok.txt in the application directory itself, not the parent used for the
        /// database, writing one document per line in Encoding.Default.
        /// </summary>
        public static void SalvarEnvioOk(this IEnumerable<string> listaDocumentos)
        {
            using (var stream = new StreamWriter($"{AppDomain.CurrentDomain.BaseDirectory}envio_ok.txt", false, Encoding.Default))
            {
                foreach (var linha in listaDocumentos)
                {
                    stream.WriteLine(linha);
                }

                stream.Close();
            }
        }

        /// <summary>
        /// Returns the chosen folder, or an empty string on cancel. Existing .bin files are deleted
        /// only if the user answers Yes, and the folder is returned either way.
        /// </summary>
        public static string SelecionarPasta()
        {
            using (var dialogoPasta = new FolderBrowserDialog())
            {
                if (dialogoPasta.ShowDialog() == DialogResult.OK)
                {
                    var dir = new DirectoryInfo(dialogoPasta.SelectedPath);
                    var arquivos = dir.GetFiles("*.bin");

                    if (arquivos.Length > 0)
                    {
                        var result = System.Windows.Forms.MessageBox.Show("Já existe um arquivo .bin na pasta selecionada. \nO equipamento processa apenas um arquivo por vez. \nDeseja apagar o arquivo já presente na pasta?", "RW iPointline", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (result == DialogResult.Yes)
                        {
                            foreach (var arq in arquivos)
                            {
                                arq.Delete();
                            }
                        }
                    }
                    return dialogoPasta.SelectedPath;

                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Shows .bin files unless TXT is requested, in which case the filter is replaced. Returns
        /// an empty string on cancel or when the chosen file no longer exists.
        /// </summary>
        public static string SelecionarArquivo(GartaRoConfiguracao.TipoDeArquivo tipoDeArquivo)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Title = "Selecione o arquivo";
                dialog.Filter = "Arquivos BIN|*.bin";
                dialog.InitialDirectory = "C:\\";

                if (tipoDeArquivo == GartaRoConfiguracao.TipoDeArquivo.TXT)
                {
                    dialog.Filter = "Arquivos TXT|*.txt";
                }
                
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    var arquivo = dialog.FileName;
                    if (System.IO.File.Exists(arquivo))
                    {
                        return arquivo;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns true when the regmensalidade config is "true" or "ano" in any case, or when no
        /// base value is recorded. Otherwise it compares the stored value with dataBaseMinima as
        /// integers after removing slashes.
        /// </summary>
        public static bool TestarControleRecursos(string dataBaseMinima)
        {
            string dataBase = "";
            string regMensalidade = "";            

            DataTable dt;
            IDBConnection dba = Extensions.CriarConexaoBanco();

            dt = dba.RetornaTabela($"select valor from configs where ucase(nome) = 'regmensalidade'", 0);
            if(dt.Rows.Count > 0)
            {
                regMensalidade = dt.Rows[0][0].ToString();
            }

            if (regMensalidade.ToLower().Equals("true") || regMensalidade.ToLower().Equals("ano"))
            {
                return true;
            }

            //testa a data do registro
            dt = dba.RetornaTabela($"SELECT data_base_controle_recursos FROM registro_sistema_config", 0);

            if (dt.Rows.Count > 0)
            {
                dataBase = dt.Rows[0][0].ToString();
            }

            if (string.IsNullOrEmpty(dataBase))
            {
                return true;
            }

            // Both strings must reduce to digits, or Convert.ToInt32 throws. The comparison is
            // between the concatenated numbers, so "12/34" becomes 1234, and it only lines up when
            // both strings share the same layout.
            int dBase = Convert.ToInt32(dataBase.Replace("/", ""));
            int dMinima = Convert.ToInt32(dataBaseMinima.Replace("/", ""));

            return dBase >= dMinima;
        }
    }
}
