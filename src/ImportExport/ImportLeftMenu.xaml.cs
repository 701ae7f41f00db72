/*
 * Code-behind for a WPF user control that only loads its XAML-defined content and adds no
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fentetia.Pcee.Dtpc.ImportExport
{
    /// <summary>
    /// Interaction logic for ImportLeftMenu.xaml
    /// </summary>
    public partial class ImportLeftMenu : UserControl
    {


        public ImportLeftMenu()
        {
            InitializeComponent();
        }
    }
}
