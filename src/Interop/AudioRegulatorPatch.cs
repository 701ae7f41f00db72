namespace Fentetia.Pcee.Dtpc.Interop
{
    /// <summary>
    /// The regulator's band frequencies, two rows of thresholds per band in dB, band coupling
    /// (TPAmount), overdrive and one isolate flag per band.
    /// </summary>
    public class AudioRegulatorPatch
    {
        public float[] Frequencies { get; set; }

        public float[,] Thresholds { get; set; }

        public float TPAmount { get; set; }

        public float Overdrive { get; set; }

        public bool[] Isolates { get; set; }
    }
}
