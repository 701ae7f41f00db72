// Stand-in for Fentetia.Interop, the driver's interop library, which is not on this machine: the
// master enable flags and a gateway that keeps the visualization sampling period in memory.
using System;

namespace Fentetia.Interop
{
    [Flags]
    public enum MasterEnables : uint
    {
        None = 0,
        FentetiaAudioOptimizer = 0x1,
        FentetiaAudioRegulator = 0x2,
        IntelligentEQ = 0x4,
        GraphicEQ = 0x8,
        VolumeLeveler = 0x10,
        DialogEnhancer = 0x20,
        VirtualSpeakerVirtualizer = 0x40,
        VirtualHeadphoneVirtualizer = 0x80,
        VirtualSurround = 0x100,
    }

    public class FentetiaGateway : IDisposable
    {
        public int VisualizationSamplingPeriod { get; set; }

        public void Initialize()
        {
        }

        public void Dispose()
        {
        }
    }
}
