namespace DraveDex.Core {

    /// <summary>
    /// Funcionario que baterá ponto.
    /// </summary>
    public class Funcionario {

        /// <summary>
        /// Tipo de Ação que será tomata sobre o cadastro do funcionário.
        /// </summary>
        public enum TipoAcao : byte {
            /// <summary>
            /// Values start at one, so a default-initialized Acao (zero) matches no named action
            /// and must be set explicitly before use.
            /// </summary>
            Inclusao = 1,
            Exclusao = 2,
            Alteracao = 3
        }

        /// <summary>
        /// Nome do funcionario.
        /// </summary>
        public string Nome { get; set; }

        /// <summary>
        /// Número do PIS, ou do CPF nos equipamentos 671.
        /// </summary>
        public string Documento { get; set; }

        /// <summary>
        /// Número do Cartão de identificação.
        /// </summary>
        public string Cartao { get; set; }

        /// <summary>
        /// Código do funcionário.
        /// </summary>
        public int Codigo { get; set; }

        /// <summary>
        /// Indica se o funcionário é mestre.
        /// </summary>
        public bool Mestre { get; set; }

        /// <summary>
        /// Senha de cadastro do funcionario.
        /// </summary>
        public int Senha { get; set; }

        /// <summary>
        /// Indica se deve ser verificado a digital.
        /// </summary>
        public bool VerificarDigital { get; set; }

        /// <summary>
        /// Ação sobre o cadastro do funcionário.
        /// </summary>
        public TipoAcao Acao { get; set; }

        /// <summary>
        /// Digitais do funcionario.
        /// </summary>
        public Digitais Digital { get; set; }
    }
}
