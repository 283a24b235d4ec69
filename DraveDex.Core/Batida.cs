namespace DraveDex.Core {
    using System;
    using System.Text;

    /// <summary>
    /// Batidas de ponto de funcionário.
    /// </summary>
    public class Batida {

        /// <summary>
        /// Número sequencial da batida.
        /// </summary>
        public string Nsr { get; set; }

        /// <summary>
        /// Número do PIS do funcionário.
        /// </summary>
        public string Pis { get; set; }

        /// <summary>
        /// Data e hora da Batida.
        /// </summary>
        public DateTime DataHora { get; set; }

        /// <summary>
        /// Representação da batida na maneira em que deve ser gravada.
        /// Sendo todos os dados de tamanho fixo e representacao na base 10.
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
			// Throws if Nsr or Pis is null; PadLeft never truncates, so values longer than 10 or
			// 12 characters lengthen the line past 34.
			StringBuilder texto = new StringBuilder();
			texto.Append(this.Nsr.PadLeft(10,'0'));                              // 10 posições	
			texto.Append(this.Pis.PadLeft(12,'0'));                              // 12 posições
            // Day, month and hour are padded to two digits so fields stay at fixed offsets: 5
            // March 2012 09:07 gives 050320120907.
            texto.Append(this.DataHora.Day.ToString().PadLeft(2,'0'));           // 2 posições
			texto.Append(this.DataHora.Month.ToString().PadLeft(2,'0'));         // 2 posições
			texto.Append(this.DataHora.Year.ToString().PadLeft(4,'0'));          // 4 posições
			texto.Append(this.DataHora.Hour.ToString().PadLeft(2,'0'));          // 2 posições
			// Seconds are not written, so two punches in the same minute differ only by their
			// sequence number.
			texto.Append(this.DataHora.Minute.ToString().PadLeft(2,'0'));        // 2 posições = 34 posições no total da linha
			return texto.ToString();
		}
    }
}
