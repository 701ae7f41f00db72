/*
 * Links slider focus in the equalizer control to the optimizer view model's selected band.
 */
using System.Windows;
using System.Windows.Controls;

using Fentetia.Pcee.Editor;

namespace Fentetia.Pcee.Dtpc.Tuning
{
    /// <summary>
    /// Interaction logic for OptimizerTuning.xaml
    /// </summary>
    public partial class OptimizerTuning : UserControl
    {
        public OptimizerTuning()
        {
            this.InitializeComponent();
            this.GraphicEqualizer.SliderFocused += this.GraphicEqualizer_SliderFocused;
        }

        private void GraphicEqualizer_SliderFocused(object sender, System.EventArgs e)
        {
            Slider slider = sender as Slider;
            var vm = (this.DataContext as TuningViewModel).OptimizerManualTuning;
            // The band is the focused slider's row position in EqualizerValues, which follows the
            // patch frequency order, so the gateway tests the band being edited.
            vm.SelectedBand = vm.EqualizerValues.IndexOf(slider.DataContext as EqualizerValueInfo);
        }
    }
}
