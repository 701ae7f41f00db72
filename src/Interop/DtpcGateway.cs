/*
 * Wraps a COM object from the DTPC type library in a .NET class, turning bools into 0/1 ints, the
 * visualization IntPtr into a long, and managed patch objects into the fixed-size structs the COM
 * interface takes. Initialize must run first, because it creates the object in the single field
 * that every other member calls through. Bool getters read an int out-parameter and treat any
 * value above zero as true. The patch methods store each channel or threshold row in flat arrays
 * with a stride of 40 elements, and unpack them the same way.
 */
using System;
using DTPC_TypeLib;
using Fentetia.Interop;

namespace Fentetia.Pcee.Dtpc.Interop
{
    public class DtpcGateway
    {
        /// <summary>
        /// Set only by Initialize(bool, IntPtr, bool). Calling Initialize again replaces it with a
        /// new instance.
        /// </summary>
        FentetiaPCEE4DTPCCoClass asl;

        /// <summary>
        /// Uses tuningMode false, a zero visualization handle and pumpSilence false.
        /// </summary>
        public void Initialize()
        {
            Initialize(false, IntPtr.Zero, false);
        }

        public void Initialize(bool tuningMode, IntPtr visualizationHandle, bool pumpSilence)
        {
            // Any failure, either creating the COM object or its Initialize call, is rethrown as
            // InvalidOperationException with the original as inner exception. If only the
            // Initialize call failed, asl is already assigned.
            try
            {
                asl = new FentetiaPCEE4DTPCCoClassClass();
                // The handle is widened to 64 bits, so IntPtr.Zero is passed as 0.
                asl.Initialize(tuningMode ? 1 : 0, visualizationHandle.ToInt64(), pumpSilence ? 1 : 0);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Cannot instantiate DTPC COM object", ex);
            }
        }

        public void SetTechnologyMasterEnables(MasterEnables values)
        {
            // Passes the enum's numeric value unchanged as a uint.
            asl.SetTechnologyMasterEnables((uint)values);
        }

        /// <summary>
        /// Each bool property below calls the COM object on every get and set, and nothing is
        /// cached here.
        /// </summary>
        public bool AllowAudioOptimizerWhenFentetiaOff
        {
            get { int i; asl.GetAllowAudioOptimizerWhenFentetiaOff(out i); return i > 0; }
            set { asl.SetAllowAudioOptimizerWhenFentetiaOff(value ? 1 : 0); }
        }
        public bool AllowAudioRegulatorWhenFentetiaOff
        {
            get { int i; asl.GetAllowAudioRegulatorWhenFentetiaOff(out i); return i > 0; }
            set { asl.SetAllowAudioRegulatorWhenFentetiaOff(value ? 1 : 0); }
        }
        public bool AllowAudioOptimizerWhenDemoOff
        {
            get { int i; asl.GetAllowAudioOptimizerWhenDemoOff(out i); return i > 0; }
            set { asl.SetAllowAudioOptimizerWhenDemoOff(value ? 1 : 0); }
        }
        public bool AllowAudioRegulatorWhenDemoOff
        {
            get { int i; asl.GetAllowAudioRegulatorWhenDemoOff(out i); return i > 0; }
            set { asl.SetAllowAudioRegulatorWhenDemoOff(value ? 1 : 0); }
        }
        public bool AllowPCEE4LibraryUnloadWhenFentetiaOff
        {
            get { int i; asl.GetAllowPCEE4LibraryUnloadWhenFentetiaOff(out i); return i > 0; }
            set { asl.SetAllowPCEE4LibraryUnloadWhenFentetiaOff(value ? 1 : 0); }
        }
        public bool MonoSpeakerFillEnable
        {
            get { int i; asl.GetMonoSpeakerFillEnable(out i); return i > 0; }
            set { asl.SetMonoSpeakerFillEnable(value ? 1 : 0); }
        }

        /// <summary>
        /// Gain maps onto the COM Level getter and setter, and the float passes through unchanged.
        /// </summary>
        public float AudioMaximizerGain
        {
            get { float f; asl.GetAudioMaximizerLevel(out f); return f; }
            set { asl.SetAudioMaximizerLevel(value); }
        }
        public bool IsAudioRegulatorEnabled
        {
            get { int i; asl.GetAudioRegulatorOnElseOff(out i); return i > 0; }
            set { asl.SetAudioRegulatorOnElseOff(value ? 1 : 0); }
        }
        public bool IsAudioOptimizerEnabled
        {
            get { int i; asl.GetAudioOptimizerOnElseOff(out i); return i > 0; }
            set { asl.SetAudioOptimizerOnElseOff(value ? 1 : 0); }
        }

        /// <summary>
        /// Frequencies takes the first audioOptimizerFreqBands entries of audioOptimizerFreq. Each
        /// output channel c then gets a Gains array of the same length, read from
        /// audioOptimizerGain starting at c * 40.
        /// </summary>
        public AudioOptimizerPatch GetAudioOptimizerPatch()
        {
            DTPC_TypeLib.AudioOptimizerPatch comPatch;
            asl.GetAudioOptimizerPatch(out comPatch);
            AudioOptimizerPatch patch = new AudioOptimizerPatch();
            patch.Frequencies = new float[comPatch.audioOptimizerFreqBands];
            for (int i = 0; i < comPatch.audioOptimizerFreqBands; i++)
            {
                patch.Frequencies[i] = comPatch.audioOptimizerFreq[i];
            }

            patch.Channels = new AudioOptimizerPatch.ChannelGains[comPatch.audioOptimizerOutChannels];
            for (int c = 0; c < comPatch.audioOptimizerOutChannels; c++)
            {
                AudioOptimizerPatch.ChannelGains cg = new AudioOptimizerPatch.ChannelGains();
                // Array position c becomes the AudioChannel whose numeric value is c.
                cg.Channel = (AudioChannel)c;
                cg.Gains = new float[comPatch.audioOptimizerFreqBands];
                // With 10 bands, channel 2 reads indices 80 through 89.
                for (int f = 0; f < comPatch.audioOptimizerFreqBands; f++) { cg.Gains[f] = comPatch.audioOptimizerGain[f + c * 40]; }
                patch.Channels[c] = cg;
            }

            return patch;
        }

        /// <summary>
        /// Packs the patch into fixed-size arrays of 40 frequencies and 320 gains, which is 8 rows
        /// of 40. Frequencies.CopyTo throws if there are more than 40 frequencies.
        /// </summary>
        public void SetAudioOptimizerPatch(AudioOptimizerPatch patch)
        {
            DTPC_TypeLib.AudioOptimizerPatch comPatch = new DTPC_TypeLib.AudioOptimizerPatch();
            comPatch.audioOptimizerOutChannels = (uint)patch.Channels.Length;
            comPatch.audioOptimizerFreqBands = (uint)patch.Frequencies.Length;
            // All 8 per-row band counts get the one shared band count taken from
            // Frequencies.Length.
            comPatch.audioOptimizerGainBands = new uint[8];
            for (int i = 0; i < 8; i++)
            {
                comPatch.audioOptimizerGainBands[i] = comPatch.audioOptimizerFreqBands;
            }
            comPatch.audioOptimizerFreq = new float[40];
            comPatch.audioOptimizerGain = new float[320];
            patch.Frequencies.CopyTo(comPatch.audioOptimizerFreq, 0);
            foreach (AudioOptimizerPatch.ChannelGains cg in patch.Channels)
            {
                for (int f = 0; f < comPatch.audioOptimizerFreqBands; f++)
                {
                    // The row is chosen by cg.Channel, not by position in Channels, so two entries
                    // with the same Channel overwrite each other. Each Gains array needs at least
                    // as many values as there are frequencies. Channel 1 with 10 bands fills
                    // indices 40 to 49, and a Channel value of 8 or more indexes past the 320
                    // entries and throws.
                    comPatch.audioOptimizerGain[f + (int)cg.Channel * 40] = cg.Gains[f];

                }
            }
            asl.SetAudioOptimizerPatch(ref comPatch);

        }

        /// <summary>
        /// Thresholds becomes a 2-by-bands array whose row i is read from audioRegulatorThresh
        /// starting at i * 40. Isolates uses its own count, audioRegulatorIsolateBands, which is
        /// separate from the frequency band count.
        /// </summary>
        public AudioRegulatorPatch GetAudioRegulatorPatch()
        {
            DTPC_TypeLib.AudioRegulatorPatch comPatch;
            asl.GetAudioRegulatorPatch(out comPatch);
            AudioRegulatorPatch patch = new AudioRegulatorPatch();

            patch.Frequencies = new float[comPatch.audioRegulatorFreqBands];
            for (int i = 0; i < comPatch.audioRegulatorFreqBands; i++)
            {
                patch.Frequencies[i] = comPatch.audioRegulatorFreq[i];
            }

            patch.Thresholds = new float[2, comPatch.audioRegulatorFreqBands];
            for (int i = 0; i < 2; i++)
            {
                for (int f = 0; f < comPatch.audioRegulatorFreqBands; f++)
                {
                    // With 12 bands, row 1 band 3 reads index 43.
                    patch.Thresholds[i, f] = comPatch.audioRegulatorThresh[f + 40 * i];
                }
            }

            patch.TPAmount = comPatch.audioRegulatorTPAmount;
            patch.Overdrive = comPatch.audioRegulatorOverdrive;

            patch.Isolates = new Boolean[comPatch.audioRegulatorIsolateBands];
            for (int iso = 0; iso < comPatch.audioRegulatorIsolateBands; iso++)
            {
                // Any nonzero int counts as true here, whereas the bool properties test for a
                // value above zero.
                patch.Isolates[iso] = comPatch.audioRegulatorIsolate[iso] != 0;
            }
            return patch;
        }

        /// <summary>
        /// The band count comes from the second dimension of Thresholds, not from
        /// Frequencies.Length. Frequencies is still copied whole into the 40-entry array.
        /// </summary>
        public void SetAudioRegulatorPatch(AudioRegulatorPatch patch)
        {
            DTPC_TypeLib.AudioRegulatorPatch comPatch = new DTPC_TypeLib.AudioRegulatorPatch();
            comPatch.audioRegulatorFreqBands = (uint)patch.Thresholds.GetLength(1);
            // Both threshold rows get the same band count.
            comPatch.audioRegulatorThreshBands = new uint[2];
            for (int i = 0; i < 2; i++)
            {
                comPatch.audioRegulatorThreshBands[i] = comPatch.audioRegulatorFreqBands;
            }
            comPatch.audioRegulatorFreq = new float[40];
            comPatch.audioRegulatorThresh = new float[80];
            patch.Frequencies.CopyTo(comPatch.audioRegulatorFreq, 0);
            for (int i = 0; i < 2; i++)
            {
                for (int f = 0; f < comPatch.audioRegulatorFreqBands; f++)
                {
                    // Row i, band f goes to index f + i * 40, so Thresholds needs at least 2 rows.
                    // Only the first two rows are sent.
                    comPatch.audioRegulatorThresh[f + i * 40] = patch.Thresholds[i, f];
                }
            }

            comPatch.audioRegulatorOverdrive = patch.Overdrive;
            comPatch.audioRegulatorTPAmount = patch.TPAmount;

            // Isolates sets its own count. More than 40 entries would run past the 40-int array
            // and throw.
            comPatch.audioRegulatorIsolateBands = (uint)patch.Isolates.Length;
            comPatch.audioRegulatorIsolate = new int[40];
            for (int iso = 0; iso < comPatch.audioRegulatorIsolateBands; iso++)
            {
                comPatch.audioRegulatorIsolate[iso] = patch.Isolates[iso] ? 1 : 0;
            }

            asl.SetAudioRegulatorPatch(ref comPatch);
        }

        /// <summary>
        /// The enum-typed tuning settings below pass straight to and from the COM object without
        /// conversion.
        /// </summary>
        public TuningWASAPIMode TuningWASAPIMode
        {
            get { TuningWASAPIMode wm = default(TuningWASAPIMode); asl.GetTuningWASAPIMode(out wm); return wm; }
            set { asl.SetTuningWASAPIMode(value); }
        }
        public TuningProfile TuningProfile
        {
            get { TuningProfile tp = default(TuningProfile); asl.GetTuningProfile(out tp); return tp; }
            set { asl.SetTuningProfile(value); }
        }
        public void StartPlayerTuning(string waveFileName)
        {
            asl.StartPlayerTuning(waveFileName);
        }
        public void StartGeneratorTuning()
        {
            asl.StartGeneratorTuning();
        }
        public void StartAutoTuning()
        {
            asl.StartAutoTuning();
        }
        public void TerminateTuning(bool pumpSilence)
        {
            asl.TerminateTuning();
        }

        public void SetPumpSilenceEnabled(bool enabled)
        {
            asl.SetPumpSilenceEnable(enabled ? 1 : 0);
        }

        /// <summary>
        /// Queries the COM object anew on each call for the current tuning state.
        /// </summary>
        public TuningState Plot()
        {
            TuningState ts;
            asl.Plot(out ts);
            return ts;
        }

        public void SetVolume(float volumeLevel)
        {
            asl.SetVolume(volumeLevel);
        }
        public void SetAudioOptimizerTestChannel(AudioChannel channel)
        {
            // The channel is passed as its numeric enum value.
            asl.SetAudioOptimizerTestChannel((int)channel);
        }
        public void SetAudioRegulatorTestBand(int band)
        {
            asl.SetAudioRegulatorTestBand(band);
        }
        public void SetAudioOptimizerTestBand(int band)
        {
            asl.SetAudioOptimizerTestBand(band);
        }
        public void SetTuningFeature(TuningFeature feature)
        {
            asl.SetTuningFeature(feature);
        }
    }
}
