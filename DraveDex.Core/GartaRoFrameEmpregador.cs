/*
 * Serializes employer data into a fixed 262-byte record: identifier type, identifier and CEI
 * (reversed from BitConverter order), then name and location padded with NUL characters.
 */
using System;
using System.Linq;
using System.Text;

namespace DraveDex.Core
{
    #region GartaRoFrameEmpregador

    public class GartaRoFrameEmpregador : GartaRoFrame
    {
        public Byte TipoIdentificador;
        public Int64 Identificador;
        public Int64 Cei;
        public String RazaoSocial;
        public String Local;

        public GartaRoFrameEmpregador() : base()
        {
            // 1 type byte + 6 identifier + 5 CEI + 150 name + 100 location = 262.
            this.Tamanho = 262;
        }

        public override byte[] ToByteArray()
        {
            char padSpace = '\0';
            // Only the low six bytes of Identificador and five of Cei are kept. PadRight never
            // truncates, so a longer name or location pushes the record past Tamanho. ASCII turns
            // other characters into '?'.
            var value = new byte[] { TipoIdentificador }
                .Concat(BitConverter.GetBytes(Identificador).Take(6).Reverse().ToArray())
                .Concat(BitConverter.GetBytes(Cei).Take(5).Reverse().ToArray())
                .Concat(Encoding.ASCII.GetBytes(RazaoSocial.PadRight(150, padSpace)))
                .Concat(Encoding.ASCII.GetBytes(Local.PadRight(100, padSpace)));

            return value.ToArray();
        }

    }

    #endregion
}
