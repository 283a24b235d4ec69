/*
 * Manages fingerprint templates on two sides: the ones stored in the database, shown in dgvLOCAIS
 * through m_digitaisSistema, and the ones listed from the device, shown in dgvEQUIP through
 * m_digitaisEquipamento. Each button hands a worker method to ExecutarThreadComunicacao, which
 * disables the controls, shows the communication panel and pumps UI messages until the worker
 * ends. Workers report progress through AtualizarStatusComunicacao and reach the grids through
 * Invoke. In both grids a click selects every row sharing the clicked row's n_identificador, and
 * m_eventoSelecaoGridLocal keeps dgvLOCAIS_SelectionChanged from regrouping while code changes the
 * selection itself. Load must run first: it reads the configuration, creates m_rw, builds the
 * columns and fills the database grid, or closes the form in USB mode.
 */
using DraveDex.Core;
using Secullum.DBA;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Text;

namespace DraveDex.UI
{
    public partial class frmMANUTENCAO_BIOMETRIA : Form
    {
        /// <summary>
        /// Set only inside ExecutarThreadComunicacao, for as long as a worker runs. FormClosing
        /// checks it to refuse closing while that worker is alive.
        /// </summary>
        private Thread m_threadComunicacao = null;
        private DraveDex.Core.DraveDex m_rw;
        /// <summary>
        /// Raised by the cancel button and reset only before a database delete. Only
        /// ApagarDigitaisSistema reads it, between rows. The device operations stop through
        /// m_rw.CancelarComunicacao instead.
        /// </summary>
        private bool m_cancelarOperacao;
        /// <summary>
        /// While true, dgvLOCAIS_SelectionChanged returns at once. Code that changes many
        /// selections sets it first, and it is cleared at the end of those loops or by
        /// AgruparListaDigitais.
        /// </summary>
        private bool m_eventoSelecaoGridLocal = false;
        /// <summary>
        /// Filled in Load. Only TipoComunicacao is read from it.
        /// </summary>
        private GartaRoConfiguracao m_config = null;

        /// <summary>
        /// Both tables are bound to their grids in AjustarTela. Their row counts, not the grids'
        /// row counts, feed the two total labels.
        /// </summary>
        DataTableListaDigitais m_digitaisSistema = new DataTableListaDigitais();
        DataTableListaDigitais m_digitaisEquipamento = new DataTableListaDigitais();        

        public frmMANUTENCAO_BIOMETRIA()
        {
            InitializeComponent();
        }

        private void frmMANUTENCAO_BIOMETRIA_Load(object sender, EventArgs e)
        {
            // The configuration is read before anything else because USB mode ends the set-up at
            // once.
            m_config = GartaRoConfiguracao.CarregarArquivo();

            if (m_config.TipoComunicacao == GartaRoConfiguracao.TipoDeComunicacao.USB)
            {
                var mensagem = "Função não suportada em modo USB";

                if (mensagem.Mensagem(MessageBoxIcon.Exclamation) == DialogResult.OK)
                {
                    this.Close();
                }

                // Returns in both cases, before m_rw exists, so no columns, event subscription or
                // data are set up.
                return;
            }

            // m_rw must exist before AjustarTela, because RetornarNomeDocumento asks it for
            // EhBlue671 to name the document column, and before AtualizarGridDigitaisSistema,
            // which picks the biometry type from it.
            m_rw = new DraveDex.Core.DraveDex();

            AjustarTela();

            // Status texts raised by m_rw during communication end up on the panel label.
            // AtualizarStatusComunicacao marshals them to the UI thread.
            m_rw.QuantidadesComunicacao += AtualizarQuantidadesComunicacao;
            AtualizarGridDigitaisSistema();

            // The panel is centred once here and again on every resize, since it has no anchoring
            // of its own.
            pnlCOMUNICACAO.Centralizar( this );
        }

        private void frmMANUTENCAO_BIOMETRIA_Resize(object sender, EventArgs e)
        {
            pnlCOMUNICACAO.Centralizar( this );
        }

        private void frmMANUTENCAO_BIOMETRIA_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Mono's grid clears its columns before its rows when it is disposed, raising
            // SelectionChanged on rows without cells, so selection grouping is held off from here.
            m_eventoSelecaoGridLocal = true;
            // Closing goes ahead when no worker was started or the last one has ended. Otherwise
            // e.Cancel keeps the form open until the thread finishes.
            if (m_threadComunicacao == null) return;
            if (!m_threadComunicacao.IsAlive) return;

            e.Cancel = true;
        }        

        private void btnENVIAR_Click(object sender, EventArgs e)
        {
            // The call blocks inside ExecutarThreadComunicacao, pumping messages, until the send
            // finishes.
            ExecutarThreadComunicacao(new Thread(EnviarDigitaisEquipamento));
        }

        private void btnAPAGAR_LOCAL_Click(object sender, EventArgs e)
        {
            // With no row selected there is nothing to delete, so no question is asked.
            if (this.dgvLOCAIS.SelectedRows.Count == 0)
                return;

            if (MessageBox.Show("Deseja apagar as digitais selecionadas?", 
                "Deseja apagar as digitais selecionadas?", 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                return;

            // Reset before starting because ApagarDigitaisSistema checks this flag before every
            // row, and a cancel from an earlier run would otherwise stop it at once.
            m_cancelarOperacao = false;

            ExecutarThreadComunicacao(new Thread(ApagarDigitaisSistema));
        }

        private void btnRECEBER_Click(object sender, EventArgs e)
        {
            ExecutarThreadComunicacao(new Thread(ReceberDigitaisEquipamento));
        }

        private void btnLISTAR_Click(object sender, EventArgs e)
        {            
            ExecutarThreadComunicacao(new Thread(ListarDigitaisEquipamento));
        }

        private void btnAPAGAR_EQUIP_Click(object sender, EventArgs e)
        {            
            ExecutarThreadComunicacao(new Thread(ApagarDigitaisEquipamento));
        }

        private void btnDESMARCAR_LOCAL_Click(object sender, EventArgs e)
        {
            // Without the flag, the first row that changed would raise SelectionChanged, and its
            // grouping would override the rest of the loop.
            m_eventoSelecaoGridLocal = true;
            
            foreach (DataGridViewRow line in dgvLOCAIS.Rows)
            {
                line.Selected = false;
            }

            m_eventoSelecaoGridLocal = false;
        }

        private void btnMARCAR_Click(object sender, EventArgs e)
        {
            // Held for the same reason as in the unmark handler. After the loop every row stays
            // selected, with no regrouping.
            m_eventoSelecaoGridLocal = true;

            foreach (DataGridViewRow line in dgvLOCAIS.Rows)
            {
                line.Selected = true;
            }

            m_eventoSelecaoGridLocal = false;
        }

        private void btnDESMARCAR_EQUIP_Click(object sender, EventArgs e)
        {
            // dgvEQUIP has no SelectionChanged handler, so no flag is needed here or in the next
            // handler.
            foreach (DataGridViewRow line in dgvEQUIP.Rows)
            {
                line.Selected = false;
            }
        }

        private void btnMARCAR_TODOS_EQUIP_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow line in dgvEQUIP.Rows)
            {
                line.Selected = true;
            }
        }

        private void btnCANCELAR_COMUNICACAO_Click(object sender, EventArgs e)
        {
            // Disabled so the request is sent once. It is enabled again when the next operation
            // starts, or by ApagarDigitaisSistema when it honours the cancel.
            btnCANCELAR_COMUNICACAO.Enabled = false;
            // The flag covers the database delete loop, and CancelarComunicacao covers operations
            // that are talking to the device.
            m_cancelarOperacao = true;
            m_rw.CancelarComunicacao();
        }

        private void dgvLOCAIS_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            AtualizarContagemDigitais(lblTOTAL_BIO_LOCAL, m_digitaisSistema);
        }

        private void dgvLOCAIS_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicking a header gives RowIndex -1, which AgruparListaDigitais ignores.
            AgruparListaDigitais(dgvLOCAIS, e.RowIndex);
        }        

        private void dgvLOCAIS_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            AtualizarContagemDigitais(lblTOTAL_BIO_LOCAL, m_digitaisSistema);
        }

        private void dgvEQUIP_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            AgruparListaDigitais(dgvEQUIP, e.RowIndex);
        }

        private void dgvEQUIP_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            AtualizarContagemDigitais(lblTOTAL_BIO_EQUIP, m_digitaisEquipamento);
        }

        private void dgvEQUIP_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            AtualizarContagemDigitais(lblTOTAL_BIO_EQUIP, m_digitaisEquipamento);
        }

        private void dgvLOCAIS_SelectionChanged(object sender, EventArgs e)
        {
            // An empty selection returns before reading SelectedRows[0].
            if (dgvLOCAIS.SelectedRows.Count == 0)
                return;

            if (m_eventoSelecaoGridLocal)                                
                return;

            // The first selected row's identifier seeds the list. The loop below adds the
            // identifier of every other selected row once.
            var n_identificador = dgvLOCAIS.SelectedRows[0].Cells["n_identificador"].Value.ToString();

            var nIdentificadorAtual = "0";

            var listaLinhasSelecionadas = new List<string>()
            {
                n_identificador
            };

            // Example: rows A1, A2, B1, B2, C1 with A1 and B2 selected give the list {A, B}, so
            // the next loop selects A1, A2, B1 and B2 and clears C1.
            foreach(DataGridViewRow dataRow in dgvLOCAIS.SelectedRows)
            {
                nIdentificadorAtual = dataRow.Cells["n_identificador"].Value.ToString();

                if (nIdentificadorAtual != n_identificador && !listaLinhasSelecionadas.Contains(nIdentificadorAtual))
                {
                     listaLinhasSelecionadas.Add(nIdentificadorAtual);
                }
            }

            foreach (DataGridViewRow line in this.dgvLOCAIS.Rows)
            {                                
                var isSelected = listaLinhasSelecionadas.Contains(line.Cells["n_identificador"].Value.ToString());

                //Está foi a maneira mais fácil que eu pensei para não entrar no evento excessivas vezes.
                m_eventoSelecaoGridLocal = true;
                // Each Selected assignment raises SelectionChanged again. The flag makes those
                // nested calls return at once, and it is cleared only after the whole grid is
                // updated.
                line.Selected = isSelected;                
            }

            m_eventoSelecaoGridLocal = false;
        }

        /// <summary>
        /// Runs on the worker thread. It asks the device for the templates of the employees
        /// selected in dgvEQUIP, matches each employee to the database by document, and inserts or
        /// updates one funcionarios_digitais row per finger. Documents with no match are gathered
        /// and reported at the end.
        /// </summary>
        private void ReceberDigitaisEquipamento()
        {
            try
            {
                var db = Extensions.CriarConexaoBanco();

                DataTable currentTable = new DataTable();
                var listaRejeitados = new List<string>();

                AtualizarStatusComunicacao("Recebendo biometrias");

                List<Funcionario> lstFuncionarios = m_rw.ReceberDigitais(FuncionariosGridEquipamentosSelecionados());

                // Chooses 19 or 23 by the same rule as AtualizarGridDigitaisSistema, so received
                // templates show up when the grid is reloaded.
                var tipoBiometria = !m_rw.EhEquipamentoLinhaBlue() ? 19 : 23;
                var nomeCampoDocumento = "n_pis";

                foreach (var funcionarioAtual in lstFuncionarios)
                {
                    // Employees the device returns without templates are skipped.
                    if (funcionarioAtual.Digital == null) continue;

                    var documento = funcionarioAtual.Documento;

                    foreach (var digitaisAtual in funcionarioAtual.Digital.DigitaisFuncionario)
                    {
                        // Once a document has no match, the remaining fingers of that employee
                        // skip the lookup.
                        if (!listaRejeitados.Contains(documento))
                        {
                            // On Blue671 the lookup uses the cpf column, and the document is
                            // passed through PreencherMascaraCpf. The rejected list then holds
                            // that form.
                            if (m_rw.EhBlue671())
                            {
                                nomeCampoDocumento = "cpf";

                                documento = documento.PreencherMascaraCpf();
                            }

                            // Single quotes in the document are doubled, so a quote inside the
                            // value does not end the SQL literal.
                            currentTable = db.RetornaTabela($"select id, n_identificador from funcionarios where {nomeCampoDocumento} = '{documento?.Replace("'", "''")}'", 0);

                            if (currentTable.Rows.Count == 0)
                            {
                                // This continue moves to the next finger. That finger then skips
                                // the lookup because the document is already in the rejected list.
                                listaRejeitados.Add(documento);
                                continue;
                            }

                            //Ajustando variaveis
                            var funcionarioId = Convert.ToInt32(currentTable.Rows[0]["id"]);
                            var dedo = digitaisAtual.Key;
                            // The code joins identifier and finger, for example identifier 1234
                            // and finger 2 give "1234 - 2".
                            var templateCodigo = string.Format("{0} - {1}", currentTable.Rows[0]["n_identificador"], dedo);
                            var templateCodigoSql = templateCodigo.Replace("'", "''");

                            //verificando se já existe esse código no banco
                            var select = $@"SELECT id FROM funcionarios_digitais 
                            WHERE funcionario_id = {funcionarioId} 
                            AND dedo = {dedo} 
                            AND template_codigo = '{templateCodigoSql}' 
                            AND tipo_biometria = {tipoBiometria}";

                            // A row counts as existing only when employee, finger, code and
                            // biometry type all match.
                            currentTable = db.RetornaTabela(select, 0);

                            //Atualizando ou inserindo no banco                            
                            if (currentTable.Rows.Count == 0)
                            {
                                db.Inicia_Insert("funcionarios_digitais");
                                db.Insere_Campo("funcionario_id", funcionarioId, TiposCampos.Integer);
                                db.Insere_Campo("template_codigo", templateCodigo, TiposCampos.Caracter);
                                db.Insere_Campo("dedo", dedo, TiposCampos.Integer);
                                db.Insere_Campo("master", funcionarioAtual.Mestre, TiposCampos.Logico);
                                db.Insere_Campo("tipo_biometria", tipoBiometria, TiposCampos.Integer);
                            }
                            else
                            {
                                db.Inicia_Update("funcionarios_digitais");
                                db.Insere_Where("id", currentTable.Rows[0]["id"], TiposCampos.Integer);
                            }

                            db.Insere_Campo("template", digitaisAtual.Value, TiposCampos.Blob);
                            db.Atualiza();
                        }
                    }
                }

                if (listaRejeitados.Count > 0)
                {
                    var mensagem = new StringBuilder();
                    var contemMaisRegistros = false;

                    // The list is sorted and cut to its first 10 entries. Example: 13 rejected
                    // documents show 10 lines followed by "Entre outros...".
                    listaRejeitados.Sort();

                    if (listaRejeitados.Count > 10)
                    {
                        listaRejeitados.RemoveRange(10, listaRejeitados.Count - 10);
                        contemMaisRegistros = true;
                    }

                    mensagem.AppendLine("Não foi possível encontrar o(s) seguinte(s) funcionário(s) no banco de dados: ");

                    foreach (var doc in listaRejeitados)
                    {
                        mensagem.AppendLine(doc);
                    }

                    if (contemMaisRegistros)
                    {
                        mensagem.AppendLine("Entre outros...");
                    }

                    mensagem.ToString().Mensagem(MessageBoxIcon.Exclamation);
                }

                //Atualizar tabela local
                this.Invoke(new Action(() =>
                {
                    AtualizarGridDigitaisSistema();
                }));
            }
            catch (GartaRoComunicacaoException ex)
            {
                ex.Message.Mensagem(MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                "Houve um erro ao executar a comunicação.".Mensagem(MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handler for m_rw.QuantidadesComunicacao, which forwards each status text to the panel
        /// label.
        /// </summary>
        private void AtualizarQuantidadesComunicacao(string mensagemStatus)
        {
            AtualizarStatusComunicacao( mensagemStatus );
        }

        /// <summary>
        /// Runs on the worker thread. It builds one Funcionario per identifier from the selected
        /// database rows and sends them to the device. Selected rows with an empty identifier are
        /// listed by name, sorted and cut to 10, as in the receive path.
        /// </summary>
        private void EnviarDigitaisEquipamento()
        {   
            var listaRejeitados = new List<string>();

            List<Funcionario> lstFuncionarios = FuncionariosGridSistemaSelecionados( ref listaRejeitados );

            if (listaRejeitados.Count > 0)
            {
                var sb = new StringBuilder();
                var contemMaisRegistros = false;

                listaRejeitados.Sort();

                if (listaRejeitados.Count > 10)
                {
                    listaRejeitados.RemoveRange(10, listaRejeitados.Count - 10);
                    contemMaisRegistros = true;
                }

                sb.AppendLine("O(s) seguinte(s) funcionário(s) não pode(m) ser enviado(s) pois possue(m) o Nº Identificador vazio: ");
                
                foreach (var nome in listaRejeitados)
                {
                    sb.AppendLine(nome);
                }

                if (contemMaisRegistros)
                {
                    sb.AppendLine("Entre outros...");
                }

                sb.ToString().Mensagem(MessageBoxIcon.Exclamation);
            }

            // This return comes after the rejection message, so when every selected row lacks an
            // identifier, nothing is sent and the message tells why.
            if (lstFuncionarios.Count == 0) return;

            try
            {
                // Everything from here on is inside the try, so a communication error shows a
                // message instead of ending the thread with an exception.
                AtualizarStatusComunicacao( "Enviando biometrias" );

                // The list to record is taken before the send. It is saved only if
                // EnviarFuncionarios returns without throwing, so a failed send records nothing.
                var lstNumerosIdentificadoresEnviados = lstFuncionarios.FiltrarValidos(m_rw.EhBlue671());

                m_rw.EnviarFuncionarios(lstFuncionarios);

                lstNumerosIdentificadoresEnviados.SalvarEnvioOk();
            }
            catch (GartaRoComunicacaoException ex)
            {
                ex.Message.Mensagem(MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                "Houve um erro ao executar a comunicação.".Mensagem(MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs on the worker thread, and ApagarDigitaisEquipamento also calls it directly. It
        /// fetches the device's employees with ReceberFuncionarios(true) and rebuilds
        /// m_digitaisEquipamento on the UI thread.
        /// </summary>
        private void ListarDigitaisEquipamento()
        {
            try
            {
                AtualizarStatusComunicacao( "Listando Biometrias" );

                var listaDigitais = m_rw.ReceberFuncionarios(true);

                this.Invoke(new Action(() =>
                {
                    // The table is cleared and refilled inside the same Invoke, so the bound grid
                    // never changes from the worker thread.
                    m_digitaisEquipamento.Clear();

                    // Both flags are read once per listing and passed into every IncluirLinha
                    // call, so all rows of one listing follow the same format.
                    var isBlue = m_rw.EhBlue671();
                    var isEquipamentoLinhaBlue = m_rw.EhEquipamentoLinhaBlue();

                    foreach (var funcionario in listaDigitais)
                    {
                        m_digitaisEquipamento.IncluirLinha(new EstruturaLinha()
                        {
                            NumeroIdentificador = funcionario.Cartao,
                            Codigo = funcionario.Codigo,
                            Master = funcionario.Mestre,
                            NomeFuncionario = funcionario.Nome,
                            Senha = funcionario.Senha,
                            Documento = funcionario.Documento.ToString()
                        }, isBlue, isEquipamentoLinhaBlue);
                    }
                    
                    // After each listing, the rows sharing the first row's identifier end up
                    // selected.
                    AgruparListaDigitais(dgvEQUIP, 0);
                    // Mono's grid raises no RowsAdded for bound rows, so the total is set here too.
                    AtualizarContagemDigitais(lblTOTAL_BIO_EQUIP, m_digitaisEquipamento);
                }));
            }
            catch (GartaRoComunicacaoException ex)
            {
                ex.Message.Mensagem(MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                "Houve um erro ao executar a comunicação.".Mensagem(MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs on the worker thread. The selected device employees are built with Digital left
        /// null and sent through the same EnviarFuncionarios used for sending. The device grid is
        /// then listed again.
        /// </summary>
        private void ApagarDigitaisEquipamento()
        {
            try
            {
                AtualizarStatusComunicacao( "Apagando biometrias" );
                
                var lstFuncionarios = FuncionariosGridEquipamentosSelecionados();

                // With nothing selected, the method returns before any communication, and the
                // device grid keeps its old rows.
                if (lstFuncionarios.Count == 0) return;

                m_rw.EnviarFuncionarios(lstFuncionarios);
                // Called on this same worker thread, and it has its own try/catch. A listing error
                // is therefore reported by it and does not reach the handlers below.
                ListarDigitaisEquipamento();
            }
            catch (GartaRoComunicacaoException ex)
            {
                ex.Message.Mensagem(MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                "Houve um erro ao executar a comunicação.".Mensagem(MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Groups the selected dgvLOCAIS rows by n_identificador into Funcionario objects, one per
        /// identifier, each holding all of its selected fingers. Example: rows (10, finger 1), (10,
        /// finger 2) and (empty, "Ana") give one Funcionario with Cartao "10" and two templates,
        /// and "Ana" is added once to the rejected list.
        /// </summary>
        private List<Funcionario> FuncionariosGridSistemaSelecionados(ref List<string> listaFuncionariosRejeitados)
        {
            List<Funcionario> lstFuncionarios = new List<Funcionario>();
            
            string numeroIdentificador = null;            
            Digitais dig; 
            Funcionario func;
            string nome = null;

            foreach (DataGridViewRow linha in dgvLOCAIS.SelectedRows)
            {                
                numeroIdentificador = linha.Cells["n_identificador"].Value.ToString();
                nome = linha.Cells["nome"].Value.ToString();

                // An empty identifier cannot be sent. The name is recorded once and the row is
                // skipped.
                if (numeroIdentificador == string.Empty)
                {
                    if (!listaFuncionariosRejeitados.Contains(nome))
                    {
                        listaFuncionariosRejeitados.Add(nome);
                    }
                    continue;
                }

                func = lstFuncionarios.Find(x => x.Cartao == numeroIdentificador);

                // The grid shows the finger as text, built by the int overload of RetornarDedo.
                // The string overload turns it back into a number here.
                int dedo = Extensions.RetornarDedo(linha.Cells["dedo"].Value.ToString());
                byte[] template = (byte[])linha.Cells["template"].Value;
                if (func == null)
                {
                    int senha = 0;

                    // A blank password cell becomes 0. Otherwise the cell must hold a boxed int
                    // for the cast to succeed.
                    if (! string.IsNullOrWhiteSpace ( linha.Cells["senha"].Value.ToString()))
                    {
                        senha = (int)linha.Cells["senha"].Value;
                    }

                    string documento = linha.Cells["documento"].Value.ToString();
                    bool master = (bool)linha.Cells["master"].Value;
                    int codigo = (int)linha.Cells["codigo"].Value;
                    
                    dig = new Digitais();
                    dig.DigitaisFuncionario.Add(dedo, template);
                    
                    func = new Funcionario()
                    {
                        Acao = Funcionario.TipoAcao.Inclusao,
                        Cartao = numeroIdentificador,
                        Nome = nome,
                        Digital = dig,
                        Senha = senha,
                        Documento = documento,
                        Mestre = master,
                        Codigo = codigo
                    };
                    lstFuncionarios.Add(func);
                }
                else
                {
                    //adiciona somente a digital caso já tenha outra digital do mesmo funcionário
                    func.Digital.DigitaisFuncionario.Add(dedo, template);
                }
            }            
            
            return lstFuncionarios;
        }

        /// <summary>
        /// Builds one Funcionario per identifier from the selected dgvEQUIP rows, with Digital left
        /// null. Later rows with the same identifier are ignored. Unlike the database variant, the
        /// password cell is cast with no blank check.
        /// </summary>
        private List<Funcionario> FuncionariosGridEquipamentosSelecionados()
        {
            List<Funcionario> lstFuncionarios = new List<Funcionario>();

            string numeroIdentificador = null;            
            Funcionario func;
            string nome = null;
            foreach (DataGridViewRow linha in dgvEQUIP.SelectedRows)
            {
                numeroIdentificador = linha.Cells["n_identificador"].Value.ToString();
                nome = linha.Cells["nome"].Value.ToString();
                
                func = lstFuncionarios.Find(x => x.Cartao == numeroIdentificador);
                
                if (func == null)
                {
                    func = new Funcionario()
                    {
                        Acao = Funcionario.TipoAcao.Inclusao,
                        Cartao = numeroIdentificador,
                        Nome = nome,
                        Digital = null,
                        Senha = (int)linha.Cells["senha"].Value,                        
                        Documento = linha.Cells["documento"].Value.ToString(),
                        Mestre = (bool)linha.Cells["master"].Value,
                        Codigo = (int)linha.Cells["codigo"].Value
                    };
                    lstFuncionarios.Add(func);
                }
            }
            return lstFuncionarios;
        }

        private void HabilitarCampos(bool habilitar)
        {
            btnENVIAR.Enabled = habilitar;
            btnAPAGAR_LOCAL.Enabled = habilitar;
            btnRECEBER.Enabled = habilitar;
            btnLISTAR.Enabled = habilitar;
            btnAPAGAR_EQUIP.Enabled = habilitar;

            // The grids are disabled too, so selections cannot change while a worker reads them.
            dgvLOCAIS.Enabled = habilitar;
            dgvEQUIP.Enabled = habilitar;
        }

        private void ExibirPainelComunicacao(bool exibir)
        {
            pnlCOMUNICACAO.Visible = exibir;
        }                   

        /// <summary>
        /// Called on the UI thread from the button handlers. It blocks there until the worker ends,
        /// calling DoEvents every 50 ms. That pumping lets the worker's Invoke calls for status and
        /// grid updates run; without it, they would wait on a UI thread stuck in this loop.
        /// Disabled buttons keep a second operation from starting meanwhile.
        /// </summary>
        private void ExecutarThreadComunicacao(Thread threadCom)
        {
            // From the UI thread, Invoke runs the action at once. This re-enables a cancel button
            // left disabled by an earlier cancel.
            this.Invoke(new Action(() =>
            {
                this.btnCANCELAR_COMUNICACAO.Enabled = true;
            }));

            HabilitarCampos(false);            
            ExibirPainelComunicacao(true);
            
            m_threadComunicacao = threadCom;
            m_threadComunicacao.Start();

            while (m_threadComunicacao.IsAlive)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }

            // Cleared before the controls come back, so FormClosing allows closing again.
            m_threadComunicacao = null;            
            ExibirPainelComunicacao(false);
            HabilitarCampos(true);
        }

        private void AgruparListaDigitais(DataGridView gridView, int linha)
        {
            //Linha 0 é para inicializar quando o grid estiver vazio
            if (gridView.RowCount == 0 || linha < 0)
                return;

            // Example: if row 0 has identifier 7, every row whose identifier is 7 becomes selected
            // and all the others are cleared.
            var n_identificador = gridView.Rows[linha].Cells["n_identificador"].Value.ToString();

            foreach (DataGridViewRow line in gridView.Rows)
            {
                line.Selected = line.Cells["n_identificador"].Value.ToString() == n_identificador;
            }

            // This is where holds set by AtualizarGridDigitaisSistema or by the mark and unmark
            // loops end, once the grouping is done.
            m_eventoSelecaoGridLocal = false;
        }

        private void AtualizarStatusComunicacao( string status )
        {
            // Invoke blocks the worker until the label shows the new text.
            this.Invoke( new Action( () =>
            {
                this.lblSTATUS_COMUNICACAO.Text = status;
            } ) );
        }

        /// <summary>
        /// Runs on the UI thread, from Load and through Invoke from the workers. It reloads the
        /// database templates of the current biometry type into m_digitaisSistema. The ORDER BY
        /// keeps each person's fingers next to each other and in finger order.
        /// </summary>
        private void AtualizarGridDigitaisSistema()
        {
            var db = Extensions.CriarConexaoBanco();

            // Clearing raises RowsRemoved, which resets the total label. Selection grouping is held
            // off while the rows are rebuilt; AgruparListaDigitais lifts it.
            m_eventoSelecaoGridLocal = true;
            m_digitaisSistema.Clear();
            
            var tipoBiometria = !m_rw.EhEquipamentoLinhaBlue() ? 19 : 23;
            var select = $@"SELECT f.n_pis, f.cpf, f.senha_equipamento, fd.funcionario_id, f.n_identificador, f.n_provisorio, 
                f.nome, fd.template_codigo, fd.template, fd.dedo, fd.master, f.estado, fd.tipo_biometria 
                FROM funcionarios_digitais fd 
                INNER JOIN funcionarios f on f.id = fd.funcionario_id 
                WHERE fd.tipo_biometria = {tipoBiometria} 
                ORDER BY f.n_identificador, fd.dedo";

            // The code from the start of this method is outside any try, so a database error here
            // propagates to the caller.
            DataTable listaDigitaisSistema = db.RetornaTabela(select, 0);
            var campo = m_rw.EhBlue671() ? "cpf" : "n_pis";

            foreach (DataRow auxRow in listaDigitaisSistema.Rows)
            {
                var n_PISCPF = auxRow[campo].ToString();
                var n_identificador = auxRow["n_identificador"].ToString();
                var n_provisorio = auxRow["n_provisorio"].ToString();

                // When m_rw uses the provisional number as identifier and one is filled in, the
                // converted provisional number replaces n_identificador. Grouping and sending then
                // use the converted value.
                if (m_rw.UtilizaNumeroProvisorioComoIdentificador() && !string.IsNullOrWhiteSpace(n_provisorio))
                {
                    n_identificador = m_rw.ConverterParaRfid(n_provisorio);
                }

                // Only on Blue671 is the document passed through SomenteNumeros and
                // TirarZerosEsquerda. The PIS value is used as stored.
                n_PISCPF = m_rw.EhBlue671() ? n_PISCPF.SomenteNumeros().TirarZerosEsquerda() : n_PISCPF;

                // The values are positional, so their order must match the table's columns.
                // funcionario_id appears twice, first and eleventh. The finger is stored as the
                // text from RetornarDedo.
                m_digitaisSistema.Rows.Add(
                    auxRow["funcionario_id"],
                    n_identificador,
                    n_PISCPF,
                    auxRow["nome"],
                    auxRow["template_codigo"].ToString(),
                    auxRow["template"],
                    Extensions.RetornarDedo(Convert.ToInt32(auxRow["dedo"].ToString())),
                    auxRow["master"],
                    auxRow["estado"],
                    auxRow["senha_equipamento"],
                    auxRow["funcionario_id"],
                    auxRow["tipo_biometria"]
                    );
            }

            // Grouping on row 0 also lifts the selection hold. The count is set explicitly here as
            // well as by the RowsAdded handler.
            AgruparListaDigitais(dgvLOCAIS, 0);
            AtualizarContagemDigitais(lblTOTAL_BIO_LOCAL, m_digitaisSistema);
        }

        /// <summary>
        /// Runs on the worker thread. It deletes one funcionarios_digitais row per selected grid
        /// row, matched on template_codigo and tipo_biometria, and shows progress such as
        /// "Excluindo 3 de 7 Biometrias".
        /// </summary>
        private void ApagarDigitaisSistema()
        {
            AtualizarStatusComunicacao( "Apagando biometrias" );

            var db = Extensions.CriarConexaoBanco();
            int contador = 1;
            int totalRegistros = dgvLOCAIS.SelectedRows.Count;
            string mensagemStatus = "Excluindo {0} de {1} Biometrias";

            foreach (DataGridViewRow line in this.dgvLOCAIS.SelectedRows)
            {
                AtualizarStatusComunicacao(string.Format(mensagemStatus, contador, totalRegistros));

                // Checked before each delete, so rows already deleted stay deleted. The cancel
                // button is re-enabled and the loop stops, but the grid is still reloaded below.
                if (this.m_cancelarOperacao)
                {
                    MessageBox.Show("Processo cancelado", "Processo cancelado", MessageBoxButtons.OK, MessageBoxIcon.Information);                                        

                    this.Invoke(new Action(() =>
                    {
                        this.btnCANCELAR_COMUNICACAO.Enabled = true;
                    }));

                    break;
                }

                db.Inicia_Delete("funcionarios_digitais");
                db.Insere_Where("template_codigo", line.Cells["template_codigo"].Value.ToString(), TiposCampos.Caracter);
                db.Insere_Where("tipo_biometria", line.Cells["tipo_biometria"].Value.ToString(), TiposCampos.Integer);
                db.Atualiza();
                contador++;
            }

            // The reload runs after both a full run and a cancelled one, so the grid shows what is
            // actually left in the database.
            this.Invoke(new Action(() =>
            {
                AtualizarGridDigitaisSistema();
            }));
        }

        private void AjustarTela()
        {
            // Mono's grid generates no column for a byte[] field, so the template column is
            // declared before binding; on .NET the bound column is then not generated twice.
            this.dgvLOCAIS.Columns.Add(new DataGridViewTextBoxColumn { Name = "template", DataPropertyName = "template" });
            this.dgvEQUIP.Columns.Add(new DataGridViewTextBoxColumn { Name = "template", DataPropertyName = "template" });

            //dgvLOCAIS
            this.dgvLOCAIS.DataSource = m_digitaisSistema;
            // Columns are found by name after binding. A name missing from the table makes the
            // indexer return null, and setting a property on it then throws.
            this.dgvLOCAIS.Columns["funcionario_id"].Visible = false;
            this.dgvLOCAIS.Columns["documento"].HeaderText = RetornarNomeDocumento();
            this.dgvLOCAIS.Columns["documento"].Width = 110;
            this.dgvLOCAIS.Columns["nome"].HeaderText = "Nome";
            this.dgvLOCAIS.Columns["nome"].Width = 308;
            this.dgvLOCAIS.Columns["template_codigo"].Visible = false;
            this.dgvLOCAIS.Columns["template"].Visible = false;
            this.dgvLOCAIS.Columns["dedo"].HeaderText = "Dedo";
            this.dgvLOCAIS.Columns["dedo"].Width = 60;
            this.dgvLOCAIS.Columns["master"].Visible = false;
            this.dgvLOCAIS.Columns["estado"].Visible = false;
            this.dgvLOCAIS.Columns["senha"].Visible = false;
            this.dgvLOCAIS.Columns["n_identificador"].Visible = false;
            this.dgvLOCAIS.Columns["codigo"].Visible = false;
            this.dgvLOCAIS.Columns["tipo_biometria"].Visible = false;
            
            //dgvEQUIP
            this.dgvEQUIP.DataSource = m_digitaisEquipamento;
            this.dgvEQUIP.Columns["funcionario_id"].Visible = false;
            this.dgvEQUIP.Columns["documento"].HeaderText = RetornarNomeDocumento();
            this.dgvEQUIP.Columns["documento"].Width = 110;
            this.dgvEQUIP.Columns["nome"].HeaderText = "Nome";
            this.dgvEQUIP.Columns["nome"].Width = 308;
            this.dgvEQUIP.Columns["template_codigo"].Visible = false;
            this.dgvEQUIP.Columns["template"].Visible = false;
            this.dgvEQUIP.Columns["dedo"].Visible = false;
            this.dgvEQUIP.Columns["master"].Visible = true;
            this.dgvEQUIP.Columns["master"].Width = 60;
            this.dgvEQUIP.Columns["master"].HeaderText = "Master";
            this.dgvEQUIP.Columns["estado"].Visible = false;
            this.dgvEQUIP.Columns["senha"].Visible = false;
            this.dgvEQUIP.Columns["n_identificador"].Visible = false;
            this.dgvEQUIP.Columns["codigo"].Visible = false;
            this.dgvEQUIP.Columns["tipo_biometria"].Visible = false;
        }

        private void AtualizarContagemDigitais(Label label, DataTableListaDigitais dataTable)
        {
            // Counts the table's rows, so the label matches the data even when the grid has raised
            // no row events.
            label.Text = dataTable.Rows.Count.ToString();
        }

        private string RetornarNomeDocumento()
        {
            // The header follows the same EhBlue671 choice that picks the cpf or n_pis field when
            // the rows are built.
            if (m_rw.EhBlue671())
            {
                return "CPF";
            }
            else
            {
                return "Nº PIS/PASEP";
            }
        }
    }
}
