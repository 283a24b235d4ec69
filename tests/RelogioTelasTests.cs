using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DraveDex.UI;
using Relogio;
using Xunit;
using static DraveDex.Tests.Ambiente;
using static DraveDex.Tests.BiometriaTests;

namespace DraveDex.Tests
{
    /// <summary>
    /// The screens' device jobs, through their handlers, against the device stand-in.
    /// </summary>
    public class RelogioTelasTests : ComRelogio
    {
        /// <summary>
        /// Builds a device employee whose fingerprints are Template applied to each seed byte in
        /// order, so NoRelogio(..., 7, 8) carries Template(7) and Template(8) and a call with no
        /// seeds has none.
        /// </summary>
        static FuncionarioRelogio NoRelogio(string nome, string pis, string cartao, int codigo, params byte[] digitais)
        {
            var funcionario = new FuncionarioRelogio { Nome = nome, Pis = pis, Cartao = cartao, Codigo = codigo };
            funcionario.Digitais.AddRange(digitais.Select(Template));
            return funcionario;
        }

        [Fact]
        public void Configuracao_envia_o_horario_de_verao()
        {
            // The configured summer-time range is what btnENVIAR must push to the device,
            // including the hour part ("2300" becomes 23:00).
            Ligar(false, "HorarioVeraoInicio:01/11/2026 0000", "HorarioVeraoFim:15/02/2027 2300");
            var tela = new frmCONFIG();
            tela.Show();

            tela.btnENVIAR.PerformClick();

            Assert.Equal(new DateTime(2026, 11, 1, 0, 0, 0), Relogio.VeraoInicio);
            Assert.Equal(new DateTime(2027, 2, 15, 23, 0, 0), Relogio.VeraoFim);
            tela.Close();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Configuracao_recebe_o_horario_de_verao_ou_desmarca_sem_ele(bool temHorario)
        {
            // The configured dates differ from the ones put on the device, so the asserted values
            // can only have come from the device.
            Ligar(false, "HorarioVeraoInicio:01/10/2025 0000", "HorarioVeraoFim:01/12/2025 0000");
            if (temHorario)
            {
                Relogio.VeraoInicio = new DateTime(2026, 11, 1, 0, 0, 0);
                Relogio.VeraoFim = new DateTime(2027, 2, 15, 23, 0, 0);
            }
            var tela = new frmCONFIG();
            tela.Show();

            tela.btnRECEBER.PerformClick();

            Assert.Equal(temHorario, Campo<CheckBox>(tela, "chkENVIAR_HORARIO_VERAO").Checked);
            // With no summer time on the device, the box is unchecked and every masked field is
            // left showing its empty mask.
            Assert.Equal(temHorario ? "01/11/2026 00:00 15/02/2027 23:00" : "__/__/____ __:__ __/__/____ __:__",
                string.Join(" ", tela.mskVERAO_DATA_INI.Text, tela.mskVERAO_HORA_INI.Text, tela.mskVERAO_DATA_FIM.Text, tela.mskVERAO_HORA_FIM.Text));
            tela.Close();
        }

        [Theory]
        [InlineData(true, "Funcionários removidos com sucesso")]
        [InlineData(false, "Não foi possível conectar com o equipamento")]
        public void Configuracao_apaga_todos_os_funcionarios_do_relogio_e_so_diz_que_apagou_se_apagou(bool relogioLigado, string aviso)
        {
            Ligar(false);
            Relogio.Funcionarios.Add(NoRelogio("ANA SILVA", "012345678919", "123", 1, 1));
            Relogio.Funcionarios.Add(NoRelogio("BRUNO COSTA", "010987654321", "456", 2));
            if (!relogioLigado) Relogio.Parar();
            var tela = new frmCONFIG();
            tela.Show();
            Agendamento.Load().Sirene = false;
            try
            {
                // Answers Yes to every message box shown during the handler call and returns their
                // texts in order: the confirmation first, then the result message.
                var caixas = Responder(DialogResult.Yes, () => Chamar(tela, "lnkAPAGARFUNCIONARIOS_LinkClicked", null, null));

                Assert.Equal(new[] { "Este procedimento irá apagar todos os funcionários do equipamento. Deseja continuar?", aviso }, caixas);
            }
            finally
            {
                Agendamento.Load().Sirene = true;
            }
            Assert.Equal(relogioLigado ? 0 : 2, Relogio.Funcionarios.Count);
            tela.Close();
        }

        /// <summary>
        /// Writes an AFD file with a fixed header line and one record per NSR from 1 to ultimoNsr.
        /// Each record is the NSR padded to nine digits, the character 3, a fixed string, NSR % 60
        /// as two digits and a PIS. For NSR 12 this gives "000000012" + "3" + fixed string + "12" +
        /// PIS.
        /// </summary>
        static void GravarAfd(int ultimoNsr)
        {
            File.WriteAllLines(Pasta + "/afd.txt", new[] { "0000000001112345678000195" }.Concat(
                Enumerable.Range(1, ultimoNsr).Select(nsr => nsr.ToString("D9") + "3" + "1412202608" + (nsr % 60).ToString("D2") + "012345678919")));
        }

        [Fact]
        public void Coleta_por_TCP_IP_grava_as_batidas_depois_do_ultimo_NSR_em_lotes()
        {
            // UltimoNsr 1 with records up to 12 means only NSR 2 to 12 are new, which is the 11
            // lines expected.
            Ligar(false, "UltimoNsr:1");
            GravarAfd(12);
            Agendamento.Load().Sirene = false;
            try
            {
                Responder(DialogResult.OK, () =>
                {
                    new frmRECEBER().Show();
                    // Lets the collection started by showing the form run while its message box is
                    // answered with OK.
                    Application.DoEvents();
                });
            }
            finally
            {
                Agendamento.Load().Sirene = true;
            }

            var linhas = File.ReadAllLines(ArquivoBatidas);
            // Each output line is the NSR padded to ten digits, then the PIS, the same fixed
            // string and the two-digit value. NSR 2 becomes "0000000002" + PIS + fixed string +
            // "02".
            Assert.Equal(Enumerable.Range(2, 11).Select(nsr => nsr.ToString("D10") + "012345678919" + "1412202608" + nsr.ToString("D2")), linhas);
            Assert.Equal("12", LerCfg()["UltimoNsr"]);
        }

        [Fact]
        public void Coleta_agendada_coleta_por_TCP_IP_sem_mostrar_a_tela()
        {
            Ligar(false);
            GravarAfd(3);
            // With Coleta set, showing the form runs the collection and closes it at once, which
            // is why IsDisposed is true straight after Show.
            Agendamento.Load().Coleta = true;
            try
            {
                var tela = new frmRECEBER();
                tela.Show();

                Assert.True(tela.IsDisposed);
            }
            finally
            {
                Agendamento.Load().Coleta = false;
            }
            // No UltimoNsr is configured, so all three records are collected and the saved NSR
            // becomes 3.
            Assert.Equal(3, File.ReadAllLines(ArquivoBatidas).Length);
            Assert.Equal("3", LerCfg()["UltimoNsr"]);
        }

        [Fact]
        public void Coleta_sem_batidas_depois_do_NSR_apaga_o_batidas_txt_e_mantem_o_NSR()
        {
            Ligar(false, "UltimoNsr:3");
            GravarAfd(3);
            // A stale batidas file is present, and a collection that finds nothing past NSR 3 must
            // delete it instead of keeping old data.
            File.WriteAllText(ArquivoBatidas, "coleta anterior");

            Chamar(ColetaTests.AbrirTelaDeColeta(), "ReceberRegistros", "");

            Assert.False(File.Exists(ArquivoBatidas));
            Assert.Equal("3", LerCfg()["UltimoNsr"]);
        }

        [Fact]
        public void Coleta_so_salva_o_NSR_depois_de_gravar_o_batidas_txt()
        {
            Ligar(false);
            GravarAfd(2);
            // A directory at the batidas path makes writing the file fail. The saved NSR must then
            // stay at "0", so the same records are collected again next time.
            Directory.CreateDirectory(ArquivoBatidas);
            try
            {
                Chamar(ColetaTests.AbrirTelaDeColeta(), "ReceberRegistros", "");

                Assert.Equal("0", LerCfg()["UltimoNsr"]);
            }
            finally
            {
                Directory.Delete(ArquivoBatidas);
            }
        }

        /// <summary>
        /// Fills the database (with local fingerprints when asked) and puts three employees on the
        /// device. ANA S has two fingerprints, BRUNO C none and CARLA DIAS one.
        /// </summary>
        frmMANUTENCAO_BIOMETRIA TelaBiometria(bool comDigitaisLocais)
        {
            PreencherBanco(comDigitaisLocais);
            Relogio.Funcionarios.Add(NoRelogio("ANA S", "012345678919", "123", 1, 7, 8));
            Relogio.Funcionarios.Add(NoRelogio("BRUNO C", "010987654321", "456", 2));
            Relogio.Funcionarios.Add(NoRelogio("CARLA DIAS", "011111111111", "789", 3, 9));
            return AbrirTela();
        }

        [Fact]
        public void Biometria_lista_os_funcionarios_do_relogio_com_digitais()
        {
            Ligar(false);
            var tela = TelaBiometria(false);

            tela.btnLISTAR.PerformClick();

            // BRUNO has no fingerprints on the device and is left out, giving a total of 2. ANA is
            // shown as "ANA SILVA", not under the device name "ANA S".
            Assert.Equal(new[] { "ANA SILVA", "CARLA DIAS" }, Coluna(tela.dgvEQUIP, "nome"));
            // The document column drops the PIS's leading zero: "012345678919" becomes
            // "12345678919".
            Assert.Equal(new[] { "12345678919", "11111111111" }, Coluna(tela.dgvEQUIP, "documento"));
            Assert.Equal(new[] { "123" }, Coluna(tela.dgvEQUIP, "n_identificador", true));
            Assert.Equal("2", tela.lblTOTAL_BIO_EQUIP.Text);
            tela.Close();
        }

        [Fact]
        public void Biometria_recebe_as_digitais_selecionadas_para_o_banco_e_rejeita_quem_nao_esta_nele()
        {
            Ligar(false);
            var tela = TelaBiometria(false);
            tela.btnLISTAR.PerformClick();
            tela.btnMARCAR_TODOS_EQUIP.PerformClick();

            tela.btnRECEBER.PerformClick();

            Assert.Equal(2, Contar("select count(*) from funcionarios_digitais"));
            // ANA's second device fingerprint, Template(8), is stored as finger 2 with code "123 -
            // 2", built from her card and the finger number. CARLA's fingerprint is not stored, so
            // there are only two rows.
            Assert.Equal(1, Contar("select count(*) from funcionarios_digitais where funcionario_id = 1 and dedo = 2 and template_codigo = '123 - 2' and tipo_biometria = 19 and hex(template) = '" + BitConverter.ToString(Template(8)).Replace("-", "") + "'"));
            Assert.Equal(new[] { "ANA SILVA", "ANA SILVA" }, Coluna(tela.dgvLOCAIS, "nome"));
            tela.Close();
        }

        [Fact]
        public void Biometria_cancelar_interrompe_o_recebimento_sem_afetar_a_listagem_seguinte()
        {
            Ligar(false);
            var tela = TelaBiometria(false);
            tela.btnLISTAR.PerformClick();
            EventHandler cancelar = (s, e) =>
            {
                // Clicks Cancel as soon as the status reports the first item being received, so no
                // fingerprint reaches the database.
                if (tela.lblSTATUS_COMUNICACAO.Text.StartsWith("Recebendo 1 de")) tela.btnCANCELAR_COMUNICACAO.PerformClick();
            };
            tela.lblSTATUS_COMUNICACAO.TextChanged += cancelar;

            tela.btnRECEBER.PerformClick();

            Assert.Equal(0, Contar("select count(*) from funcionarios_digitais"));
            // The cancel does not carry over to the next listing.
            tela.lblSTATUS_COMUNICACAO.TextChanged -= cancelar;
            // Removing ANA leaves CARLA as the only device employee with fingerprints, and that is
            // all the new listing must show.
            Relogio.Funcionarios.RemoveAt(0);
            tela.btnLISTAR.PerformClick();
            Assert.Equal(new[] { "CARLA DIAS" }, Coluna(tela.dgvEQUIP, "nome"));
            tela.Close();
        }

        [Fact]
        public void Biometria_envia_as_digitais_selecionadas_ao_relogio_e_rejeita_quem_nao_tem_identificador()
        {
            Ligar(false);
            // Adds an employee with an empty card and one fingerprint, who must not be sent
            // because there is no identifier.
            Executar(Banco, "insert into funcionarios values (3, 'DIANA SEM CARTAO', 1, '12345678900', '', '', '', 0)");
            Executar(Banco, "insert into funcionarios_digitais (funcionario_id, template_codigo, template, dedo, master, tipo_biometria) values (3, ' - 1', @p0, 1, 0, 19)", Template(4));
            var tela = TelaBiometria(true);
            // The device is emptied so that everything found on it afterwards came from this send.
            Relogio.Funcionarios.Clear();
            tela.btnMARCAR.PerformClick();

            tela.btnENVIAR.PerformClick();

            var enviados = Relogio.Funcionarios.OrderBy(f => f.Pis).ToList();
            // Only BRUNO and ANA arrive, ordered by PIS. DIANA's empty card keeps her off the
            // device.
            Assert.Equal(new[] { "010987654321", "012345678919" }, enviados.Select(f => f.Pis));
            Assert.Equal(new[] { "BRUNO COSTA", "456", "1234" }, new[] { enviados[0].Nome, enviados[0].Cartao, enviados[0].Senha.ToString() });
            Assert.Equal(new[] { Template(3) }, enviados[0].Digitais);
            Assert.Equal(new[] { Template(1), Template(2) }, enviados[1].Digitais);
            // The sent-documents file lists the PIS values without the leading zero, one per line.
            Assert.Equal(new[] { "10987654321", "12345678919" }, File.ReadAllLines(Pasta + "envio_ok.txt").OrderBy(d => d));
            tela.Close();
        }

        [Fact]
        public void Biometria_apaga_no_relogio_as_digitais_dos_selecionados()
        {
            Ligar(false);
            var tela = TelaBiometria(false);
            tela.btnLISTAR.PerformClick();
            tela.btnMARCAR_TODOS_EQUIP.PerformClick();

            tela.btnAPAGAR_EQUIP.PerformClick();

            // Erasing removes only fingerprints: all three employees stay on the device, none
            // keeps a template, and the device grid is cleared.
            Assert.Equal(new[] { "010987654321", "011111111111", "012345678919" }, Relogio.Funcionarios.Select(f => f.Pis).OrderBy(p => p));
            Assert.All(Relogio.Funcionarios, f => Assert.Empty(f.Digitais));
            Assert.Empty(tela.dgvEQUIP.Rows);
            tela.Close();
        }
    }
}
