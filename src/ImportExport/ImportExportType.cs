namespace Fentetia.Pcee.Dtpc.ImportExport
{
    /// <summary>
    /// The groups of settings that are imported or cleared together.
    /// </summary>
    public enum ImportExportType
    {
        All,
        Movie,
        Music,
        Game,
        P1,
        P2,
        P3,
        P4,
        P5,
        P6,
        Tuning,
        AllProfiles
    }
}
