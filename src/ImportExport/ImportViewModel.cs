/*
 * Backs the import and clear actions. Each action takes an ImportExportType and clears the
 * matching registry scope through Cleaning. An import then loads that same scope from a file
 * through Import. One ImportedFileName property per type records the last file loaded for it and
 * raises change notifications through the base class. Both actions report success or any exception
 * in a message box and then call RefreshCustomProfiles.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using Fentetia.Pcee.Dtpc.ImportExport;

namespace Fentetia.Pcee.Dtpc.ImportExport
{
    public class ImportViewModel : ImportExportViewModel
    {
        /// <summary>
        /// Stays null until an All import succeeds, and is set back to null by every All clear,
        /// including the clear that starts an All import.
        /// </summary>
        private ImportedFileName importedFileName_All = null;
        public ImportedFileName ImportedFileName_All
        {
            get { return importedFileName_All; }
            set
            {
                // Comparing before assigning means a repeated null raises no second notification.
                // For example, clearing Movie twice in a row notifies only once.
                if (importedFileName_All != value)
                {
                    importedFileName_All = value;
                    RaiseChanged(() => ImportedFileName_All);
                }
            }
        }
        /// <summary>
        /// Tracks the Movie profile. It is nulled after each Movie clear and set after a Movie
        /// import succeeds.
        /// </summary>
        private ImportedFileName importedFileName_Movie = null;
        public ImportedFileName ImportedFileName_Movie
        {
            get { return importedFileName_Movie; }
            set
            {
                if (importedFileName_Movie != value)
                {
                    importedFileName_Movie = value;
                    RaiseChanged(() => ImportedFileName_Movie);
                }
            }
        }
        /// <summary>
        /// Music follows the same cycle: null after any Music clear, and a new ImportedFileName
        /// after a Music import succeeds.
        /// </summary>
        private ImportedFileName importedFileName_Music = null;
        public ImportedFileName ImportedFileName_Music
        {
            get { return importedFileName_Music; }
            set
            {
                if (importedFileName_Music != value)
                {
                    importedFileName_Music = value;
                    RaiseChanged(() => ImportedFileName_Music);
                }
            }
        }
        /// <summary>
        /// A failed Game import leaves this null, because it is nulled once the clear finishes and
        /// before the file is read.
        /// </summary>
        private ImportedFileName importedFileName_Game = null;
        public ImportedFileName ImportedFileName_Game
        {
            get { return importedFileName_Game; }
            set
            {
                if (importedFileName_Game != value)
                {
                    importedFileName_Game = value;
                    RaiseChanged(() => ImportedFileName_Game);
                }
            }
        }

        /// <summary>
        /// P1 to P6 repeat this pattern for the numbered profiles, each tied to the ProfileType of
        /// the same name.
        /// </summary>
        private ImportedFileName importedFileName_P1 = null;
        public ImportedFileName ImportedFileName_P1
        {
            get { return importedFileName_P1; }
            set
            {
                if (importedFileName_P1 != value)
                {
                    importedFileName_P1 = value;
                    RaiseChanged(() => ImportedFileName_P1);
                }
            }
        }
        /// <summary>
        /// Only the P2 cases of ImportFile and ClearSettings change this value.
        /// </summary>
        private ImportedFileName importedFileName_P2 = null;
        public ImportedFileName ImportedFileName_P2
        {
            get { return importedFileName_P2; }
            set
            {
                if (importedFileName_P2 != value)
                {
                    importedFileName_P2 = value;
                    RaiseChanged(() => ImportedFileName_P2);
                }
            }
        }
        private ImportedFileName importedFileName_P3 = null;
        public ImportedFileName ImportedFileName_P3
        {
            get { return importedFileName_P3; }
            set
            {
                if (importedFileName_P3 != value)
                {
                    importedFileName_P3 = value;
                    RaiseChanged(() => ImportedFileName_P3);
                }
            }
        }
        private ImportedFileName importedFileName_P4 = null;
        public ImportedFileName ImportedFileName_P4
        {
            get { return importedFileName_P4; }
            set
            {
                if (importedFileName_P4 != value)
                {
                    importedFileName_P4 = value;
                    RaiseChanged(() => ImportedFileName_P4);
                }
            }
        }
        private ImportedFileName importedFileName_P5 = null;
        public ImportedFileName ImportedFileName_P5
        {
            get { return importedFileName_P5; }
            set
            {
                if (importedFileName_P5 != value)
                {
                    importedFileName_P5 = value;
                    RaiseChanged(() => ImportedFileName_P5);
                }
            }
        }
        private ImportedFileName importedFileName_P6 = null;
        public ImportedFileName ImportedFileName_P6
        {
            get { return importedFileName_P6; }
            set
            {
                if (importedFileName_P6 != value)
                {
                    importedFileName_P6 = value;
                    RaiseChanged(() => ImportedFileName_P6);
                }
            }
        }

        /// <summary>
        /// Tracks the Tuning scope, which clears and loads tunings only. An All import does not
        /// update it.
        /// </summary>
        private ImportedFileName importedFileName_AllTuning = null;
        public ImportedFileName ImportedFileName_AllTuning
        {
            get { return importedFileName_AllTuning; }
            set
            {
                if (importedFileName_AllTuning != value)
                {
                    importedFileName_AllTuning = value;
                    RaiseChanged(() => ImportedFileName_AllTuning);
                }
            }
        }

        /// <summary>
        /// Tracks the AllProfiles scope, which covers every profile at once and no tunings. A Movie
        /// or P1 import leaves it unchanged.
        /// </summary>
        private ImportedFileName importedFileName_AllProfiles = null;
        public ImportedFileName ImportedFileName_AllProfiles
        {
            get { return importedFileName_AllProfiles; }
            set
            {
                if (importedFileName_AllProfiles != value)
                {
                    importedFileName_AllProfiles = value;
                    RaiseChanged(() => ImportedFileName_AllProfiles);
                }
            }
        }

        /// <summary>
        /// Works in three steps: clear the chosen scope and null its file name, load that scope
        /// from the file, then record the file name. If clearing throws, the old file name stays.
        /// If loading throws, the scope stays as the clear left it and the name stays null. For
        /// example, Movie runs ClearProfiles(Movie) and then LoadProfiles(Movie).
        /// </summary>
        public void ImportFile(ImportExportType type, string fileName)
        {
            try
            {
                // Cleaning is created inside the try, so an exception from it is reported as the
                // load error too.
                Cleaning cleaning = new Cleaning();

                switch (type)
                {
                    case ImportExportType.All:
                        {
                            // All clears through Clear() and nulls only ImportedFileName_All. The
                            // per-type file names keep their values.
                            cleaning.Clear();
                            ImportedFileName_All = null;
                            break;
                        }
                    case ImportExportType.Movie:
                        {
                            // Each single profile type clears just that profile and nulls only its
                            // own file name.
                            cleaning.ClearProfiles(ProfileType.Movie);
                            ImportedFileName_Movie = null;
                            break;
                        }
                    case ImportExportType.Music:
                        {
                            cleaning.ClearProfiles(ProfileType.Music);
                            ImportedFileName_Music = null;
                            break;
                        }
                    case ImportExportType.Game:
                        {
                            cleaning.ClearProfiles(ProfileType.Game);
                            ImportedFileName_Game = null;
                            break;
                        }
                    case ImportExportType.P1:
                        {
                            cleaning.ClearProfiles(ProfileType.P1);
                            ImportedFileName_P1 = null;
                            break;
                        }
                    case ImportExportType.P2:
                        {
                            cleaning.ClearProfiles(ProfileType.P2);
                            ImportedFileName_P2 = null;
                            break;
                        }
                    case ImportExportType.P3:
                        {
                            cleaning.ClearProfiles(ProfileType.P3);
                            ImportedFileName_P3 = null;
                            break;
                        }
                    case ImportExportType.P4:
                        {
                            cleaning.ClearProfiles(ProfileType.P4);
                            ImportedFileName_P4 = null;
                            break;
                        }
                    case ImportExportType.P5:
                        {
                            cleaning.ClearProfiles(ProfileType.P5);
                            ImportedFileName_P5 = null;
                            break;
                        }
                    case ImportExportType.P6:
                        {
                            cleaning.ClearProfiles(ProfileType.P6);
                            ImportedFileName_P6 = null;
                            break;
                        }
                    case ImportExportType.Tuning:
                        {
                            // Tuning clears tunings only and leaves profile file names alone.
                            cleaning.ClearTunings();
                            ImportedFileName_AllTuning = null;
                            break;
                        }
                    case ImportExportType.AllProfiles:
                        {
                            // AllProfiles clears every profile with the no-argument ClearProfiles
                            // but does not null the per-profile file names.
                            cleaning.ClearProfiles();
                            ImportedFileName_AllProfiles = null;
                            break;
                        }

                    // An unknown type throws before any Cleaning method runs, and the catch turns
                    // it into the load error message.
                    default: throw new ArgumentException("type");
                }

                // The one-argument constructor reads the system name from the file itself, so the
                // file decides which sections are read.
                Import import = new Import(fileName);

                // Mirrors the first switch, so each type loads the same scope it cleared.
                switch (type)
                {
                    // All calls Load, which reads tunings before profiles from this one file.
                    case ImportExportType.All:
                        {
                            import.Load();
                            break;
                        }
                    // Each single profile type passes its ProfileType, so only lines with that
                    // profile number are written.
                    case ImportExportType.Movie:
                        {
                            import.LoadProfiles(ProfileType.Movie);
                            break;
                        }
                    case ImportExportType.Music:
                        {
                            import.LoadProfiles(ProfileType.Music);
                            break;
                        }
                    case ImportExportType.Game:
                        {
                            import.LoadProfiles(ProfileType.Game);
                            break;
                        }
                    case ImportExportType.P1:
                        {
                            import.LoadProfiles(ProfileType.P1);
                            break;
                        }
                    case ImportExportType.P2:
                        {
                            import.LoadProfiles(ProfileType.P2);
                            break;
                        }
                    case ImportExportType.P3:
                        {
                            import.LoadProfiles(ProfileType.P3);
                            break;
                        }
                    case ImportExportType.P4:
                        {
                            import.LoadProfiles(ProfileType.P4);
                            break;
                        }
                    case ImportExportType.P5:
                        {
                            import.LoadProfiles(ProfileType.P5);
                            break;
                        }
                    case ImportExportType.P6:
                        {
                            import.LoadProfiles(ProfileType.P6);
                            break;
                        }
                    // Tuning reads only the tuning section, with the import rules in
                    // Helper.IsValidTuningGuid.
                    case ImportExportType.Tuning:
                        {
                            import.LoadTunings();
                            break;
                        }
                    // AllProfiles passes ProfileType.All, so every profile number in the section
                    // passes the filter.
                    case ImportExportType.AllProfiles:
                        {
                            import.LoadProfiles();
                            break;
                        }

                    default: throw new ArgumentException("type");
                }

                // The success message appears before the file name is recorded. The next switch
                // has no default because an unknown type has already thrown.
                System.Windows.MessageBox.Show("File successfully imported.");
                switch (type)
                {
                    case ImportExportType.All:
                        {
                            // A new ImportedFileName for the path replaces the null set earlier
                            // and raises the change notification.
                            ImportedFileName_All = new ImportedFileName(fileName);
                            break;
                        }
                    case ImportExportType.Movie:
                        {
                            ImportedFileName_Movie = new ImportedFileName(fileName);
                            break;
                        }
                    case ImportExportType.Music:
                        {
                            ImportedFileName_Music = new ImportedFileName(fileName);
                            break;
                        }
                    case ImportExportType.Game:
                        {
                            ImportedFileName_Game = new ImportedFileName(fileName);
                            break;
                        }
                    case ImportExportType.P1:
                        {
                            ImportedFileName_P1 = new ImportedFileName(fileName);
                            break;
                        }
                    case ImportExportType.P2:
                        {
                            ImportedFileName_P2 = new ImportedFileName(fileName);
                            break;
                        }
                    case ImportExportType.P3:
                        {
                            ImportedFileName_P3 = new ImportedFileName(fileName);
                            break;
                        }
                    case ImportExportType.P4:
                        {
                            ImportedFileName_P4 = new ImportedFileName(fileName);
                            break;
                        }
                    case ImportExportType.P5:
                        {
                            ImportedFileName_P5 = new ImportedFileName(fileName);
                            break;
                        }
                    case ImportExportType.P6:
                        {
                            ImportedFileName_P6 = new ImportedFileName(fileName);
                            break;
                        }
                    case ImportExportType.Tuning:
                        {
                            ImportedFileName_AllTuning = new ImportedFileName(fileName);
                            break;
                        }
                    case ImportExportType.AllProfiles:
                        {
                            ImportedFileName_AllProfiles = new ImportedFileName(fileName);
                            break;
                        }
                }
            }
            catch (Exception)
            {
                // Any exception from clearing, reading or writing the registry lands here with one
                // generic message. Values already cleared or written stay as they are.
                System.Windows.MessageBox.Show("There has been an error loading the specified file.");
            }
            // This call is outside the try, so it runs after both success and failure.
            RefreshCustomProfiles();
        }

        /// <summary>
        /// Clears the same scopes as the first step of ImportFile and nulls the matching file name,
        /// without reading any file.
        /// </summary>
        public void ClearSettings(ImportExportType type)
        {
            try
            {
                Cleaning cleaning = new Cleaning();
                // The cases match ImportFile's clear switch, and an unknown type throws and is
                // reported as a clear error.
                switch (type)
                {
                    case ImportExportType.All:
                        {
                            cleaning.Clear();
                            ImportedFileName_All = null;
                            break;
                        }
                    case ImportExportType.Movie:
                        {
                            cleaning.ClearProfiles(ProfileType.Movie);
                            ImportedFileName_Movie = null;
                            break;
                        }
                    case ImportExportType.Music:
                        {
                            cleaning.ClearProfiles(ProfileType.Music);
                            ImportedFileName_Music = null;
                            break;
                        }
                    case ImportExportType.Game:
                        {
                            cleaning.ClearProfiles(ProfileType.Game);
                            ImportedFileName_Game = null;
                            break;
                        }
                    case ImportExportType.P1:
                        {
                            cleaning.ClearProfiles(ProfileType.P1);
                            ImportedFileName_P1 = null;
                            break;
                        }
                    case ImportExportType.P2:
                        {
                            cleaning.ClearProfiles(ProfileType.P2);
                            ImportedFileName_P2 = null;
                            break;
                        }
                    case ImportExportType.P3:
                        {
                            cleaning.ClearProfiles(ProfileType.P3);
                            ImportedFileName_P3 = null;
                            break;
                        }
                    case ImportExportType.P4:
                        {
                            cleaning.ClearProfiles(ProfileType.P4);
                            ImportedFileName_P4 = null;
                            break;
                        }
                    case ImportExportType.P5:
                        {
                            cleaning.ClearProfiles(ProfileType.P5);
                            ImportedFileName_P5 = null;
                            break;
                        }
                    case ImportExportType.P6:
                        {
                            cleaning.ClearProfiles(ProfileType.P6);
                            ImportedFileName_P6 = null;
                            break;
                        }
                    case ImportExportType.Tuning:
                        {
                            cleaning.ClearTunings();
                            ImportedFileName_AllTuning = null;
                            break;
                        }
                    case ImportExportType.AllProfiles:
                        {
                            cleaning.ClearProfiles();
                            ImportedFileName_AllProfiles = null;
                            break;
                        }

                    default: throw new ArgumentException("type");
                }

                // Shown only when the clear finished without throwing.
                System.Windows.MessageBox.Show("Settings successfully cleared.");
            }
            catch (Exception)
            {
                // The file name is nulled only after the clear call returns, so a failed clear
                // leaves the old name in place.
                System.Windows.MessageBox.Show("There has been an error clearing the settings.");
            }
            // Runs whether or not the clear succeeded.
            RefreshCustomProfiles();
        }
    }
}
