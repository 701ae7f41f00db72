/*
 * Checks that DtpcGateway packs its patches into the engine's flat arrays and unpacks them again.
 * The raw layout is read through a new coclass instance, which sees the gateway's writes because
 * the stub keeps its state in static fields. Each test saves the engine's patch first and sets it
 * back in finally, so the shared state is left as it was found for the other tests.
 */
using DTPC_TypeLib;
using Fentetia.Pcee.Dtpc.Interop;
using Xunit;

namespace Fentetia.Pcee.Dtpc.Tests
{
    public class DtpcGatewayTests
    {
        [Fact]
        public void OptimizerChannelsLandInTheirOwnFortySlotBlocks()
        {
            DtpcGateway gateway = TuningTests.Engine();
            Interop.AudioOptimizerPatch saved = gateway.GetAudioOptimizerPatch();
            try
            {
                gateway.SetAudioOptimizerPatch(new Interop.AudioOptimizerPatch
                {
                    Frequencies = new[] { 100f, 200f, 300f },
                    Channels = new[]
                    {
                        new Interop.AudioOptimizerPatch.ChannelGains { Channel = AudioChannel.FrontRight, Gains = new[] { 4f, 5f, 6f } },
                        new Interop.AudioOptimizerPatch.ChannelGains { Channel = AudioChannel.FrontLeft, Gains = new[] { 1f, 2f, 3f } },
                    }
                });

                DTPC_TypeLib.AudioOptimizerPatch raw;
                new FentetiaPCEE4DTPCCoClassClass().GetAudioOptimizerPatch(out raw);
                // Each channel has a 40-slot block: FrontRight is channel 1, so its second gain,
                // 5, lands at 1 * 40 + 1 = 41, even though FrontRight was given first.
                Assert.Equal(5f, raw.audioOptimizerGain[41]);
                // Slot 7, whose channel was not given, still gets the band count, 3.
                Assert.Equal(3u, raw.audioOptimizerGainBands[7]);

                Interop.AudioOptimizerPatch patch = gateway.GetAudioOptimizerPatch();
                Assert.Equal(new[] { 100f, 200f, 300f }, patch.Frequencies);
                // Read back, FrontLeft (channel 0) comes first, though it was set second.
                Assert.Equal(AudioChannel.FrontLeft, patch.Channels[0].Channel);
                Assert.Equal(new[] { 1f, 2f, 3f }, patch.Channels[0].Gains);
                Assert.Equal(new[] { 4f, 5f, 6f }, patch.Channels[1].Gains);
            }
            finally
            {
                gateway.SetAudioOptimizerPatch(saved);
            }
        }

        [Fact]
        public void RegulatorRowsAndIsolatesCopyBothWays()
        {
            DtpcGateway gateway = TuningTests.Engine();
            Interop.AudioRegulatorPatch saved = gateway.GetAudioRegulatorPatch();
            try
            {
                gateway.SetAudioRegulatorPatch(new Interop.AudioRegulatorPatch
                {
                    Frequencies = new[] { 100f, 200f },
                    Thresholds = new[,] { { -12f, -13f }, { 0f, -1f } },
                    TPAmount = 0.25f,
                    Overdrive = 2f,
                    Isolates = new[] { false, true },
                });

                DTPC_TypeLib.AudioRegulatorPatch raw;
                new FentetiaPCEE4DTPCCoClassClass().GetAudioRegulatorPatch(out raw);
                // Threshold row r, band b lands at r * 40 + b: row 0, band 1 (-13) at 1 and row 1,
                // band 1 (-1) at 41.
                Assert.Equal(-13f, raw.audioRegulatorThresh[1]);
                Assert.Equal(-1f, raw.audioRegulatorThresh[41]);
                // The isolates become ints, true as 1 and false as 0; slot 2, past the two bands,
                // is expected to read 0.
                Assert.Equal(new[] { 0, 1, 0 }, new[] { raw.audioRegulatorIsolate[0], raw.audioRegulatorIsolate[1], raw.audioRegulatorIsolate[2] });

                Interop.AudioRegulatorPatch patch = gateway.GetAudioRegulatorPatch();
                Assert.Equal(new[] { 100f, 200f }, patch.Frequencies);
                Assert.Equal(new[,] { { -12f, -13f }, { 0f, -1f } }, patch.Thresholds);
                Assert.Equal(0.25f, patch.TPAmount);
                Assert.Equal(2f, patch.Overdrive);
                Assert.Equal(new[] { false, true }, patch.Isolates);
            }
            finally
            {
                gateway.SetAudioRegulatorPatch(saved);
            }
        }
    }
}
