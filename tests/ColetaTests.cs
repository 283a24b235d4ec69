/*
 * Checks collection in file mode. ReceberRegistros reads an AFD text file, writes the punches
 * whose NSR is above UltimoNsr to the punches file, and saves the new highest NSR in the config.
 * AbrirTelaDeColeta runs the form's load handler through reflection before each call.
 */
using System;
using System.IO;
using DraveDex.UI;
using Xunit;
using static DraveDex.Tests.Ambiente;

namespace DraveDex.Tests
{
    public class ColetaTests
    {
        internal static frmRECEBER AbrirTelaDeColeta()
        {
            var tela = new frmRECEBER();
            Chamar(tela, "frmRECEBER_Load", null, EventArgs.Empty);
            return tela;
        }

        [Fact]
        public void Em_modo_arquivo_grava_as_batidas_do_AFD_depois_do_ultimo_NSR_e_salva_o_NSR()
        {
            Iniciar(true, "ModeloEquipamento:1", "TipoComunicacao:1", "UltimoNsr:1");
            var afd = Pasta + "afd.txt";
            // Each line starts with a 9-digit NSR followed by a record type. Type-3 lines carry
            // ddMMyyyy, HHmm and a 12-digit PIS.
            File.WriteAllLines(afd, new[]
            {
                "0000000001112345678000195",
                "0000000013141220260800012345678919",
                "0000000023141220260830012345678919",
                "0000000043151220261205109876543210",
                "00000003420122026090020122026",
            });

            Chamar(AbrirTelaDeColeta(), "ReceberRegistros", afd);

            // Only the type-3 lines with NSR 2 and 4, both above UltimoNsr 1, are written. They
            // are rewritten as a 10-digit NSR, then the PIS, then the date and time, so NSR 1 is
            // skipped.
            Assert.Equal(new[]
            {
                "0000000002012345678919141220260830",
                "0000000004109876543210151220261205",
            }, File.ReadAllLines(ArquivoBatidas));
            // UltimoNsr is saved as the highest NSR that was written.
            Assert.Equal("4", LerCfg()["UltimoNsr"]);
        }

        [Fact]
        public void Sem_batidas_novas_apaga_o_batidas_txt_anterior_e_mantem_o_NSR()
        {
            Iniciar(true, "ModeloEquipamento:1", "TipoComunicacao:1", "UltimoNsr:9");
            File.WriteAllText(ArquivoBatidas, "coleta anterior");
            var afd = Pasta + "afd.txt";
            File.WriteAllLines(afd, new[] { "0000000093141220260800012345678919" });

            Chamar(AbrirTelaDeColeta(), "ReceberRegistros", afd);

            // When no NSR is above 9, the old punches file is deleted rather than left in place,
            // and UltimoNsr is not changed.
            Assert.False(File.Exists(ArquivoBatidas));
            Assert.Equal("9", LerCfg()["UltimoNsr"]);
        }
    }
}
