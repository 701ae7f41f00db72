/*
 * Copies registry settings from an INF-format file into HKEY_LOCAL_MACHINE. The constructor builds
 * two section names from a system name, which is either given or read from a "; System name: "
 * comment line in the file. LoadTunings and LoadProfiles open the file through the nested InxFile
 * wrapper over setupapi and walk every line of their section. They write each line that the Helper
 * filters and the allowed key list accept as a string or DWORD value. Each load ends by writing
 * fresh random DWORDs to fixed value names under the dynamic key.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace Fentetia.Pcee.Dtpc.ImportExport
{
    public class Import
    {
        /// <summary>
        /// These are flag values from the fourth field of an AddReg line: 0x10001 selects a DWORD,
        /// and 0 or any other value is written as a string.
        /// </summary>
        const int RegString = 0;
        const int RegDWord = 0x10001;
        const string SystemNameTitle = "; System name: ";

        string fileName;
        string systemName;
        string tuningsSection;
        string profilesSection;

        /// <summary>
        /// Takes the rest of the first line that starts with "; System name: " and has at least one
        /// more character. If no line qualifies, systemName stays null.
        /// </summary>
        private void DeriveSystemName()
        {
            systemName = null;

            // Find system name
            using (System.IO.StreamReader file = new System.IO.StreamReader(fileName))
            {
                string line;
                while ((line = file.ReadLine()) != null)
                {
                    if (line.Length > SystemNameTitle.Length)
                    {
                        string comment = line.Substring(0, SystemNameTitle.Length);
                        if (comment == SystemNameTitle)
                        {
                            systemName = line.Substring(SystemNameTitle.Length);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When true, registry writes from file lines are skipped and LoadProfiles takes every line
        /// without the profile filter. The random DWORD writes still happen.
        /// </summary>
        bool testMode = false;

        /// <summary>
        /// For example, system name "X" gives the sections "PCEE4.X.TuningKeys.AddReg" and
        /// "PCEE4.X.ProfileKeys.AddReg".
        /// </summary>
        public Import(string fileName, string systemName)
        {
            this.fileName = fileName;
            this.systemName = systemName;

            tuningsSection = "PCEE4." + this.systemName + ".TuningKeys.AddReg";
            profilesSection = "PCEE4." + this.systemName + ".ProfileKeys.AddReg";
        }

        public Import(string fileName)
        {
            this.fileName = fileName;

            // This must run before the section names are built. When no system name line exists,
            // the null concatenates as empty and gives "PCEE4..TuningKeys.AddReg".
            DeriveSystemName();

            tuningsSection = "PCEE4." + systemName + ".TuningKeys.AddReg";
            profilesSection = "PCEE4." + systemName + ".ProfileKeys.AddReg";
        }

        /// <summary>
        /// Writes the current line under HKEY_LOCAL_MACHINE whatever the line's root field says,
        /// using the third field as the value name. A line whose subkey is not in Helper.ValidKeys
        /// is dropped without a write.
        /// </summary>
        private void WriteRegistryEntry(InxFile inxFile)
        {
            string subKey = inxFile.Key;
            if (!Helper.ValidKeys.Contains(subKey, StringComparer.OrdinalIgnoreCase)) return;

            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKey, true))
            {
                switch (inxFile.ValueType)
                {
                    case RegString:
                    default:
                        if (!testMode) key.SetValue(inxFile.GuidPid, inxFile.StringValue, Microsoft.Win32.RegistryValueKind.String);
                        break;
                    case RegDWord:
                        if (!testMode) key.SetValue(inxFile.GuidPid, inxFile.IntValue, Microsoft.Win32.RegistryValueKind.DWord);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes only the profile section lines whose value name passes the filter for
        /// profileType. The file is closed before the dynamic key is opened.
        /// </summary>
        public void LoadProfiles(ProfileType profileType)
        {
            using (InxFile infFile = new InxFile(fileName))
            {
                infFile.SelectSection(profilesSection);

                bool found = infFile.FindFirstValue();
                while (found)
                {
                    if (testMode || Helper.IsValidProfileGuid(infFile.GuidPid, profileType))
                    {
                        WriteRegistryEntry(infFile);
                    }
                    found = infFile.FindNextValue();
                }
            }
            // Whatever profileType is, seven fixed value names under DynamicKeys get new random
            // DWORDs. Next(0, 0xffffff) excludes its upper bound, so each value is 0 to 0xFFFFFE.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Helper.DynamicKeys, true))
            {
                System.Random rnd = new System.Random();
                key.SetValue("{871C7B00-EC43-4a75-B3D7-EEFF13A27E83},0", rnd.Next(0, 0xffffff), Microsoft.Win32.RegistryValueKind.DWord);
                key.SetValue("{871C7B01-EC43-4a75-B3D7-EEFF13A27E83},0", rnd.Next(0, 0xffffff), Microsoft.Win32.RegistryValueKind.DWord);
                key.SetValue("{871C7B02-EC43-4a75-B3D7-EEFF13A27E83},0", rnd.Next(0, 0xffffff), Microsoft.Win32.RegistryValueKind.DWord);
                key.SetValue("{871C7B03-EC43-4a75-B3D7-EEFF13A27E83},0", rnd.Next(0, 0xffffff), Microsoft.Win32.RegistryValueKind.DWord);
                key.SetValue("{871C7B04-EC43-4a75-B3D7-EEFF13A27E83},0", rnd.Next(0, 0xffffff), Microsoft.Win32.RegistryValueKind.DWord);
                key.SetValue("{871C7B05-EC43-4a75-B3D7-EEFF13A27E83},0", rnd.Next(0, 0xffffff), Microsoft.Win32.RegistryValueKind.DWord);
                key.SetValue("{871C7B06-EC43-4a75-B3D7-EEFF13A27E83},0", rnd.Next(0, 0xffffff), Microsoft.Win32.RegistryValueKind.DWord);
            }
        }

        public void LoadProfiles()
        {
            LoadProfiles(ProfileType.All);
        }

        /// <summary>
        /// Uses the import rules of Helper.IsValidTuningGuid, so Enables values are written and
        /// Controls values 40–44 are skipped.
        /// </summary>
        public void LoadTunings()
        {
            using (InxFile infFile = new InxFile(fileName))
            {
                infFile.SelectSection(tuningsSection);

                bool found = infFile.FindFirstValue();
                while (found)
                {
                    if (Helper.IsValidTuningGuid(infFile.GuidPid, true))
                    {
                        if (!testMode) WriteRegistryEntry(infFile);
                    }
                    found = infFile.FindNextValue();
                }
            }

            // Three fixed value names under DynamicKeys then receive new random DWORDs in the same
            // range.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Helper.DynamicKeys, true))
            {
                System.Random rnd = new System.Random();
                key.SetValue("{24E02200-B93E-4d03-B823-71DA9511DBF0},0", rnd.Next(0, 0xffffff), Microsoft.Win32.RegistryValueKind.DWord);
                key.SetValue("{24E02201-B93E-4d03-B823-71DA9511DBF0},0", rnd.Next(0, 0xffffff), Microsoft.Win32.RegistryValueKind.DWord);
                key.SetValue("{24E02202-B93E-4d03-B823-71DA9511DBF0},0", rnd.Next(0, 0xffffff), Microsoft.Win32.RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Tunings load before profiles, and each step opens the file afresh and writes its own
        /// random DWORDs.
        /// </summary>
        public void Load()
        {
            LoadTunings();
            LoadProfiles();
        }

        //
        // Microsoft Setup API allows access to INF files, the type of file in which installer settings are
        // stored. In this way we read the INF file but we write the registry manually.
        //
        private class InxFile : IDisposable
        {
            /// <summary>
            /// Buffer length in characters for string fields. KeyField to ValueField are 1-based
            /// field indexes in an AddReg line, and the first field, the root, is never read.
            /// </summary>
            const int MaxString = 512;
            const int KeyField = 2;
            const int GuidPidField = 3;
            const int ValueTypeField = 4;
            const int ValueField = 5;

            /// <summary>
            /// The handle comes from SetupOpenInfFileW and is released in Close. The context marks
            /// the current line and is filled by the find calls.
            /// </summary>
            IntPtr fileHandle;
            SetupApi.infContext context;
            string section;

            /// <summary>
            /// Opens the file with both INF styles allowed, keeps the handle as returned and
            /// discards the error line.
            /// </summary>
            public InxFile(string fileName)
            {
                uint errorLine;

                fileHandle = SetupApi.SetupOpenInfFileW(
                    fileName,
                    null,
                    SetupApi.InfStyleAll,
                    out errorLine);

                context = new SetupApi.infContext();
            }

            public void SelectSection(string section)
            {
                this.section = section;
            }

            /// <summary>
            /// Moves context to the first line of the chosen section, so SelectSection must run
            /// first. Returns false when that section has no line.
            /// </summary>
            public bool FindFirstValue()
            {
                return SetupApi.SetupFindFirstLine(fileHandle, section, null, ref context) != 0;
            }

            /// <summary>
            /// Passes context as both input and output to step to the next line of the same
            /// section. Returns false after the last line.
            /// </summary>
            public bool FindNextValue()
            {
                return SetupApi.SetupFindNextLine(ref context, out context) != 0;
            }

            /// <summary>
            /// Reads one field of the current line into a buffer of MaxString characters.
            /// </summary>
            private string GetStringField(int index)
            {
                StringBuilder sb = new StringBuilder(MaxString);
                uint requiredSize = 0;
                SetupApi.SetupGetStringField(ref context, index, sb, sb.Capacity, out requiredSize);
                return sb.ToString();
            }

            private int GetIntField(int index)
            {
                int value = 0;
                SetupApi.SetupGetIntField(ref context, index, out value);
                return value;
            }

            /// <summary>
            /// These properties read the current line, so they are meaningful only after a find
            /// call has returned true.
            /// </summary>
            public string Key
            {
                get { return GetStringField(KeyField); }
            }

            public string GuidPid
            {
                get { return GetStringField(GuidPidField); }
            }

            public int ValueType
            {
                get { return GetIntField(ValueTypeField); }
            }

            public string StringValue
            {
                get { return GetStringField(ValueField); }
            }

            public int IntValue
            {
                get { return GetIntField(ValueField); }
            }

            public void Close()
            {
                SetupApi.SetupCloseInfFile(fileHandle);
            }

            /// <summary>
            /// The finalizer runs the same Dispose, so the file is closed even if no caller
            /// disposes it.
            /// </summary>
            ~InxFile()
            {
                Dispose();
            }

            // Implement IDisposable.
            public virtual void Dispose()
            {
                // Dispose of unmanaged resources.
                if (!disposed)
                {
                    // The flag is set in finally so Close runs at most once even if it throws.
                    // SuppressFinalize stops the finalizer from repeating it.
                    try
                    {
                        Close();
                    }
                    finally
                    {
                        disposed = true;
                        GC.SuppressFinalize(this);
                    }
                }
            }

            private bool disposed = false;
        }
    }
}
