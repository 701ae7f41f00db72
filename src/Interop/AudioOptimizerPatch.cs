namespace Fentetia.Pcee.Dtpc.Interop
{
    /// <summary>
    /// The optimizer's band frequencies and, for each output channel, one gain per band in dB.
    /// </summary>
    public class AudioOptimizerPatch
    {
        public float[] Frequencies { get; set; }

        public ChannelGains[] Channels { get; set; }

        public class ChannelGains
        {
            public AudioChannel Channel { get; set; }

            public float[] Gains { get; set; }
        }
    }
}
