/*
 * Unit checks of the business rules: PIS and CPF check digits, filtering employees by document,
 * BCD packing both ways, the fixed-width punch line, and the config file round trip and defaults.
 * Only the last two tests use the Ambiente folders, and the last one puts the equipment code back
 * afterwards.
 */
using System;
using System.IO;
using DraveDex.Core;
using DraveDex.UI;
using Xunit;
using static DraveDex.Tests.Ambiente;

namespace DraveDex.Tests
{
    public class RegrasTests
    {
        /// <summary>
        /// A wrong check digit fails, and so do inputs that are too short or too long.
        /// </summary>
        [Theory]
        [InlineData("12345678919", true)]
        [InlineData("12345678910", false)]
        [InlineData("000", false)]
        [InlineData("1234567891912", false)]
        public void Digito_do_PIS(string pis, bool valido)
            => Assert.Equal(valido, UI.Extensions.EhPisValido(pis));

        /// <summary>
        /// "191" is accepted even though it has only three digits. CPFs made of one repeated digit
        /// and blank input are rejected.
        /// </summary>
        [Theory]
        [InlineData("529.982.247-25", true)]
        [InlineData("191", true)]
        [InlineData("529.982.247-24", false)]
        [InlineData("111.111.111-11", false)]
        [InlineData(" ", false)]
        public void Digitos_do_CPF(string cpf, bool valido)
            => Assert.Equal(valido, UI.Extensions.EhCpfValido(cpf));

        [Fact]
        public void Documentos_enviados_sao_os_validos_para_o_documento_em_uso()
        {
            var funcionarios = new[] { new Funcionario { Documento = "52998224725" }, new Funcionario { Documento = "12345678910" } };

            // With true, only "52998224725" is kept. With false, both documents are returned in
            // their original order.
            Assert.Equal(new[] { "52998224725" }, funcionarios.FiltrarValidos(true));
            Assert.Equal(new[] { "52998224725", "12345678910" }, funcionarios.FiltrarValidos(false));
        }

        [Fact]
        public void BCD_ida_e_volta_e_valor_invalido()
        {
            // Digits are packed two per byte, and an odd count gets a leading zero, so
            // "12345678909" becomes 0x012345678909. With true the byte order is reversed:
            // "123456789009" becomes the bytes 12 34 56 78 90 09, read back as 0x099078563412.
            Assert.Equal(0x012345678909L, "12345678909".ToBcd());
            Assert.Equal(0x099078563412L, "123456789009".ToBcd(true));
            // FromBCDToInt64 reverses the packing of six bytes. A character that is not a digit
            // makes ToBcd throw ArgumentException.
            Assert.Equal(12345678909L, new byte[] { 0x01, 0x23, 0x45, 0x67, 0x89, 0x09 }.FromBCDToInt64());
            Assert.Throws<ArgumentException>(() => "12A4".ToBcd());
        }

        [Fact]
        public void Linha_da_batida_tem_campos_de_tamanho_fixo()
        {
            var batida = new Batida { Nsr = "5", Pis = "12345678919", DataHora = new DateTime(2012, 3, 5, 9, 7, 45) };

            // The line is a 10-digit NSR, the PIS padded to 12 digits, then ddMMyyyyHHmm; the
            // seconds are dropped.
            Assert.Equal("0000000005" + "012345678919" + "050320120907", batida.ToString());
        }

        [Fact]
        public void Cfg_salvo_e_lido_de_volta_igual_sem_o_indicador_671()
        {
            Iniciar(true);
            var cfg = GartaRoConfiguracao.CarregarArquivo();
            cfg.ModeloEquipamento = GartaRoConfiguracao.ModeloDeEquipamento.RWInnerBlue671;
            cfg.TipoComunicacao = GartaRoConfiguracao.TipoDeComunicacao.USB;
            cfg.OrigemPIN = GartaRoConfiguracao.OrigemNumeroPIN.Identificador;
            cfg.HorarioVeraoInicio = "01/11/2026 0000";
            cfg.UltimoNsr = "77";
            cfg.SalvarArquivo();
            var salvo = File.ReadAllText(ArquivoCfg);

            // Iniciar(false) resets the environment, so the values must come back from the saved
            // text alone.
            Iniciar(false);
            File.WriteAllText(ArquivoCfg, salvo);
            var lido = GartaRoConfiguracao.CarregarArquivo();

            // The saved text does not contain "Blue671", yet the model loads back as
            // RWInnerBlue671, so the model is stored in another form.
            Assert.DoesNotContain("Blue671", salvo);
            Assert.Equal(GartaRoConfiguracao.ModeloDeEquipamento.RWInnerBlue671, lido.ModeloEquipamento);
            Assert.Equal(GartaRoConfiguracao.TipoDeComunicacao.USB, lido.TipoComunicacao);
            Assert.Equal(GartaRoConfiguracao.OrigemNumeroPIN.Identificador, lido.OrigemPIN);
            Assert.Equal("01/11/2026 0000", lido.HorarioVeraoInicio);
            Assert.Equal("77", lido.UltimoNsr);
            Assert.Equal(CHAVE, lido.Chave);
        }

        [Fact]
        public void Cfg_de_outro_equipamento_sem_arquivo_e_salvo_com_porta_e_NSR_padrao()
        {
            Iniciar(false);
            // The current config is loaded before the equipment code is changed.
            GartaRoConfiguracao.CarregarArquivo();
            var arquivo = Pasta + "/2.cfg";
            File.Delete(arquivo);
            try
            {
                // Code 2 has no file, so loading returns defaults, and saving writes them with
                // port 1001, NSR 0 and an empty Ip.
                GartaRoConfiguracao.InformarCodigoEquipamento(2);
                GartaRoConfiguracao.CarregarArquivo().SalvarArquivo();

                var salvo = File.ReadAllLines(arquivo);
                Assert.Contains("Porta:1001", salvo);
                Assert.Contains("UltimoNsr:0", salvo);
                Assert.Contains("Ip:", salvo);
            }
            finally
            {
                // Deletes 2.cfg and restores CODIGO so that later tests use the usual equipment
                // again.
                File.Delete(arquivo);
                GartaRoConfiguracao.InformarCodigoEquipamento(CODIGO);
            }
        }
    }
}
