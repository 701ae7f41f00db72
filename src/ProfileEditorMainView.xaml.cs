/*
 * Keeps the restore button's tooltip in the embedded ProfileEditor in step with the view model's
 * SelectedSku. The text is set when the view loads and again whenever SelectedSku changes, with a
 * subscription added on Loaded and removed on Unloaded.
 */
using System.Windows.Controls;

namespace Fentetia.Pcee.Dtpc
{
    public partial class ProfileEditorMainView : UserControl
    {
        public ProfileEditorMainView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Unloaded += (s, e) => Model.PropertyChanged -= OnModelPropertyChanged;
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            UpdateRestoreTooltipText();

            // The subscription is added on every Loaded event and removed on Unloaded.
            Model.PropertyChanged += OnModelPropertyChanged;
        }

        private void OnModelPropertyChanged(object s, System.ComponentModel.PropertyChangedEventArgs e2)
        {
            if (e2.PropertyName == "SelectedSku")
            {
                UpdateRestoreTooltipText();
            }
        }

        private void UpdateRestoreTooltipText()
        {
            // SKU 1 shows "Restore to Default"; any other value shows "Reset to 0 dB".
            ProfileEditor.RestoreButtonTooltipTextBlock.Text = (Model.SelectedSku == 1) 
                ? "Restore to Default"
                : "Reset to 0 dB";
        }

        /// <summary>
        /// Null when DataContext is not a DtpcProfileEditorViewModel.
        /// </summary>
        private DtpcProfileEditorViewModel Model => DataContext as DtpcProfileEditorViewModel;
    }
}
