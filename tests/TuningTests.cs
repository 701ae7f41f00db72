/*
 * Checks the tuning view models against the engine. Each test readies a TuningViewModel, edits its
 * optimizer or regulator sub-model, then reads the patch back through a separate gateway from
 * Engine. Because the engine is shared, the tests that read values run Flatten first so earlier
 * tests leave nothing behind.
 */
using System;
using System.Linq;
using Fentetia.Pcee.Dtpc.Interop;
using Fentetia.Pcee.Dtpc.MVC.Model;
using Fentetia.Pcee.Dtpc.Tuning;
using Xunit;

namespace Fentetia.Pcee.Dtpc.Tests
{
    /// <summary>
    /// The tuning view models as the view joins them, each change checked in the patch the engine
    /// then holds.
    /// </summary>
    public class TuningTests
    {
        /// <summary>
        /// A gateway of its own on the one engine, to read what the engine holds.
        /// </summary>
        internal static DtpcGateway Engine()
        {
            // Initialize runs before returning, so callers can read the engine's values at once.
            DtpcGateway gateway = new DtpcGateway();
            gateway.Initialize();
            return gateway;
        }

        static TuningViewModel ReadyTuning()
        {
            TuningViewModel tuning = new TuningViewModel();
            // A zero handle is enough when a test only needs the sub-models filled; the first test
            // passes a nonzero one to check that it reaches the engine.
            tuning.OnViewReady(IntPtr.Zero);
            return tuning;
        }

        [Fact]
        public void ViewReadyStartsTheEngineInTuningModeDrawingIntoTheView()
        {
            // The main model reads the registry: Mono's, in the test's temporary folder.
            TestRegistry.Reset();
            TuningViewModel tuning = new MainModel().TuningViewModel;
            // The handle is expected to be stored as given, with tuning mode set to 1.
            tuning.OnViewReady(new IntPtr(0x1234));
            Assert.Equal(1, DTPC_TypeLib.FentetiaPCEE4DTPCCoClassClass.TuningMode);
            Assert.Equal(0x1234, DTPC_TypeLib.FentetiaPCEE4DTPCCoClassClass.VisualizationHandle);
            Assert.NotEmpty(tuning.OptimizerManualTuning.EqualizerValues);
            Assert.NotEmpty(tuning.RegulatorManualTuning.IsolateValues);
        }

        [Fact]
        public void OptimizerSliderAndIncrementChangeTheSelectedChannelOnly()
        {
            OptimizerManualTuningViewModel optimizer = ReadyTuning().OptimizerManualTuning;
            optimizer.Flatten.Execute(null);

            // A slider change is written at once, here into channel 0's band 2.
            optimizer.EqualizerValues[2].Gain = 29.5f;
            Assert.Equal(29.5f, Engine().GetAudioOptimizerPatch().Channels[0].Gains[2]);

            // From 29.5 the increment leaves band 2 at 30. Channel 1 stays all zero, so only the
            // selected channel changes, and EqualizerValues follows the patch.
            optimizer.IncrementGain.Execute(null);
            AudioOptimizerPatch patch = Engine().GetAudioOptimizerPatch();
            Assert.Equal(30f, patch.Channels[0].Gains[2]);
            Assert.Equal(1f, patch.Channels[0].Gains[0]);
            Assert.All(patch.Channels[1].Gains, gain => Assert.Equal(0f, gain));
            Assert.Equal(30f, optimizer.EqualizerValues[2].Gain);
        }

        [Fact]
        public void OptimizerDecrementClampsAndAdjustsAllChannelsThenFlattens()
        {
            OptimizerManualTuningViewModel optimizer = ReadyTuning().OptimizerManualTuning;
            optimizer.Flatten.Execute(null);
            optimizer.SelectedChannel = optimizer.AvailableChannels[1];
            // Starting from 0 on channel 1, these decrements are expected to end at -30 and stay
            // there, so -30 acts as the lower clamp.
            for (int i = 0; i < 31; i++)
            {
                optimizer.DecrementGain.Execute(null);
            }

            // AdjustAllChannels applies the next decrement to both channels: channel 0 goes from 0
            // to -1, while channel 1 stays at -30.
            optimizer.AdjustAllChannels = true;
            optimizer.DecrementGain.Execute(null);
            AudioOptimizerPatch patch = Engine().GetAudioOptimizerPatch();
            Assert.All(patch.Channels[0].Gains, gain => Assert.Equal(-1f, gain));
            Assert.All(patch.Channels[1].Gains, gain => Assert.Equal(-30f, gain));

            optimizer.Flatten.Execute(null);
            Assert.All(Engine().GetAudioOptimizerPatch().Channels.SelectMany(c => c.Gains), gain => Assert.Equal(0f, gain));
        }

        [Fact]
        public void RegulatorKeepsRowZeroTwelveDecibelsBelowWithinItsClamps()
        {
            RegulatorManualTuningViewModel regulator = ReadyTuning().RegulatorManualTuning;
            regulator.Flatten.Execute(null);

            // Row 1 holds the edited value and row 0 is expected 12 dB below it. Band 3 goes from
            // -20 to -19 in row 1 and -31 in row 0, and untouched band 0 stays at 0 and -12. The
            // edited band, 3, becomes the test band.
            regulator.EqualizerValues[3].Gain = -20f;
            regulator.IncrementGain.Execute(null);
            AudioRegulatorPatch patch = Engine().GetAudioRegulatorPatch();
            Assert.Equal(-19f, patch.Thresholds[1, 3]);
            Assert.Equal(-31f, patch.Thresholds[0, 3]);
            Assert.Equal(0f, patch.Thresholds[1, 0]);
            Assert.Equal(-12f, patch.Thresholds[0, 0]);
            Assert.Equal(3, DTPC_TypeLib.FentetiaPCEE4DTPCCoClassClass.RegulatorTestBand);

            // After 61 decrements, band 0 is expected at -60 in row 1, and band 3 at -72 in row 0,
            // twelve below -60.
            for (int i = 0; i < 61; i++)
            {
                regulator.DecrementGain.Execute(null);
            }

            patch = Engine().GetAudioRegulatorPatch();
            Assert.Equal(-60f, patch.Thresholds[1, 0]);
            Assert.Equal(-72f, patch.Thresholds[0, 3]);
        }

        [Fact]
        public void RegulatorIsolateAndCouplingAreSentAndFlattenResetsThem()
        {
            RegulatorManualTuningViewModel regulator = ReadyTuning().RegulatorManualTuning;
            regulator.Flatten.Execute(null);

            // Both changes are sent at once: among the first three isolates only index 2 is set,
            // and the coupling reads back as TPAmount.
            regulator.IsolateValues[2].Value = true;
            regulator.BandCoupling = 0.5f;
            AudioRegulatorPatch patch = Engine().GetAudioRegulatorPatch();
            Assert.Equal(new[] { false, false, true }, patch.Isolates.Take(3));
            Assert.Equal(0.5f, patch.TPAmount);

            regulator.EqualizerValues[0].Gain = -6f;
            // Flatten is expected to clear every isolate, set TPAmount back to 1, and return band
            // 0 to 0 and -12, undoing the -6 edit.
            regulator.Flatten.Execute(null);
            patch = Engine().GetAudioRegulatorPatch();
            Assert.DoesNotContain(true, patch.Isolates);
            Assert.Equal(1f, patch.TPAmount);
            Assert.Equal(0f, patch.Thresholds[1, 0]);
            Assert.Equal(-12f, patch.Thresholds[0, 0]);
        }
    }
}
