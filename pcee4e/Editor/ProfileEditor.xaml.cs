using System.Windows.Controls;

namespace Fentetia.Pcee.Editor
{
    /// <summary>
    /// The profile editor; its user sets the restore button's tooltip through
    /// RestoreButtonTooltipTextBlock.
    /// </summary>
    public partial class ProfileEditor : UserControl
    {
        public ProfileEditor()
        {
            this.InitializeComponent();
        }
    }
}
