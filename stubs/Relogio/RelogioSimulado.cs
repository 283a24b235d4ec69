// Stand-in for the time clock (REP) on TCP/IP, which can't be had here: a small server that
// answers each command the way DraveDex.cs reads the answer, and keeps in memory, for as long as it
// runs, what the program sends it (daylight saving, employer, employees and their fingerprint
// templates). Punches come from an AFD file, the same one that the file mode reads. It is written
// from the client's code on its own, without the core's packet classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Relogio
{
    public class FuncionarioRelogio
    {
        public string Nome;
        /// <summary>The 12 digits of the PIS (or CPF), as its BCD bytes carry them.</summary>
        public string Pis;
        public string Cartao;
        public int Codigo;
        public bool Mestre;
        public int Senha;
        public bool VerificarDigital;
        public List<byte[]> Digitais = new List<byte[]>();
    }

    public class RelogioSimulado
    {
        private const byte INICIO = 0x3D, FIM = 0x40, SUCESSO = 0x54, DADOS_OK = 0x45;
        private const int BATIDAS_POR_LOTE = 10;

        private readonly byte[] m_chave;
        private TcpListener m_servidor;

        public string ArquivoBatidas;
        public int Papel = 72000;
        public int PoucoPapel = 10000;
        public DateTime? DataHora;
        public DateTime? VeraoInicio, VeraoFim;
        public byte TipoEmpregador;
        public long IdentificadorEmpregador, CeiEmpregador;
        public string RazaoSocial = "", Local = "";
        public readonly List<FuncionarioRelogio> Funcionarios = new List<FuncionarioRelogio>();

        public RelogioSimulado(string chave)
        {
            m_chave = Enumerable.Range(0, chave.Length / 2).Select(i => Convert.ToByte(chave.Substring(i * 2, 2), 16)).ToArray();
        }

        /// <summary>Listens on 127.0.0.1 (port 0 takes a free one) and returns the port.</summary>
        public int Iniciar(int porta)
        {
            m_servidor = new TcpListener(IPAddress.Loopback, porta);
            m_servidor.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var cliente = m_servidor.AcceptTcpClient();
                        new Thread(() => Atender(cliente)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)m_servidor.LocalEndpoint).Port;
        }

        public void Parar() => m_servidor.Stop();

        #region Conexão

        /// <summary>What one connection is in the middle of: a listing, a send, a transfer.</summary>
        private class Sessao
        {
            public List<FuncionarioRelogio> Lista;
            public int Enviados;
            public byte OperacaoFuncionario;
            public FuncionarioRelogio Destino;
            public List<byte[]> Digitais;
            public List<string[]> Batidas;
            public int UltimoNsr;
        }

        private void Atender(TcpClient cliente)
        {
            var sessao = new Sessao();
            using (cliente)
            using (var stream = cliente.GetStream())
            {
                try
                {
                    byte[] mensagem;
                    while ((mensagem = Ler(stream)) != null)
                    {
                        byte[] resposta;
                        try
                        {
                            lock (this)
                                resposta = Responder(sessao, mensagem);
                        }
                        catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is IndexOutOfRangeException)
                        {
                            resposta = Partes(Pacote(mensagem[5], 0x06));
                        }
                        if (resposta != null)
                            stream.Write(resposta, 0, resposta.Length);
                    }
                }
                catch (IOException) { }
            }
        }

        /// <summary>
        /// One message: a 23-byte header; a frame follows it in the same write for 188 and 190
        /// with flag 0x45 (frame, CPF, checksum), and 191 with flag 0x45 is one 827-byte frame.
        /// </summary>
        private byte[] Ler(Stream stream)
        {
            var cifrado = LerBytes(stream, 32);
            if (cifrado == null) return null;
            var cabecalho = Aes(cifrado, false).Take(23).ToArray();
            byte comando = cabecalho[5], flag = cabecalho[20];
            if (flag != DADOS_OK || (comando != 188 && comando != 190 && comando != 191))
                return cabecalho;

            int tamanho = (int)Binario(cabecalho, 10, 4);
            if (comando == 191)
            {
                var resto = LerBytes(stream, Arredondar(23 + tamanho + 1) - 32);
                return Aes(cifrado.Concat(resto).ToArray(), false).Take(23 + tamanho + 1).ToArray();
            }
            var quadro = Aes(LerBytes(stream, Arredondar(tamanho + 1)), false).Take(tamanho + 1);
            return cabecalho.Concat(quadro).ToArray();
        }

        private static byte[] LerBytes(Stream stream, int quantidade)
        {
            var bytes = new byte[quantidade];
            for (int lidos = 0; lidos < quantidade;)
            {
                int n = stream.Read(bytes, lidos, quantidade - lidos);
                if (n == 0) return null;
                lidos += n;
            }
            return bytes;
        }

        private static int Arredondar(int tamanho) => (tamanho + 15) / 16 * 16;

        private byte[] Aes(byte[] dados, bool cifrar)
        {
            using (var aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Key = m_chave;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                if (cifrar)
                    dados = dados.Concat(Enumerable.Repeat((byte)0xFF, Arredondar(dados.Length) - dados.Length)).ToArray();
                using (var transformador = cifrar ? aes.CreateEncryptor() : aes.CreateDecryptor())
                    return transformador.TransformFinalBlock(dados, 0, dados.Length);
            }
        }

        /// <summary>A reply of several parts: each part encrypted on its own, in one write.</summary>
        private byte[] Partes(params byte[][] partes) => partes.SelectMany(p => Aes(p, true)).ToArray();

        private static byte Xor(IEnumerable<byte> bytes) => bytes.Aggregate((byte)0, (a, b) => (byte)(a ^ b));

        private static byte[] Pacote(byte comando, byte flag, int parametro = 0, int tamanho = 0)
        {
            var pacote = new byte[23];
            pacote[0] = INICIO;
            pacote[5] = comando;
            ParaBinario(parametro, 4).CopyTo(pacote, 6);
            ParaBinario(tamanho, 4).CopyTo(pacote, 10);
            pacote[20] = flag;
            pacote[21] = Xor(pacote.Take(21));
            pacote[22] = FIM;
            return pacote;
        }

        #endregion

        #region Comandos

        private byte[] Responder(Sessao sessao, byte[] m)
        {
            byte comando = m[5], flag = m[20];
            int parametro = (int)Binario(m, 6, 4), tamanho = (int)Binario(m, 10, 4);
            if (m[21] != Xor(m.Take(21)))
                return Partes(Pacote(comando, 0x01));

            switch (comando)
            {
                case 145:
                    try
                    {
                        // The date and time set by command 145 is only stored in this stub:
                        // nothing reads DataHora back or moves it forward, unlike a real clock,
                        // whose time keeps running after it is set.
                        DataHora = new DateTime(parametro & 0xFFF, (parametro >> 12) & 0xF, parametro >> 16,
                            tamanho & 0xFF, (tamanho >> 8) & 0xFF, tamanho >> 16);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        return Partes(Pacote(comando, 0x02));
                    }
                    return Partes(Pacote(comando, SUCESSO));

                case 147:
                    VeraoInicio = DeDataVerao(parametro);
                    VeraoFim = DeDataVerao(tamanho);
                    return Partes(Pacote(comando, SUCESSO));

                case 148:
                    return Partes(Pacote(comando, SUCESSO, ParaDataVerao(VeraoInicio), ParaDataVerao(VeraoFim)));

                // Papel and PoucoPapel are fixed values taken from the command line and are
                // answered as they stand, so the paper counts in this stub never go down, unlike
                // on a real clock, which uses up paper as it prints.
                case 176:
                    return Partes(Pacote(comando, SUCESSO, Papel));

                case 178:
                    return Partes(Pacote(comando, SUCESSO, PoucoPapel));

                case 188:
                    if (flag != DADOS_OK)
                        return Partes(Pacote(comando, SUCESSO));
                    if (!QuadroIntegro(m, tamanho))
                        return Partes(Pacote(comando, 0x01));
                    TipoEmpregador = m[23];
                    IdentificadorEmpregador = Binario(m, 24, 6);
                    CeiEmpregador = Binario(m, 30, 5);
                    RazaoSocial = Texto(m, 35, 150);
                    Local = Texto(m, 185, 100);
                    return Partes(Pacote(comando, DADOS_OK));

                case 171:
                    var empregador = new[] { TipoEmpregador }.Concat(ParaBinario(IdentificadorEmpregador, 6)).Concat(ParaBinario(CeiEmpregador, 5))
                        .Concat(ParaTexto(RazaoSocial, 150)).Concat(ParaTexto(Local, 100)).ToArray();
                    return Partes(Pacote(comando, SUCESSO), Pacote(comando, DADOS_OK, 1, empregador.Length).Concat(empregador).ToArray());

                case 189:
                    return ListarFuncionarios(sessao, flag);

                case 190:
                    if (flag != DADOS_OK)
                    {
                        sessao.OperacaoFuncionario = flag;
                        return Partes(Pacote(comando, SUCESSO));
                    }
                    if (!QuadroIntegro(m, tamanho))
                        return Partes(Pacote(comando, 0x01));
                    return GravarFuncionario(sessao.OperacaoFuncionario, m.Skip(23).Take(91).ToArray());

                case 191:
                    return ReceberDigital(sessao, flag, m);

                case 173:
                    return EnviarDigitais(sessao, flag, m);

                case 240:
                    return EnviarBatidas(sessao, flag, parametro);

                default:
                    return Partes(Pacote(comando, 0x06));
            }
        }

        /// <summary>The frame that follows a 188 or 190 header ends with the XOR of the frame, the
        /// employer CPF, the header's BCC and its end byte.</summary>
        private static bool QuadroIntegro(byte[] m, int tamanho)
            => m.Length == 23 + tamanho + 1 && Xor(m.Skip(23).Take(tamanho).Concat(new[] { m[21], m[22] })) == m[23 + tamanho];

        /// <summary>Daylight saving: hour &lt;&lt; 24 | day &lt;&lt; 16 | month &lt;&lt; 12 | year; year 4095 is none.</summary>
        private static DateTime? DeDataVerao(int valor)
            => (valor & 0xFFF) == 4095 ? (DateTime?)null : new DateTime(valor & 0xFFF, (valor >> 12) & 0xF, (valor >> 16) & 0xFF, (valor >> 24) & 0xFF, 0, 0);

        private static int ParaDataVerao(DateTime? data)
            => data == null ? (1 << 16) | (1 << 12) | 4095 : (data.Value.Hour << 24) | (data.Value.Day << 16) | (data.Value.Month << 12) | data.Value.Year;

        private static long Binario(byte[] m, int inicio, int tamanho) => m.Skip(inicio).Take(tamanho).Aggregate(0L, (a, b) => (a << 8) | b);

        private static byte[] ParaBinario(long valor, int tamanho) => Enumerable.Range(0, tamanho).Select(i => (byte)(valor >> (8 * (tamanho - 1 - i)))).ToArray();

        private static string Texto(byte[] m, int inicio, int tamanho) => Encoding.ASCII.GetString(m, inicio, tamanho).TrimEnd('\0');

        private static byte[] ParaTexto(string texto, int tamanho) => Encoding.ASCII.GetBytes(texto.PadRight(tamanho, '\0'));

        private static string Bcd(byte[] m, int inicio, int tamanho) => string.Concat(m.Skip(inicio).Take(tamanho).Select(b => b.ToString("X2")));

        private static byte[] ParaBcd(long valor, int tamanho) => Enumerable.Range(0, tamanho).Select(i => Convert.ToByte(valor.ToString().PadLeft(tamanho * 2, '0').Substring(i * 2, 2), 16)).ToArray();

        private FuncionarioRelogio Funcionario(string pis) => Funcionarios.FirstOrDefault(f => f.Pis == pis);

        /// <summary>The 91-byte employee frame; bytes 58-61 are zero for an employee without
        /// templates, else the BCD count of its templates.</summary>
        private static byte[] QuadroFuncionario(FuncionarioRelogio f)
            => ParaTexto(f.Nome, 52).Concat(ParaBcd(long.Parse(f.Pis), 6)).Concat(ParaBcd(f.Digitais.Count, 4)).Concat(ParaTexto(f.Cartao, 20))
                .Concat(ParaBinario(f.Codigo, 3)).Concat(new[] { (byte)(f.Mestre ? 1 : 0) }).Concat(ParaBcd(f.Senha, 3))
                .Concat(new[] { (byte)(f.VerificarDigital ? 1 : 0), (byte)0 }).ToArray();

        private byte[] ListarFuncionarios(Sessao sessao, byte flag)
        {
            if (flag != DADOS_OK)
            {
                sessao.Lista = Funcionarios.ToList();
                sessao.Enviados = 0;
                if (sessao.Lista.Count == 0)
                    return Partes(Pacote(189, SUCESSO));
                return Partes(Pacote(189, SUCESSO, sessao.Lista.Count), ProximoFuncionario(sessao));
            }
            if (sessao.Lista != null && sessao.Enviados < sessao.Lista.Count)
                return Partes(ProximoFuncionario(sessao));
            sessao.Lista = null;
            return null;
        }

        private static byte[] ProximoFuncionario(Sessao sessao)
        {
            var quadro = QuadroFuncionario(sessao.Lista[sessao.Enviados++]);
            return Pacote(189, DADOS_OK, sessao.Enviados, quadro.Length).Concat(quadro).ToArray();
        }

        /// <summary>0x78 deletes the employee and its templates; 0x57 adds or replaces it.</summary>
        private byte[] GravarFuncionario(byte operacao, byte[] q)
        {
            var existente = Funcionario(Bcd(q, 52, 6));
            if (operacao == 0x78)
            {
                if (existente == null)
                    return Partes(Pacote(190, 0x08));
                Funcionarios.Remove(existente);
                return Partes(Pacote(190, 0x11));
            }
            var funcionario = existente ?? new FuncionarioRelogio();
            funcionario.Nome = Texto(q, 0, 52);
            funcionario.Pis = Bcd(q, 52, 6);
            funcionario.Cartao = Texto(q, 62, 20);
            funcionario.Codigo = (int)Binario(q, 82, 3);
            funcionario.Mestre = q[85] != 0;
            funcionario.Senha = int.Parse(Bcd(q, 86, 3));
            funcionario.VerificarDigital = q[89] != 0;
            if (existente == null)
                Funcionarios.Add(funcionario);
            return Partes(Pacote(190, DADOS_OK));
        }

        /// <summary>191: the first packet names the employee by its PIS in the CPF field; each
        /// template then comes in its own 827-byte frame.</summary>
        private byte[] ReceberDigital(Sessao sessao, byte flag, byte[] m)
        {
            if (flag != DADOS_OK)
            {
                sessao.Destino = Funcionario(Bcd(m, 14, 6));
                if (sessao.Destino == null)
                    return Partes(Pacote(191, 0x08));
                sessao.Destino.Digitais.Clear();
                return Partes(Pacote(191, SUCESSO));
            }
            if (m.Length != 827 || Xor(m.Skip(21).Take(805)) != m[826])
                return Partes(Pacote(191, 0x01));
            var digital = m.Skip(23).Take(803).ToArray();
            if (sessao.Destino == null || digital[0] != 0x01 || digital[1] != 0x20 || digital[2] != 0x03)
                return Partes(Pacote(191, 0x96));
            sessao.Destino.Digitais.Add(digital);
            return Partes(Pacote(191, DADOS_OK));
        }

        /// <summary>173: asks one employee's templates by its PIS (Parametro and Tamanho carry its
        /// BCD); each next one comes after a 0x45 request, and the closing 0x45 gets no reply.</summary>
        private byte[] EnviarDigitais(Sessao sessao, byte flag, byte[] m)
        {
            if (flag != DADOS_OK)
            {
                sessao.Digitais = Funcionario(Bcd(m, 6, 6))?.Digitais.ToList();
                sessao.Enviados = 0;
                if (sessao.Digitais == null || sessao.Digitais.Count == 0)
                    return Partes(Pacote(173, SUCESSO));
                return Partes(Pacote(173, SUCESSO), ProximaDigital(sessao));
            }
            if (sessao.Digitais != null && sessao.Enviados < sessao.Digitais.Count)
                return Partes(ProximaDigital(sessao));
            sessao.Digitais = null;
            return null;
        }

        private static byte[] ProximaDigital(Sessao sessao)
        {
            var digital = sessao.Digitais[sessao.Enviados++];
            var cabecalho = Pacote(173, DADOS_OK, (sessao.Digitais.Count << 16) | sessao.Enviados, digital.Length);
            var quadro = cabecalho.Concat(digital).ToArray();
            return quadro.Concat(new[] { Xor(quadro.Skip(21)) }).ToArray();
        }

        /// <summary>240: the punches from the NSR asked on, in batches; an empty answer is flag
        /// 0x96. Each batch header carries the device's last NSR and the batch's last NSR.</summary>
        private byte[] EnviarBatidas(Sessao sessao, byte flag, int nsrInicial)
        {
            if (flag != DADOS_OK)
            {
                sessao.Batidas = LerBatidas().Where(b => int.Parse(b[0]) >= nsrInicial).ToList();
                if (sessao.Batidas.Count == 0)
                    return Partes(Pacote(240, 0x96));
                sessao.UltimoNsr = int.Parse(sessao.Batidas.Last()[0]);
                return Partes(Pacote(240, SUCESSO, sessao.Batidas.Count), ProximoLote(sessao));
            }
            return Partes(ProximoLote(sessao));
        }

        private static byte[] ProximoLote(Sessao sessao)
        {
            var lote = sessao.Batidas.Take(BATIDAS_POR_LOTE).ToList();
            sessao.Batidas.RemoveRange(0, lote.Count);
            var quadros = lote.SelectMany((b, i) =>
            {
                var data = DateTime.ParseExact(b[1], "ddMMyyyyHHmm", null);
                return ParaBinario(i + 1, 4).Concat(ParaBinario(int.Parse(b[0]), 4)).Concat(ParaBinario(long.Parse(b[2]), 5))
                    .Concat(new[] { (byte)data.Day, (byte)data.Month }).Concat(ParaBinario(data.Year, 2))
                    .Concat(new[] { (byte)data.Hour, (byte)data.Minute });
            }).ToArray();
            int parametro = (sessao.UltimoNsr << 16) | (int.Parse(lote.Last()[0]) & 0xFFFF);
            return Pacote(240, DADOS_OK, parametro, quadros.Length).Concat(quadros).ToArray();
        }

        /// <summary>The AFD's punch lines (type 3): NSR, date and time, PIS.</summary>
        private List<string[]> LerBatidas()
        {
            if (ArquivoBatidas == null || !File.Exists(ArquivoBatidas))
                return new List<string[]>();
            return File.ReadAllLines(ArquivoBatidas)
                .Where(l => l.Length >= 34 && l[9] == '3')
                .Select(l => new[] { l.Substring(0, 9), l.Substring(10, 12), l.Substring(22, 12) })
                .OrderBy(b => int.Parse(b[0]))
                .ToList();
        }

        #endregion

        /// <summary>
        /// RelogioSimulado.exe --porta 1001 --chave HEX [--batidas afd.txt] [--papel 72000] [--pouco-papel 10000]
        /// </summary>
        public static void Main(string[] args)
        {
            var opcoes = Enumerable.Range(0, args.Length / 2).ToDictionary(i => args[2 * i], i => args[2 * i + 1]);
            var relogio = new RelogioSimulado(opcoes["--chave"]);
            if (opcoes.ContainsKey("--batidas")) relogio.ArquivoBatidas = Path.GetFullPath(opcoes["--batidas"]);
            if (opcoes.ContainsKey("--papel")) relogio.Papel = int.Parse(opcoes["--papel"]);
            if (opcoes.ContainsKey("--pouco-papel")) relogio.PoucoPapel = int.Parse(opcoes["--pouco-papel"]);
            int porta = relogio.Iniciar(opcoes.ContainsKey("--porta") ? int.Parse(opcoes["--porta"]) : 1001);
            Console.WriteLine("Relógio simulado em 127.0.0.1:{0}", porta);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
