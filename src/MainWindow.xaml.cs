using System;
using System.Windows;
using Fentetia.Pcee.Dtpc.MVC.Model;

namespace Fentetia.Pcee.Dtpc
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: each page takes its view model from the main model.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly MainModel model = new MainModel();

        public MainWindow()
        {
            this.InitializeComponent();
            this.DataContext = this.model;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            this.model.SystemViewModel.Dispose();
        }
    }
}
