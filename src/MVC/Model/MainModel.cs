using Fentetia.Pcee.Dtpc.ImportExport;
using Fentetia.Pcee.Dtpc.Tuning;

namespace Fentetia.Pcee.Dtpc.MVC.Model
{
    /// <summary>
    /// The program's main model: the view models of the window's pages.
    /// </summary>
    public class MainModel
    {
        public MainModel()
        {
            // No system name is given, so the system takes its subsystem id as its name.
            this.SystemViewModel = new SystemViewModel(null);
            this.ImportViewModel = new ImportViewModel();
            // The Import page lists the registry's custom profiles from the start, not only after
            // the first import or clear.
            this.ImportViewModel.RefreshCustomProfiles();
            this.TuningViewModel = new TuningViewModel();
            this.ProfileEditorViewModel = new DtpcProfileEditorViewModel();
        }

        public SystemViewModel SystemViewModel { get; private set; }

        public ImportViewModel ImportViewModel { get; private set; }

        public TuningViewModel TuningViewModel { get; private set; }

        public DtpcProfileEditorViewModel ProfileEditorViewModel { get; private set; }
    }
}
