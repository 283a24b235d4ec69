namespace DraveDex.Core {

    /// <summary>
    /// Empregador da empresa.
    /// </summary>
    public class Empregador {

        /// <summary>
        /// Tipo de identificação do empregador.
        /// </summary>
        public enum TipoIdentificador : byte {
            /// <summary>
            /// Explicit byte values are set so a stored or transmitted type code keeps its meaning
            /// if members are reordered; a zero value matches neither member.
            /// </summary>
            Cnpj = 1,
            Cpf = 2
        }

        /// <summary>
        /// Tipo de identificação.
        /// </summary>
        public Empregador.TipoIdentificador Tipo;

        /// <summary>
        /// Identificador CNPJ ou CPF.
        /// </summary>
        public string Identificador;

        /// <summary>
        /// CEI.
        /// </summary>
        public string Cei;

        /// <summary>
        /// Razão social do empregador.
        /// </summary>
        public string RazaoSocial;

        /// <summary>
        /// Local do empregador.
        /// </summary>
        public string Local;
    }
}
