// Stand-in for the forms' control library (namespace Secullum.ControlsNet), which no registry
// serves: each control is the plain Windows Forms control it is built on, with no look of its own.
using System.Windows.Forms;

namespace Secullum.ControlsNet
{
    public class secTEXT : TextBox { }

    public class secBOTAO : Button { }

    public class secFLATBOTAO : Button { }

    public class secMASKED : MaskedTextBox { }

    public class secPANEL : Panel { }

    public class secCOMBOBOX : ComboBox { }
}
