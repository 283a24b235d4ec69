/*
 * Calls the core device class's network methods against the device object that the ComRelogio base
 * exposes as Relogio and starts with Ligar. The tests cover date and time, paper and roll status,
 * the employer round trip, deleting listed employees, clearing all employees after a cancel, and
 * the errors for no connection and for a refused command. The tests read the device state directly
 * or compare the messages of the thrown GartaRoComunicacaoException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DraveDex.Core;
using Relogio;
using Xunit;
using static DraveDex.Tests.Ambiente;

namespace DraveDex.Tests
{
    /// <summary>
    /// The device library's calls that no screen reaches, against the device stand-in.
    /// </summary>
    public class RelogioBibliotecaTests : ComRelogio
    {
        [Fact]
        public void Envia_data_e_hora()
        {
            Ligar(false);

            new DraveDex.Core.DraveDex().EnviarDataHora(new DateTime(2026, 12, 14, 9, 7, 45));

            Assert.Equal(new DateTime(2026, 12, 14, 9, 7, 45), Relogio.DataHora);
        }

        /// <summary>
        /// 72000 gives 72 m and 1000 tickets. 7200 gives 7 m, because the value is truncated, and
        /// 100 tickets. The status is "Pouco Papel" when the paper is below the low-paper level
        /// (7200 &lt; 10000).
        /// </summary>
        [Theory]
        [InlineData(72000, 10000, "Normal, Atual: 72m. - 1000 tickets restantes (aprox.)")]
        [InlineData(7200, 10000, "Pouco Papel, Atual: 7m. - 100 tickets restantes (aprox.)")]
        public void Recebe_papel_e_status_da_bobina(int papel, int poucoPapel, string status)
        {
            Ligar(false);
            Relogio.Papel = papel;
            Relogio.PoucoPapel = poucoPapel;
            var rw = new DraveDex.Core.DraveDex();

            Assert.Equal(papel, rw.ReceberQuantidadePapel());
            Assert.Equal(status, rw.ReceberStatusBobina());
        }

        [Fact]
        public void Envia_e_recebe_o_empregador()
        {
            Ligar(false);
            var rw = new DraveDex.Core.DraveDex();

            rw.EnviarEmpregador(new Empregador
            {
                Tipo = Empregador.TipoIdentificador.Cnpj, Identificador = "12345678000195", Cei = "123456789012", RazaoSocial = "EMPRESA LTDA", Local = "RUA A, 1"
            });
            var recebido = rw.ReceberEmpregador();

            // The CNPJ and CEI are sent as longs with type byte 1 for Cnpj. ReceberEmpregador
            // turns them back into strings and the enum.
            Assert.Equal(new object[] { (byte)1, 12345678000195L, 123456789012L, "EMPRESA LTDA", "RUA A, 1" },
                new object[] { Relogio.TipoEmpregador, Relogio.IdentificadorEmpregador, Relogio.CeiEmpregador, Relogio.RazaoSocial, Relogio.Local });
            Assert.Equal(new[] { "Cnpj", "12345678000195", "123456789012", "EMPRESA LTDA", "RUA A, 1" },
                new[] { recebido.Tipo.ToString(), recebido.Identificador, recebido.Cei, recebido.RazaoSocial, recebido.Local });
        }

        [Fact]
        public void Exclui_os_funcionarios_da_lista()
        {
            Ligar(false);
            // The device keeps each PIS in 12-digit form, so the 11-digit documents in the list
            // must be zero-padded to match.
            foreach (var (nome, pis) in new[] { ("ANA", "012345678919"), ("BRUNO", "010987654321"), ("CARLA", "011111111111") })
                Relogio.Funcionarios.Add(new FuncionarioRelogio { Nome = nome, Pis = pis, Cartao = "1" });

            new DraveDex.Core.DraveDex().ExcluirFuncionarios(new List<Funcionario>
            {
                new Funcionario { Nome = "ANA", Documento = "12345678919", Cartao = "1" },
                new Funcionario { Nome = "CARLA", Documento = "11111111111", Cartao = "1" },
            });

            // Only the employees named in the list are removed, and BRUNO stays.
            Assert.Equal(new[] { "BRUNO" }, Relogio.Funcionarios.Select(f => f.Nome));
        }

        [Fact]
        public void Apaga_todos_os_funcionarios_depois_de_um_cancelamento_anterior()
        {
            Ligar(false);
            Relogio.Funcionarios.Add(new FuncionarioRelogio { Nome = "ANA", Pis = "012345678919", Cartao = "1" });
            var rw = new DraveDex.Core.DraveDex();
            // An earlier cancel must not stop the later LimparFuncionariosEquipamento from
            // clearing the device.
            rw.CancelarComunicacao();

            rw.LimparFuncionariosEquipamento();

            Assert.Empty(Relogio.Funcionarios);
        }

        [Fact]
        public void Sem_relogio_escutando_avisa_que_nao_conectou()
        {
            Ligar(false);
            // With the device no longer listening, the connection fails and the fixed message is
            // thrown.
            Relogio.Parar();

            var erro = Assert.Throws<GartaRoComunicacaoException>(() => new DraveDex.Core.DraveDex().EnviarDataHora(DateTime.Now));

            Assert.Equal("Não foi possível conectar com o equipamento", erro.Message);
        }

        [Fact]
        public void Comando_recusado_pelo_relogio_da_a_mensagem_do_erro()
        {
            Ligar(false);
            var digitais = new Digitais();
            // A single 803-byte template for finger 1. The device refuses the employee, and the
            // refusal comes back as "Erro no envio de dados".
            digitais.DigitaisFuncionario.Add(1, new byte[803]);

            var erro = Assert.Throws<GartaRoComunicacaoException>(() => new DraveDex.Core.DraveDex().EnviarFuncionarios(new[]
            {
                new Funcionario { Nome = "ANA", Documento = "12345678919", Cartao = "1", Acao = Funcionario.TipoAcao.Inclusao, Digital = digitais }
            }));

            Assert.Equal("Erro no envio de dados", erro.Message);
        }
    }
}
