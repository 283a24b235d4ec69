/*
 * Builds an in-memory table of fingerprint template rows, one per EstruturaLinha, filled in with
 * the matching employee record from the database. IncluirLinha normalizes the identifier and looks
 * it up in funcionarios through a fresh connection from Extensions.CriarConexaoBanco. It then
 * compares the stored CPF or PIS with the line's document to decide which name to keep. The
 * default view sorts rows by identifier and finger.
 */
using DraveDex.Core;
using System;
using System.Data;
using System.Linq;

namespace DraveDex.UI
{
    public class DataTableListaDigitais : DataTable
    {
        public DataTableListaDigitais()
        {
            Columns.Add("funcionario_id", typeof(Int32));
            Columns.Add("n_identificador", typeof(String));
            Columns.Add("documento", typeof(String));
            Columns.Add("nome", typeof(String));
            Columns.Add("template_codigo", typeof(string));
            Columns.Add("template", typeof(byte[]));
            Columns.Add("dedo", typeof(string));
            Columns.Add("master", typeof(bool));
            Columns.Add("estado", typeof(byte));
            Columns.Add("senha", typeof(int));
            Columns.Add("codigo", typeof(int));
            Columns.Add("tipo_biometria", typeof(string));

            // Both sort keys are string columns, so identifiers sort as text: "10" comes before
            // "9".
            DefaultView.Sort = "n_identificador, dedo";
        }

        public void IncluirLinha(EstruturaLinha ConteudoLinha, bool utilizaCpf, bool ehEquipamentoLinhaBlue)
        {
            // This changes the caller's object as well; "00123" becomes "123" both for the lookup
            // and in the stored row.
            ConteudoLinha.NumeroIdentificador = ConteudoLinha.NumeroIdentificador.TirarZerosEsquerda();

            var linhaTabela = NewRow();

            var pis_cpf_divergente = false;
            // Doubling single quotes keeps an identifier that contains ' inside the SQL string
            // literal built on the next line.
            var identificadorSeguro = ConteudoLinha.NumeroIdentificador.Replace("'", "''");
            using (var dataTable = Extensions.CriarConexaoBanco().RetornaTabela($"select id, nome, estado, n_pis, cpf from funcionarios where n_identificador = '{identificadorSeguro}'", 0))
            {
                if (dataTable.Rows.Count > 0)
                {
                    linhaTabela["funcionario_id"] = dataTable.Rows[0]["id"];
                    linhaTabela["nome"] = dataTable.Rows[0]["nome"];
                    linhaTabela["estado"] = dataTable.Rows[0]["estado"];

                    // The CPF read from the database is reduced to digits without leading zeros
                    // before the comparison, while the PIS is compared as stored. The line's
                    // Documento is compared exactly as given.
                    var nomeDocumento = utilizaCpf ? "cpf" : "n_pis";
                    var documento = dataTable.Rows[0][nomeDocumento].ToString();
                    documento = utilizaCpf ? documento.SomenteNumeros().TirarZerosEsquerda() : documento;
                    if (documento != ConteudoLinha.Documento)
                        pis_cpf_divergente = true;
                }
                else
                    linhaTabela["nome"] = ConteudoLinha.NomeFuncionario;
            }

            linhaTabela["n_identificador"] = ConteudoLinha.NumeroIdentificador;
            linhaTabela["template_codigo"] = ConteudoLinha.TemplateCodigo;
            linhaTabela["template"] = ConteudoLinha.Template;
            linhaTabela["dedo"] = ConteudoLinha.Dedo;
            linhaTabela["master"] = ConteudoLinha.Master;
            linhaTabela["senha"] = ConteudoLinha.Senha;
            linhaTabela["documento"] = ConteudoLinha.Documento;
            linhaTabela["codigo"] = ConteudoLinha.Codigo;
            // When the documents differ, the name from the line replaces the one read from the
            // database, but id and estado still come from the database.
            if (pis_cpf_divergente)
                linhaTabela["nome"] = ConteudoLinha.NomeFuncionario;
            // The column is typed string, so the number is stored as the text "23" or "19".
            linhaTabela["tipo_biometria"] = ehEquipamentoLinhaBlue ? 23 : 19;

            Rows.Add(linhaTabela);
        }
    }
}
