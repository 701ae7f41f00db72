/*
 * Decides which registry value names an import or a clear may touch. It takes characters 1–4 of
 * each name as a group ID and checks it against fixed lists, with extra rules on the number after
 * the name for some groups. The tuning check has separate rules for importing and clearing, while
 * the profile check can narrow matches to one profile. GetCurrentSubsystemId trims the default
 * render endpoint's hardware ID to the part that starts at "VEN_".
 */
using System;
using System.Linq;

namespace Fentetia.Pcee.Dtpc.ImportExport
{
    static class Helper
    {
        public static string[] ValidProfiles = { "A1B4", "E6BA" };
        public static string[] ValidTunings = { "3070", "8A92", "DD0D", "24E0", "871C" };
        /// <summary>
        /// These are the only subkeys Import writes to, and it compares against these paths
        /// ignoring case.
        /// </summary>
        public static string[] ValidKeys = { DynamicKeys, StaticKeys };

        public const string DynamicKeys = @"SOFTWARE\Fentetia\PCEE4\DynamicKeys";
        public const string StaticKeys = @"SOFTWARE\Fentetia\PCEE4\StaticKeys";

        // hard-coded constants - applies to profiles

        public const char DemoProfileId = 'F';

        public const string ProfileId = "A1B4";
        public const string CustomProfileId = "E6BA";

        // hard-coded constants - applies only to tuning

        public const string GlobalPatchesId = "3070";
        public const string EnablesId = "8A92";
        public const string ControlsId = "DD0D";
        public const string GlobalTriggersId = "24E0";
        public const string PatchTriggersId = "871C";

        /// <summary>
        /// Only the clear path uses this limit: a Controls value numbered above 57 is left in
        /// place, while an import accepts any number.
        /// </summary>
        public const int MaxControlPid = 57;

        /// <summary>
        /// Returns false unless characters 1–4 of name are in ValidTunings, and name needs at least
        /// five characters or Substring throws. For "{871C...},0" the ID is "871C", which is
        /// accepted with no further rule.
        /// </summary>
        public static bool IsValidTuningGuid(string name, bool importElseClear)
        {
            string sid = name.Substring(1, 4);
            if (ValidTunings.Contains(sid))
            {
                switch (sid)
                {
                    // do not clear this key (user should not remove it during an import/export)

                    case EnablesId:
                        {
                            if (importElseClear) return true;
                            return false;
                        }

                    case ControlsId:
                        {
                            // The number after the first comma is parsed as decimal. For example,
                            // "...},42" gives 42, which an import rejects (40–44) but a clear
                            // accepts. A value of 60 is imported but not cleared.
                            string spid = name.Substring(name.IndexOf(',') + 1);
                            int pid = Int32.Parse(spid);
                            if (pid > MaxControlPid && !importElseClear) return false;

                            // do not import (but do clear)

                            if (pid >= 40 && pid <= 44)
                            {
                                if (importElseClear) return false;
                            }

                            break;
                        }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Characters 1–4 must be a profile group ID and characters 5–6 hold the profile number, so
        /// "F3" becomes "03" and then 3. With ProfileType.All every number matches. Otherwise only
        /// a number equal to the enum's integer value matches, and non-decimal characters make
        /// Parse throw.
        /// </summary>
        public static bool IsValidProfileGuid(string propKeyName, ProfileType profileType)
        {
            string sid = propKeyName.Substring(1, 4);
            string spid = propKeyName.Substring(5, 2);
            if (ValidProfiles.Contains(sid))
            {
                // treat demo profile as profile 0
                if (spid[0] == DemoProfileId) spid = "0" + spid.Substring(1, 1);

                // used for selecting profiles one at a time (e.g. just movie profile)
                if (profileType != ProfileType.All)
                {
                    int pid = Int32.Parse(spid);
                    if (pid != (int)profileType) return false;
                }

                return true;
            }
            return false;
        }


        /// <summary>
        /// Returns the hardware ID from "VEN_" up to the next backslash, so "AB\VEN_1&amp;DEV_2\3"
        /// gives "VEN_1&amp;DEV_2". When no backslash follows, it returns the whole rest. It
        /// returns null when the string is empty or has no "VEN_".
        /// </summary>
        public static string GetCurrentSubsystemId()
        {
            // get the hardware id (starting at VEN_) of the default render device

            Fentetia.Pcee.MultimediaDevice.MMDeviceEnumerator devEnum = new Fentetia.Pcee.MultimediaDevice.MMDeviceEnumerator();
            string hardwareIDs = devEnum.DefaultRenderEndpoint.PropertyStore.HardwareIds;

            if (!String.IsNullOrEmpty(hardwareIDs))
            {
                int sindex = hardwareIDs.IndexOf(@"VEN_");
                if (sindex >= 0)
                {
                    hardwareIDs = hardwareIDs.Substring(sindex);
                    int eindex = hardwareIDs.IndexOf(@"\");
                    if (eindex > 0)
                    {
                        hardwareIDs = hardwareIDs.Substring(0, eindex);
                    }

                    return hardwareIDs;
                }
            }

            return null;
        }
    }
}
