/*
 * Edits the device connection and daylight-saving settings in a GartaRoConfiguracao loaded when
 * the form loads, and runs device operations through a DraveDex.Core.DraveDex instance. Load fills
 * the combos first and then copies the stored values into the controls. Concluir validates the
 * fields with SetarDatas and SetarValoresInformados, copies them back and saves the file. Send,
 * Receive and employee clearing each run on a worker thread, while the UI thread locks the listed
 * control types and pumps messages until the thread ends, then unlocks them. Combo selections are
 * handled as ints and cast to the matching enum.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DraveDex.Core;
using DraveDex.UI.Properties;
using Secullum.ControlsNet;

namespace DraveDex.UI
{
    /// <summary>
    /// The form keeps m_configuracao and m_rw for its lifetime. Each device operation gets a fresh
    /// thread in m_comunicacao, and the handler that started it returns only after that thread has
    /// ended.
    /// </summary>
    public class frmCONFIG : Form
    {
        #region Campos

        /// <summary>
        /// Storage format for the daylight-saving start and end in the configuration file. The time
        /// has no colon, so 23:30 is stored as "2330". CarregarDados parses it back with this exact
        /// format.
        /// </summary>
        private const string FORMATO_DATA_COMPLETA = "dd/MM/yyyy HHmm";

        /// <summary>
        /// Created once in Load. It supplies the combo descriptions and handles every device call,
        /// including calls made from the worker threads.
        /// </summary>
        private DraveDex.Core.DraveDex m_rw;
        /// <summary>
        /// Working copy of the settings file. The Setar methods write into it, and only
        /// btnCONCLUIR_Click persists it.
        /// </summary>
        private GartaRoConfiguracao m_configuracao;
        /// <summary>
        /// Thread of the current operation. Each operation assigns a new one, and the starting
        /// handler polls its IsAlive to learn when it has ended.
        /// </summary>
        private Thread m_comunicacao;

        /// <summary>
        /// Matched by exact runtime type, so subclasses of these types and unlisted types such as
        /// the combo boxes stay enabled during communication. The link labels are locked, as each
        /// starts an operation of its own.
        /// </summary>
        private List<Type> controlesTravarDuranteComunicacao = new List<Type>()
        {
            typeof(secBOTAO),
            typeof(secFLATBOTAO),
            typeof(secTEXT),
            typeof(CheckBox),
            typeof(secMASKED),
            typeof(LinkLabel)
        };

        #endregion

        #region Inicialização

        public frmCONFIG()
            => InitializeComponent();

        void frmCONFIG_Load(object sender, EventArgs e)
        {
            // The panel holds no child controls and nothing later enables it. Panel is not a
            // locked type, so AlterarEstadoControles never touches it.
            pnlHORARIO_VERAO.Enabled = false;
            // Settings must be loaded and m_rw created before the combos are filled, because the
            // combo descriptions come from m_rw.
            m_configuracao = GartaRoConfiguracao.CarregarArquivo();
            m_rw = new DraveDex.Core.DraveDex();
            EncherCombos();
            CarregarDados();

            // The checkbox is hidden unless the resource check passes for the key given. Its
            // checked state is still loaded and saved while it is hidden.
            chkNPROVISORIO.Visible = Extensions.TestarControleRecursos("2017/12");

            if (GartaRoConfiguracao.EhBlue671)
            {
                // Forces the model and locks the combo. The index is taken as the enum value, as
                // elsewhere in this form.
                cboModelo.SelectedIndex = (int)GartaRoConfiguracao.ModeloDeEquipamento.RWInnerBlue671;
                // The model combo is not a locked type, so DestravarControles never turns it back
                // on and the model stays fixed.
                cboModelo.Enabled = false;
            }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Only the connection fields are validated and stored here. The date fields are filled
        /// from the device instead of being read.
        /// </summary>
        void btnRECEBER_Click(object sender, EventArgs e)
        {
            if (!SetarValoresInformados()) return;

            pnlCOMUNICANDO.Visible = true;
            TravarControles();

            // The worker reaches the controls through Invoke. That call runs only because the loop
            // below pumps messages; without DoEvents both threads would wait on each other.
            m_comunicacao = new Thread(ReceberHorarioVerao);
            m_comunicacao.Start();

            // Pumps messages so the communicating panel and its marquee keep painting. Control
            // returns only after the worker thread ends. TravarControles runs first, so the locked
            // controls cannot start a second operation during DoEvents.
            while (m_comunicacao.IsAlive)
            {
                Application.DoEvents();
                // The sleep keeps the poll from spinning, and a finished thread is noticed within
                // about 50 ms.
                Thread.Sleep(50);
            }

            DestravarControles();
            pnlCOMUNICANDO.Visible = false;
        }

        void btnENVIAR_Click(object sender, EventArgs e)
        {
            // SetarDatas runs first, so date errors are reported before port, IP or CPF errors.
            // Its values stay in m_configuracao even if the second check fails. Nothing is written
            // to disk until Concluir.
            if (!SetarDatas() || !SetarValoresInformados()) return;

            pnlCOMUNICANDO.Visible = true;
            TravarControles();

            // EnviarHorarioVerao reads the date fields through Invoke, which the DoEvents loop
            // below lets the UI thread serve.
            m_comunicacao = new Thread(EnviarHorarioVerao);
            m_comunicacao.Start();

            while (m_comunicacao.IsAlive)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }

            DestravarControles();
            pnlCOMUNICANDO.Visible = false;
        }

        void btnCANCELAR_Click(object sender, EventArgs e)
            => Close();

        /// <summary>
        /// Replaces the text with what SomenteNumeros returns on every change.
        /// SetarValoresInformados still checks that the result parses as a UInt16.
        /// </summary>
        void txtPORTA_TextChanged(object sender, EventArgs e)
            => txtPORTA.Text = txtPORTA.Text.SomenteNumeros();

        /// <summary>
        /// Also called from DestravarControles with null arguments, so it must not use sender or e.
        /// Unchecking clears the fields, and SetarDatas then stores empty strings.
        /// </summary>
        void chkENVIAR_HORARIO_VERAO_CheckedChanged(object sender, EventArgs e)
        {
            // The six date and time inputs are toggled together. The checkbox itself and the
            // calendar keep their state.
            bool isChecked = chkENVIAR_HORARIO_VERAO.Checked;

            btnVERAO_DATA_FIM.Enabled = isChecked;
            btnVERAO_DATA_INI.Enabled = isChecked;
            mskVERAO_DATA_FIM.Enabled = isChecked;
            mskVERAO_DATA_INI.Enabled = isChecked;
            mskVERAO_HORA_FIM.Enabled = isChecked;
            mskVERAO_HORA_INI.Enabled = isChecked;

            if (!isChecked)
            {
                mskVERAO_DATA_FIM.Clear();
                mskVERAO_DATA_INI.Clear();
                mskVERAO_HORA_FIM.Clear();
                mskVERAO_HORA_INI.Clear();
            }
        }

        void btnVERAO_DATA_INI_Click(object sender, EventArgs e)
        {
            DateTime date;
            // TryParse guards against a partly typed mask, which would make Convert.ToDateTime
            // throw.
            if (DateTime.TryParse(mskVERAO_DATA_INI.Text, out date))
                mc.SetDate(Convert.ToDateTime(mskVERAO_DATA_INI.Text));

            mc.Left = btnVERAO_DATA_INI.Left;
            mc.Top = btnVERAO_DATA_INI.Top;

            // Tag tells mc_DateSelected which field the shared calendar fills. One of the two
            // buttons always sets it before the calendar becomes visible.
            mc.Tag = "ini";
            mc.BringToFront();
            mc.Visible = true;
        }

        void btnVERAO_DATA_FIM_Click(object sender, EventArgs e)
        {
            DateTime date;
            if (DateTime.TryParse(mskVERAO_DATA_FIM.Text, out date))
                mc.SetDate(Convert.ToDateTime(mskVERAO_DATA_FIM.Text));

            mc.Left = btnVERAO_DATA_FIM.Left;
            mc.Top = btnVERAO_DATA_FIM.Top;

            mc.Tag = "fim";
            mc.BringToFront();
            mc.Visible = true;
        }

        void mc_DateSelected(object sender, DateRangeEventArgs e)
        {
            // A tag other than "ini" or "fim" fills no field and only hides the calendar.
            switch (mc.Tag.ToString())
            {
                case "ini":
                    // Only the date part is written, and the matching time field keeps whatever it
                    // held.
                    mskVERAO_DATA_INI.Text = mc.SelectionStart.ToString("dd/MM/yyyy");
                    break;
                case "fim":
                    mskVERAO_DATA_FIM.Text = mc.SelectionStart.ToString("dd/MM/yyyy");
                    break;
            }

            // The calendar is hidden after every pick, so it works as a one-shot popup.
            mc.Visible = false;
        }

        void btnCONCLUIR_Click(object sender, EventArgs e)
        {
            if (!SetarDatas() || !SetarValoresInformados()) return;

            // Saved only after both validations pass. Cancel closes without saving.
            m_configuracao.SalvarArquivo();
            Close();
        }

        #endregion

        #region Métodos

        private void CarregarDados()
        {
            // Stored strings go into the boxes unchecked. Validation happens only when a Setar
            // method runs.
            txtIP.Text = m_configuracao.Ip;
            txtCHAVE.Text = m_configuracao.Chave;
            txtPORTA.Text = m_configuracao.Porta;
            txtCPF.Text = m_configuracao.Cpf;
            txtULTIMO_NSR.Text = m_configuracao.UltimoNsr;
            // SelectedIndex is used as the enum value throughout. This relies on combo rows
            // appearing in enum order starting at zero.
            cboModelo.SelectedIndex = (int)m_configuracao.ModeloEquipamento;

            // Daylight saving is loaded only when both ends are stored. Unchecking the box also
            // clears and disables the four fields through CheckedChanged.
            if (!String.IsNullOrEmpty(m_configuracao.HorarioVeraoInicio) && !String.IsNullOrEmpty(m_configuracao.HorarioVeraoFim))
            {
                // In the format string, '/' stands for the current culture's date separator.
                // Parsing with CurrentCulture reads back what SetarDatas wrote with the same
                // culture.
                var inicio = DateTime.ParseExact(m_configuracao.HorarioVeraoInicio, FORMATO_DATA_COMPLETA, System.Globalization.CultureInfo.CurrentCulture);
                var fim = DateTime.ParseExact(m_configuracao.HorarioVeraoFim, FORMATO_DATA_COMPLETA, System.Globalization.CultureInfo.CurrentCulture);

                mskVERAO_DATA_INI.Text = inicio.ToString("dd/MM/yyyy");
                mskVERAO_DATA_FIM.Text = fim.ToString("dd/MM/yyyy");
                mskVERAO_HORA_INI.Text = inicio.ToString("HH:mm");
                mskVERAO_HORA_FIM.Text = fim.ToString("HH:mm");
            }
            else
            {
                chkENVIAR_HORARIO_VERAO.Checked = false;
            }

            // This flag is read from m_rw, not from m_configuracao.UsarProvisorio, which
            // SetarValoresInformados writes.
            chkNPROVISORIO.Checked = m_rw.UtilizaNumeroProvisorioComoIdentificador();

            // Communication types depend on the model. This list must be filled before
            // SelectedValue is assigned, or the saved type would not be found.
            EncherCombosTipoComunicacao((GartaRoConfiguracao.ModeloDeEquipamento)(byte)cboModelo.SelectedIndex);
            // The combos' values are ints; Mono matches SelectedValue by Equals, so no enum here.
            cboComunicacao.SelectedValue = (int)m_configuracao.TipoComunicacao;
            cboOrigemPIN.SelectedValue = (int)m_configuracao.OrigemPIN;
            pnlCOMUNICANDO.Centralizar(this);
        }

        private void TravarControles()
        {
            AlterarEstadoControles(this, false);
        }

        private void DestravarControles()
        {
            AlterarEstadoControles(this, true);
            // Unlocking enables every listed control, including the date and time fields.
            // Re-running the handler disables them again when the box is unchecked.
            chkENVIAR_HORARIO_VERAO_CheckedChanged(null, null);
        }

        /// <summary>
        /// Walks the whole control tree recursively, starting from the form.
        /// </summary>
        private void AlterarEstadoControles(Control controle, Boolean habilitar)
        {
            // No panel type is in the list, so disabling never goes through a container. Each
            // matching child is set on its own.
            if (this.controlesTravarDuranteComunicacao.Contains(controle.GetType()))
                controle.Enabled = habilitar;

            // Recursion visits every child, including the hidden pnlCOMUNICANDO and its progress
            // bar and label, none of which is a listed type.
            foreach (Control controles in controle.Controls)
                AlterarEstadoControles(controles, habilitar);
        }

        /// <summary>
        /// Worker body started by btnENVIAR_Click. When the box is unchecked, both nulls are still
        /// passed to m_rw.EnviarHorarioVerao.
        /// </summary>
        private void EnviarHorarioVerao()
        {
            DateTime? veraoIni = null;
            DateTime? veraoFim = null;

            // Controls are read on the UI thread. Invoke blocks until the delegate finishes, so
            // veraoIni and veraoFim are set before sending. When the box is unchecked, both stay
            // null.
            this.Invoke(new MethodInvoker(delegate
            {
                if (chkENVIAR_HORARIO_VERAO.Checked)
                {
                    // Parse cannot fail here, because SetarDatas already validated the same text
                    // before the thread started.
                    veraoIni = DateTime.Parse($"{mskVERAO_DATA_INI.Text} {mskVERAO_HORA_INI.Text}");
                    veraoFim = DateTime.Parse($"{mskVERAO_DATA_FIM.Text} {mskVERAO_HORA_FIM.Text}");
                }
            }));

            try
            {
                // Every exception is caught below, so the thread always ends normally and the UI
                // loop sees IsAlive turn false.
                m_rw.EnviarHorarioVerao(veraoIni, veraoFim);
                Extensions.Mensagem("Horário de verão enviado com êxito", MessageBoxIcon.Asterisk);
            }
            catch (GartaRoComunicacaoException exc)
            {
                // Communication errors show their own text. Any other exception shows one generic
                // message and its details are dropped.
                Extensions.Mensagem(exc.Message, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                Extensions.Mensagem("Houve um erro ao executar a comunicação.", MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Worker body started by btnRECEBER_Click. The success message is shown before the
        /// received values reach the fields.
        /// </summary>
        private void ReceberHorarioVerao()
        {
            DateTime? inicio = null;
            DateTime? fim = null;

            try
            {
                // Both ends are returned by ref. If either is null, the box is unchecked rather
                // than filled partly.
                m_rw.ReceberHorarioVerao(ref inicio, ref fim);
                Extensions.Mensagem("Horário de verão recebido com êxito", MessageBoxIcon.Asterisk);

                // UI updates are marshalled to the UI thread. Checking the box here enables the
                // fields while the form is still locked. DestravarControles reapplies the state
                // afterwards.
                this.Invoke(new MethodInvoker(delegate
                {
                    // For example, a start with no end unchecks the box, which also clears all
                    // four fields through CheckedChanged.
                    if (inicio.HasValue && fim.HasValue)
                    {
                        chkENVIAR_HORARIO_VERAO.Checked = true;
                        mskVERAO_DATA_INI.Text = inicio.Value.ToString("dd/MM/yyyy");
                        mskVERAO_DATA_FIM.Text = fim.Value.ToString("dd/MM/yyyy");
                        mskVERAO_HORA_INI.Text = inicio.Value.ToString("HH:mm");
                        mskVERAO_HORA_FIM.Text = fim.Value.ToString("HH:mm");
                    }
                    else
                    {
                        chkENVIAR_HORARIO_VERAO.Checked = false;
                    }
                }));
            }
            catch (GartaRoComunicacaoException exc)
            {
                Extensions.Mensagem(exc.Message, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                Extensions.Mensagem("Houve um erro ao executar a comunicação.", MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Checks run in the order port, IP, key, CPF and stop at the first failure, showing a
        /// message and focusing that field. m_configuracao is written only when all of them pass,
        /// so a failure leaves the settings unchanged.
        /// </summary>
        private bool SetarValoresInformados()
        {
            UInt16 buffer = 0;
            // UInt16 accepts 0–65535. The box allows five digits, so "70000" fits the box but is
            // rejected here.
            if (!UInt16.TryParse(txtPORTA.Text, out buffer))
            {
                Extensions.Mensagem("Preencha a porta de comunicação corretamente", MessageBoxIcon.Warning);
                txtPORTA.Focus();
                return false;
            }

            // SelectedValue holds the boxed int from the "valor" column, so it is unboxed as int
            // before narrowing to byte. Casting the object straight to byte would throw
            // InvalidCastException.
            GartaRoConfiguracao.TipoDeComunicacao tipoComunicacao = (GartaRoConfiguracao.TipoDeComunicacao)(byte)(int)cboComunicacao.SelectedValue;
            // IP and key are required only for TCP_IP. The CPF is always required.
            if (tipoComunicacao == GartaRoConfiguracao.TipoDeComunicacao.TCP_IP)
            {
                if (String.IsNullOrEmpty(txtIP.Text))
                {
                    Extensions.Mensagem("Preencha o campo IP corretamente", MessageBoxIcon.Warning);
                    txtIP.Focus();
                    return false;
                }

                if (String.IsNullOrEmpty(txtCHAVE.Text))
                {
                    Extensions.Mensagem("Preencha o campo Chave corretamente", MessageBoxIcon.Warning);
                    txtCHAVE.Focus();
                    return false;
                }
            }

            // Only emptiness is checked here. The 11-character limit comes from the box's
            // MaxLength.
            if (String.IsNullOrEmpty(txtCPF.Text))
            {
                Extensions.Mensagem("Preencha o campo CPF corretamente", MessageBoxIcon.Warning);
                txtCPF.Focus();
                return false;
            }

            // The port is stored as typed. For example, "01001" keeps its leading zero, although
            // it parses to 1001.
            m_configuracao.Ip = txtIP.Text;
            m_configuracao.Chave = txtCHAVE.Text;
            m_configuracao.Porta = txtPORTA.Text;
            m_configuracao.Cpf = txtCPF.Text;
            // Copied without any check, so any text up to the box's eight characters is stored.
            m_configuracao.UltimoNsr = txtULTIMO_NSR.Text;
            // Stored as the string "1" or "0", not as a bool.
            m_configuracao.UsarProvisorio = chkNPROVISORIO.Checked ? "1" : "0";
            m_configuracao.ModeloEquipamento = (GartaRoConfiguracao.ModeloDeEquipamento)(byte)cboModelo.SelectedIndex;
            m_configuracao.TipoComunicacao = tipoComunicacao;
            // The PIN origin is taken from SelectedIndex here, while CarregarDados restores it
            // through SelectedValue. Both agree as long as the rows follow enum order from zero.
            m_configuracao.OrigemPIN = (GartaRoConfiguracao.OrigemNumeroPIN)(byte)cboOrigemPIN.SelectedIndex;

            return true;
        }

        /// <summary>
        /// Returns false only when VerificarDatas rejects the dates. When the box is unchecked it
        /// always succeeds and clears both stored values, which CarregarDados later reads as no
        /// daylight saving.
        /// </summary>
        private Boolean SetarDatas()
        {
            if (chkENVIAR_HORARIO_VERAO.Checked)
            {
                // Joins the date mask and the time mask with a space, giving text that
                // DateTime.Parse reads in the current culture.
                var inicio = $"{mskVERAO_DATA_INI.Text} {mskVERAO_HORA_INI.Text}";
                var fim = $"{mskVERAO_DATA_FIM.Text} {mskVERAO_HORA_FIM.Text}";

                if (!VerificarDatas(inicio, fim))
                    return false;

                // Parse cannot throw here, because VerificarDatas has just run TryParse on the
                // same strings in the same culture.
                var horarioInicio = DateTime.Parse(inicio);
                var horarioFim = DateTime.Parse(fim);

                // Values are normalised to FORMATO_DATA_COMPLETA whatever spacing the masks
                // produced.
                m_configuracao.HorarioVeraoInicio = horarioInicio.ToString(FORMATO_DATA_COMPLETA);
                m_configuracao.HorarioVeraoFim = horarioFim.ToString(FORMATO_DATA_COMPLETA);
            }
            else
            {
                m_configuracao.HorarioVeraoInicio = string.Empty;
                m_configuracao.HorarioVeraoFim = string.Empty;
            }

            return true;
        }

        /// <summary>
        /// Start is checked before end, and each failure shows its own message. Equal start and end
        /// are accepted.
        /// </summary>
        private Boolean VerificarDatas(string dataInicio, string dataFim)
        {
            DateTime dtInicio;
            DateTime dtFim;

            // Both values are parsed before anything is reported, but only the first failure gets
            // a message.
            Boolean inicioValido = DateTime.TryParse(dataInicio, out dtInicio);
            Boolean fimValido = DateTime.TryParse(dataFim, out dtFim);

            if (!inicioValido)
            {
                Extensions.Mensagem("Preencha a data inicial do horário de verão corretamente", MessageBoxIcon.Warning);
                return false;
            }
            else if (!fimValido)
            {
                Extensions.Mensagem("Preencha a data final do horário de verão corretamente", MessageBoxIcon.Warning);
                return false;
            }
            else if (dtInicio > dtFim)
            {
                Extensions.Mensagem("A data inicial do horário de verão não pode ser maior do que a data final", MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds int and description tables from enum values, taking the descriptions from m_rw,
        /// and binds them to the model and PIN-origin combos.
        /// </summary>
        private void EncherCombos()
        {
            DataTable tabela = new DataTable();
            // Rows add a byte into this int column. DataTable stores it as int, which is why the
            // handlers unbox SelectedValue as int.
            tabela.Columns.Add("valor", typeof(int));
            tabela.Columns.Add("descricao", typeof(string));

            foreach (GartaRoConfiguracao.ModeloDeEquipamento modelo in Enum.GetValues(typeof(GartaRoConfiguracao.ModeloDeEquipamento)))
            {
                // RWInnerBlue671 is offered only when EhBlue671 is set. Every other model is
                // always listed.
                if (modelo != GartaRoConfiguracao.ModeloDeEquipamento.RWInnerBlue671 || GartaRoConfiguracao.EhBlue671)
                {
                    // Convert.ToByte requires every enum value to fit in 0–255.
                    tabela.Rows.Add(Convert.ToByte(modelo), m_rw.RetornaDescricaoValorEnum(modelo));
                }
            }

            cboModelo.DisplayMember = "descricao";
            cboModelo.ValueMember = "valor";
            // DataSource is assigned after DisplayMember and ValueMember, so the combo binds once
            // with both members already set.
            cboModelo.DataSource = tabela;

            DataTable origem = new DataTable();
            origem.Columns.Add("valor", typeof(int));
            origem.Columns.Add("descricao", typeof(string));

            foreach(GartaRoConfiguracao.OrigemNumeroPIN origemNumeroPIN in Enum.GetValues(typeof(GartaRoConfiguracao.OrigemNumeroPIN)))
            {
                // Every PIN origin is listed, and each must also fit in a byte.
                origem.Rows.Add(Convert.ToByte(origemNumeroPIN), m_rw.RetornaDescricaoValorEnum(origemNumeroPIN));
            }

            cboOrigemPIN.DisplayMember = "descricao";
            cboOrigemPIN.ValueMember = "valor";
            cboOrigemPIN.DataSource = origem;
        }

        /// <summary>
        /// Rebuilt on every model change, so the previous communication selection is lost.
        /// CarregarDados reassigns the saved type after calling this.
        /// </summary>
        private void EncherCombosTipoComunicacao(GartaRoConfiguracao.ModeloDeEquipamento modeloSelecionado)
        {
            DataTable tabela = new DataTable();
            tabela.Columns.Add("valor", typeof(int));
            tabela.Columns.Add("descricao", typeof(string));

            foreach (GartaRoConfiguracao.TipoDeComunicacao tipoComunicacao in Enum.GetValues(typeof(GartaRoConfiguracao.TipoDeComunicacao)))
            {
                // RWPoint2000 is never offered USB. Every other model gets every communication
                // type.
                if (modeloSelecionado != GartaRoConfiguracao.ModeloDeEquipamento.RWPoint2000 ||
                    tipoComunicacao != GartaRoConfiguracao.TipoDeComunicacao.USB)
                {
                    tabela.Rows.Add(Convert.ToByte(tipoComunicacao), m_rw.RetornaDescricaoValorEnum(tipoComunicacao));
                }
            }

            cboComunicacao.DisplayMember = "descricao";
            cboComunicacao.ValueMember = "valor";
            cboComunicacao.DataSource = tabela;
        }

        private void cboModelo_SelectedIndexChanged(object sender, EventArgs e)
            => EncherCombosTipoComunicacao((GartaRoConfiguracao.ModeloDeEquipamento)(byte)cboModelo.SelectedIndex);

        private void cboOrigemPIN_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The tip is shown only for the Identificador origin, whatever the communication type.
            lblDICA.Visible = ((byte)(int)cboOrigemPIN.SelectedValue == (byte)GartaRoConfiguracao.OrigemNumeroPIN.Identificador);
            // cboOrigemPIN is bound in EncherCombos while cboComunicacao has no data yet.
            // SelectedValue is null at that point.
            if (cboComunicacao.SelectedValue != null)
            {
                // The rebuild link appears only for the automatic PIN origin over USB.
                // cboComunicacao_SelectedIndexChanged applies the same rule when the type changes.
                lnkREFAZERMEMORIA.Visible = ((byte)(int)cboOrigemPIN.SelectedValue == (byte)GartaRoConfiguracao.OrigemNumeroPIN.Automatico &&
                                             (byte)(int)cboComunicacao.SelectedValue == (byte)GartaRoConfiguracao.TipoDeComunicacao.USB);
            }
        }

        private void cboComunicacao_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is null while the combo has no rows, or during rebinding when the
            // model changes.
            if (cboComunicacao.SelectedValue == null)
                return;

            // For USB the network fields and both device buttons are disabled directly, with plain
            // assignments outside the lock list.
            if ((byte)(int)cboComunicacao.SelectedValue == (byte)GartaRoConfiguracao.TipoDeComunicacao.USB)
            {
                txtIP.Enabled = false;
                txtPORTA.Enabled = false;
                txtCHAVE.Enabled = false;
                btnENVIAR.Enabled = false;
                btnRECEBER.Enabled = false;
                chkENVIAR_HORARIO_VERAO.Enabled = false;
                // Unchecking fires CheckedChanged, which clears the daylight-saving fields. Send
                // and receive stay disabled for USB.
                chkENVIAR_HORARIO_VERAO.Checked = false;
                // Visibility is separate from Enabled, so locking and unlocking controls never
                // shows this link again.
                lnkAPAGARFUNCIONARIOS.Visible = false;
                // There is no null check on cboOrigemPIN here. EncherCombos binds it before
                // cboComunicacao is filled, so it already has a value.
                lnkREFAZERMEMORIA.Visible = ((byte)(int)cboOrigemPIN.SelectedValue == (byte)GartaRoConfiguracao.OrigemNumeroPIN.Automatico);
            }
            else
            {
                txtIP.Enabled = true;
                txtPORTA.Enabled = true;
                txtCHAVE.Enabled = true;
                btnENVIAR.Enabled = true;
                btnRECEBER.Enabled = true;
                // The box becomes usable again but stays unchecked, so the dates cleared while USB
                // was selected must be entered again.
                chkENVIAR_HORARIO_VERAO.Enabled = true;
                lnkAPAGARFUNCIONARIOS.Visible = true;
                lnkREFAZERMEMORIA.Visible = false;
            }
        }

        /// <summary>
        /// Runs on the UI thread with no panel and no locking, so the form does not respond until
        /// the m_rw call returns.
        /// </summary>
        private void lnkREFAZERMEMORIA_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Yes imports a clock employee file as the base. No deletes the code memory file.
            // Cancel does nothing.
            var retorno = MessageBox.Show("Esta operação irá refazer a memória de códigos dos funcionários. Deseja utilizar um arquivo de funcionários do relógio para servir de base?", "RW iPointLine", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            try
            {
                if (retorno == DialogResult.Yes)
                {
                    // Asks for a BIN-type file. The dialog's result alone decides whether anything
                    // is imported.
                    string arquivo = Extensions.SelecionarArquivo(GartaRoConfiguracao.TipoDeArquivo.BIN);

                    // A null or empty path leaves the memory file untouched.
                    if (String.IsNullOrEmpty(arquivo))
                        return;

                    this.m_rw.ArquivoRWToArquivoMemPIN(arquivo);
                    Extensions.Mensagem("Arquivo de memória de códigos importado com êxito!", MessageBoxIcon.Asterisk);
                }
                else if (retorno == DialogResult.No)
                {
                    this.m_rw.RemoverArquivoMemPIN();
                    Extensions.Mensagem("Arquivo de memória de códigos apagado com êxito!", MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception)
            {
                // Every failure, including one during file selection, gets the same generic
                // message.
                Extensions.Mensagem("Houve um erro ao executar a operação.", MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Invalid daylight-saving dates therefore stop this operation as well, before the
        /// confirmation is asked.
        /// </summary>
        private void lnkAPAGARFUNCIONARIOS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Validates the form and copies its values into m_configuracao before the device is
            // contacted.
            if (!SetarDatas() || !SetarValoresInformados())
                return;

            // Only Yes contacts the device. With No the device is untouched, but m_configuracao
            // already holds the validated values.
            if (MessageBox.Show("Este procedimento irá apagar todos os funcionários do equipamento. Deseja continuar?", "RW iPointline", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                pnlCOMUNICANDO.Visible = true;
                TravarControles();

                m_comunicacao = new Thread(LimparFuncionariosEquipamento);
                m_comunicacao.Start();

                while (m_comunicacao.IsAlive)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                // Same wait loop as Send and Receive: the UI keeps painting, but this handler
                // returns only after LimparFuncionariosEquipamento has ended.
                DestravarControles();

                pnlCOMUNICANDO.Visible = false;
            }
        }

        /// <summary>
        /// Worker body. Catching everything keeps an unhandled exception on this thread from ending
        /// the whole process.
        /// </summary>
        private void LimparFuncionariosEquipamento()
        {
            try
            {
                this.m_rw.LimparFuncionariosEquipamento();
                Extensions.Mensagem("Funcionários removidos com sucesso", MessageBoxIcon.Asterisk);
            }
            catch (GartaRoComunicacaoException exc)
            {
                Extensions.Mensagem(exc.Message, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                Extensions.Mensagem("Houve um erro ao executar a operação.", MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Never assigned by InitializeComponent, so it stays null and Dispose only calls the base
        /// implementation.
        /// </summary>
        private System.ComponentModel.IContainer components;
        internal secBOTAO btnCANCELAR;
        internal PictureBox PictureBox1;
        internal secBOTAO btnCONCLUIR;
        internal Label lblTITULO;
        internal secPANEL pnlDADOS;
        internal secTEXT txtCHAVE;
        internal secMASKED mskVERAO_HORA_FIM;
        internal secFLATBOTAO btnVERAO_DATA_FIM;
        internal Label Label3;
        internal secMASKED mskVERAO_DATA_FIM;
        internal secMASKED mskVERAO_HORA_INI;
        internal secFLATBOTAO btnVERAO_DATA_INI;
        internal Label Label2;
        internal secMASKED mskVERAO_DATA_INI;
        internal secTEXT txtCPF;
        internal secTEXT txtIP;
        internal Label lblCPF;
        internal Label lblIP;
        internal secFLATBOTAO btnRECEBER;
        internal secFLATBOTAO btnENVIAR;
        internal secTEXT txtPORTA;
        internal Label label4;
        internal secPANEL pnlCOMUNICANDO;
        internal ProgressBar prbCOMUNICANDO;
        internal Label lblCOMUNICANDO;
        /// <summary>
        /// A single calendar shared by both date buttons, placed on the form rather than inside
        /// pnlDADOS.
        /// </summary>
        internal MonthCalendar mc;
        internal Label lblSTATUS;
        /// <summary>
        /// Its checked state drives SetarDatas, EnviarHorarioVerao and the enabling of the six date
        /// inputs.
        /// </summary>
        private CheckBox chkENVIAR_HORARIO_VERAO;
        private Panel pnlHORARIO_VERAO;
        internal secTEXT txtULTIMO_NSR;
        internal Label label1;
        private CheckBox chkNPROVISORIO;
        internal Label label5;
        internal Label label6;
        private secCOMBOBOX cboModelo;
        private secCOMBOBOX cboComunicacao;
        private secCOMBOBOX cboOrigemPIN;
        internal Label label7;
        private Label lblDICA;
        /// <summary>
        /// Both links are locked during communication through the LinkLabel entry in the lock list.
        /// The combo handlers set their visibility.
        /// </summary>
        private LinkLabel lnkAPAGARFUNCIONARIOS;
        private LinkLabel lnkREFAZERMEMORIA;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs from the constructor, before Load. Each property is set before its event is
        /// attached, so chkENVIAR_HORARIO_VERAO starts checked and txtPORTA gets its text without
        /// running their handlers. pnlHORARIO_VERAO is added to pnlDADOS last, which places it
        /// behind the date controls it overlaps.
        /// </summary>
        private void InitializeComponent()
        {
            Label lblCHAVE;
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCONFIG));
            btnCANCELAR = new secBOTAO();
            PictureBox1 = new PictureBox();
            btnCONCLUIR = new secBOTAO();
            lblTITULO = new Label();
            pnlDADOS = new secPANEL();
            lnkAPAGARFUNCIONARIOS = new LinkLabel();
            lnkREFAZERMEMORIA = new LinkLabel();
            lblDICA = new Label();
            cboOrigemPIN = new secCOMBOBOX();
            label7 = new Label();
            cboModelo = new secCOMBOBOX();
            cboComunicacao = new secCOMBOBOX();
            label5 = new Label();
            label6 = new Label();
            chkNPROVISORIO = new CheckBox();
            txtULTIMO_NSR = new secTEXT();
            label1 = new Label();
            chkENVIAR_HORARIO_VERAO = new CheckBox();
            txtPORTA = new secTEXT();
            label4 = new Label();
            txtCHAVE = new secTEXT();
            mskVERAO_HORA_FIM = new secMASKED();
            btnVERAO_DATA_FIM = new secFLATBOTAO();
            Label3 = new Label();
            mskVERAO_DATA_FIM = new secMASKED();
            mskVERAO_HORA_INI = new secMASKED();
            btnVERAO_DATA_INI = new secFLATBOTAO();
            Label2 = new Label();
            mskVERAO_DATA_INI = new secMASKED();
            txtCPF = new secTEXT();
            txtIP = new secTEXT();
            lblCPF = new Label();
            lblIP = new Label();
            pnlHORARIO_VERAO = new Panel();
            btnRECEBER = new secFLATBOTAO();
            btnENVIAR = new secFLATBOTAO();
            pnlCOMUNICANDO = new secPANEL();
            prbCOMUNICANDO = new ProgressBar();
            lblCOMUNICANDO = new Label();
            mc = new MonthCalendar();
            lblSTATUS = new Label();
            lblCHAVE = new Label();
            ((System.ComponentModel.ISupportInitialize)PictureBox1).BeginInit();
            pnlDADOS.SuspendLayout();
            pnlCOMUNICANDO.SuspendLayout();
            SuspendLayout();
            // 
            // lblCHAVE
            // 
            lblCHAVE.AutoSize = true;
            lblCHAVE.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblCHAVE.ForeColor = Color.FromArgb(83, 85, 100);
            lblCHAVE.Location = new Point(13, 132);
            lblCHAVE.Name = "lblCHAVE";
            lblCHAVE.Size = new Size(44, 13);
            lblCHAVE.TabIndex = 168;
            lblCHAVE.Text = "Chave";
            // 
            // btnCANCELAR
            // 
            btnCANCELAR.Anchor = AnchorStyles.None;
            btnCANCELAR.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnCANCELAR.Location = new Point(116, 481);
            btnCANCELAR.Name = "btnCANCELAR";
            btnCANCELAR.Size = new Size(98, 20);
            btnCANCELAR.TabIndex = 2;
            btnCANCELAR.Text = "Cancelar";
            btnCANCELAR.UseVisualStyleBackColor = true;
            btnCANCELAR.Click += btnCANCELAR_Click;
            // 
            // PictureBox1
            // 
            PictureBox1.BackColor = Color.Transparent;
            PictureBox1.Image = (Image)resources.GetObject("PictureBox1.Image");
            PictureBox1.Location = new Point(9, 9);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new Size(37, 32);
            PictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            PictureBox1.TabIndex = 140;
            PictureBox1.TabStop = false;
            // 
            // btnCONCLUIR
            // 
            btnCONCLUIR.Anchor = AnchorStyles.None;
            btnCONCLUIR.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnCONCLUIR.Location = new Point(12, 481);
            btnCONCLUIR.Name = "btnCONCLUIR";
            btnCONCLUIR.Size = new Size(98, 20);
            btnCONCLUIR.TabIndex = 1;
            btnCONCLUIR.Text = "Concluir";
            btnCONCLUIR.UseVisualStyleBackColor = true;
            btnCONCLUIR.Click += btnCONCLUIR_Click;
            // 
            // lblTITULO
            // 
            lblTITULO.AutoSize = true;
            lblTITULO.Font = new Font("Verdana", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblTITULO.Location = new Point(54, 23);
            lblTITULO.Name = "lblTITULO";
            lblTITULO.Size = new Size(87, 18);
            lblTITULO.TabIndex = 141;
            lblTITULO.Text = "GarbeVo |";
            // 
            // pnlDADOS
            // 
            pnlDADOS.BackColor = Color.White;
            pnlDADOS.Controls.Add(lnkAPAGARFUNCIONARIOS);
            pnlDADOS.Controls.Add(lnkREFAZERMEMORIA);
            pnlDADOS.Controls.Add(lblDICA);
            pnlDADOS.Controls.Add(cboOrigemPIN);
            pnlDADOS.Controls.Add(label7);
            pnlDADOS.Controls.Add(cboModelo);
            pnlDADOS.Controls.Add(cboComunicacao);
            pnlDADOS.Controls.Add(label5);
            pnlDADOS.Controls.Add(label6);
            pnlDADOS.Controls.Add(chkNPROVISORIO);
            pnlDADOS.Controls.Add(txtULTIMO_NSR);
            pnlDADOS.Controls.Add(label1);
            pnlDADOS.Controls.Add(chkENVIAR_HORARIO_VERAO);
            pnlDADOS.Controls.Add(txtPORTA);
            pnlDADOS.Controls.Add(label4);
            pnlDADOS.Controls.Add(txtCHAVE);
            pnlDADOS.Controls.Add(lblCHAVE);
            pnlDADOS.Controls.Add(mskVERAO_HORA_FIM);
            pnlDADOS.Controls.Add(btnVERAO_DATA_FIM);
            pnlDADOS.Controls.Add(Label3);
            pnlDADOS.Controls.Add(mskVERAO_DATA_FIM);
            pnlDADOS.Controls.Add(mskVERAO_HORA_INI);
            pnlDADOS.Controls.Add(btnVERAO_DATA_INI);
            pnlDADOS.Controls.Add(Label2);
            pnlDADOS.Controls.Add(mskVERAO_DATA_INI);
            pnlDADOS.Controls.Add(txtCPF);
            pnlDADOS.Controls.Add(txtIP);
            pnlDADOS.Controls.Add(lblCPF);
            pnlDADOS.Controls.Add(lblIP);
            pnlDADOS.Controls.Add(pnlHORARIO_VERAO);
            pnlDADOS.Location = new Point(12, 49);
            pnlDADOS.Name = "pnlDADOS";
            pnlDADOS.Size = new Size(725, 423);
            pnlDADOS.TabIndex = 0;
            // 
            // lnkAPAGARFUNCIONARIOS
            // 
            lnkAPAGARFUNCIONARIOS.AutoSize = true;
            lnkAPAGARFUNCIONARIOS.Location = new Point(483, 326);
            lnkAPAGARFUNCIONARIOS.Name = "lnkAPAGARFUNCIONARIOS";
            lnkAPAGARFUNCIONARIOS.Size = new Size(217, 13);
            lnkAPAGARFUNCIONARIOS.TabIndex = 182;
            lnkAPAGARFUNCIONARIOS.TabStop = true;
            lnkAPAGARFUNCIONARIOS.Text = "Apagar funcionários do equipamento";
            lnkAPAGARFUNCIONARIOS.LinkClicked += lnkAPAGARFUNCIONARIOS_LinkClicked;
            // 
            // lnkREFAZERMEMORIA
            // 
            lnkREFAZERMEMORIA.AutoSize = true;
            lnkREFAZERMEMORIA.Location = new Point(438, 304);
            lnkREFAZERMEMORIA.Name = "lnkREFAZERMEMORIA";
            lnkREFAZERMEMORIA.Size = new Size(262, 13);
            lnkREFAZERMEMORIA.TabIndex = 181;
            lnkREFAZERMEMORIA.TabStop = true;
            lnkREFAZERMEMORIA.Text = "Refazer memória de códigos de funcionários";
            lnkREFAZERMEMORIA.LinkClicked += lnkREFAZERMEMORIA_LinkClicked;
            // 
            // lblDICA
            // 
            lblDICA.AutoSize = true;
            lblDICA.BackColor = SystemColors.Info;
            lblDICA.BorderStyle = BorderStyle.FixedSingle;
            lblDICA.Location = new Point(171, 352);
            lblDICA.MaximumSize = new Size(325, 200);
            lblDICA.Name = "lblDICA";
            lblDICA.Size = new Size(302, 28);
            lblDICA.TabIndex = 180;
            lblDICA.Text = "Ao utilizar essa opção, o Nº Provisorio passa a ser usado para os cartões";
            // 
            // cboOrigemPIN
            // 
            cboOrigemPIN.DropDownStyle = ComboBoxStyle.DropDownList;
            cboOrigemPIN.FormattingEnabled = true;
            cboOrigemPIN.Location = new Point(171, 323);
            cboOrigemPIN.Name = "cboOrigemPIN";
            cboOrigemPIN.Size = new Size(156, 21);
            cboOrigemPIN.TabIndex = 178;
            cboOrigemPIN.SelectedIndexChanged += cboOrigemPIN_SelectedIndexChanged;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label7.ForeColor = Color.FromArgb(83, 85, 100);
            label7.Location = new Point(13, 326);
            label7.Name = "label7";
            label7.Size = new Size(106, 26);
            label7.TabIndex = 179;
            label7.Text = "Código do\r\nFuncionário (PIN)";
            // 
            // cboModelo
            // 
            cboModelo.DropDownStyle = ComboBoxStyle.DropDownList;
            cboModelo.FormattingEnabled = true;
            cboModelo.Location = new Point(171, 17);
            cboModelo.Name = "cboModelo";
            cboModelo.Size = new Size(156, 21);
            cboModelo.TabIndex = 0;
            cboModelo.SelectedIndexChanged += cboModelo_SelectedIndexChanged;
            // 
            // cboComunicacao
            // 
            cboComunicacao.DropDownStyle = ComboBoxStyle.DropDownList;
            cboComunicacao.FormattingEnabled = true;
            cboComunicacao.Location = new Point(171, 45);
            cboComunicacao.Name = "cboComunicacao";
            cboComunicacao.Size = new Size(156, 21);
            cboComunicacao.TabIndex = 1;
            cboComunicacao.SelectedIndexChanged += cboComunicacao_SelectedIndexChanged;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label5.ForeColor = Color.FromArgb(83, 85, 100);
            label5.Location = new Point(13, 48);
            label5.Name = "label5";
            label5.Size = new Size(84, 13);
            label5.TabIndex = 177;
            label5.Text = "Comunicação";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label6.ForeColor = Color.FromArgb(83, 85, 100);
            label6.Location = new Point(13, 20);
            label6.Name = "label6";
            label6.Size = new Size(47, 13);
            label6.TabIndex = 176;
            label6.Text = "Modelo";
            // 
            // chkNPROVISORIO
            // 
            chkNPROVISORIO.AutoSize = true;
            chkNPROVISORIO.Location = new Point(16, 393);
            chkNPROVISORIO.Name = "chkNPROVISORIO";
            chkNPROVISORIO.Size = new Size(371, 17);
            chkNPROVISORIO.TabIndex = 14;
            chkNPROVISORIO.Text = "Usar Nº Provisório para cadastro de cartões de proximidade";
            chkNPROVISORIO.UseVisualStyleBackColor = true;
            // 
            // txtULTIMO_NSR
            // 
            txtULTIMO_NSR.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtULTIMO_NSR.ForeColor = Color.FromArgb(83, 85, 100);
            txtULTIMO_NSR.Location = new Point(171, 296);
            txtULTIMO_NSR.MaxLength = 8;
            txtULTIMO_NSR.Name = "txtULTIMO_NSR";
            txtULTIMO_NSR.Size = new Size(65, 21);
            txtULTIMO_NSR.TabIndex = 13;
            txtULTIMO_NSR.Text = "0";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label1.ForeColor = Color.FromArgb(83, 85, 100);
            label1.Location = new Point(13, 299);
            label1.Name = "label1";
            label1.Size = new Size(127, 13);
            label1.TabIndex = 174;
            label1.Text = "Último NSR Recebido";
            // 
            // chkENVIAR_HORARIO_VERAO
            // 
            chkENVIAR_HORARIO_VERAO.AutoSize = true;
            chkENVIAR_HORARIO_VERAO.Checked = true;
            chkENVIAR_HORARIO_VERAO.CheckState = CheckState.Checked;
            chkENVIAR_HORARIO_VERAO.Location = new Point(16, 194);
            chkENVIAR_HORARIO_VERAO.Name = "chkENVIAR_HORARIO_VERAO";
            chkENVIAR_HORARIO_VERAO.Size = new Size(162, 17);
            chkENVIAR_HORARIO_VERAO.TabIndex = 6;
            chkENVIAR_HORARIO_VERAO.Text = "Enviar horário de verão";
            chkENVIAR_HORARIO_VERAO.UseVisualStyleBackColor = true;
            chkENVIAR_HORARIO_VERAO.CheckedChanged += chkENVIAR_HORARIO_VERAO_CheckedChanged;
            // 
            // txtPORTA
            // 
            txtPORTA.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtPORTA.ForeColor = Color.FromArgb(83, 85, 100);
            txtPORTA.Location = new Point(171, 101);
            txtPORTA.MaxLength = 5;
            txtPORTA.Name = "txtPORTA";
            txtPORTA.Size = new Size(65, 21);
            txtPORTA.TabIndex = 3;
            txtPORTA.Text = "1001";
            txtPORTA.TextChanged += txtPORTA_TextChanged;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label4.ForeColor = Color.FromArgb(83, 85, 100);
            label4.Location = new Point(13, 104);
            label4.Name = "label4";
            label4.Size = new Size(37, 13);
            label4.TabIndex = 170;
            label4.Text = "Porta";
            // 
            // txtCHAVE
            // 
            txtCHAVE.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtCHAVE.ForeColor = Color.FromArgb(83, 85, 100);
            txtCHAVE.Location = new Point(171, 129);
            txtCHAVE.MaxLength = 95;
            txtCHAVE.Name = "txtCHAVE";
            txtCHAVE.Size = new Size(537, 21);
            txtCHAVE.TabIndex = 4;
            txtCHAVE.Text = "<CHAVE_DO_EQUIPAMENTO>";
            // 
            // mskVERAO_HORA_FIM
            // 
            mskVERAO_HORA_FIM.ForeColor = Color.FromArgb(83, 85, 100);
            mskVERAO_HORA_FIM.Location = new Point(285, 254);
            mskVERAO_HORA_FIM.Mask = "##:##";
            mskVERAO_HORA_FIM.Name = "mskVERAO_HORA_FIM";
            mskVERAO_HORA_FIM.Size = new Size(42, 21);
            mskVERAO_HORA_FIM.TabIndex = 12;
            mskVERAO_HORA_FIM.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
            mskVERAO_HORA_FIM.ValidatingType = typeof(DateTime);
            // 
            // btnVERAO_DATA_FIM
            // 
            btnVERAO_DATA_FIM.BackColor = Color.Transparent;
            btnVERAO_DATA_FIM.BackgroundImageLayout = ImageLayout.Center;
            btnVERAO_DATA_FIM.FlatAppearance.BorderSize = 0;
            btnVERAO_DATA_FIM.FlatAppearance.MouseDownBackColor = Color.FromArgb(144, 200, 232);
            btnVERAO_DATA_FIM.FlatAppearance.MouseOverBackColor = Color.FromArgb(216, 232, 240);
            btnVERAO_DATA_FIM.FlatStyle = FlatStyle.Flat;
            btnVERAO_DATA_FIM.Image = (Image)resources.GetObject("btnVERAO_DATA_FIM.Image");
            btnVERAO_DATA_FIM.Location = new Point(248, 254);
            btnVERAO_DATA_FIM.Margin = new Padding(0);
            btnVERAO_DATA_FIM.Name = "btnVERAO_DATA_FIM";
            btnVERAO_DATA_FIM.Size = new Size(21, 21);
            btnVERAO_DATA_FIM.TabIndex = 11;
            btnVERAO_DATA_FIM.TabStop = false;
            btnVERAO_DATA_FIM.UseVisualStyleBackColor = false;
            btnVERAO_DATA_FIM.Click += btnVERAO_DATA_FIM_Click;
            // 
            // Label3
            // 
            Label3.AutoSize = true;
            Label3.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label3.ForeColor = Color.FromArgb(83, 85, 100);
            Label3.Location = new Point(13, 258);
            Label3.Name = "Label3";
            Label3.Size = new Size(127, 13);
            Label3.TabIndex = 165;
            Label3.Text = "Fim horário de verão";
            // 
            // mskVERAO_DATA_FIM
            // 
            mskVERAO_DATA_FIM.ForeColor = Color.FromArgb(83, 85, 100);
            mskVERAO_DATA_FIM.Location = new Point(171, 254);
            mskVERAO_DATA_FIM.Mask = "##/##/####";
            mskVERAO_DATA_FIM.Name = "mskVERAO_DATA_FIM";
            mskVERAO_DATA_FIM.Size = new Size(74, 21);
            mskVERAO_DATA_FIM.TabIndex = 10;
            mskVERAO_DATA_FIM.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
            mskVERAO_DATA_FIM.ValidatingType = typeof(DateTime);
            // 
            // mskVERAO_HORA_INI
            // 
            mskVERAO_HORA_INI.ForeColor = Color.FromArgb(83, 85, 100);
            mskVERAO_HORA_INI.Location = new Point(285, 223);
            mskVERAO_HORA_INI.Mask = "##:##";
            mskVERAO_HORA_INI.Name = "mskVERAO_HORA_INI";
            mskVERAO_HORA_INI.Size = new Size(42, 21);
            mskVERAO_HORA_INI.TabIndex = 9;
            mskVERAO_HORA_INI.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
            mskVERAO_HORA_INI.ValidatingType = typeof(DateTime);
            // 
            // btnVERAO_DATA_INI
            // 
            btnVERAO_DATA_INI.BackColor = Color.Transparent;
            btnVERAO_DATA_INI.BackgroundImageLayout = ImageLayout.Center;
            btnVERAO_DATA_INI.FlatAppearance.BorderSize = 0;
            btnVERAO_DATA_INI.FlatAppearance.MouseDownBackColor = Color.FromArgb(144, 200, 232);
            btnVERAO_DATA_INI.FlatAppearance.MouseOverBackColor = Color.FromArgb(216, 232, 240);
            btnVERAO_DATA_INI.FlatStyle = FlatStyle.Flat;
            btnVERAO_DATA_INI.Image = (Image)resources.GetObject("btnVERAO_DATA_INI.Image");
            btnVERAO_DATA_INI.Location = new Point(248, 223);
            btnVERAO_DATA_INI.Margin = new Padding(0);
            btnVERAO_DATA_INI.Name = "btnVERAO_DATA_INI";
            btnVERAO_DATA_INI.Size = new Size(21, 21);
            btnVERAO_DATA_INI.TabIndex = 8;
            btnVERAO_DATA_INI.TabStop = false;
            btnVERAO_DATA_INI.UseVisualStyleBackColor = false;
            btnVERAO_DATA_INI.Click += btnVERAO_DATA_INI_Click;
            // 
            // Label2
            // 
            Label2.AutoSize = true;
            Label2.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label2.ForeColor = Color.FromArgb(83, 85, 100);
            Label2.Location = new Point(13, 226);
            Label2.Name = "Label2";
            Label2.Size = new Size(138, 13);
            Label2.TabIndex = 163;
            Label2.Text = "Início horário de verão";
            // 
            // mskVERAO_DATA_INI
            // 
            mskVERAO_DATA_INI.ForeColor = Color.FromArgb(83, 85, 100);
            mskVERAO_DATA_INI.Location = new Point(171, 223);
            mskVERAO_DATA_INI.Mask = "##/##/####";
            mskVERAO_DATA_INI.Name = "mskVERAO_DATA_INI";
            mskVERAO_DATA_INI.Size = new Size(74, 21);
            mskVERAO_DATA_INI.TabIndex = 7;
            mskVERAO_DATA_INI.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
            mskVERAO_DATA_INI.ValidatingType = typeof(DateTime);
            // 
            // txtCPF
            // 
            txtCPF.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtCPF.ForeColor = Color.FromArgb(83, 85, 100);
            txtCPF.Location = new Point(171, 156);
            txtCPF.MaxLength = 11;
            txtCPF.Name = "txtCPF";
            txtCPF.Size = new Size(156, 21);
            txtCPF.TabIndex = 5;
            txtCPF.Text = "12345678909";
            // 
            // txtIP
            // 
            txtIP.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtIP.ForeColor = Color.FromArgb(83, 85, 100);
            txtIP.Location = new Point(171, 73);
            txtIP.MaxLength = 50;
            txtIP.Name = "txtIP";
            txtIP.Size = new Size(156, 21);
            txtIP.TabIndex = 2;
            txtIP.Text = "10.1.5.115";
            // 
            // lblCPF
            // 
            lblCPF.AutoSize = true;
            lblCPF.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblCPF.ForeColor = Color.FromArgb(83, 85, 100);
            lblCPF.Location = new Point(13, 159);
            lblCPF.Name = "lblCPF";
            lblCPF.Size = new Size(29, 13);
            lblCPF.TabIndex = 124;
            lblCPF.Text = "CPF";
            // 
            // lblIP
            // 
            lblIP.AutoSize = true;
            lblIP.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblIP.ForeColor = Color.FromArgb(83, 85, 100);
            lblIP.Location = new Point(13, 76);
            lblIP.Name = "lblIP";
            lblIP.Size = new Size(19, 13);
            lblIP.TabIndex = 123;
            lblIP.Text = "IP";
            // 
            // pnlHORARIO_VERAO
            // 
            pnlHORARIO_VERAO.Location = new Point(3, 185);
            pnlHORARIO_VERAO.Name = "pnlHORARIO_VERAO";
            pnlHORARIO_VERAO.Size = new Size(338, 102);
            pnlHORARIO_VERAO.TabIndex = 172;
            // 
            // btnRECEBER
            // 
            btnRECEBER.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRECEBER.Cursor = Cursors.Hand;
            btnRECEBER.FlatAppearance.BorderSize = 0;
            btnRECEBER.FlatAppearance.MouseDownBackColor = Color.FromArgb(144, 200, 232);
            btnRECEBER.FlatAppearance.MouseOverBackColor = Color.FromArgb(216, 232, 240);
            btnRECEBER.FlatStyle = FlatStyle.Flat;
            btnRECEBER.Image = Resources.receber;
            btnRECEBER.Location = new Point(633, 11);
            btnRECEBER.Name = "btnRECEBER";
            btnRECEBER.Size = new Size(104, 32);
            btnRECEBER.TabIndex = 4;
            btnRECEBER.TabStop = false;
            btnRECEBER.Text = "Receber";
            btnRECEBER.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnRECEBER.UseVisualStyleBackColor = true;
            btnRECEBER.Click += btnRECEBER_Click;
            // 
            // btnENVIAR
            // 
            btnENVIAR.Cursor = Cursors.Hand;
            btnENVIAR.FlatAppearance.BorderSize = 0;
            btnENVIAR.FlatAppearance.MouseDownBackColor = Color.FromArgb(144, 200, 232);
            btnENVIAR.FlatAppearance.MouseOverBackColor = Color.FromArgb(216, 232, 240);
            btnENVIAR.FlatStyle = FlatStyle.Flat;
            btnENVIAR.Image = Resources.enviar;
            btnENVIAR.Location = new Point(523, 12);
            btnENVIAR.Name = "btnENVIAR";
            btnENVIAR.Size = new Size(104, 32);
            btnENVIAR.TabIndex = 3;
            btnENVIAR.TabStop = false;
            btnENVIAR.Text = "Enviar";
            btnENVIAR.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnENVIAR.UseVisualStyleBackColor = true;
            btnENVIAR.Click += btnENVIAR_Click;
            // 
            // pnlCOMUNICANDO
            // 
            pnlCOMUNICANDO.Anchor = AnchorStyles.None;
            pnlCOMUNICANDO.Controls.Add(prbCOMUNICANDO);
            pnlCOMUNICANDO.Controls.Add(lblCOMUNICANDO);
            pnlCOMUNICANDO.Location = new Point(361, 458);
            pnlCOMUNICANDO.Name = "pnlCOMUNICANDO";
            pnlCOMUNICANDO.Size = new Size(290, 106);
            pnlCOMUNICANDO.TabIndex = 145;
            pnlCOMUNICANDO.Visible = false;
            // 
            // prbCOMUNICANDO
            // 
            prbCOMUNICANDO.Location = new Point(21, 56);
            prbCOMUNICANDO.MarqueeAnimationSpeed = 40;
            prbCOMUNICANDO.Name = "prbCOMUNICANDO";
            prbCOMUNICANDO.Size = new Size(246, 21);
            prbCOMUNICANDO.Style = ProgressBarStyle.Marquee;
            prbCOMUNICANDO.TabIndex = 79;
            // 
            // lblCOMUNICANDO
            // 
            lblCOMUNICANDO.Font = new Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblCOMUNICANDO.Location = new Point(3, 16);
            lblCOMUNICANDO.Name = "lblCOMUNICANDO";
            lblCOMUNICANDO.Size = new Size(284, 29);
            lblCOMUNICANDO.TabIndex = 78;
            lblCOMUNICANDO.Text = "Comunicando";
            lblCOMUNICANDO.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // mc
            // 
            mc.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            mc.Location = new Point(660, 276);
            mc.Name = "mc";
            mc.TabIndex = 171;
            mc.Visible = false;
            mc.DateSelected += mc_DateSelected;
            // 
            // lblSTATUS
            // 
            lblSTATUS.AutoSize = true;
            lblSTATUS.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblSTATUS.Location = new Point(147, 27);
            lblSTATUS.Name = "lblSTATUS";
            lblSTATUS.Size = new Size(89, 13);
            lblSTATUS.TabIndex = 172;
            lblSTATUS.Text = "Configurações";
            // 
            // frmCONFIG
            // 
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(235, 240, 246);
            ClientSize = new Size(749, 510);
            Controls.Add(lblSTATUS);
            Controls.Add(mc);
            Controls.Add(pnlCOMUNICANDO);
            Controls.Add(btnENVIAR);
            Controls.Add(btnRECEBER);
            Controls.Add(btnCANCELAR);
            Controls.Add(PictureBox1);
            Controls.Add(btnCONCLUIR);
            Controls.Add(lblTITULO);
            Controls.Add(pnlDADOS);
            Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ForeColor = Color.FromArgb(83, 85, 100);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "frmCONFIG";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "GarbeVo";
            Load += frmCONFIG_Load;
            ((System.ComponentModel.ISupportInitialize)PictureBox1).EndInit();
            pnlDADOS.ResumeLayout(false);
            pnlDADOS.PerformLayout();
            pnlCOMUNICANDO.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
