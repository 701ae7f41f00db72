namespace Fentetia.Pcee.Dtpc.ImportExport
{
    /// <summary>
    /// The profiles; each value is the profile's two-digit number in the GUID value names, and All
    /// selects every profile.
    /// </summary>
    public enum ProfileType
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
        P6
    }
}
