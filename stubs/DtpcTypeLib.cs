// Stand-in for DTPC_TypeLib, the COM type library of the driver's processing engine, which is not
// on this machine. It is a plain engine that keeps what it is given: what a setter takes, its
// getter gives back, and the other calls are taken and kept. Its state is one per process, as the
// driver's engine is one per machine; it starts with a flat factory tuning.

namespace DTPC_TypeLib
{
    public enum TuningWASAPIMode
    {
    }

    public enum TuningProfile
    {
    }

    public enum TuningFeature
    {
    }

    public struct TuningState
    {
    }

    public struct AudioOptimizerPatch
    {
        public uint audioOptimizerOutChannels;
        public uint audioOptimizerFreqBands;
        public uint[] audioOptimizerGainBands;
        public float[] audioOptimizerFreq;
        public float[] audioOptimizerGain;
    }

    public struct AudioRegulatorPatch
    {
        public uint audioRegulatorFreqBands;
        public uint[] audioRegulatorThreshBands;
        public float[] audioRegulatorFreq;
        public float[] audioRegulatorThresh;
        public float audioRegulatorTPAmount;
        public float audioRegulatorOverdrive;
        public uint audioRegulatorIsolateBands;
        public int[] audioRegulatorIsolate;
    }

    public interface FentetiaPCEE4DTPCCoClass
    {
        void Initialize(int tuningMode, long visualizationHandle, int pumpSilence);
        void SetTechnologyMasterEnables(uint values);
        void GetAllowAudioOptimizerWhenFentetiaOff(out int value);
        void SetAllowAudioOptimizerWhenFentetiaOff(int value);
        void GetAllowAudioRegulatorWhenFentetiaOff(out int value);
        void SetAllowAudioRegulatorWhenFentetiaOff(int value);
        void GetAllowAudioOptimizerWhenDemoOff(out int value);
        void SetAllowAudioOptimizerWhenDemoOff(int value);
        void GetAllowAudioRegulatorWhenDemoOff(out int value);
        void SetAllowAudioRegulatorWhenDemoOff(int value);
        void GetAllowPCEE4LibraryUnloadWhenFentetiaOff(out int value);
        void SetAllowPCEE4LibraryUnloadWhenFentetiaOff(int value);
        void GetMonoSpeakerFillEnable(out int value);
        void SetMonoSpeakerFillEnable(int value);
        void GetAudioMaximizerLevel(out float value);
        void SetAudioMaximizerLevel(float value);
        void GetAudioRegulatorOnElseOff(out int value);
        void SetAudioRegulatorOnElseOff(int value);
        void GetAudioOptimizerOnElseOff(out int value);
        void SetAudioOptimizerOnElseOff(int value);
        void GetAudioOptimizerPatch(out AudioOptimizerPatch patch);
        void SetAudioOptimizerPatch(ref AudioOptimizerPatch patch);
        void GetAudioRegulatorPatch(out AudioRegulatorPatch patch);
        void SetAudioRegulatorPatch(ref AudioRegulatorPatch patch);
        void GetTuningWASAPIMode(out TuningWASAPIMode mode);
        void SetTuningWASAPIMode(TuningWASAPIMode mode);
        void GetTuningProfile(out TuningProfile profile);
        void SetTuningProfile(TuningProfile profile);
        void StartPlayerTuning(string waveFileName);
        void StartGeneratorTuning();
        void StartAutoTuning();
        void TerminateTuning();
        void SetPumpSilenceEnable(int value);
        void Plot(out TuningState state);
        void SetVolume(float volumeLevel);
        void SetAudioOptimizerTestChannel(int channel);
        void SetAudioRegulatorTestBand(int band);
        void SetAudioOptimizerTestBand(int band);
        void SetTuningFeature(TuningFeature feature);
    }

    public class FentetiaPCEE4DTPCCoClassClass : FentetiaPCEE4DTPCCoClass
    {
        static readonly float[] FactoryFrequencies = { 31.25f, 62.5f, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 };

        static int allowAudioOptimizerWhenFentetiaOff;
        static int allowAudioRegulatorWhenFentetiaOff;
        static int allowAudioOptimizerWhenDemoOff;
        static int allowAudioRegulatorWhenDemoOff;
        static int allowLibraryUnloadWhenFentetiaOff;
        static int monoSpeakerFillEnable;
        static float audioMaximizerLevel;
        static int audioRegulatorOnElseOff;
        static int audioOptimizerOnElseOff;
        static TuningWASAPIMode tuningWASAPIMode;
        static TuningProfile tuningProfile;
        static AudioOptimizerPatch optimizerPatch = FactoryOptimizerPatch();
        static AudioRegulatorPatch regulatorPatch = FactoryRegulatorPatch();

        /// <summary>
        /// Initialize's tuning mode and the window the visualization is drawn into.
        /// </summary>
        public static int TuningMode { get; private set; }

        public static long VisualizationHandle { get; private set; }

        /// <summary>
        /// The last flag set given to SetTechnologyMasterEnables.
        /// </summary>
        public static uint TechnologyMasterEnables { get; private set; }

        /// <summary>
        /// The running tuning: "player", "generator" or "auto", null when none runs.
        /// </summary>
        public static string Tuning { get; private set; }

        public static string TuningWaveFileName { get; private set; }

        public static int PumpSilence { get; private set; }

        public static float Volume { get; private set; }

        public static int OptimizerTestChannel { get; private set; }

        public static int OptimizerTestBand { get; private set; }

        public static int RegulatorTestBand { get; private set; }

        public static TuningFeature TuningFeature { get; private set; }

        static AudioOptimizerPatch FactoryOptimizerPatch()
        {
            AudioOptimizerPatch patch = new AudioOptimizerPatch();
            patch.audioOptimizerOutChannels = 2;
            patch.audioOptimizerFreqBands = (uint)FactoryFrequencies.Length;
            patch.audioOptimizerGainBands = new uint[8];
            patch.audioOptimizerFreq = new float[40];
            patch.audioOptimizerGain = new float[320];
            FactoryFrequencies.CopyTo(patch.audioOptimizerFreq, 0);
            for (int i = 0; i < 8; i++)
            {
                patch.audioOptimizerGainBands[i] = patch.audioOptimizerFreqBands;
            }
            return patch;
        }

        static AudioRegulatorPatch FactoryRegulatorPatch()
        {
            AudioRegulatorPatch patch = new AudioRegulatorPatch();
            patch.audioRegulatorFreqBands = (uint)FactoryFrequencies.Length;
            patch.audioRegulatorThreshBands = new uint[] { patch.audioRegulatorFreqBands, patch.audioRegulatorFreqBands };
            patch.audioRegulatorFreq = new float[40];
            patch.audioRegulatorThresh = new float[80];
            FactoryFrequencies.CopyTo(patch.audioRegulatorFreq, 0);
            for (int f = 0; f < FactoryFrequencies.Length; f++)
            {
                patch.audioRegulatorThresh[f] = -12.0f;
            }
            patch.audioRegulatorTPAmount = 1.0f;
            patch.audioRegulatorIsolateBands = patch.audioRegulatorFreqBands;
            patch.audioRegulatorIsolate = new int[40];
            return patch;
        }

        public void Initialize(int tuningMode, long visualizationHandle, int pumpSilence)
        {
            TuningMode = tuningMode;
            VisualizationHandle = visualizationHandle;
            PumpSilence = pumpSilence;
        }

        public void SetTechnologyMasterEnables(uint values) { TechnologyMasterEnables = values; }

        public void GetAllowAudioOptimizerWhenFentetiaOff(out int value) { value = allowAudioOptimizerWhenFentetiaOff; }
        public void SetAllowAudioOptimizerWhenFentetiaOff(int value) { allowAudioOptimizerWhenFentetiaOff = value; }
        public void GetAllowAudioRegulatorWhenFentetiaOff(out int value) { value = allowAudioRegulatorWhenFentetiaOff; }
        public void SetAllowAudioRegulatorWhenFentetiaOff(int value) { allowAudioRegulatorWhenFentetiaOff = value; }
        public void GetAllowAudioOptimizerWhenDemoOff(out int value) { value = allowAudioOptimizerWhenDemoOff; }
        public void SetAllowAudioOptimizerWhenDemoOff(int value) { allowAudioOptimizerWhenDemoOff = value; }
        public void GetAllowAudioRegulatorWhenDemoOff(out int value) { value = allowAudioRegulatorWhenDemoOff; }
        public void SetAllowAudioRegulatorWhenDemoOff(int value) { allowAudioRegulatorWhenDemoOff = value; }
        public void GetAllowPCEE4LibraryUnloadWhenFentetiaOff(out int value) { value = allowLibraryUnloadWhenFentetiaOff; }
        public void SetAllowPCEE4LibraryUnloadWhenFentetiaOff(int value) { allowLibraryUnloadWhenFentetiaOff = value; }
        public void GetMonoSpeakerFillEnable(out int value) { value = monoSpeakerFillEnable; }
        public void SetMonoSpeakerFillEnable(int value) { monoSpeakerFillEnable = value; }
        public void GetAudioMaximizerLevel(out float value) { value = audioMaximizerLevel; }
        public void SetAudioMaximizerLevel(float value) { audioMaximizerLevel = value; }
        public void GetAudioRegulatorOnElseOff(out int value) { value = audioRegulatorOnElseOff; }
        public void SetAudioRegulatorOnElseOff(int value) { audioRegulatorOnElseOff = value; }
        public void GetAudioOptimizerOnElseOff(out int value) { value = audioOptimizerOnElseOff; }
        public void SetAudioOptimizerOnElseOff(int value) { audioOptimizerOnElseOff = value; }

        public void GetAudioOptimizerPatch(out AudioOptimizerPatch patch) { patch = optimizerPatch; }
        public void SetAudioOptimizerPatch(ref AudioOptimizerPatch patch) { optimizerPatch = patch; }
        public void GetAudioRegulatorPatch(out AudioRegulatorPatch patch) { patch = regulatorPatch; }
        public void SetAudioRegulatorPatch(ref AudioRegulatorPatch patch) { regulatorPatch = patch; }

        public void GetTuningWASAPIMode(out TuningWASAPIMode mode) { mode = tuningWASAPIMode; }
        public void SetTuningWASAPIMode(TuningWASAPIMode mode) { tuningWASAPIMode = mode; }
        public void GetTuningProfile(out TuningProfile profile) { profile = tuningProfile; }
        public void SetTuningProfile(TuningProfile profile) { tuningProfile = profile; }

        public void StartPlayerTuning(string waveFileName) { Tuning = "player"; TuningWaveFileName = waveFileName; }
        public void StartGeneratorTuning() { Tuning = "generator"; }
        public void StartAutoTuning() { Tuning = "auto"; }
        public void TerminateTuning() { Tuning = null; }
        public void SetPumpSilenceEnable(int value) { PumpSilence = value; }

        public void Plot(out TuningState state) { state = new TuningState(); }

        public void SetVolume(float volumeLevel) { Volume = volumeLevel; }
        public void SetAudioOptimizerTestChannel(int channel) { OptimizerTestChannel = channel; }
        public void SetAudioRegulatorTestBand(int band) { RegulatorTestBand = band; }
        public void SetAudioOptimizerTestBand(int band) { OptimizerTestBand = band; }
        public void SetTuningFeature(TuningFeature feature) { TuningFeature = feature; }
    }
}
