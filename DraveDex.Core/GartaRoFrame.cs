/*
 * Base for outgoing frames that serialize themselves to bytes; Tamanho holds a length that
 * subclasses may set.
 */
namespace DraveDex.Core
{
    public abstract class GartaRoFrame
    {
        public int Tamanho;

        public abstract byte[] ToByteArray();

        protected GartaRoFrame()
        {
        }

    }
}
