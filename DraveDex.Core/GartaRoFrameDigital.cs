/*
 * Builds a fingerprint frame with a header of start byte, four zero bytes, command, Parametro,
 * four fixed bytes, the low six PIS bytes and Flag. The header is closed by its checksum and END,
 * and the raw Digital bytes follow after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DraveDex.Core
{
    public class GartaRoFrameDigital : GartaRoFrame
    {
        private const byte END = 0x40;

        public byte Comando { get; set; }

        public byte Flag { get; set; }

        public byte[] Digital { get; set; }

        public int NumeroDigital { get; set; }

        public int TotalDigital { get; set; }

        public byte[] Parametro { get; set; }

        public long PIS { get; set; }

        public bool IsValid(GartaRoPackage.Comandos comando)
        {
            // A frame without fingerprint data is rejected before anything else; success here is
            // DADOS_OK, not the SUCESSO flag that GartaRoPackage expects.
            if(this.Digital == null)
            {
                return false;
            }
            return (Comando == (byte)comando) && (Flag == (byte)GartaRoPackage.Flags.DADOS_OK);
        }

        public override byte[] ToByteArray()
        {
            // Parametro is copied as given, so its length shifts every later byte; a null
            // Parametro or Digital makes Concat throw ArgumentNullException.
            IEnumerable<byte> value = new byte[] { (byte)GartaRoPackage.Origens.START_COMPUTADOR }
                .Concat(new byte[4].ToArray())
                .Concat(new[] { Comando })
                .Concat(Parametro)
                .Concat(new byte[] { 0, 0, 3, 35 })
                .Concat(BitConverter.GetBytes(PIS).Take(6).ToArray())
                .Concat(new[] { Flag });
            // The checksum covers only the header bytes; Digital is appended after END and falls
            // outside it.
            value = value.Concat(new[] { value.ToArray().CheckSum(), GartaRoFrameDigital.END });
            value = value.Concat(Digital);

            return value.ToArray();
        }
    }
}
