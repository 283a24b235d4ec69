/*
 * Builds a fixed 19-byte frame from one record. Posicao and Nsr become 4 bytes each, most
 * significant first. Pis is cut to its low 5 bytes. Day, month, year, hour and minute follow, and
 * seconds are dropped.
 */
using System;
using System.Text;
using System.Linq;

namespace DraveDex.Core
{
    public class GartaRoFrameMarcacao : GartaRoFrame
    {
        public Int32 Posicao;
        public Int32 Nsr;
        public Int64 Pis;
        public DateTime DataHora;
        public GartaRoFrameMarcacao()
        {
            // Equals the 4+4+5+6 bytes that ToByteArray emits.
            Tamanho = 19;
        }

         public override byte[] ToByteArray()
        {
            // BitConverter uses host byte order, so the Reverse calls give big-endian output only
            // on a little-endian host.
            var content = (Enumerable.Concat(Enumerable.Concat(Enumerable.Concat(
                BitConverter.GetBytes(Posicao).Reverse().ToArray(),
                BitConverter.GetBytes(Nsr).Take(4).Reverse().ToArray()),
                BitConverter.GetBytes(Pis).Take(5).Reverse().ToArray()),
                new byte[]{
                   (byte) DataHora.Day,
                    (byte) DataHora.Month,
                    BitConverter.GetBytes((short) DataHora.Year)[0],
                    BitConverter.GetBytes((short) DataHora.Year)[1],
                    (byte) DataHora.Hour,
                    (byte) DataHora.Minute
                }));

                return content.ToArray();
        }        
    }
}
