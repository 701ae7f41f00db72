namespace Fentetia.Pcee.Dtpc.ImportExport
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Win32;

    /// <summary>
    /// Interaction logic for ImportView.xaml
    /// </summary>
    public partial class ImportView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportView"/> class.
        /// </summary>
        public ImportView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the UI model
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public ImportViewModel Model
        {
            // DataContext must be an ImportViewModel before any button is clicked. Any other type
            // makes the cast throw.
            get { return (ImportViewModel)this.DataContext; }
        }

        /// <summary>
        /// Called when [clear click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void OnClearClick(object sender, RoutedEventArgs e)
        {
            var tag = ((Control)sender).Tag as string;
            // Import and Clear share this mapping, so buttons with the same tag act on the same
            // group.
            var type = GetImportExportType(tag);
            this.Model.ClearSettings(type);
        }

        /// <summary>
        /// Called when [import click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void OnImportClick(object sender, RoutedEventArgs e)
        {
            var tag = ((Control)sender).Tag as string;
            // The button tag also serves as the suggested file name, so "Profile3" proposes
            // "Profile3.inx".
            this.OnImportClicked(tag, GetImportExportType(tag));
        }

        /// <summary>
        /// Called when [import clicked].
        /// </summary>
        /// <param name="defaultFilename">The default filename.</param>
        /// <param name="type">The type.</param>
        private void OnImportClicked(string defaultFilename, ImportExportType type)
        {
            // DefaultExt adds ".inx" when the user types a name without an extension.
            var dialog = new OpenFileDialog
            {
                FileName = defaultFilename + ".inx",
                DefaultExt = ".inx",
                Filter = "Setup file (.inx)|*.inx"
            };

            // ShowDialog returns a nullable bool, and only an explicit true (a file was chosen)
            // leads to an import. Cancelling returns false, and nothing is changed.
            if (dialog.ShowDialog() == true)
            {
                this.Model.ImportFile(type, dialog.FileName);
            }
        }

        /// <summary>
        /// Gets the type of the import export.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>ImportExportType.</returns>
        private static ImportExportType GetImportExportType(string name)
        {
            // Cases must match the XAML Tag values exactly, including case. An unknown or null tag
            // throws ArgumentException.
            switch (name)
            {
                case "AllSettings":
                    return ImportExportType.All;

                case "Movie":
                    return ImportExportType.Movie;

                case "Music":
                    return ImportExportType.Music;

                case "Game":
                    return ImportExportType.Game;

                case "Profile1":
                    return ImportExportType.P1;

                case "Profile2":
                    return ImportExportType.P2;

                case "Profile3":
                    return ImportExportType.P3;

                case "Profile4":
                    return ImportExportType.P4;

                case "Profile5":
                    return ImportExportType.P5;

                case "Profile6":
                    return ImportExportType.P6;

                case "AllTuning":
                    return ImportExportType.Tuning;

                case "AllProfiles":
                    return ImportExportType.AllProfiles;

                default:
                    throw new ArgumentException();
            }
        }
    }
}
