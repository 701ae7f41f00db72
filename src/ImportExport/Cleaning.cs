using System;
using Microsoft.Win32;

namespace Fentetia.Pcee.Dtpc.ImportExport
{
    /// <summary>
    /// Deletes, under each valid key in HKLM, the values of a group as Helper accepts them. A
    /// missing key throws.
    /// </summary>
    public class Cleaning
    {
        /// <summary>
        /// Clears the tunings, then all profiles.
        /// </summary>
        public void Clear()
        {
            this.ClearTunings();
            this.ClearProfiles();
        }

        public void ClearTunings()
        {
            DeleteValues(name => Helper.IsValidTuningGuid(name, false));
        }

        public void ClearProfiles()
        {
            this.ClearProfiles(ProfileType.All);
        }

        public void ClearProfiles(ProfileType profileType)
        {
            DeleteValues(name => Helper.IsValidProfileGuid(name, profileType));
        }

        private static void DeleteValues(Func<string, bool> accepts)
        {
            foreach (string subKey in Helper.ValidKeys)
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey, true))
                {
                    foreach (string name in key.GetValueNames())
                    {
                        if (accepts(name))
                        {
                            key.DeleteValue(name);
                        }
                    }
                }
            }
        }
    }
}
