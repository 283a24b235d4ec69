namespace DraveDex.Core {
    using System.Collections.Generic;

    /// <summary>
    /// Digitais do funcionario.
    /// </summary>
    public class Digitais {
        /// <summary>
        /// The dictionary is created here so a new instance can take fingerprints at once, though
        /// the public setter can still replace it with null.
        /// </summary>
        public Digitais() {
            DigitaisFuncionario = new Dictionary<int, byte[]>();
        }

        /// <summary>
        /// Dicionario de Dedo/digital.
        /// </summary>
        public Dictionary<int, byte[]> DigitaisFuncionario { get; set; }
    }
}
