/*
 * Lets the space key on an equalizer slider toggle isolation of that slider's band in the
 * regulator view model.
 */
using System.Windows;
using System.Windows.Controls;

using Fentetia.Pcee.Editor;

namespace Fentetia.Pcee.Dtpc.Tuning
{
    /// <summary>
    /// Interaction logic for RegulatorTuning.xaml
    /// </summary>
    public partial class RegulatorTuning : UserControl
    {
        public RegulatorTuning()
        {
            this.InitializeComponent();
            this.GraphicEqualizer.SpaceKeyPressed += this.GraphicEqualizer_SpaceKeyPressed;
        }

        private void GraphicEqualizer_SpaceKeyPressed(object sender, System.EventArgs e)
        {
            Slider slider = sender as Slider;
            var vm = (this.DataContext as TuningViewModel).RegulatorManualTuning;
            int index = vm.EqualizerValues.IndexOf(slider.DataContext as EqualizerValueInfo);
            // IsolateValues and EqualizerValues are built in the same band order, so the slider's
            // row index also finds its isolate flag. The flip reaches the patch through that row's
            // change handler.
            vm.IsolateValues[index].Value = !vm.IsolateValues[index].Value;
        }
    }
}
