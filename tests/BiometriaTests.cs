/*
 * Drives frmMANUTENCAO_BIOMETRIA against a seeded database. The tests cover listing local
 * templates, initial selection, select all and none, deleting selected templates, refusing file
 * mode, and the model 671 listing by CPF with a provisional number. PreencherBanco seeds two
 * employees and their templates. Coluna reads grid cells as strings, and Chamar reaches private
 * members of the form by reflection.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DraveDex.UI;
using Xunit;
using static DraveDex.Tests.Ambiente;

namespace DraveDex.Tests
{
    public class BiometriaTests
    {
        /// <summary>
        /// Two employees with templates of type 19 (three fingers in all) and one of type 23.
        /// </summary>
        internal static void PreencherBanco(bool comDigitais = true)
        {
            // Rows are inserted by column position. ANA has provisional number "00042" and BRUNO
            // has an empty one, and the 671 test depends on both values.
            Executar(Banco, @"insert into funcionarios values
                (1, 'ANA SILVA', 1, '12345678919', '052.982.247-25', '123', '00042', 0),
                (2, 'BRUNO COSTA', 1, '10987654321', '111.444.777-35', '456', '', 1234)");
            // Passing false leaves both employees without any templates.
            if (comDigitais)
                Executar(Banco, @"insert into funcionarios_digitais (funcionario_id, template_codigo, template, dedo, master, tipo_biometria) values
                    (1, '123 - 1', @p0, 1, 0, 19), (1, '123 - 2', @p1, 2, 0, 19), (2, '456 - 1', @p2, 1, 1, 19), (2, '456 - 3', @p2, 3, 1, 23)",
                    Template(1), Template(2), Template(3));
        }

        /// <summary>
        /// Calls ToString on every cell, so a null cell value throws. With somenteSelecionadas,
        /// only the selected rows are read.
        /// </summary>
        internal static string[] Coluna(DataGridView grade, string coluna, bool somenteSelecionadas = false)
            => grade.Rows.Cast<DataGridViewRow>().Where(l => !somenteSelecionadas || l.Selected).Select(l => l.Cells[coluna].Value.ToString()).ToArray();

        internal static frmMANUTENCAO_BIOMETRIA AbrirTela()
        {
            var tela = new frmMANUTENCAO_BIOMETRIA();
            tela.Show();
            return tela;
        }


        [Fact]
        public void Lista_as_digitais_do_banco_e_seleciona_as_do_primeiro_funcionario()
        {
            Iniciar(false);
            PreencherBanco();
            var tela = AbrirTela();

            // Only the three type-19 templates are listed; BRUNO's type-23 template is left out.
            // Finger numbers are shown as letters, so 1 becomes "A" and 2 becomes "B".
            Assert.Equal(new[] { "12345678919", "12345678919", "10987654321" }, Coluna(tela.dgvLOCAIS, "documento"));
            Assert.Equal(new[] { "ANA SILVA", "ANA SILVA", "BRUNO COSTA" }, Coluna(tela.dgvLOCAIS, "nome"));
            Assert.Equal(new[] { "A", "B", "A" }, Coluna(tela.dgvLOCAIS, "dedo"));
            // When the form opens, ANA's two rows are selected; they are identified by card 123.
            Assert.Equal(new[] { "123", "123" }, Coluna(tela.dgvLOCAIS, "n_identificador", true));
            Assert.Equal("Nº PIS/PASEP", tela.dgvLOCAIS.Columns["documento"].HeaderText);
            // The total counts the listed rows, which is 3 here and not the 4 rows in the table.
            Assert.Equal("3", tela.lblTOTAL_BIO_LOCAL.Text);
            tela.Close();
        }

        [Fact]
        public void Marcar_e_desmarcar_todos_na_lista_local()
        {
            Iniciar(false);
            PreencherBanco();
            var tela = AbrirTela();

            tela.btnMARCAR.PerformClick();
            Assert.Equal(3, tela.dgvLOCAIS.SelectedRows.Count);
            tela.btnDESMARCAR_LOCAL.PerformClick();
            Assert.Empty(tela.dgvLOCAIS.SelectedRows);
            tela.Close();
        }

        [Fact]
        public void Apagar_local_remove_do_banco_as_digitais_selecionadas()
        {
            Iniciar(false);
            PreencherBanco();
            var tela = AbrirTela();

            // Runs the private ApagarDigitaisSistema on a new thread through the form's private
            // ExecutarThreadComunicacao. Only ANA's rows are selected, so both of them are deleted
            // and BRUNO's two rows are kept.
            Chamar(tela, "ExecutarThreadComunicacao", new Thread((ThreadStart)Delegate.CreateDelegate(typeof(ThreadStart), tela, "ApagarDigitaisSistema")));

            Assert.Equal(2, Contar("select count(*) from funcionarios_digitais"));
            Assert.Equal(0, Contar("select count(*) from funcionarios_digitais where funcionario_id = 1"));
            Assert.Equal(new[] { "BRUNO COSTA" }, Coluna(tela.dgvLOCAIS, "nome"));
            tela.Close();
        }

        [Fact]
        public void Recusa_o_modo_arquivo()
        {
            Iniciar(true, "ModeloEquipamento:1", "TipoComunicacao:1");
            var tela = AbrirTela();

            // In file mode (TipoComunicacao:1), the form disposes itself when shown.
            Assert.True(tela.IsDisposed);
        }

        [Fact]
        public void No_671_linha_Blue_com_numero_provisorio_lista_o_tipo_23_pelo_CPF_e_pelo_cartao()
        {
            Iniciar(true, "ModeloEquipamento:1", "UsarProvisorio:1");
            PreencherBanco();
            // After this update, every listed template is type 23: ANA's two rows and BRUNO's
            // type-23 row.
            Executar(Banco, "update funcionarios_digitais set tipo_biometria = 23 where funcionario_id = 1");
            var tela = AbrirTela();

            // Documents are CPFs with the punctuation removed and leading zeros dropped, so
            // "052.982.247-25" becomes "5298224725".
            Assert.Equal(new[] { "5298224725", "5298224725", "11144477735" }, Coluna(tela.dgvLOCAIS, "documento"));
            // The identifier is the provisional number without leading zeros ("00042" becomes
            // "42"). When the provisional number is empty, as for BRUNO, the card "456" is used.
            Assert.Equal(new[] { "42", "42", "456" }, Coluna(tela.dgvLOCAIS, "n_identificador"));
            Assert.Equal("CPF", tela.dgvLOCAIS.Columns["documento"].HeaderText);
            tela.Close();
        }
    }
}
