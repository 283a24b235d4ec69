/*
 * Checks that CriarConexaoBanco chooses its connection class from bc_config.ini in the database
 * folder and connects to the database that file names. When there is no ini file, or the ini file
 * says ACCESS, the default database is used.
 */
using System.IO;
using DraveDex.UI;
using Xunit;
using static DraveDex.Tests.Ambiente;

namespace DraveDex.Tests
{
    public class BancoTests
    {
        [Theory]
        [InlineData(null, "clsACCESS", "psec")]
        [InlineData("# comentário\n\nTIPO_BANCO: ACCESS", "clsACCESS", "psec")]
        [InlineData("TIPO_BANCO: SQL SERVER\nSERVIDOR: {0}\nNOME_BANCOS: Ponto", "clsSQLSERVER", "outro")]
        [InlineData("TIPO_BANCO: ORACLE\nSERVIDOR: {0}", "clsORACLE", "outro")]
        [InlineData("TIPO_BANCO: ORACLE\nSERVIDOR: {0}\nPROVEDOR: MICROSOFT", "clsMS_ORACLE", "outro")]
        public void Escolhe_o_banco_pelo_bc_config_ini(string ini, string classe, string banco)
        {
            Iniciar(false);
            // A second database, "outro", is built from the schema. Each database gets its own
            // 'banco' row, so the query shows which one was opened.
            var outro = PastaBanco + "outro.dat";
            File.Delete(outro);
            Executar(outro, File.ReadAllText(Pasta + "/schema.sql"));
            Executar(outro, "insert into configs values ('banco', 'outro')");
            Executar(Banco, "insert into configs values ('banco', 'psec')");
            if (ini != null)
                File.WriteAllText(PastaBanco + "bc_config.ini", string.Format(ini, outro));

            var conexao = Extensions.CriarConexaoBanco();

            Assert.Equal(classe, conexao.GetType().Name);
            Assert.Equal(banco, conexao.RetornaTabela("select valor from configs where ucase(nome) = 'BANCO'", 0).Rows[0][0]);
        }
    }
}
