/*
 * Tests frmCONFIG against the cfg file written by Iniciar, with no device involved, and also tests
 * frmERRO_SEM_DOCUMENTO. The tests check which options the form offers for the standard model and
 * for the 671 model. They check that Concluir writes exactly what the form shows and that it
 * refuses to write or close when one field is invalid. The missing-document dialog must name
 * PIS/PASEP or CPF depending on the model.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DraveDex.UI;
using Xunit;
using static DraveDex.Tests.Ambiente;

namespace DraveDex.Tests
{
    public class TelaConfiguracaoTests
    {
        /// <summary>
        /// Reads each combo item through GetItemText, so the test compares the text the user sees
        /// rather than the item objects.
        /// </summary>
        static string[] Itens(ComboBox combo) => Enumerable.Range(0, combo.Items.Count).Select(i => combo.GetItemText(combo.Items[i])).ToArray();

        [Fact]
        public void Abre_com_o_cfg_salvo_e_Concluir_grava_o_que_a_tela_mostra()
        {
            Iniciar(false, "Ip:10.0.0.7", "HorarioVeraoInicio:01/11/2026 0000", "HorarioVeraoFim:15/02/2027 2330");
            var tela = new frmCONFIG();
            tela.Show();

            Assert.Equal(new[] { "RW Point 2000" }, Itens(Campo<ComboBox>(tela, "cboModelo")));
            Assert.Equal(new[] { "TCP/IP" }, Itens(Campo<ComboBox>(tela, "cboComunicacao")));
            Assert.Equal(new[] { "Automático", "Nº Identificador" }, Itens(Campo<ComboBox>(tela, "cboOrigemPIN")));
            Assert.Equal("10.0.0.7", tela.txtIP.Text);
            Assert.Equal("15/02/2027", tela.mskVERAO_DATA_FIM.Text);
            // The stored end time "2330" is shown in the masked hour field as "23:30".
            Assert.Equal("23:30", tela.mskVERAO_HORA_FIM.Text);

            tela.txtPORTA.Text = "3001";
            tela.mskVERAO_DATA_INI.Text = "02/11/2026";
            Campo<ComboBox>(tela, "cboOrigemPIN").SelectedIndex = 1;
            Campo<CheckBox>(tela, "chkNPROVISORIO").Checked = true;
            tela.btnCONCLUIR.PerformClick();

            var cfg = LerCfg();
            Assert.Equal("3001", cfg["Porta"]);
            Assert.Equal("10.0.0.7", cfg["Ip"]);
            // Only the start date was edited, so the saved value keeps the stored hour "0000"
            // after the new date.
            Assert.Equal("02/11/2026 0000", cfg["HorarioVeraoInicio"]);
            Assert.Equal("15/02/2027 2330", cfg["HorarioVeraoFim"]);
            Assert.Equal("1", cfg["OrigemPIN"]);
            Assert.Equal("1", cfg["UsarProvisorio"]);
            // A successful Concluir both writes the cfg and disposes the form.
            Assert.True(tela.IsDisposed);
        }

        [Theory]
        [InlineData("porta")]
        [InlineData("ip")]
        [InlineData("chave")]
        [InlineData("cpf")]
        [InlineData("data")]
        [InlineData("ordem")]
        public void Concluir_recusa_um_campo_errado_e_nao_grava(string campo)
        {
            Iniciar(false, "HorarioVeraoInicio:01/11/2026 0000", "HorarioVeraoFim:15/02/2027 2330");
            var antes = File.ReadAllText(ArquivoCfg);
            var tela = new frmCONFIG();
            tela.Show();

            switch (campo)
            {
                // Each case breaks exactly one field: a port above 65535, an empty IP, key or CPF,
                // a date that does not exist, or a start date after the 15/02/2027 end date.
                case "porta": tela.txtPORTA.Text = "70000"; break;
                case "ip": tela.txtIP.Text = ""; break;
                case "chave": tela.txtCHAVE.Text = ""; break;
                case "cpf": tela.txtCPF.Text = ""; break;
                case "data": tela.mskVERAO_DATA_INI.Text = "31/02/2026"; break;
                case "ordem": tela.mskVERAO_DATA_INI.Text = "16/02/2027"; break;
            }
            tela.btnCONCLUIR.PerformClick();

            Assert.Equal(antes, File.ReadAllText(ArquivoCfg));
            Assert.False(tela.IsDisposed);
            // The refused Concluir left the form open, so the test disposes it itself.
            tela.Dispose();
        }

        [Fact]
        public void No_671_em_modo_arquivo_nao_pede_IP_nem_chave_e_mostra_a_memoria_de_codigos()
        {
            // Here Ip and Chave are empty, yet Concluir must still succeed because IP and key are
            // not asked for with this model and communication type.
            Iniciar(true, "ModeloEquipamento:1", "TipoComunicacao:1", "Ip:", "Chave:");
            var tela = new frmCONFIG();
            tela.Show();

            var modelo = Campo<ComboBox>(tela, "cboModelo");
            Assert.Equal(new[] { "RW Point 2000", "RW Inner Blue 671" }, Itens(modelo));
            Assert.Equal(1, modelo.SelectedIndex);
            Assert.False(modelo.Enabled);
            Assert.Equal(new[] { "TCP/IP", "USB" }, Itens(Campo<ComboBox>(tela, "cboComunicacao")));
            Assert.False(tela.txtIP.Enabled);
            Assert.True(Campo<LinkLabel>(tela, "lnkREFAZERMEMORIA").Visible);
            Assert.False(Campo<LinkLabel>(tela, "lnkAPAGARFUNCIONARIOS").Visible);

            tela.btnCONCLUIR.PerformClick();

            Assert.True(tela.IsDisposed);
            Assert.Equal("1", LerCfg()["TipoComunicacao"]);
            Assert.Equal("1", LerCfg()["ModeloEquipamento"]);
        }

        [Theory]
        [InlineData(false, "Nº PIS/PASEP")]
        [InlineData(true, "CPF")]
        public void Dialogo_sem_documento_mostra_os_nomes_e_o_documento_em_uso(bool blue671, string documento)
        {
            Iniciar(blue671);
            using (var dialogo = new frmERRO_SEM_DOCUMENTO())
            {
                // The names are given as one CRLF-separated string before Show and must come back
                // as separate lines in the text box.
                dialogo.InformarNomes("ANA SILVA\r\nBRUNO COSTA");
                dialogo.Show();

                Assert.Equal("Alguns funcionários estão com o campo " + documento + " em branco e não poderão ser enviados para o equipamento.", dialogo.lblINFO.Text);
                Assert.Equal(new[] { "ANA SILVA", "BRUNO COSTA" }, dialogo.txtNOMES.Lines);
            }
        }
    }
}
