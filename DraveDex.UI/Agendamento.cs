/*
 * Holds one shared set of five on/off flags. The instance is created on the first call to Load,
 * and every later call returns the same one. Mensagem in Extensions checks Any and skips its
 * message box while any flag is set.
 */
using System;

namespace DraveDex.UI
{
    public class Agendamento
    {
        static Agendamento s_instancia;

        public Boolean DataHora { get; set; }
        public Boolean Lista { get; set; }
        public Boolean Horarios { get; set; }
        public Boolean Sirene { get; set; }
        public Boolean Coleta { get; set; }

        private Agendamento() { }

        public static Agendamento Load()
        {
            if (s_instancia == null)
            {
                s_instancia = new Agendamento();
            }
            return s_instancia;
        }

        public bool Any()
        {
            return s_instancia.DataHora ||
                s_instancia.Lista ||
                s_instancia.Horarios ||
                s_instancia.Sirene ||
                s_instancia.Coleta;
        }
    }
}
