using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Timers;
using System.Threading;
using System.ComponentModel;
using System.Reflection;

namespace DraveDex.Core
{
    /// <summary>
    /// Classe principal de comunicação com o equipamento
    /// </summary>
    public class DraveDex : EventArgs
    {
        #region Campos

        private TcpClient m_TcpClient;
        private NetworkStream m_stream;
        private GartaRoConfiguracao m_config;
        private const int N_TENTATIVAS = 5;
        private bool m_cancelarComunicacao = false;

        #endregion

        #region Eventos Públicos

        public event EventoAtualizarQuantidadesComunicacao QuantidadesComunicacao;
        public delegate void EventoAtualizarQuantidadesComunicacao(string mensagemStatus);

        #endregion

        #region Construtores

        /// <summary>
        /// Construtor da classe
        /// </summary>
        public DraveDex()
        {
            //carrega configurações
            this.m_config = GartaRoConfiguracao.CarregarArquivo();

            m_cancelarComunicacao = false;
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Recebe quantidade de papel restante e avisa se a bobina esta normal ou pouco papel
        /// </summary>
        public string ReceberStatusBobina()
        {
            StringBuilder builderMensagem = new StringBuilder();
            int quantidadePapel = 0;
            int quantidadePoucoPapel = 0;

            try
            {
                //Abre conexão com o equipamento
                Conectar();
                //
                GartaRoPackage dadosEnvio = new GartaRoPackage();
                dadosEnvio.Comando = (byte)GartaRoPackage.Comandos.RECEBER_QUANTIDADE_PAPEL;
                dadosEnvio.Cpf = m_config.Cpf.ToBcd(false);
                //
                #region Buscando quantidade restante de papel

                //Envia comando
                EnviarDados(dadosEnvio);
                //Busca resposta
                GartaRoPackage frameRecebido = LerDados().Take(23).ToArray().ToRwPackage();
                //
                if (!frameRecebido.IsValid(GartaRoPackage.Comandos.RECEBER_QUANTIDADE_PAPEL))
                {
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
                }
                //
                quantidadePapel = frameRecebido.Parametro;

                #endregion

                #region Buscando quantidade limite para pouco papel

                //Monta comando para receber quantidade de pouco papel
                GartaRoPackage dadosEnvioPoucoPapel = new GartaRoPackage();
                dadosEnvioPoucoPapel.Comando = (byte)GartaRoPackage.Comandos.RECEBER_QUANTIDADE_POUCO_PAPEL;
                dadosEnvioPoucoPapel.Cpf = m_config.Cpf.ToBcd(false);

                EnviarDados(dadosEnvioPoucoPapel);
                //Busca resposta
                GartaRoPackage frameRecebido1 = LerDados().Take(23).ToArray().ToRwPackage();
                //
                if (!frameRecebido1.IsValid(GartaRoPackage.Comandos.RECEBER_QUANTIDADE_POUCO_PAPEL))
                {
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido1.Flag);
                }
                //
                quantidadePoucoPapel = frameRecebido1.Parametro;

                #endregion

                // Paper counts as normal when the remaining amount is at or above the low-paper
                // limit. Dividing by 1000 gives metres and by 72 gives tickets. For example, 72000
                // reads as 72 m and 1000 tickets.
                builderMensagem.Append(quantidadePapel >= quantidadePoucoPapel ? "Normal" : "Pouco Papel");
                builderMensagem.Append(", Atual: ");
                builderMensagem.Append(quantidadePapel/1000);
                builderMensagem.Append("m. - ");
                builderMensagem.Append(quantidadePapel/72);            
                builderMensagem.Append(" tickets restantes (aprox.)");

            }
            catch (GartaRoComunicacaoException exComunicacao)
            {
                //Repassa a exceção
                throw exComunicacao;
            }
            catch (Exception ex)
            {
                //Grava log de erro
                GravarLog(ex);
                //Dispara exceção de comunicação
                throw new GartaRoComunicacaoException("Falha ao receber o status da bobina");
            }
            finally
            {
                Desconectar();
            }
            return builderMensagem.ToString();
        }

        /// <summary>
        /// Envia a data e hora para o equipamento
        /// </summary>
        public void EnviarDataHora(DateTime data)
        {
            try
            {
                AtualizarStatus("Enviando Data e Hora");

                //Abre conexão com o equipamento
                Conectar();
                //Envia comando
                GartaRoPackage dadosEnvio = new GartaRoPackage();
                dadosEnvio.Comando = (byte)GartaRoPackage.Comandos.ENVIAR_DATA_HORA;
                dadosEnvio.Cpf = m_config.Cpf.ToBcd(false);
                dadosEnvio.Parametro = data.ToRwDate();
                dadosEnvio.Tamanho = data.ToRwTime();

                EnviarDados(dadosEnvio);

                //Busca resposta
                GartaRoPackage frameRecebido = LerDados().Take(23).ToArray().ToRwPackage();
                //Informa quaisquer comandos inválidos
                if (!frameRecebido.IsValid(GartaRoPackage.Comandos.ENVIAR_DATA_HORA))
                {
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
                }
            }
            catch (GartaRoComunicacaoException exComunicacao)
            {
                //Repassa a exceção
                throw exComunicacao;
            }
            catch (Exception ex)
            {
                //Grava log de erro
                GravarLog(ex);
                //Dispara exceção de comunicação
                throw new GartaRoComunicacaoException("Falha ao enviar data e hora");
            }
            finally
            {
                Desconectar();

            }
        }

        /// <summary>
        /// Envia o período do horário de verão para o equipamento
        /// </summary>
        /// <param name="dataInicio">Início do horário de verão</param>
        /// <param name="dataFim">Fim do horário de verão</param>
        public void EnviarHorarioVerao(DateTime? dataInicio, DateTime? dataFim)
        {
            // Year 4095 on both dates is what is sent when there is no daylight saving period.
            DateTime dataSemHorarioVerao = new DateTime(4095, 1, 1);

            try
            {
                AtualizarStatus("Enviando Horário de Verão");

                //Abre conexão com o equipamento
                Conectar();

                //Envia comando
                GartaRoPackage informacoesHorarioVerao = new GartaRoPackage();
                informacoesHorarioVerao.Comando = (byte)GartaRoPackage.Comandos.ENVIAR_HORARIO_VERAO;
                informacoesHorarioVerao.Cpf = m_config.Cpf.ToBcd(false);
                // Both dates must be given. If only one is given, the period is sent as off.
                if (dataInicio != null && dataFim != null)
                {
                    informacoesHorarioVerao.Parametro = dataInicio.Value.ToRwDateTime();
                    informacoesHorarioVerao.Tamanho = dataFim.Value.ToRwDateTime();
                }
                else
                {
                    informacoesHorarioVerao.Parametro = dataSemHorarioVerao.ToRwDateTime();
                    informacoesHorarioVerao.Tamanho = dataSemHorarioVerao.ToRwDateTime();
                }
                EnviarDados(informacoesHorarioVerao);

                //Busca resposta
                GartaRoPackage frameRecebido = LerDados().Take(23).ToArray().ToRwPackage();
                //Informa quaisquer comandos inválidos
                if (!frameRecebido.IsValid(GartaRoPackage.Comandos.ENVIAR_HORARIO_VERAO))
                {
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
                }
            }
            catch (GartaRoComunicacaoException exComunicacao)
            {
                //Repassa a exceção
                throw exComunicacao;
            }
            catch (Exception ex)
            {
                //Grava log de erro
                GravarLog(ex);
                //Dispara exceção de comunicação
                throw new GartaRoComunicacaoException("Falha ao enviar horário de verão");
            }
            finally
            {
                Desconectar();

            }
        }

        /// <summary>
        /// Recebe o período do horário de verão gravado no equipamento
        /// </summary>
        /// <param name="dataHoraInicio">Início do horário de verão</param>
        /// <param name="dataHoraFim">Fim do horário de verão</param>
        public void ReceberHorarioVerao(ref DateTime? dataHoraInicio, ref DateTime? dataHoraFim)
        {
            try
            {
                AtualizarStatus("Rebendo Horário de Verão");

                //Abre conexão com o equipamento
                Conectar();

                //Envia comando
                GartaRoPackage informacoesEquipamento = new GartaRoPackage();
                informacoesEquipamento.Comando = (byte)GartaRoPackage.Comandos.RECEBER_HORARIO_VERAO;
                informacoesEquipamento.Cpf = m_config.Cpf.ToBcd(false);
                EnviarDados(informacoesEquipamento);

                //Busca resposta
                GartaRoPackage frameRecebido = LerDados().Take(23).ToArray().ToRwPackage();

                //Informa quaisquer comandos inválidos
                if (!frameRecebido.IsValid(GartaRoPackage.Comandos.RECEBER_HORARIO_VERAO))
                {
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
                }

                dataHoraInicio = frameRecebido.Parametro.FromRwDateTime();
                dataHoraFim = frameRecebido.Tamanho.FromRwDateTime();
            }
            catch (GartaRoComunicacaoException exComunicacao)
            {
                //Repassa a exceção
                throw exComunicacao;
            }
            catch (Exception ex)
            {
                //Grava log de erro
                GravarLog(ex);
                //Dispara exceção de comunicação
                throw new GartaRoComunicacaoException("Falha ao receber horário de verão");
            }
            finally
            {
                Desconectar();

            }
        }

        /// <summary>
        /// Recebe a quantidade de papel restante no REP
        /// </summary>
        /// <returns></returns>
        public int ReceberQuantidadePapel()
        {
            try
            {
                //Abre conexão com o equipamento
                Conectar();

                //Envia comando
                GartaRoPackage informacoesEnvio = new GartaRoPackage();
                informacoesEnvio.Comando = (byte)GartaRoPackage.Comandos.RECEBER_QUANTIDADE_PAPEL;
                informacoesEnvio.Cpf = m_config.Cpf.ToBcd(false);
                EnviarDados(informacoesEnvio);

                //Busca resposta
                byte[] buffer = LerDados();
                GartaRoPackage frameRecebido = buffer.Take(23).ToArray().ToRwPackage();

                //Informa quaisquer comandos inválidos
                if (!frameRecebido.IsValid(GartaRoPackage.Comandos.RECEBER_QUANTIDADE_PAPEL))
                {
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
                }
                return frameRecebido.Parametro;
            }
            catch (GartaRoComunicacaoException exComunicacao)
            {
                //Repassa a exceção
                throw exComunicacao;
            }
            catch (Exception ex)
            {
                //Grava log de erro
                GravarLog(ex);
                //Dispara exceção de comunicação
                throw new GartaRoComunicacaoException("Falha ao receber empregador");
            }
            finally
            {
                Desconectar();
            }
        }

        /// <summary>
        /// Recebe informações do empregador no REP.
        /// </summary>
        /// <returns></returns>
        public Empregador ReceberEmpregador()
        {
            try
            {
                AtualizarStatus("Recebendo Empresa");
                //Abre conexão com o equipamento
                Conectar();

                //Envia comando
                GartaRoPackage informacoesEnvio = new GartaRoPackage();
                informacoesEnvio.Comando = (byte)GartaRoPackage.Comandos.RECEBER_EMPREGADOR;
                informacoesEnvio.Cpf = m_config.Cpf.ToBcd(false);
                EnviarDados(informacoesEnvio);

                //Busca resposta
                byte[] buffer = LerDados();
                GartaRoPackage frameRecebido = buffer.Take(23).ToArray().ToRwPackage();

                //Informa quaisquer comandos inválidos
                if (!frameRecebido.IsValid(GartaRoPackage.Comandos.RECEBER_EMPREGADOR))
                {
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
                }

                // Skip the 23-byte acknowledgement, then any 0xFF filler bytes. What is left
                // starts with a second 23-byte header followed by the employer frame.
                byte[] bytesSemZerosExtra = buffer.Skip(23).SkipWhile(x => x == 0xff).ToArray();
                GartaRoPackage pacoteRWEmpregador = bytesSemZerosExtra.Take(23).ToArray().ToRwPackage();
                // The header's Tamanho gives how many payload bytes belong to the employer frame.
                GartaRoFrameEmpregador frameEmpregador = bytesSemZerosExtra.Skip(23).Take(pacoteRWEmpregador.Tamanho).ToArray().ToRwFrameEmpregador();

                return new Empregador
                {
                    Cei = frameEmpregador.Cei.ToString(),
                    Identificador = frameEmpregador.Identificador.ToString(),
                    Tipo = (Empregador.TipoIdentificador)frameEmpregador.TipoIdentificador,
                    Local = frameEmpregador.Local,
                    RazaoSocial = frameEmpregador.RazaoSocial
                };
            }
            catch (GartaRoComunicacaoException exComunicacao)
            {
                //Repassa a exceção
                throw exComunicacao;
            }
            catch (Exception ex)
            {
                //Grava log de erro
                GravarLog(ex);
                //Dispara exceção de comunicação
                throw new GartaRoComunicacaoException("Falha ao receber empregador");
            }
            finally
            {
                Desconectar();
            }
        }
        /// <summary>
        /// Envia informações do empregador para o REP.
        /// </summary>
        /// <param name="empregador"></param>
        public void EnviarEmpregador(Empregador empregador)
        {
            try
            {
                AtualizarStatus("Enviando Empresa");
                //Abre conexão com o equipamento                
                Conectar();

                //Monta a mensagem de envio
                GartaRoPackage informacoesEnvio = new GartaRoPackage();
                informacoesEnvio.Comando = (byte)GartaRoPackage.Comandos.ENVIAR_EMPREGADOR;
                informacoesEnvio.Cpf = m_config.Cpf.ToBcd(false);
                informacoesEnvio.Parametro = 1;
                // The employer upload takes two steps. First a header with flag 0x57 announces the
                // operation and must be accepted. Then a second header with flag 0x45 carries the
                // frame.
                informacoesEnvio.Flag = (byte)GartaRoPackage.OperacaoEmpregador.ADICIONAR_OU_SUBSTITUIR;

                //Envia comando
                EnviarDados(informacoesEnvio);

                //Busca resposta
                byte[] buffer = LerDados();

                GartaRoPackage frameRecebido = buffer.Take(23).ToArray().ToRwPackage();

                //Informa quaisquer comandos inválidos
                if (!frameRecebido.IsValid(GartaRoPackage.Comandos.ENVIAR_EMPREGADOR))
                {
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
                }

                //Preencher dados do empregador
                GartaRoFrameEmpregador frameEmpregador = new GartaRoFrameEmpregador
                {
                    Cei = long.Parse(empregador.Cei),
                    Identificador = long.Parse(empregador.Identificador),
                    TipoIdentificador = (byte)empregador.Tipo,
                    Local = empregador.Local,
                    RazaoSocial = empregador.RazaoSocial,
                };
                //
                GartaRoPackage informacoesEnvio1 = new GartaRoPackage();
                informacoesEnvio1.Comando = (byte)GartaRoPackage.Comandos.ENVIAR_EMPREGADOR;
                informacoesEnvio1.Flag = (byte)GartaRoPackage.Flags.DADOS_OK;
                informacoesEnvio1.Parametro = 0x10001;
                // The 6 extra bytes are the employer CPF that EnviarDados(package, frame) appends
                // after the frame.
                informacoesEnvio1.Tamanho = frameEmpregador.ToByteArray().Length + 6;

                EnviarDados(informacoesEnvio1, frameEmpregador);

                buffer = LerDados();
                frameRecebido = buffer.Take(23).ToArray().ToRwPackage();
                // The second step is accepted only when the device echoes flag 0x45.
                if (frameRecebido.Flag != (byte)GartaRoPackage.Flags.DADOS_OK)
                {
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
                }
            }
            catch (GartaRoComunicacaoException exComunicacao)
            {
                //Repassa a exceção
                throw exComunicacao;
            }
            catch (Exception ex)
            {
                //Grava log de erro
                GravarLog(ex);
                //Dispara exceção de comunicação
                throw new GartaRoComunicacaoException("Falha ao enviar empregador");
            }
            finally
            {
                Desconectar();
            }
        }
        /// <summary>
        /// Envia arquivo de empregador para o REP por USB.
        /// </summary>
        /// <param name="empregador"></param>
        /// <param name="diretorioDoArquivo"></param>
        public void EnviarEmpregadorUSB(Empregador empregador, string diretorioDoArquivo)
        {
            byte[] enter = { 13, 10 };

            var informacoesEmpregador = BitConverter.GetBytes(this.m_config.Cpf.PadRight(12, '0')
                .ToBcd(true)).Take(6).ToArray()
                .Concat(new byte[] { (byte)empregador.Tipo })
                .Concat(BitConverter.GetBytes(empregador.Identificador
                .ToBcd(true)).Take(8).ToArray())
                .Concat(BitConverter.GetBytes(Convert.ToInt64(empregador.Cei)).Take(8).Reverse().ToArray())
                .Concat(Encoding.ASCII.GetBytes(empregador.RazaoSocial.PadRight(151, '\0')))
                .Concat(Encoding.ASCII.GetBytes(empregador.Local.PadRight(101, '\0')));
            //
            var checkSumEmpregador = informacoesEmpregador.ToArray().CheckSum();

            // The record byte layout is 6 bytes of CPF (BCD), then 1 byte of identifier type, 8
            // bytes of identifier (BCD), 8 bytes of CEI, 151 bytes of name and 101 bytes of
            // location. Then come one checksum byte, CR LF, and a SHA-256 over everything before
            // it.
            var informacoesCompletas = informacoesEmpregador.Concat(new byte[] { checkSumEmpregador });

            //+ enter + SHA256
            var informacoesArquivo = informacoesCompletas.Concat(enter);
            // The hash covers the checksum byte and the CR LF as well as the data, so these must
            // be appended before hashing. Their order must stay the same.
            informacoesArquivo = informacoesArquivo.Concat(CalcularSHA256(informacoesArquivo.ToArray()));
            //
            var destinoArquivo = Path.Combine(diretorioDoArquivo, "DataHora " + DateTime.Now.ToString("dd-MM-yyyy HH'h'mm") + "_E_S" + informacoesArquivo.Count().ToString() + ".bin");
            if (!Directory.Exists(diretorioDoArquivo))
                Directory.CreateDirectory(diretorioDoArquivo);

            using (BinaryWriter binWriter = new BinaryWriter(new FileStream(destinoArquivo, FileMode.Create)))
            {
                binWriter.Write(informacoesArquivo.ToArray());
            }
        }

        /// <summary>
        /// Recebe as marcações ainda não coletadas do equipamento
        /// </summary>
        public List<Batida> ReceberMarcacoes()
        {
            try
            {
                //Abre conexão com o equipamento
                Conectar();

                //Monta a mensagem de envio
                GartaRoPackage informacoesEnvio = new GartaRoPackage();
                informacoesEnvio.Comando = (byte)GartaRoPackage.Comandos.RECEBER_MARCACOES;
                informacoesEnvio.Cpf = m_config.Cpf.ToBcd(false);
                // Collection asks for records starting just after the last NSR saved in the
                // configuration. For example, with UltimoNsr "120" the request starts at 121.
                informacoesEnvio.Parametro = Convert.ToInt32(m_config.UltimoNsr) + 1;
                informacoesEnvio.Tamanho = 10;

                //Envia comando
                EnviarDados(informacoesEnvio);

                //Busca resposta
                byte[] buffer;

                // An empty reply here is not treated as an error. It returns an empty list so the
                // caller can repeat the command.
                try
                {
                    buffer = LerDados();
                }
                catch (GartaRoComunicacaoException)
                {
                    //Sem resposta do equipamento, retorna lista vazia para que este comando seja reenviado novamente
                    return new List<Batida>();
                }

                GartaRoPackage frameRecebido = buffer.Take(23).ToArray().ToRwPackage();

                //Verificar se não tem registros
                if (frameRecebido.Flag == (byte)GartaRoPackage.Flags.ERRO_DADOS)
                    return new List<Batida>();

                //Informa quaisquer comandos inválidos
                if (!frameRecebido.IsValid(GartaRoPackage.Comandos.RECEBER_MARCACOES))
                {
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
                }

                //Controla qual pacote está recebendo
                int indicePacote = 0;

                //Controla os registros que já foram recebidos
                int registrosRecebidos = 0;

                // A Parametro of zero also means there is nothing to collect.
                if (frameRecebido.Parametro == 0)
                    return new List<Batida>();

                bool ultimoPacoteEnviado = false;
                List<Batida> listaBatidasRetorno = new List<Batida>();

                //Loop para reenviar os pacotes de batidas até recever todas as batidas do equipamento
                while (!ultimoPacoteEnviado)
                {
                    // Only the first reply carries the 23-byte acknowledgement ahead of the data
                    // header. Later replies start directly with the header, or with 0xFF filler
                    // before it.
                    int indexTratamentoConcat = indicePacote == 0 ? 23 : 0;

                    //Envia os comandos de pacotes até leitura total dos registros
                    var bufferSemZeros = buffer.Skip(indexTratamentoConcat).SkipWhile(x => x == 0xff).ToArray();
                    //
                    GartaRoPackage pacoteConvertido = bufferSemZeros.Take(23).ToArray().ToRwPackage();                    
                    registrosRecebidos = pacoteConvertido.Parametro;
                    //NSR do último registro do equipamento e NSR da última batida recebida no pacote
                    int nsrUltimoRegistro = BitConverter.ToInt16(bufferSemZeros.Skip(6).Take(2).Reverse().ToArray(), 0);
                    Int16 nsrUltimaBatidaRecebida = BitConverter.ToInt16(bufferSemZeros.Skip(8).Take(2).Reverse().ToArray(), 0);
                    //
                    byte[] source = bufferSemZeros.Skip(23).Take(pacoteConvertido.Tamanho).ToArray();
                    int tamanhoFrameMarcacao = new GartaRoFrameMarcacao().Tamanho;

                    // Integer division drops any trailing bytes that do not fill a whole punch
                    // frame.
                    int qtdMarcacaoPacoteRecebido = source.Length / tamanhoFrameMarcacao;
                    List<GartaRoFrameMarcacao> listaMarcacaoPacoteRecebido = new List<GartaRoFrameMarcacao>();
                    byte[] byteFrameMarcacao = null;

                    for (int contadorPacote = 0; contadorPacote < qtdMarcacaoPacoteRecebido; contadorPacote++)
                    {
                        byteFrameMarcacao = source.Skip(tamanhoFrameMarcacao * contadorPacote).Take(tamanhoFrameMarcacao).ToArray();
                        // All-zero slots are padding and are skipped.
                        if (byteFrameMarcacao.All(x => x == 0))
                        {
                            continue;
                        }

                        GartaRoFrameMarcacao frameMarcacao = byteFrameMarcacao.ToRwFrameMarcacao();

                        // The same NSR can arrive more than once, either in an earlier batch or in
                        // this one. Only its first copy is kept.
                        if (listaBatidasRetorno.Any(x => x.Nsr == frameMarcacao.Nsr.ToString()) ||
                            listaMarcacaoPacoteRecebido.Any(x => x.Nsr == frameMarcacao.Nsr))
                            continue;

                        // Records at or below the saved NSR were already collected and are left
                        // out.
                        if (frameMarcacao.Nsr > Convert.ToInt32(m_config.UltimoNsr))
                            listaMarcacaoPacoteRecebido.Add(frameMarcacao);
                    }

                    foreach (GartaRoFrameMarcacao frameMarcacao in listaMarcacaoPacoteRecebido)
                    {
                        listaBatidasRetorno.Add(new Batida
                        {
                            DataHora = frameMarcacao.DataHora,
                            Nsr = frameMarcacao.Nsr.ToString(),
                            Pis = frameMarcacao.Pis.ToString()
                        });
                    }

                    // Counts the batches read, so every reply after the first is read without the
                    // 23-byte skip, even when a batch brought nothing new.
                    indicePacote++;

                    informacoesEnvio.Parametro = registrosRecebidos; //Ultimo nsr recebido equipamento

                    // While the batch's last NSR is below the device's last NSR, the batch is
                    // acknowledged with flag 0x45 and the next batch is read. Otherwise the loop
                    // ends.
                    if (nsrUltimaBatidaRecebida < nsrUltimoRegistro)
                    {
                        //Confirmar para o equipamento que o lote de marcações foi recebido
                        informacoesEnvio.Flag = (byte)GartaRoPackage.Flags.DADOS_OK;
                        informacoesEnvio.Tamanho = 0;
                        // Acknowledgements are sent with Tamanho and Cpf set to zero.
                        informacoesEnvio.Cpf = 0;

                        EnviarDados(informacoesEnvio);

                        buffer = LerDados();

                        GartaRoPackage pacoteRespostaComandoOK = buffer.Take(23).ToArray().ToRwPackage();
                        // The device must answer the acknowledgement with 0x45. Any other flag
                        // aborts the collection.
                        if (pacoteRespostaComandoOK.Flag != (byte)GartaRoPackage.Flags.DADOS_OK)
                            throw new GartaRoComunicacaoException((GartaRoPackage.Flags)pacoteRespostaComandoOK.Flag);
                    }
                    else
                    {
                        //Caso esteja no final, finalizar operação
                        ultimoPacoteEnviado = true;
                    }
                }

                //Quando já estiver confirmado os recebimentos, salvar o último nsr no arquivo .config
                if (listaBatidasRetorno.Count() > 0)
                    this.m_config.UltimoNsr = listaBatidasRetorno.Max(x => Convert.ToInt32(x.Nsr)).ToString();

                return listaBatidasRetorno;
            }
            catch (GartaRoComunicacaoException exComunicacao)
            {
                //Repassa a exceção
                throw exComunicacao;
            }
            catch (Exception ex)
            {
                GravarLog(ex);
                throw new GartaRoComunicacaoException("Falha ao receber batidas");
            }
            finally
            {
                Desconectar();
            }
        }

        /// <summary>
        /// Recebe marcações por USB do arquivo .txt
        /// </summary>
        /// <param name="caminhoArquivo"></param>
        /// <returns></returns>
        public List<Batida> ReceberMarcacoesUSB(string caminhoArquivo)
        {
            //lista de batidas
            var result = new List<Batida>();
            //
            if (!File.Exists(caminhoArquivo)) return result;


            using (StreamReader reader = new StreamReader(caminhoArquivo))
            {
                //REgistros estão sem ordem na tabela.
                while (!reader.EndOfStream)
                {
                    string linha = reader.ReadLine();

                    //Só para facilitar a busca de um registro válido.
                    int numeroTipoLinha;
                    // Only lines with type digit 3 at column 9 are punches. Lines shorter than a
                    // punch record (34 characters), blank ones included, are skipped.
                    if (linha.Length < 34 || !int.TryParse(linha.Substring(9, 1), out numeroTipoLinha) || 3 != numeroTipoLinha)
                        continue;

                    //Batidas anteriores ao último coletado não deve retornar
                    if (int.Parse(m_config.UltimoNsr) < int.Parse(linha.Substring(1, 8)))
                        result.Add(new Batida
                        {
                            Nsr = linha.Substring(1, 8),
                            Pis = linha.Substring(22, 12),
                            DataHora = new DateTime(Convert.ToInt32(linha.Substring(14, 4)), Convert.ToInt32(linha.Substring(12, 2)), Convert.ToInt32(linha.Substring(10, 2)), Convert.ToInt32(linha.Substring(18, 2)), Convert.ToInt32(linha.Substring(20, 2)), 0)
                        });
                }
            }

            //Gerar o último nsr
            if (result.Count > 0)
                this.m_config.UltimoNsr = result.Max(x => Convert.ToInt32(x.Nsr)).ToString();

            //
            return result;
        }

        /// <summary>
        /// Envia lista de funcionários
        /// </summary>
        /// <param name="funcionarios"></param>
        public void EnviarFuncionarios(IEnumerable<Funcionario> funcionarios)
        {
            // The cancel flag is cleared at the start, so a cancel from an earlier run does not
            // stop this one.
            m_cancelarComunicacao = false;

            //Separa os funcionários entre os que serão incluídos/alterados dos que serão excluídos
            var funcionariosIncAlt = funcionarios.Where(f => f.Acao == Funcionario.TipoAcao.Inclusao || f.Acao == Funcionario.TipoAcao.Alteracao);
            var funcionariosExcluir = funcionarios.Where(f => f.Acao == Funcionario.TipoAcao.Exclusao);

            //Armazena o referencia de codigo do funcionário com o PIS
            Dictionary<int, string> dicReferenciaCodigoPis = new Dictionary<int, string>();
            //Representa a lista do equipamento para calcular qual será o próximo código de funcionário no processo de alteração
            IEnumerable<GartaRoFrameFuncionario> listaEquipamento = new List<GartaRoFrameFuncionario>();

            // The device's employee list is read first, so that existing PIS values keep their
            // codes and new employees get the lowest free code.
            listaEquipamento = ReceberFuncionarios();

            //Esta verificação foi colocada em 16/06/2017, pois, devido à um erro/exceção
            //o relógio era zerado e perdia o banco de funcionários, mas os códigos dos 
            //funcionários que tinha ficavam armazenados em Dictionary<int, string> dicPis,
            //gerando problemas quando executado novamente;
            //Portanto, antes de verificar os funcionários, como são guardados na memória os códigos
            //dos funcionário, verifica se não ocorreu o cancelamento da comunicação ou algum erro
            //na hora que montar o referencia dos funcionários.
            if (m_cancelarComunicacao)
                return;

            //Monta o Dictionary de funcionários em memória do equipamento
            dicReferenciaCodigoPis = MontarReferenciaPisCodigo(listaEquipamento);

            //Aplica os controles de PIS/Código em memória e atribui os códigos para os funcionários
            this.VincularFuncionariosCodigos(funcionariosIncAlt, dicReferenciaCodigoPis);
            // Codes are assigned to inclusions before exclusions. Both share the same table, so a
            // PIS that is not on the device gets a code that inclusions did not take.
            this.VincularFuncionariosCodigos(funcionariosExcluir, dicReferenciaCodigoPis);

            //Envia os funcionários que possuem como ação Include/Alterar
            EnviarListaFuncionarios(funcionariosIncAlt, GartaRoPackage.OperacaoFuncionario.ADICIONAR_OU_SUBSTITUIR);

            //Envia os funcionarios que possuem como ação Excluir
            EnviarListaFuncionarios(funcionariosExcluir, GartaRoPackage.OperacaoFuncionario.EXCLUIR);
        }

        /// <summary>
        /// Exclui todos os funcionários cadastrados no equipamento
        /// </summary>
        public void LimparFuncionariosEquipamento()
        {
            m_cancelarComunicacao = false;

            List<Funcionario> listaFuncionariosExcluir = new List<Funcionario>();
            //Representa a lista de funcionários cadastrados no equipamento
            IEnumerable<GartaRoFrameFuncionario> listaEquipamento = new List<GartaRoFrameFuncionario>();
            //
            listaEquipamento = ReceberFuncionarios();

            // A cancel during the reading leaves no list (null), and nothing is deleted.
            if (m_cancelarComunicacao)
                return;

            //Convert a lista de GartaRoFrameFuncionario para Lista de Funcionário
            foreach (var item in listaEquipamento)
            {
                listaFuncionariosExcluir.Add(new Funcionario
                {
                    Acao = Funcionario.TipoAcao.Exclusao,
                    Nome = item.Nome,
                    Documento = item.Documento.ToString(),
                    Cartao = item.Cartao.ToString(),
                    Codigo = item.Codigo,
                    Mestre = item.Mestre,
                    Senha = item.Senha,
                    VerificarDigital = item.VerificarDigital
                });
            }
            //Envia os funcionários que possuem como ação Excluir
            EnviarListaFuncionarios(listaFuncionariosExcluir, GartaRoPackage.OperacaoFuncionario.EXCLUIR);
        }

        /// <summary>
        /// Envia os funcionarios para o REP no formato para carga USB
        /// </summary>
        /// <param name="funcionarios"></param>
        public void EnviarFuncionariosUSB(IEnumerable<Funcionario> funcionarios, string diretorioDoArquivo)
        {
            if (string.IsNullOrEmpty(diretorioDoArquivo)) return;
            //
            byte[] enter = { 13, 10 };
            //
            byte[] flagAdicaoSubstituicao = { 0 };
            byte[] flagExclusaoIDPin = { 0, 0 };
            byte[] flagExclusaoIDCodigoFuncionario = { 0, 0, 0 };
            byte[] flagExclusaoIDCard = { 0 };

            byte[] blocoInformacoes;
            byte[] blocoInformacoesCompleto;
            IEnumerable<byte> controleExistenciaFingerTemplate = null;
            IEnumerable<byte> arquivoGerado = new byte[0];

            int quantidadeMaximaFinger = 1;

            // One generator for the whole file: new ones made within the same clock tick share
            // their seed and repeat their bytes.
            Random rnd = new Random();

            Dictionary<string, int> listaConfigGlobal = new Dictionary<string, int>();

            try
            {
                listaConfigGlobal = LerArquivoMemConfig();

                //Carrega os funcionários que serão adicionados/alterados
                foreach (var funcionario in funcionarios.Where(x => x.Acao != Funcionario.TipoAcao.Exclusao))
                {
                    //Quando for codigo automático ira gerar esse controle para manter o mesmo PIN em várias cargas
                    if (this.m_config.OrigemPIN == GartaRoConfiguracao.OrigemNumeroPIN.Automatico)
                    {
                        int codigo = 0;
                        // In automatic mode a PIS found in the MemPIN file keeps its stored code
                        // across loads. The file is keyed by the 12-digit PIS, as the device's
                        // employee file holds it. A new PIS gets the highest stored code plus one,
                        // or 1 when the file is empty.
                        if (listaConfigGlobal.TryGetValue(funcionario.Documento.PadLeft(12, '0'), out codigo))
                        {
                            funcionario.Codigo = codigo;
                        }
                        else
                        {
                            if (listaConfigGlobal.Count > 0)
                                funcionario.Codigo = listaConfigGlobal.Values.Max() + 1;
                            else
                                funcionario.Codigo = 1;


                            //Adiciona o funcioanrio adicionado automático no controle para verificar depois
                            listaConfigGlobal.Add(funcionario.Documento.PadLeft(12, '0'), funcionario.Codigo);
                        }
                    }

                    //Dados aleatórios para o controle de existência do finger template, 3 bytes.
                    var finger_template = new byte[3];
                    rnd.NextBytes(finger_template);

                    // The finger control is 4 bytes: the low byte of a counter that rises 1, 2, 3
                    // and so on for each employee in the file, followed by 3 random bytes.
                    controleExistenciaFingerTemplate = BitConverter.GetBytes(quantidadeMaximaFinger).Take(1).Concat(finger_template);
                    quantidadeMaximaFinger++;

                    //Conta os bytes para gerar os controles
                    blocoInformacoes = BitConverter.GetBytes(funcionario.Documento.PadLeft(12, '0')
                                                    .ToBcd(true)).Take(6).ToArray()
                                                    .Concat(Encoding.ASCII.GetBytes(funcionario.Nome.PadRight(53, '\0').Substring(0, 53)))
                                                    .Concat(BitConverter.GetBytes(funcionario.Senha
                                                    .ToString()
                                                    .PadLeft(6, '0')
                                                    .ToBcd(true)).Take(3).ToArray())
                                                    .Concat(flagAdicaoSubstituicao)
                                                    .Concat(BitConverter.GetBytes(funcionario.VerificarDigital))
                                                    .Concat(controleExistenciaFingerTemplate)
                                                    .Concat(flagExclusaoIDPin)
                                                    .Concat(flagExclusaoIDPin)
                                                    .Concat(BitConverter.GetBytes(Convert.ToInt64(funcionario.Codigo)).Take(4).ToArray())
                                                    .Concat(BitConverter.GetBytes(Convert.ToInt64(funcionario.Cartao)).Take(4).ToArray())
                                                    .Concat(flagExclusaoIDCodigoFuncionario).ToArray();

                    // After the record data come one checksum byte over the record, one card flag
                    // byte, and CR LF.
                    blocoInformacoesCompleto = blocoInformacoes.Concat(new byte[] { blocoInformacoes.ToArray().CheckSum() })
                                                         .Concat(flagExclusaoIDCard)
                                                         .Concat(enter).ToArray();

                    arquivoGerado = arquivoGerado.Concat(blocoInformacoesCompleto);

                }

                //Concatena novo cálculo para ter registro do último salvo
                arquivoGerado = arquivoGerado.Concat(CalcularSHA256(arquivoGerado.ToArray()));

                //
                var destinoArquivo = Path.Combine(diretorioDoArquivo, "DataHora " + DateTime.Now.ToString("dd-MM-yyyy HH'h'mm") + "_F_S" + arquivoGerado.Count().ToString() + ".bin");
                if (!Directory.Exists(diretorioDoArquivo)) 
                    Directory.CreateDirectory(diretorioDoArquivo);

                using (BinaryWriter binWriter = new BinaryWriter(new FileStream(destinoArquivo, FileMode.Create)))
                {
                    binWriter.Write(arquivoGerado.ToArray());
                }
            }
            finally
            {
                //Controle para garatir a atualização do arquivo cfg atualizado
                if (this.m_config.OrigemPIN == GartaRoConfiguracao.OrigemNumeroPIN.Automatico)
                    SalvarArquivoMemPIN(listaConfigGlobal);
            }
        }

        /// <summary>
        /// Exclui a lista de funcionários
        /// </summary>
        public void ExcluirFuncionarios(List<Funcionario> listaFuncionarios)
        {
            m_cancelarComunicacao = false;
            EnviarListaFuncionarios(listaFuncionarios, GartaRoPackage.OperacaoFuncionario.EXCLUIR);
        }

        /// <summary>
        /// Recupera as digitais dos funcionários do equipamento
        /// </summary>
        /// <returns>Lista de funcionarios com digital</returns>
        public List<Funcionario> ReceberDigitais(List<Funcionario> listaEquipamento)
        {
            m_cancelarComunicacao = false;
            List<Funcionario> listaFuncionarioRetorno = new List<Funcionario>();
            //
            int quantidadeMaximoPis = listaEquipamento.Count();
            int contadorFuncionario = 0;
            //
            byte[] resposta = null;
            //
            try
            {
                Conectar();

                foreach (var funcionario in listaEquipamento)
                {
                    contadorFuncionario++;
                    AtualizarStatus(string.Format("Recebendo {0} de {1} digitais", contadorFuncionario, quantidadeMaximoPis));

                    //Monta os dados para devolver para a classe principal
                    Funcionario funcionarioEquip = new Funcionario
                    {
                        Nome = funcionario.Nome,
                        Documento = funcionario.Documento.ToString(),
                        Cartao = funcionario.Cartao,
                        Codigo = funcionario.Codigo,
                        Mestre = funcionario.Mestre,
                        Senha = funcionario.Senha,
                        VerificarDigital = funcionario.VerificarDigital
                    };

                    //Verifica o pis informado para solicitar a digital
                    GartaRoPackage dadosFiltroPis = this.MontaPacoteFiltroPis(Convert.ToInt64(funcionario.Documento));

                    //Solicitação padrão para trazer o primeiro retorno do funcionario informado
                    dadosFiltroPis.Comando = (byte)GartaRoPackage.Comandos.RECEBER_DIGITAIS;

                    // When five attempts fail, the last exception is rethrown. When the process is
                    // cancelled, the result is null and the next check breaks out of the loop.
                    resposta = EnviarComandoConsistente(dadosFiltroPis);

                    //Verifica que o usário realiza o cancelamento do processo durante a leitura feita pelo PC
                    if (m_cancelarComunicacao)
                        break;

                    GartaRoFrameDigital frameDigital = null;
                    // A reply shorter than 32 bytes has no fingerprint data. The employee is
                    // skipped without being added to the result.
                    if (resposta.Length < 32) continue;

                    //Remove o cabeçalho e converte a parte da digital para um array de bytes do objeto GartaRoFrameDigital 
                    frameDigital = resposta.Skip(32).ToArray().ToRwFrameDigitais();

                    int ContadorDigitalAtual = frameDigital.NumeroDigital;
                    int ContadorTotalDigital = frameDigital.TotalDigital;

                    //Verifica se está recuperando as digitais
                    if (frameDigital.IsValid(GartaRoPackage.Comandos.RECEBER_DIGITAIS))
                    {

                        Digitais listaDigitais = new Digitais();
                        listaDigitais.DigitaisFuncionario.Add(ContadorDigitalAtual, frameDigital.Digital);

                        while (ContadorDigitalAtual < ContadorTotalDigital)
                        {
                            dadosFiltroPis = new GartaRoPackage
                            {
                                Comando = (byte)GartaRoPackage.Comandos.RECEBER_DIGITAIS,
                                //Enviar o contador + total de biometria no campo do tamanho
                                Parametro = BitConverter.ToInt32(new byte[] {
                                                                   Convert.ToByte(ContadorDigitalAtual.ToString().ToBcd(false)),
                                                                   0x0,
                                                                   (byte)ContadorTotalDigital,
                                                                   0x0
                                                                   }, 0),
                                Tamanho = BitConverter.ToInt32(new byte[] { 0, 0, 0, 0 }, 0),
                                Flag = (byte)GartaRoPackage.Flags.DADOS_OK
                            };
                            if (m_cancelarComunicacao)
                                break;

                            resposta = EnviarComandoConsistente(dadosFiltroPis);

                            if (m_cancelarComunicacao)
                                break;
                            //Realiza a conversão das biometrias                        
                            frameDigital = resposta.ToArray().ToRwFrameDigitais();
                            // An invalid frame or a missing template ends the loop early. The
                            // templates collected so far are kept.
                            if (frameDigital.IsValid(GartaRoPackage.Comandos.RECEBER_DIGITAIS) == false || frameDigital.Digital == null) break;

                            ContadorDigitalAtual += 1;
                            listaDigitais.DigitaisFuncionario.Add(ContadorDigitalAtual, frameDigital.Digital);

                        }
                        funcionarioEquip.Digital = listaDigitais;
                        listaFuncionarioRetorno.Add(funcionarioEquip);
                        // Each employee is confirmed with the total count, whether or not
                        // templates came back, so the device can move to the next one.
                        EnviarCodigoConfirmacao((byte)GartaRoPackage.Comandos.RECEBER_DIGITAIS, ContadorTotalDigital);
                    }
                    else //Caso Funcionário não tenha biometria gravada coloca na exceção e dá baixa do REP
                    {
                        //Armazena os usuários que no contador retornou vazio
                        listaFuncionarioRetorno.Add(funcionarioEquip);
                        EnviarCodigoConfirmacao((byte)GartaRoPackage.Comandos.RECEBER_DIGITAIS, ContadorTotalDigital);
                    }
                }
            }
            finally
            {
                Desconectar();
            }
            return listaFuncionarioRetorno;
        }

        /// <summary>
        /// Cancela a comunicação de transferência de arquivos
        /// </summary>
        public void CancelarComunicacao()
        {
            m_cancelarComunicacao = true;
        }

        /// <summary>
        /// Recebe os funcionários cadastrados no equipamento.
        /// </summary>
        /// <returns>Lista de funcionários</returns>
        public IEnumerable<GartaRoFrameFuncionario> ReceberFuncionarios(bool somenteFuncionariosDigitais)
        {
            m_cancelarComunicacao = false;
            try
            {
                #region Recebe os funcionários cadastrados

                List<GartaRoFrameFuncionario> listaEquipamento = new List<GartaRoFrameFuncionario>();

                //Abre conexão com o equipamento
                Conectar();

                //Envia comando
                GartaRoPackage informacoesEnvio = new GartaRoPackage();
                informacoesEnvio.Comando = (byte)GartaRoPackage.Comandos.RECEBER_FUNCIONARIO;
                informacoesEnvio.Cpf = m_config.Cpf.ToBcd(false);
                informacoesEnvio.Parametro = 0;
                informacoesEnvio.Tamanho = 0;
                informacoesEnvio.Flag = 0;

                //Envia dados
                EnviarDados(informacoesEnvio);
                //Busca resposta
                byte[] buffer = LerDados();

                //Desempacota o frame
                GartaRoPackage frameRecebido = buffer.Take(23).ToArray().ToRwPackage();

                //Informa quaisquer comandos inválidos
                if (!frameRecebido.IsValid(GartaRoPackage.Comandos.RECEBER_FUNCIONARIO))
                {
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
                }

                //Recebe quantidade de funcionários cadastrados
                int quantidadeTotalFuncionarios = frameRecebido.Parametro;

                //Atualiza a mensagem de status
                string mensagemStatus = "Recebendo {0} de {1} Funcionarios";
                AtualizarStatus(String.Format(mensagemStatus, 1, quantidadeTotalFuncionarios));

                int i = 0;
                while (quantidadeTotalFuncionarios > i)
                {
                    LerRespostaEquipamento(somenteFuncionariosDigitais, ref buffer, ref listaEquipamento, ref quantidadeTotalFuncionarios, ref i, ref informacoesEnvio);

                    // A cancel leaves the next reply unread: the employees read so far are
                    // returned, with no confirmation.
                    if (m_cancelarComunicacao)
                        return listaEquipamento;

                    AtualizarStatus(String.Format(mensagemStatus, i, quantidadeTotalFuncionarios));
                }
                // After all employees are read, the batch is closed with a RECEBER_FUNCIONARIO
                // confirmation.
                EnviarCodigoConfirmacao((byte)GartaRoPackage.Comandos.RECEBER_FUNCIONARIO, quantidadeTotalFuncionarios);

                return listaEquipamento;

                #endregion

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Desconectar();
            }
        }

        /// <summary>
        /// Seleciona valor da descrição do enum selecionado
        /// </summary>
        /// <returns>Descrição do enum</returns>
        public string RetornaDescricaoValorEnum(Enum valorEnum)
        {
            var nomeCampo = valorEnum.GetType().GetField(valorEnum.ToString());
            DescriptionAttribute[] atributoDescricao = (DescriptionAttribute[])nomeCampo.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (atributoDescricao.Length > 0)
                return atributoDescricao[0].Description;
            else
                return String.Empty;
        }

        /// <summary>
        /// Indica se o programa foi iniciado para equipamentos 671 (documento CPF)
        /// </summary>
        public bool EhBlue671()
        {
            return GartaRoConfiguracao.EhBlue671;
        }

        /// <summary>
        /// Indica se o modelo configurado é da linha Blue (template tipo 23)
        /// </summary>
        public bool EhEquipamentoLinhaBlue()
        {
            return m_config.ModeloEquipamento == GartaRoConfiguracao.ModeloDeEquipamento.RWInnerBlue671;
        }

        /// <summary>
        /// Indica se o Nº Provisório é usado como identificador dos cartões
        /// </summary>
        public bool UtilizaNumeroProvisorioComoIdentificador()
        {
            return m_config.UsarProvisorio == "1";
        }

        /// <summary>
        /// Converte o Nº Provisório no número de cartão: somente os dígitos, sem zeros à esquerda
        /// </summary>
        public string ConverterParaRfid(string numeroProvisorio)
        {
            return new string(numeroProvisorio.Where(char.IsDigit).ToArray()).TrimStart('0');
        }

        /// <summary>
        /// Salva um arquivo "MemPIN{0}.cfg" contendo o PIS/CODIGO do funcionário para futuras cargas do REP
        /// </summary>
        public void SalvarArquivoMemPIN(Dictionary<string, int> listaArquivoMem)
        {
            using (var file = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"MemPIN" + GartaRoConfiguracao.RetornarCodigo().ToString() + ".cfg", false, Encoding.ASCII))
            {
                foreach (KeyValuePair<string, int> linha in listaArquivoMem)
                {
                    file.WriteLine("{0}|{1}", linha.Key, linha.Value);
                }
            }
        }

        /// <summary>
        /// Converte um arquivo RW para MemPIN
        /// </summary>
        /// <param name="caminhoArquivoRW"></param>
        public void ArquivoRWToArquivoMemPIN(string caminhoArquivoRW)
        {
            if (string.IsNullOrEmpty(caminhoArquivoRW)) return;
            //
            //Todo o aquivo tem a informação no Header de 278 bytes, iremos jogar fora
            byte[] byteArquivo = File.ReadAllBytes(caminhoArquivoRW).Skip(278).ToArray();
            //Os último 32bytes é o controle CHECK SUM de criptografia, iremos jogar fora
            byte[] byteFuncionario = byteArquivo.Reverse().Skip(32).Reverse().ToArray();
            //Lista que irar guardar todos as infomações que serão gravadas no controle MemPIN
            Dictionary<string, int> listaArquivoMem = new Dictionary<string, int>();

            //Realiza a leitura dos bytes do arquivo com step de 85
            for (int indexFuncionario = 0; indexFuncionario < byteFuncionario.Length; indexFuncionario += 85)
            {
                //Criar o bloco de funcionário
                byte[] byteBlocoFuncionario = new byte[85];
                // BlockCopy throws an exception when fewer than 85 bytes remain.
                System.Buffer.BlockCopy(byteFuncionario, indexFuncionario, byteBlocoFuncionario, 0, byteBlocoFuncionario.Length);

                //Captura somente o PIS e CÓDIGO do funcionário para dar prioridade de ID ao MemPIN
                //Pode ser que usuários com mesmo código de PIS.
                var pisFuncionario = BitConverter.ToString(byteBlocoFuncionario.Take(6).ToArray()).Replace("-", "");
                var codigoFuncionario = BitConverter.ToInt32(byteBlocoFuncionario.Skip(72).Take(4).ToArray(), 0);

                // A repeated PIS throws an exception from Dictionary.Add.
                listaArquivoMem.Add(pisFuncionario, codigoFuncionario);

                //Verificar se o Pin tem ID com biometria de um funcionario
                int qtdfingerInfo = byteBlocoFuncionario.Last();
                if (qtdfingerInfo > 0)
                {
                    //Informação de controle
                    indexFuncionario += 2;

                    //Pulas as digitais do PIN
                    indexFuncionario += 803 * qtdfingerInfo;
                }

                //Informação de controle
                indexFuncionario += 2;

            }

            SalvarArquivoMemPIN(listaArquivoMem);

        }

        /// <summary>
        /// Remove o arquivo criado MemPIN
        /// </summary>
        public void RemoverArquivoMemPIN()
        {
            string nameFile = AppDomain.CurrentDomain.BaseDirectory + @"MemPIN" + GartaRoConfiguracao.RetornarCodigo().ToString() + ".cfg";
            if (File.Exists(nameFile))
            {
                File.Delete(nameFile);
            }
        }

        #endregion

        #region Métodos Privados

        /// <summary>
        /// Realiza a comunicação com o equipamento
        /// </summary>
        /// <param name="envio">Pacote para enviar como comando</param>
        /// <returns>Retorno do equipamento</returns>
        private byte[] EnviarComandoConsistente(GartaRoPackage envio)
        {
            // The first retry waits 300 ms. Later retries close the connection, wait 1 s and
            // reconnect. After N_TENTATIVAS failures the exception is rethrown.
            for (int i = 1; i <= N_TENTATIVAS; i++)
            {
                try
                {
                    //Verifica que o usário realiza o cancelamento do processo durante a leitura feita pelo PC
                    if (m_cancelarComunicacao) break;

                    EnviarDados(envio);
                    return LerDados();
                }
                catch (Exception ex)
                {
                    if (i >= N_TENTATIVAS) throw ex;

                    //Tempo entre as tentativas do cliente
                    if (i < 2)
                    {
                        Thread.Sleep(300);
                    }
                    else
                    {
                        Desconectar();
                        Thread.Sleep(1000);
                        Conectar();
                    }
                }
            }

            // This is reached only when the process is cancelled.
            return null;
        }

        /// <summary>
        /// Lê o funcionário do pacote recebido e confirma o recebimento ao equipamento
        /// </summary>
        /// <param name="somenteFuncionariosDigitais">Adiciona somente funcionários com biometria</param>
        private void LerRespostaEquipamento(bool somenteFuncionariosDigitais, ref byte[] buffer, ref List<GartaRoFrameFuncionario> listaEquipamento, ref int quantidade, ref int recebidos, ref GartaRoPackage dadosEnvio)
        {
            // As with punch batches, only the first reply carries the 23-byte acknowledgement
            // before the employee header.
            int indexTratamentoConcat = recebidos == 0 ? 23 : 0;

            //Envia os comandos de pacotes até leitura total dos registros
            var bufferSemZeros = buffer.Skip(indexTratamentoConcat).SkipWhile(x => x == 0xff).ToArray();
            //
            GartaRoPackage pacoteConvertido = bufferSemZeros.Take(23).ToArray().ToRwPackage();
            int registrosRecebidos = pacoteConvertido.Parametro;
            //
            var bufferPayload = bufferSemZeros.Skip(23).Take(pacoteConvertido.Tamanho).ToArray();

            //Controle Size do GartaRoFrame
            int tamanhoClasse = new GartaRoFrameFuncionario().Tamanho;

            var frameFuncionario = bufferPayload.Take(tamanhoClasse).ToArray().ToRwFrameFuncionario();

            recebidos++;

            // When somenteFuncionariosDigitais is true, employees with IdBiometria 0 are counted
            // as received but not added.
            if (!somenteFuncionariosDigitais || frameFuncionario.IdBiometria != 0)
                listaEquipamento.Add(frameFuncionario);

            //Verifica se tem mais funcionários no equipamento
            if (recebidos < quantidade)
            {
                // The acknowledgement echoes the position the device reported and uses flag 0x45,
                // with size and CPF zeroed.
                dadosEnvio.Parametro = registrosRecebidos;
                dadosEnvio.Flag = (byte)GartaRoPackage.Flags.DADOS_OK;
                dadosEnvio.Tamanho = 0;
                dadosEnvio.Cpf = 0;

                //Verifica que o usuário realiza o cancelamento do processo durante a leitura feita pelo PC
                if (m_cancelarComunicacao) return;

                //Envia comando de pacote recebido                
                EnviarDados(dadosEnvio);

                //Busca resposta
                buffer = LerDados();

                GartaRoPackage pacoteRespostaComandoOK = buffer.Take(23).ToArray().ToRwPackage();
                if (pacoteRespostaComandoOK.Flag != (byte)GartaRoPackage.Flags.DADOS_OK)
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)pacoteRespostaComandoOK.Flag);
            }
        }

        /// <summary>
        /// Atualiza a informação do status do envio/recebimento para a classe utilizadora
        /// </summary>
        /// <param name="mensagemStatus">Mensagem para o status do envio</param>
        private void AtualizarStatus(string mensagemStatus)
        {
            if (QuantidadesComunicacao != null)
                QuantidadesComunicacao(mensagemStatus);
        }

        /// <summary>
        /// Envia os funcionários para o equipamento
        /// </summary>
        /// <param name="funcionarios"></param>
        private void EnviarListaFuncionarios(IEnumerable<Funcionario> funcionarios, GartaRoPackage.OperacaoFuncionario operacao)
        {
            try
            {
                Conectar();

                int contador = 0;
                int contadorTotal = funcionarios.Count();

                //Envia os funcionários
                foreach (var funci in funcionarios)
                {
                    //Verifica que o usário realiza o cancelamento do processo durante a leitura feita pelo PC
                    if (m_cancelarComunicacao)
                        break;

                    contador++;
                    AtualizarStatus(String.Format("Enviando Funcionário {0} de {1}", contador, contadorTotal));

                    //Envia a exclusão antes de qualquer modificação
                    this.EnviarPessoaEquipamento(GartaRoPackage.OperacaoFuncionario.EXCLUIR, funci);

                    //Modificação solicitada na lista dos funcionários, necessário caso em uma lista tenha inclusão e alteração
                    if (!(operacao == GartaRoPackage.OperacaoFuncionario.EXCLUIR))
                        this.EnviarPessoaEquipamento(operacao, funci);
                }
            }
            catch (GartaRoComunicacaoException exComunicacao)
            {
                //Repassa a exceção
                throw exComunicacao;
            }
            catch (Exception ex)
            {
                //Grava log de erro
                GravarLog(ex);
                //Dispara exceção de comunicação
                throw new GartaRoComunicacaoException("Falha ao enviar funcionários");
            }
            finally
            {
                Desconectar();
            }
        }

        /// <summary>
        /// Envia o funcionário para o equipamento
        /// </summary>
        private void EnviarPessoaEquipamento(GartaRoPackage.OperacaoFuncionario operacao, Funcionario funcionario)
        {
            //Monta a mensagem de envio
            GartaRoPackage informacoesEnvio = new GartaRoPackage();
            byte[] resposta = null;
            informacoesEnvio.Comando = (byte)GartaRoPackage.Comandos.ENVIAR_FUNCIONARIO;
            informacoesEnvio.Cpf = m_config.Cpf.ToBcd(false);
            informacoesEnvio.Parametro = 1;
            // The operation code goes in the flag byte of the first step. The second step sends
            // the frame with flag 0x45.
            informacoesEnvio.Flag = (byte)operacao;

            resposta = EnviarComandoConsistente(informacoesEnvio);

            //Verifica que o usário realiza o cancelamento do processo durante a leitura feita pelo PC
            if (m_cancelarComunicacao)
                return;

            //Busca resposta
            GartaRoPackage frameRecebido = resposta.Take(23).ToArray().ToRwPackage();

            //Informa quaisquer comandos inválidos
            if (!frameRecebido.IsValid(GartaRoPackage.Comandos.ENVIAR_FUNCIONARIO))
            {
                throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
            }

            GartaRoFrameFuncionario frameFuncionario = new GartaRoFrameFuncionario
            {
                Nome = funcionario.Nome,
                Documento = funcionario.Documento.ToBcd(false),
                Cartao = funcionario.Cartao,
                Codigo = funcionario.Codigo,
                Mestre = funcionario.Mestre,
                Senha = (int)funcionario.Senha.ToString().ToBcd(false),
                VerificarDigital = funcionario.VerificarDigital
            };

            GartaRoPackage informacoesEnvio1 = new GartaRoPackage();
            informacoesEnvio1.Comando = (byte)GartaRoPackage.Comandos.ENVIAR_FUNCIONARIO;
            informacoesEnvio1.Flag = (byte)GartaRoPackage.Flags.DADOS_OK;
            informacoesEnvio1.Parametro = 0x10001;
            // The 6 extra bytes are the CPF that the frame overload appends.
            informacoesEnvio1.Tamanho = frameFuncionario.ToByteArray().Length + 6;

            EnviarDados(informacoesEnvio1, frameFuncionario);

            resposta = LerDados();
            frameRecebido = resposta.Take(23).ToArray().ToRwPackage();
            // Reply flag 0x11 ends the call here, so no fingerprints are sent when the reply is
            // 0x11.
            if (frameRecebido.Flag == 0x11)
            {
                //Significa exclusão com sucesso, o código retornado é 11 que hoje é apenas previsto em um sistema REP
                return;
            }
            else if (operacao != GartaRoPackage.OperacaoFuncionario.EXCLUIR)
            {
                //Inclusão com sucesso, envia as digitais caso sejam existentes. Não suportado pelo equipamento: Exportar direto Digitais para Exclusão.
                EnviarDigitais(funcionario);
                // A 300 ms pause comes after the fingerprints, before the next employee.
                System.Threading.Thread.Sleep(300);
            }

        }

        /// <summary>
        /// Monta Referência PIS-Código
        /// </summary>
        /// <param name="listaEquipamento"></param>
        /// <returns></returns>
        private Dictionary<int, string> MontarReferenciaPisCodigo(IEnumerable<GartaRoFrameFuncionario> listaEquipamento)
        {
            Dictionary<int, string> dicReferenciaCodigoPis = new Dictionary<int, string>();

            foreach (GartaRoFrameFuncionario f in listaEquipamento)
            {
                // Code 0 and repeated codes are ignored. The first PIS seen for a code is the one
                // kept.
                if (f.Codigo > 0 && !dicReferenciaCodigoPis.ContainsKey(f.Codigo))
                {
                    dicReferenciaCodigoPis.Add(f.Codigo, f.Documento.ToString());
                }
            }

            return dicReferenciaCodigoPis;
        }

        /// <summary>
        /// Gera o vínculo dos pis a enviar com os trazidos do equipamento
        /// </summary>
        /// <param name="listaEnvio">Lista de pis a enviar ao equipamento</param>
        /// <param name="referencia">Lista de pis/codigos no equipamento</param>
        private void VincularFuncionariosCodigos(IEnumerable<Funcionario> listaEnvio, Dictionary<int, string> referencia)
        {
            //Verifica na lista a existência do PIS na lista do equipamento, se achar carrega o código, se não tiver busca no equipamento o próximo código da sequência
            foreach (Funcionario item in listaEnvio)
            {
                if (referencia.ContainsValue(item.Documento))
                {
                    item.Codigo = referencia.FirstOrDefault(x => x.Value == item.Documento).Key;
                }
                else
                {
                    if (this.m_config.OrigemPIN == GartaRoConfiguracao.OrigemNumeroPIN.Automatico)
                        item.Codigo = Enumerable.Range(1, int.MaxValue).Except(referencia.Keys).FirstOrDefault();
                    // A code that is already taken makes Add throw an exception. This happens when
                    // the mode is not automatic and the supplied code already maps to another PIS.
                    referencia.Add(item.Codigo, item.Documento);
                }
            }
        }

        /// <summary>
        /// Monta o pacote para filtrar o retorno pelo PIS informado
        /// </summary>
        /// <param name="pis">PIS desejado</param>
        /// <returns></returns>
        private GartaRoPackage MontaPacoteFiltroPis(Int64 pis)
        {
            GartaRoPackage dadosEnvio = new GartaRoPackage();
            //Converte PIS para um valor válido em BCD
            Int64 pisBCD = pis.ToString().ToBcd(false);

            //Faz inversão dos bytes
            var bytesPis = BitConverter.GetBytes(pisBCD).Reverse();
            //Mantém o valor do parametro
            var bytesInteiroPis = bytesPis.Skip(2).Take(4).ToArray();

            var bytesTamanho = bytesPis.Skip(6).Take(2).Concat(new byte[2]).ToArray();

            dadosEnvio.Tamanho = BitConverter.ToInt32(bytesTamanho.Reverse().ToArray(), 0);
            dadosEnvio.Parametro = BitConverter.ToInt32(bytesInteiroPis.Reverse().ToArray(), 0);

            return dadosEnvio;
        }

        private IEnumerable<GartaRoFrameFuncionario> ReceberFuncionarios()
        {
            try
            {
                #region Recebe os funcionários cadastrados

                byte[] resposta = null;

                //Abre conexão com o equipamento
                Conectar();

                //Envia comando
                GartaRoPackage informacoesEnvio = new GartaRoPackage();
                informacoesEnvio.Comando = (byte)GartaRoPackage.Comandos.RECEBER_FUNCIONARIO;
                informacoesEnvio.Cpf = m_config.Cpf.ToBcd(false);
                informacoesEnvio.Parametro = 0;
                informacoesEnvio.Tamanho = 0;
                informacoesEnvio.Flag = 0;

                //Verifica resposta com validação de dados corretos de envio
                resposta = EnviarComandoConsistente(informacoesEnvio);

                //Verifica que o usário realiza o cancelamento do processo durante a leitura feita pelo PC
                if (m_cancelarComunicacao)
                    return null;

                //Desempacota o frame
                GartaRoPackage frameRecebido = resposta.Take(23).ToArray().ToRwPackage();

                //Informa quaisquer comandos inválidos
                if (!frameRecebido.IsValid(GartaRoPackage.Comandos.RECEBER_FUNCIONARIO))
                {
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
                }

                //Recebe quantidade de funcionários cadastrados
                int quantidadeTotalFuncionarios = frameRecebido.Parametro;

                //Atualiza a mensagem de status
                string mensagemStatus = "Conferindo lista de funcionários {0} de {1}";
                int contadorFuncionario = 0;
                int contadorConfirmacao = 0;

                List<GartaRoFrameFuncionario> resultado = new List<GartaRoFrameFuncionario>();

                while (quantidadeTotalFuncionarios > contadorFuncionario)
                {
                    AtualizarStatus(string.Format(mensagemStatus, contadorFuncionario, quantidadeTotalFuncionarios));

                    // Only the first reply carries the 23-byte acknowledgement prefix.
                    int indexTratamentoConcat = contadorFuncionario == 0 ? 23 : 0;

                    //Envia os comandos de pacotes até leitura total dos registros
                    var bufferSemZeros = resposta.Skip(indexTratamentoConcat).SkipWhile(x => x == 0xff).ToArray();
                    //
                    GartaRoPackage pacoteConvertido = bufferSemZeros.Take(23).ToArray().ToRwPackage();
                    //
                    contadorConfirmacao = pacoteConvertido.Parametro;
                    //
                    var byteFuncionario = bufferSemZeros.Skip(23).Take(pacoteConvertido.Tamanho).ToArray();

                    //Controle Size do GartaRoFrame
                    int tamanhoClasse = new GartaRoFrameFuncionario().Tamanho;

                    resultado.Add(byteFuncionario.Take(tamanhoClasse).ToArray().ToRwFrameFuncionario());

                    contadorFuncionario++;

                    //Verifica se tem mais funcionários no equipamento
                    if (contadorFuncionario < quantidadeTotalFuncionarios)
                    {
                        informacoesEnvio.Parametro = contadorConfirmacao;
                        informacoesEnvio.Flag = (byte)GartaRoPackage.Flags.DADOS_OK;
                        informacoesEnvio.Tamanho = 0;
                        informacoesEnvio.Cpf = 0;

                        //Verifica resposta com validação de dados corretos de envio
                        resposta = EnviarComandoConsistente(informacoesEnvio);

                        //Verifica que o usário realiza o cancelamento do processo durante a leitura feita pelo PC
                        if (m_cancelarComunicacao)
                            return null;

                        //Informa quaisquer comandos inválidos
                        frameRecebido = resposta.Take(23).ToArray().ToRwPackage();
                        if (!(frameRecebido.Flag == (byte)GartaRoPackage.Flags.DADOS_OK))
                        {
                            throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
                        }
                    }
                }

                EnviarCodigoConfirmacao((byte)GartaRoPackage.Comandos.RECEBER_FUNCIONARIO, quantidadeTotalFuncionarios);
                return resultado;
                #endregion
            }
            finally
            {
                Desconectar();
            }
        }

        /// <summary>
        /// Recebe os funcionários cadastrados no equipamento.
        /// </summary>
        /// <returns>Lista de funcionários</returns>
        private IEnumerable<GartaRoFrameFuncionario> ReceberFuncionarios(bool somenteFuncionariosDigitais, List<String> listaPisFiltro)
        {
            try
            {
                #region Recebe os funcionários cadastrados

                List<GartaRoFrameFuncionario> listaEquipamento = new List<GartaRoFrameFuncionario>();
                int quantidadeTotalFuncionarios = 0;

                //Abre conexão com o equipamento
                Conectar();

                // A null filter returns an empty list. The connection is opened anyway and closed
                // by finally.
                if (listaPisFiltro == null) return listaEquipamento;

                int quantidadePIS = listaPisFiltro.Count();
                int contador = 0;

                byte[] resposta = null;

                foreach (string pis in listaPisFiltro)
                {
                    contador++;
                    //Atualiza a mensagem de status
                    AtualizarStatus(String.Format("Recebendo Funcionário {0} de {1}", contador, quantidadePIS));

                    //Envia comando
                    GartaRoPackage informacoesEnvio = MontaPacoteFiltroPis(Convert.ToInt64(pis));
                    informacoesEnvio.Comando = (byte)GartaRoPackage.Comandos.RECEBER_FUNCIONARIO;
                    //Envia comando
                    EnviarDados(informacoesEnvio);

                    //Busca resposta
                    resposta = LerDados();

                    //Desempacota o frame
                    GartaRoPackage frameRecebido = resposta.Take(23).ToArray().ToRwPackage();

                    if (!frameRecebido.IsValid(GartaRoPackage.Comandos.RECEBER_FUNCIONARIO))
                    {
                        // A PIS that the device rejects is skipped without being confirmed.
                        continue;
                    }

                    //Recebe quantidade de funcionários cadastrados
                    quantidadeTotalFuncionarios = frameRecebido.Parametro;

                    if (quantidadeTotalFuncionarios > 0)
                    {
                        int recebidos = 0;
                        // Only one employee frame per PIS is read. The call starts with recebidos
                        // 0, so the 23-byte prefix is skipped.
                        LerRespostaEquipamento(somenteFuncionariosDigitais, ref resposta, ref listaEquipamento, ref quantidadeTotalFuncionarios, ref recebidos, ref informacoesEnvio);
                    }

                    //Enviar código confirmando o último pis recebido.
                    EnviarCodigoConfirmacao((byte)GartaRoPackage.Comandos.RECEBER_FUNCIONARIO, quantidadeTotalFuncionarios);
                }

                return listaEquipamento;

                #endregion

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Desconectar();
            }
        }

        /// <summary>
        /// Envia digitais do funcionário, caso tenha, para o equipamento
        /// </summary>
        /// <param name="funcionarioDigital">Funcionário para enviar digitais</param>
        private void EnviarDigitais(Funcionario funcionarioDigital)
        {
            if (funcionarioDigital.Digital == null) return;

            int quantidadeDigitaisFuncionario = funcionarioDigital.Digital.DigitaisFuncionario.Count();

            if (quantidadeDigitaisFuncionario == 0) return;

            //Cria o pacote para envio da digital
            GartaRoPackage informacoesDigitaisEnvio = new GartaRoPackage
            {
                Parametro = quantidadeDigitaisFuncionario,
                //Envia o pis do funcionário para o comando
                Cpf = funcionarioDigital.Documento.PadLeft(12, '0').ToBcd(true),
                Comando = (byte)GartaRoPackage.Comandos.ENVIAR_DIGITAIS
            };

            // One template is announced with flag 0x7 and more than one with flag 0x6. The device
            // must reply 0x54 before the templates are sent.
            if (quantidadeDigitaisFuncionario == 1)
                informacoesDigitaisEnvio.Flag = (byte)GartaRoPackage.Flags.UNICA_TEMPLATE_USUARIO;
            else //Desconhecido, foi dentectado que no equipamento mais de 1 digital é 0x6
                informacoesDigitaisEnvio.Flag = (byte)GartaRoPackage.Flags.TODAS_TEMPLATE_USUARIO;

            //Verifica que o usário realiza o cancelamento do processo durante a leitura feita pelo PC
            if (m_cancelarComunicacao) return;

            //Monta pacote para envio para o equipamento
            EnviarDados(informacoesDigitaisEnvio);

            byte[] resposta = LerDados();

            //Informa quaisquer comandos inválidos
            GartaRoPackage frameRecebido = resposta.Take(23).ToArray().ToRwPackage();
            if (!(frameRecebido.Flag == (byte)GartaRoPackage.Flags.SUCESSO))
            {
                throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
            }

            //Qunado envia somente 1 digital envia 7(0x7) o pacote, quando maior que 1 envia flag 6
            //Enviar as digitais em lote
            //Enviada na seguinte ordem
            //Enviar pacote com o número de digitais, cpf e o codigo 
            //Flag 0x7 equipamento retorna ele
            //Envia novamente as informações
            //Equipamento retorna flag 0x6           
            //Envia pacote conforme a quantidade total que aguarda forma flag 0x45

            List<KeyValuePair<int, byte[]>> digitaisDoFuncionario = funcionarioDigital.Digital.DigitaisFuncionario.OrderBy(x => x.Key).ToList();
            int quantidadeDigitais = digitaisDoFuncionario.Count;
            //
            for (int indiceDigital = 0; indiceDigital < quantidadeDigitais; indiceDigital++)
            {
                AtualizarStatus(String.Format("Enviando {0} de {1} Biometrias", (indiceDigital + 1), quantidadeDigitais));
                KeyValuePair<int, byte[]> digitalAtual = digitaisDoFuncionario[indiceDigital];

                // Byte 1 holds the total count and byte 3 holds the 1-based index. Templates go
                // out in ascending key order.
                byte[] parametro = new byte[4];
                parametro[0] = 0x0;
                parametro[1] = (byte)digitaisDoFuncionario.Count;
                parametro[2] = 0x0;
                parametro[3] = (byte)(indiceDigital + 1);

                GartaRoFrameDigital frameDigital = new GartaRoFrameDigital
                {
                    Flag = (byte)GartaRoPackage.Flags.DADOS_OK,
                    Comando = (byte)GartaRoPackage.Comandos.ENVIAR_DIGITAIS,
                    Parametro = parametro,
                    Tamanho = 803,
                    Digital = digitalAtual.Value
                };

                if (m_cancelarComunicacao)
                    return;

                //Envia o frame da digital
                EnviarDados(frameDigital);

                resposta = LerDados();

                frameRecebido = resposta.Take(23).ToArray().ToRwPackage();
                // Either 0x45 or 0x54 is accepted after each template.
                if (!(frameRecebido.Flag == (byte)GartaRoPackage.Flags.DADOS_OK || frameRecebido.Flag == (byte)GartaRoPackage.Flags.SUCESSO))
                {
                    throw new GartaRoComunicacaoException((GartaRoPackage.Flags)frameRecebido.Flag);
                }
            }
        }

        /// <summary>
        /// Abre a conexão com o equipamento
        /// </summary>
        private void Conectar()
        {
            try
            {
                m_TcpClient = new TcpClient();
                //10 segundos de timeout para envio ao equipamento
                m_TcpClient.SendTimeout = 10000;
                //
                m_TcpClient.Connect(m_config.Ip, Convert.ToUInt16(m_config.Porta));
                m_stream = m_TcpClient.GetStream();
            }
            catch (Exception)
            {
                throw new GartaRoComunicacaoException("Não foi possível conectar com o equipamento");
            }
        }

        /// <summary>
        ///  Encerra a conexão com o equipamento
        /// </summary>
        private void Desconectar()
        {
            if (m_stream != null)
            {
                m_stream.Close();
                m_stream.Dispose();
                m_stream = null;
            }

            if (m_TcpClient != null)
            {
                m_TcpClient.Close();
                m_TcpClient = null;
            }
        }

        /// <summary>
        /// Envia os dados para o equipamento
        /// </summary>
        /// <param name="dados">Pacote para envio ao equipamento</param>
        private void EnviarDados(GartaRoPackage dados)
        {
            var dadosCriptografados = Extensions.Criptografar(dados.ToByteArray(), m_config.Chave);

            EnviarDados(dadosCriptografados);
        }

        /// <summary>
        /// Envia o pacote acompanhado de um frame de dados
        /// </summary>
        /// <param name="dados">Pacote de comando</param>
        /// <param name="frame">Frame de dados</param>
        private void EnviarDados(GartaRoPackage dados, GartaRoFrame frame)
        {
            //Converte pacotes
            byte[] bytesDados = dados.ToByteArray();
            byte[] bytesFrame = frame.ToByteArray();

            //Adiciona CPF do Embregador
            bytesFrame = new List<byte>(bytesFrame).Concat(BitConverter.GetBytes(m_config.Cpf.ToBcd(false))
                                                  .Take(6).ToArray()
                                                  .Reverse().ToArray()).ToArray();
            //Adiciona CHECKSUM do Pacote
            byte[] tempCheckSumFrame = bytesFrame.Concat(new byte[] { dados.CheckSum, dados.End }).ToArray();
            byte checkSumFrame = tempCheckSumFrame.CheckSum();
            bytesFrame = bytesFrame.Concat(new byte[] { checkSumFrame }).ToArray();

            //Criptografa as informações
            var dadosCriptografados = Extensions.Criptografar(bytesDados, m_config.Chave).Concat(Extensions.Criptografar(bytesFrame, m_config.Chave));

            //Envia os dados
            EnviarDados(dadosCriptografados.ToArray());
        }

        /// <summary>
        /// Envia o pacote acompanhado de uma lista de frames de dados
        /// </summary>
        /// <param name="dados">Pacote de comando</param>
        /// <param name="frames">Frames de dados</param>
        private void EnviarDados(GartaRoPackage dados, List<GartaRoFrame> frames)
        {
            //Converte pacotes
            byte[] bytesDados = dados.ToByteArray();
            List<byte[]> bytesFrames = new List<byte[]>();
            frames.ForEach(x => bytesFrames.Add(x.ToByteArray()));
            byte[] bytesFramesAgrupados = bytesFrames.SelectMany(x => x).ToArray();

            //Adiciona CPF do Embregador
            bytesFramesAgrupados = new List<byte>(bytesFramesAgrupados).Concat(BitConverter.GetBytes(m_config.Cpf.ToBcd(false))
                                                  .Take(6).ToArray()
                                                  .Reverse().ToArray()).ToArray();
            //Adiciona CHECKSUM do Pacote
            byte[] tempCheckSumFrame = bytesFramesAgrupados.Concat(new byte[] { dados.CheckSum, dados.End }).ToArray();
            byte checkSumFrame = tempCheckSumFrame.CheckSum();
            bytesFramesAgrupados = bytesFramesAgrupados.Concat(new byte[] { checkSumFrame }).ToArray();

            //Criptografa as informações
            var dadosCriptografados = Extensions.Criptografar(bytesDados, m_config.Chave).Concat(Extensions.Criptografar(bytesFramesAgrupados, m_config.Chave));

            //Envia os dados
            EnviarDados(dadosCriptografados.ToArray());
        }

        /// <summary>
        /// Envia as digitais cadastradas
        /// </summary>
        /// <param name="frame">Frame de enviar digital</param>
        private void EnviarDados(GartaRoFrameDigital frame)
        {
            byte[] bytesDigital = frame.ToByteArray();
            // The checksum skips the first 21 bytes. Because Take asks for more bytes than remain,
            // everything from offset 21 to the end is included.
            byte calcularChecksumDigital = bytesDigital.Skip(21).Take(bytesDigital.Count() - 1).ToArray().CheckSum();
            bytesDigital = bytesDigital.Concat(new byte[] { calcularChecksumDigital }).ToArray();

            var dadosCriptografados = Extensions.Criptografar(bytesDigital, m_config.Chave);

            //Envia o frame da digital
            EnviarDados(dadosCriptografados);
        }

        /// <summary>
        /// Método para encapsular o envio dos dados via Socket
        /// </summary>
        /// <param name="dados">Dados a enviar</param>
        private void EnviarDados(byte[] dados)
        {
            //Envia dados
            m_stream.Write(dados, 0, dados.Length);
            // A fixed 300 ms pause follows every write, before any read.
            Thread.Sleep(300);
        }

        /// <summary>
        /// Recebe os dados da conexão com o equipamento
        /// </summary>
        /// <returns>Resposta do equipamento</returns>
        private byte[] LerDados()
        {
            int milissegundos = 0;

            // Polls every 300 ms for up to 20 s, stopping early when data arrives or the process
            // is cancelled.
            while (milissegundos < 20000)
            {
                //Verifica que o usário realiza o cancelamento do processo durante a leitura feita pelo PC
                if (m_cancelarComunicacao)
                    break;

                if (m_TcpClient.Available > 0) break;

                Thread.Sleep(300);
                milissegundos += 300;
            }

            if (m_TcpClient.Available > 0)
            {
                // Only the bytes available at that moment are read. A reply still arriving stays
                // in the socket and turns up in the next read.
                Byte[] data = new Byte[m_TcpClient.Available];

                m_stream.Read(data, 0, data.Length);
                return Extensions.Descriptografar(data, m_config.Chave);
            }
            else
            {
                // A timeout, and also a cancellation with no data waiting, ends in this exception.
                throw new GartaRoComunicacaoException("Houve um erro ao receber dados");
            }
        }

        /// <summary>
        /// Atualiza o arquivo de log de erros da aplicação cliente
        /// </summary>
        /// <param name="ex">Exceção</param>
        private void GravarLog(Exception ex)
        {
            StringBuilder mensagemErro = new StringBuilder();

            mensagemErro.Append('-', 30).AppendLine();
            //
            mensagemErro.AppendLine(DateTime.Now.ToString());
            mensagemErro.AppendLine(ex.Message);
            mensagemErro.AppendLine(ex.InnerException != null ? ex.InnerException.ToString() : "");
            mensagemErro.AppendLine(ex.Source);
            mensagemErro.AppendLine(ex.StackTrace);


            using (StreamWriter writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\Log-Erros.txt", true))
            {
                writer.WriteLine(mensagemErro);
            }
        }

        /// <summary>
        /// Atualiza o arquivo de log de comunicação da aplicação cliente
        /// </summary>
        /// <param name="dados">Dados a registrar</param>
        private void GravarLogComunicacao(string dados)
        {
            StringBuilder mensagemDados = new StringBuilder();
            mensagemDados.AppendLine(dados);

            using (StreamWriter writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\Log-Comunicacao.txt", true))
            {
                writer.WriteLine(mensagemDados);
            }
        }

        /// <summary>
        /// Envia codigo de confirmação do que foi executado assim permitindo que o equipamento avance para próxima lote de funcionários. Método necessário especialmente quando está realizando operações lote na comunicação TCP/IP.
        /// </summary>
        /// <param name="comando">Comando executado</param>
        private void EnviarCodigoConfirmacao(byte comando, int quantidadeComandoExecutados)
        {
            //Envio codigo confirmação lote receber de funcionários finalizado.
            GartaRoPackage informacoesEnvio = new GartaRoPackage();
            informacoesEnvio.Comando = comando;
            informacoesEnvio.Flag = (byte)GartaRoPackage.Flags.DADOS_OK;
            informacoesEnvio.Tamanho = 0;
            informacoesEnvio.Endereco = 0;
            // Bytes 0 and 2 both carry the low byte of the count, so counts above 255 wrap. For
            // example, 300 is sent as 44.
            informacoesEnvio.Parametro = BitConverter.ToInt32(new byte[] {
                                                                   (byte)quantidadeComandoExecutados,
                                                                   0x0, 
                                                                   (byte)quantidadeComandoExecutados,
                                                                   0x0
                                                                   }, 0);
            EnviarDados(informacoesEnvio);
        }

        /// <summary>
        /// Gera o hash SHA256 de um array de bytes
        /// </summary>
        /// <param name="bytes">Array para gerar o hash</param>
        /// <returns>Hash SHA256</returns>
        private static byte[] CalcularSHA256(byte[] bytes)
        {
            SHA256Managed crypt = new SHA256Managed();
            return crypt.ComputeHash(bytes);
        }

        /// <summary>
        /// Lê o arquivo de controle MemPIN[CodConfig].cfg
        /// </summary>
        /// <returns>Dicionário de pis e código</returns>
        private static Dictionary<string, int> LerArquivoMemConfig()
        {
            string nameFile = AppDomain.CurrentDomain.BaseDirectory + @"MemPIN" + GartaRoConfiguracao.RetornarCodigo().ToString() + ".cfg";
            Dictionary<string, int> listaArquivoMem = new Dictionary<string, int>();
            if (File.Exists(nameFile))
            {
                string[] lines = File.ReadAllLines(nameFile);
                foreach (string itemLine in lines)
                {
                    string[] item = itemLine.Split('|');
                    // Each line is "PIS|code". A repeated PIS or a malformed line throws an
                    // exception.
                    listaArquivoMem.Add(item[0], Convert.ToInt32(item[1]));
                }
            }

            return listaArquivoMem;
        }
        #endregion
    }
}
