using System.Linq.Expressions;

using Fentetia.Pcee.Common;

namespace Fentetia.Pcee.Dtpc
{
    /// <summary>
    /// The profile editor's state: the SKU whose profiles are edited.
    /// </summary>
    public class DtpcProfileEditorViewModel : ViewModel
    {
        private int selectedSku;

        public int SelectedSku
        {
            get { return this.selectedSku; }
            set
            {
                if (this.selectedSku != value)
                {
                    this.selectedSku = value;
                    this.RaiseChanged(() => this.SelectedSku);
                }
            }
        }
    }
}
