/*
 * Plain data holder for one fingerprint entry. DataTableListaDigitais.IncluirLinha copies each
 * property into a table row and checks Documento against the employee database.
 */
using System;

namespace DraveDex.UI
{
    public class EstruturaLinha
    {
        public string NumeroIdentificador { get; set; }
        public string Dedo { get; set; }
        public string TemplateCodigo { get; set; }
        public byte[] Template { get; set; }
        public string NomeFuncionario { get; set; }
        public Boolean Master { get; set; }
        public string Documento { get; set; }
        public int Senha { get; set; }
        public int Codigo  { get; set; }
    }
}
