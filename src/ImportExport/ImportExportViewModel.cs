using System;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Win32;

using Fentetia.Pcee.Common;

namespace Fentetia.Pcee.Dtpc.ImportExport
{
    /// <summary>
    /// Base of the import view model: lists the profiles that hold custom-profile values in the
    /// registry.
    /// </summary>
    public class ImportExportViewModel : ViewModel
    {
        public ImportExportViewModel()
        {
            this.CustomProfiles = new ObservableCollection<ProfileType>();
        }

        public ObservableCollection<ProfileType> CustomProfiles { get; private set; }

        /// <summary>
        /// Reads the custom-profile value names under each valid key again; a missing key holds
        /// none.
        /// </summary>
        public void RefreshCustomProfiles()
        {
            string[] names = Helper.ValidKeys
                .SelectMany(subKey =>
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey))
                    {
                        return key == null ? new string[0] : key.GetValueNames();
                    }
                })
                .Where(name => name.StartsWith("{" + Helper.CustomProfileId, StringComparison.Ordinal))
                .ToArray();

            this.CustomProfiles.Clear();
            foreach (ProfileType type in Enum.GetValues(typeof(ProfileType)))
            {
                if (type != ProfileType.All && names.Any(name => Helper.IsValidProfileGuid(name, type)))
                {
                    this.CustomProfiles.Add(type);
                }
            }
        }
    }
}
