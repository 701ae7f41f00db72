using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace Fentetia.Pcee.Dtpc.Tuning
{
    /// <summary>
    /// Interaction logic for TuningMainView.xaml
    /// </summary>
    public partial class TuningMainView : UserControl
    {
        public TuningMainView()
        {
            InitializeComponent();

            // Request the view ready handler be called when our rendering form is loaded.
            VisualizationElement.Loaded += OnLoaded;
        }

        public TuningViewModel Model
        {
            // The cast throws if DataContext is set to some other type, and a null DataContext
            // yields null.
            get { return (TuningViewModel)DataContext; }
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            // Unsubscribe before handing off, because Loaded can fire again when the host is
            // re-parented or re-shown, and the model should get the handle only once.
            VisualizationElement.Loaded -= OnLoaded;
            OnViewReady();
        }

        private void OnViewReady()
        {
            // Get handle to our windows form control for the visualization rendering control
            Model.OnViewReady(VisualizationRenderElement.Handle);
        }
    }
}
