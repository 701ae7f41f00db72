/*
 * Code-behind for a WPF user control that holds one integer dependency property, SelectedSku, so a
 * selected value can be bound or styled from XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Fentetia.Pcee.Dtpc
{
    /// <summary>
    /// Interaction logic for SkuSelector.xaml
    /// </summary>
    public partial class SkuSelector : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the default is 0 and no change callback runs; WPF
        /// bindings call SetValue directly, so logic added to the wrapper below would be skipped.
        /// </summary>
        public static readonly DependencyProperty SelectedSkuProperty =
            DependencyProperty.Register("SelectedSku", typeof(int), typeof(SkuSelector));

        public SkuSelector()
        {
            InitializeComponent();
        }
        public int SelectedSku
        {
            get { return (int)GetValue(SelectedSkuProperty); }
            set { SetValue(SelectedSkuProperty, value); }
        }

        
    }
}
