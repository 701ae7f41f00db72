/*
 * Checks that SystemViewModel setters pass their values to the engine and raise PropertyChanged
 * only on a real change. It also checks that the system name falls back to a subsystem id parsed
 * from an environment variable. Engine state is read back through the static
 * TechnologyMasterEnables property or through a gateway from TuningTests.Engine.
 */
using System;
using DTPC_TypeLib;
using Fentetia.Interop;
using Fentetia.Pcee.Dtpc.Interop;
using Xunit;

namespace Fentetia.Pcee.Dtpc.Tests
{
    public class SystemViewModelTests
    {
        const string HardwareIds = "DTPC_RENDER_HARDWARE_IDS";

        [Fact]
        public void FeatureEnablesSendTheWholeFlagSetOnlyOnAChange()
        {
            SystemViewModel system = new SystemViewModel("Laptop");
            system.AudioOptimizer = true;
            system.GraphicEqualizer = true;
            // Each enable sends the whole combined flag set, so after two enables both flags are
            // in the value.
            Assert.Equal((uint)(MasterEnables.FentetiaAudioOptimizer | MasterEnables.GraphicEQ), FentetiaPCEE4DTPCCoClassClass.TechnologyMasterEnables);

            system.GraphicEqualizer = false;
            Assert.Equal((uint)MasterEnables.FentetiaAudioOptimizer, FentetiaPCEE4DTPCCoClassClass.TechnologyMasterEnables);
            Assert.True(system.AudioOptimizer);
            Assert.False(system.GraphicEqualizer);

            // With VolumeLeveler in CustomSkuMasterEnables, turning it on is expected to leave the
            // sent flags unchanged.
            system.CustomSkuMasterEnables = MasterEnables.VolumeLeveler;
            system.VolumeLeveler = true;
            Assert.Equal((uint)MasterEnables.FentetiaAudioOptimizer, FentetiaPCEE4DTPCCoClassClass.TechnologyMasterEnables);
        }

        [Fact]
        public void OptionsReachTheEngine()
        {
            SystemViewModel system = new SystemViewModel("Laptop");
            system.NormalModeAudioOptimizerOffState = true;
            system.NormalModeAudioRegulatorOffState = false;
            system.DemoModeAudioOptimizerOffState = false;
            system.DemoModeAudioRegulatorOffState = true;
            system.KeepLibraryLoadedWhenOff = true;
            system.MonoSpeakerFillEnable = true;

            DtpcGateway engine = TuningTests.Engine();
            Assert.True(engine.AllowAudioOptimizerWhenFentetiaOff);
            Assert.False(engine.AllowAudioRegulatorWhenFentetiaOff);
            Assert.False(engine.AllowAudioOptimizerWhenDemoOff);
            Assert.True(engine.AllowAudioRegulatorWhenDemoOff);
            // KeepLibraryLoadedWhenOff true reads back as unload-allowed false, the inverse
            // setting.
            Assert.False(engine.AllowPCEE4LibraryUnloadWhenFentetiaOff);
            Assert.True(engine.MonoSpeakerFillEnable);
        }

        [Fact]
        public void GainAndPeriodRaiseTheirChangeOnlyOnAChange()
        {
            SystemViewModel system = new SystemViewModel("Laptop");
            system.VolumeMaximizerGain = 0;
            system.VisualizationSamplingPeriod = 0;
            int changes = 0;
            system.PropertyChanged += (sender, e) => changes++;

            system.VolumeMaximizerGain = 6;
            system.VolumeMaximizerGain = 6;
            system.VisualizationSamplingPeriod = 20;
            system.VisualizationSamplingPeriod = 20;

            // Only the first of each pair of equal sets counts, giving two changes.
            Assert.Equal(2, changes);
            Assert.Equal(6, TuningTests.Engine().AudioMaximizerGain);
            Assert.Equal(20, system.VisualizationSamplingPeriod);
        }

        [Fact]
        public void SystemNameFallsBackToTheSubsystemId()
        {
            try
            {
                // From this hardware id, the expected subsystem id is just the VEN, DEV and SUBSYS
                // parts, without the bus, function and instance parts.
                Environment.SetEnvironmentVariable(HardwareIds, @"HDAUDIO\FUNC_01&VEN_10EC&DEV_0295&SUBSYS_1028087C\4&1A2B3C4D&0&0001");
                SystemViewModel system = new SystemViewModel(null);
                Assert.Equal("VEN_10EC&DEV_0295&SUBSYS_1028087C", system.SubsystemId);
                Assert.Equal(system.SubsystemId, system.SystemName);
                Assert.Equal("Laptop", new SystemViewModel("Laptop").SystemName);

                // An id without those parts gives null for both the subsystem id and the name.
                Environment.SetEnvironmentVariable(HardwareIds, @"USB\VID_0D8C&PID_0014");
                system = new SystemViewModel(null);
                Assert.Null(system.SubsystemId);
                Assert.Null(system.SystemName);
            }
            finally
            {
                // Clearing the variable here keeps it from leaking into other tests.
                Environment.SetEnvironmentVariable(HardwareIds, null);
            }
        }
    }
}
