using System;
using System.Linq;
using System.Text;

namespace DraveDex.Core {
	public class GartaRoFrameFuncionario : GartaRoFrame {
		public string Nome;
		public long Documento;
		public long IdBiometria;
		public string Cartao;
		public int Codigo;
		public bool Mestre;
		public int Senha;
		public bool VerificarDigital;

		public GartaRoFrameFuncionario() : base() {
			this.Tamanho = 91;
		}
		
		/// <summary>
		/// Nome and Cartao must not be null, because PadRight is called on them directly. Longer
		/// ones are cut to their field's width (52 and 20).
		/// </summary>
		public override byte[] ToByteArray() {
			// Each number keeps only its low bytes, most significant first: Codigo 0x010203
			// becomes 01 02 03, and any higher bytes are dropped.
			var ret = Encoding.ASCII.GetBytes(this.Nome.PadRight(52, '\0').Substring(0, 52))
			.Concat(BitConverter.GetBytes(this.Documento).Take(6).Reverse().ToArray())
			.Concat(new byte[]{255,255,255,255})
			.Concat(Encoding.ASCII.GetBytes(this.Cartao.PadRight(20, '\0').Substring(0, 20)))
			.Concat(BitConverter.GetBytes(this.Codigo).Take(3).Reverse().ToArray())
			.Concat(new byte[]{Convert.ToByte(this.Mestre)})
			.Concat(BitConverter.GetBytes(this.Senha).Take(3).Reverse().ToArray())
			.Concat(new byte[]{Convert.ToByte(this.VerificarDigital)})
			.Concat(new byte[]{ 0x0 });
			return ret.ToArray();
		}
	}
}
