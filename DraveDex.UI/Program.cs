using System;
using System.Windows.Forms;
using DraveDex.Core;

namespace DraveDex.UI
{
    static class Program
    {
        /// <summary>
        /// Arguments: the equipment code, then the screen (config, receber, biometria, or coleta
        /// for the scheduled collection), then optionally 671 for the 671 devices.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            GartaRoConfiguracao.InformarCodigoEquipamento(Convert.ToInt32(args[0]));
            GartaRoConfiguracao.EhBlue671 = args.Length > 2 && args[2] == "671";

            switch (args[1])
            {
                case "config":
                    Application.Run(new frmCONFIG());
                    break;
                case "receber":
                    Application.Run(new frmRECEBER());
                    break;
                case "biometria":
                    Application.Run(new frmMANUTENCAO_BIOMETRIA());
                    break;
                case "coleta":
                    Agendamento.Load().Coleta = true;
                    Application.Run(new frmRECEBER());
                    break;
            }
        }
    }
}
