/*
 * Exception whose message is either passed in as text or derived from a GartaRoPackage.Flags error
 * value. A private lookup turns that value into a fixed Portuguese description.
 */
using System;

namespace DraveDex.Core
{
    public class GartaRoComunicacaoException : Exception
    {
        public GartaRoComunicacaoException(string message) : base(message)
        {
        }

        /// <summary>
        /// The message has to be ready before the base constructor runs, which is why it comes from
        /// a static helper.
        /// </summary>
        public GartaRoComunicacaoException(GartaRoPackage.Flags erro)
            : base(ObterMensagem(erro))
        {
        }

        private static string ObterMensagem(GartaRoPackage.Flags erro)
        {
            // Values are matched exactly, so any flag not listed below, or a combination of flags,
            // gets "Erro Desconhecido".
            switch (erro)
            {
                case GartaRoPackage.Flags.ERRO_BCC:                    return "Erro no BCC";
                case GartaRoPackage.Flags.ERRO_EXECUCAO:               return "Erro de Execução";
                case GartaRoPackage.Flags.HORA_INVALIDA:               return "Hora Inválida";
                case GartaRoPackage.Flags.ERRO_DADOS:                  return "Erro no envio de dados";
                case GartaRoPackage.Flags.ESPACO_INSUFICIENTE:         return "Espaço insuficiente";
                case GartaRoPackage.Flags.IDENTIFICADOR_INCONSISTENTE: return "Identificador Inconsistente";
                case GartaRoPackage.Flags.PIS_NAO_ENCONTRADO:          return "PIS não encontrado";
                default:                                           return "Erro Desconhecido";
            }
        }
    }
}
