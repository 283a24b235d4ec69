/*
 * Reads punch records from a device, either from a user-chosen USB text file or over TCP/IP,
 * writes them to batidas.txt in the application folder, saves the configuration, and then exits
 * the application. Load must run first: it loads the configuration and creates the reader, and
 * both receive paths depend on them. A scheduled collection receives during Load and then closes
 * the form. Otherwise Shown runs the receive on a worker thread while the UI thread pumps
 * messages. Both the worker and the UI thread use the configuration and the reader.
 */
using DraveDex.Core;
using Secullum.ControlsNet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DraveDex.UI
{
    public class frmRECEBER : Form
    {
        /// <summary>
        /// Created in Load. Used only by the receive, which may run on the worker thread.
        /// </summary>
        private DraveDex.Core.DraveDex m_rw;
        /// <summary>
        /// Its TipoComunicacao chooses between the USB and TCP/IP paths, and SalvarUltimoNsr writes
        /// it back once the records file has been written.
        /// </summary>
        private GartaRoConfiguracao m_configuracao;
        /// <summary>
        /// Shown only polls it through IsAlive. Nothing else joins or stops it.
        /// </summary>
        private Thread m_comunicacao;
        private IContainer components;
        internal secBOTAO btnFechar;
        internal PictureBox PictureBox1;
        internal Label Label1;
        internal secPANEL Panel1;
        internal secPANEL pnlCOMUNICANDO;
        internal ProgressBar prbCOMUNICANDO;
        internal Label lblCOMUNICANDO;

        public frmRECEBER()
        {
            InitializeComponent();
        }

        private void frmRECEBER_Load(object sender, EventArgs e)
        {
            // This must come before CarregarDados and before any receive, because both receive
            // paths read TipoComunicacao.
            m_configuracao = GartaRoConfiguracao.CarregarArquivo();
            m_rw = new DraveDex.Core.DraveDex();

            CarregarDados();

            var agendamento = Agendamento.Load();
            // A scheduled collection runs during Load, before the form is shown, and only over
            // TCP/IP. No file path is needed.
            if (agendamento.Coleta && m_configuracao.TipoComunicacao == GartaRoConfiguracao.TipoDeComunicacao.TCP_IP)
            {
                ReceberRegistros(string.Empty);
            }

            // With any schedule set, the form closes without waiting for the user.
            if (agendamento.Any())
            {
                Close();
            }
        }

        private void frmRECEBER_Shown(object sender, EventArgs e)
        {
            // Mono raises Shown even when Load has already closed the form (a scheduled run); a
            // second receive would then find nothing new and delete the batidas.txt just written.
            if (IsDisposed) return;

            pnlCOMUNICANDO.Visible = true;
            string caminhoArquivoUSB = string.Empty;

            if (m_configuracao.TipoComunicacao == GartaRoConfiguracao.TipoDeComunicacao.USB)
            {
                // The file is picked here on the UI thread because a file dialog cannot run on the
                // worker thread.
                caminhoArquivoUSB = Extensions.SelecionarArquivo(GartaRoConfiguracao.TipoDeArquivo.TXT);
            }

            // The receive runs on its own thread while this loop pumps messages, so the marquee
            // keeps animating. The handler does not return until the thread ends.
            m_comunicacao = new Thread(() => ReceberRegistros(caminhoArquivoUSB));
            m_comunicacao.Start();
            // The loop checks every 50 ms whether the worker has ended. DoEvents handles paint and
            // input in between.
            while (m_comunicacao.IsAlive)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }

            pnlCOMUNICANDO.Visible = false;
        }

        private void btnFechar_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ReceberRegistros(string caminhoArquivoUsb)
        {
            try
            {
                List<Batida> batidas = null;
                if (m_configuracao.TipoComunicacao == GartaRoConfiguracao.TipoDeComunicacao.USB)
                {
                    // The path comes from the file selected in Shown. On the scheduled TCP/IP path
                    // the empty string passed here is never read.
                    batidas = m_rw.ReceberMarcacoesUSB(caminhoArquivoUsb);
                }
                else
                {
                    batidas = m_rw.ReceberMarcacoes();
                }

                SalvarArquivoBatidas(batidas);
                // The record number is stored only after the records file is written. If writing
                // throws, the stored number stays as it was.
                SalvarUltimoNsr();
            }
            catch (GartaRoComunicacaoException ex)
            {
                // Communication errors show their own message; anything else gets a generic one.
                Extensions.Mensagem(ex.Message, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                // The exception text is not shown, so for any non-communication failure the user
                // sees only this fixed message.
                Extensions.Mensagem("Houve um erro ao executar a comunicação.", MessageBoxIcon.Error);
            }
            finally
            {
                // The application always exits after one receive attempt, whether it succeeded or
                // failed.
                Application.Exit();
            }
        }

        /// <summary>
        /// Reads a quantity from the reader and shows it in an information message. As in
        /// ReceberRegistros, each outcome ends by exiting the application.
        /// </summary>
        private void ReceberPapelzinho()
        {
            try
            {
                int quantidade = m_rw.ReceberQuantidadePapel();
                Extensions.Mensagem(string.Format("O que faz mal é o papelzinho {0}", quantidade), MessageBoxIcon.Information);
            }
            catch (GartaRoComunicacaoException ex)
            {
                Extensions.Mensagem(ex.Message, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                Extensions.Mensagem("Houve um erro ao executar a comunicação.", MessageBoxIcon.Error);
            }
            finally
            {
                Application.Exit();
            }
        }

        private void SalvarArquivoBatidas(IEnumerable<Batida> batidas)
        {
            // An empty sequence deletes the file and returns before a writer is opened, so no
            // empty file is ever created.
            if (batidas.Count() == 0)
            {
                // With no records the file is removed instead of left holding the previous run's
                // punches.
                File.Delete(AppDomain.CurrentDomain.BaseDirectory + "batidas.txt");
                return;
            }

            // Passing false overwrites the file. Encoding.Default writes in the system ANSI code
            // page.
            using (StreamWriter stream = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "batidas.txt", false, Encoding.Default))
            {
                foreach (Batida batida in batidas)
                {
                    // Each record takes one line, in the text form that Batida.ToString produces.
                    stream.WriteLine(batida.ToString());
                }
            }
        }

        private void SalvarUltimoNsr()
        {
            // Writes the whole configuration object through SalvarArquivo. Nothing in this method
            // changes it first.
            m_configuracao.SalvarArquivo();
        }

        private void CarregarDados()
        {
            // Centers the hidden progress panel on the form so it is already positioned when Shown
            // makes it visible.
            pnlCOMUNICANDO.Centralizar(this);
        }

        protected override void Dispose(bool disposing)
        {
            // components can be null when the designer created nothing that needs disposal through
            // it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form's controls while layout is suspended. pnlCOMUNICANDO starts hidden and
        /// holds a marquee progress bar, and Shown makes it visible only while the worker thread
        /// runs.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmRECEBER));
            btnFechar = new secBOTAO();
            PictureBox1 = new PictureBox();
            Label1 = new Label();
            Panel1 = new secPANEL();
            pnlCOMUNICANDO = new secPANEL();
            prbCOMUNICANDO = new ProgressBar();
            lblCOMUNICANDO = new Label();
            ((ISupportInitialize)PictureBox1).BeginInit();
            pnlCOMUNICANDO.SuspendLayout();
            SuspendLayout();

            btnFechar.Anchor = AnchorStyles.None;
            btnFechar.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnFechar.Location = new Point(268, 211);
            btnFechar.Name = "btnFechar";
            btnFechar.Size = new Size(98, 20);
            btnFechar.TabIndex = 139;
            btnFechar.Text = "Fechar";
            btnFechar.UseVisualStyleBackColor = true;
            btnFechar.Click += new EventHandler(btnFechar_Click);

            PictureBox1.BackColor = Color.Transparent;
            PictureBox1.Image = (Image)resources.GetObject("PictureBox1.Image");
            PictureBox1.Location = new Point(9, 9);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new Size(37, 32);
            PictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            PictureBox1.TabIndex = 140;
            PictureBox1.TabStop = false;

            Label1.AutoSize = true;
            Label1.Font = new Font("Verdana", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            Label1.Location = new Point(54, 23);
            Label1.Name = "Label1";
            Label1.Size = new Size(74, 18);
            Label1.TabIndex = 141;
            Label1.Text = "GarbeVo";

            Panel1.BackColor = Color.White;
            Panel1.Location = new Point(12, 49);
            Panel1.Name = "Panel1";
            Panel1.Size = new Size(356, 151);
            Panel1.TabIndex = 142;

            pnlCOMUNICANDO.Anchor = AnchorStyles.None;
            pnlCOMUNICANDO.Controls.Add(prbCOMUNICANDO);
            pnlCOMUNICANDO.Controls.Add(lblCOMUNICANDO);
            pnlCOMUNICANDO.Location = new Point(44, 67);
            pnlCOMUNICANDO.Name = "pnlCOMUNICANDO";
            pnlCOMUNICANDO.Size = new Size(290, 106);
            pnlCOMUNICANDO.TabIndex = 147;
            pnlCOMUNICANDO.Visible = false;

            prbCOMUNICANDO.Location = new Point(21, 56);
            prbCOMUNICANDO.MarqueeAnimationSpeed = 40;
            prbCOMUNICANDO.Name = "prbCOMUNICANDO";
            prbCOMUNICANDO.Size = new Size(246, 21);
            prbCOMUNICANDO.Style = ProgressBarStyle.Marquee;
            prbCOMUNICANDO.TabIndex = 79;

            lblCOMUNICANDO.Font = new Font("Verdana", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblCOMUNICANDO.Location = new Point(3, 16);
            lblCOMUNICANDO.Name = "lblCOMUNICANDO";
            lblCOMUNICANDO.Size = new Size(284, 29);
            lblCOMUNICANDO.TabIndex = 78;
            lblCOMUNICANDO.Text = "Comunicando";
            lblCOMUNICANDO.TextAlign = ContentAlignment.MiddleCenter;

            AutoScaleDimensions = new SizeF(7f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(235, 240, 246);
            ClientSize = new Size(378, 240);
            Controls.Add(pnlCOMUNICANDO);
            Controls.Add(btnFechar);
            Controls.Add(PictureBox1);
            Controls.Add(Label1);
            Controls.Add(Panel1);
            Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            ForeColor = Color.FromArgb(83, 85, 100);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "frmRECEBER";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "GarbeVo";
            Load += new EventHandler(frmRECEBER_Load);
            Shown += new EventHandler(frmRECEBER_Shown);
            ((ISupportInitialize)PictureBox1).EndInit();
            pnlCOMUNICANDO.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
