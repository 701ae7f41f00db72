using System.Windows.Forms;

namespace Fentetia.Pcee.Dtpc.Tuning
{
    /// <summary>
    /// The Windows Forms control whose window the engine draws the tuning visualization into.
    /// </summary>
    public class TuningWinFormsControl : UserControl
    {
    }
}
