namespace Fentetia.Pcee.Dtpc.Interop
{
    /// <summary>
    /// The engine's output channels, numbered as its patches number them.
    /// </summary>
    public enum AudioChannel
    {
        FrontLeft,
        FrontRight,
        Center,
        LowFrequency,
        BackLeft,
        BackRight,
        SideLeft,
        SideRight
    }
}
