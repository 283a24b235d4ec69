/*
 * Gives the forms five bitmaps from the assembly's embedded resources through one shared
 * ResourceManager. Each property looks its image up by name on every read and returns whatever
 * GetObject yields, or null for a missing key.
 */
using System.Drawing;
using System.Resources;

namespace DraveDex.UI.Properties
{
    /// <summary>
    /// Images of Resources.resx, read by the forms.
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager s_resourceManager = new ResourceManager(typeof(Resources));

        private static Bitmap Imagem(string nome) => (Bitmap)s_resourceManager.GetObject(nome);

        internal static Bitmap receber => Imagem("receber");

        internal static Bitmap enviar => Imagem("enviar");

        internal static Bitmap marcar => Imagem("marcar");

        internal static Bitmap desmarcar => Imagem("desmarcar");

        internal static Bitmap iDIGITAL => Imagem("iDIGITAL");
    }
}
