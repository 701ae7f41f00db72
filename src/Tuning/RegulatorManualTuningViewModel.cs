/*
 * Presents an audio regulator patch as one threshold slider and one isolate flag per frequency
 * band, plus a band coupling value, and writes each change back through the gateway. Refresh loads
 * the patch, rebuilds both row collections and selects band 4. Threshold row 1 holds the shown
 * value, and row 0 is kept 12 below it on every slider edit, increment, decrement and flatten.
 * Moving a slider also makes its band the selected test band. Refresh must run before commands or
 * bindings are used, because the patch is only loaded there.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Input;

using Fentetia.Pcee.Common;
using Fentetia.Pcee.Dtpc.Interop;
using Fentetia.Pcee.Editor;

namespace Fentetia.Pcee.Dtpc.Tuning
{
    public class RegulatorManualTuningViewModel : ViewModel
    {
        private DtpcGateway dtpcGateway;
        private AudioRegulatorPatch patchValue;
        private int selectedBand;


        public RegulatorManualTuningViewModel(DtpcGateway dtpcGateway)
        {
            this.dtpcGateway = dtpcGateway;
            this.EqualizerValues = new ObservableCollection<EqualizerValueInfo>();
            this.IsolateValues = new ObservableCollection<IsolateValueInfo>();
            this.IncrementGain = new DelegateCommand(() => this.AdjustGain(1.0f));
            this.DecrementGain = new DelegateCommand(() => this.AdjustGain(-1.0f));
            this.Flatten = new DelegateCommand(() => this.FlattenAll());
        }

        public ObservableCollection<EqualizerValueInfo> EqualizerValues { get; private set; }

        public ObservableCollection<IsolateValueInfo> IsolateValues { get; private set; }

        public ICommand Flatten { get; private set; }

        public ICommand IncrementGain { get; private set; }

        public ICommand DecrementGain { get; private set; }

        /// <summary>
        /// Maps straight to the patch's TPAmount; a change resends the whole patch at once.
        /// </summary>
        public float BandCoupling
        {
            get
            {
                return this.patchValue.TPAmount;
            }
            set
            {
                if (this.patchValue.TPAmount != value)
                {
                    this.patchValue.TPAmount = value;
                    this.dtpcGateway.SetAudioRegulatorPatch(this.patchValue);
                    this.RaiseChanged(() => this.BandCoupling);
                }
            }
        }

        /// <summary>
        /// Moves every band's upper threshold by amount, clamps it to -60..0 and derives the lower
        /// threshold again; for example, -59.5 lowered by 1 is clamped to -60, which puts the lower
        /// threshold at -72.
        /// </summary>
        private void AdjustGain(float amount)
        {
            var length = this.patchValue.Frequencies.Length;
            for (int i = 0; i < length; ++i)
            {
                this.patchValue.Thresholds[1, i] += amount;
                if (this.patchValue.Thresholds[1, i] < -60.0f)
                {
                    this.patchValue.Thresholds[1, i] = -60.0f;
                }
                else if (this.patchValue.Thresholds[1, i] > 0.0f)
                {
                    this.patchValue.Thresholds[1, i] = 0.0f;
                }

                // The lower threshold is computed from the clamped upper value, so the gap of 12
                // holds even at the limits.
                this.patchValue.Thresholds[0, i] = this.patchValue.Thresholds[1, i] - 12.0f;
            }

            this.dtpcGateway.SetAudioRegulatorPatch(this.patchValue);
            this.RefreshSliderValues();
        }

        private void FlattenAll()
        {
            var length = this.patchValue.Frequencies.Length;
            for (int i = 0; i < length; ++i)
            {
                this.patchValue.Thresholds[1, i] = 0.0f;
                this.patchValue.Thresholds[0, i] = -12.0f;

                // Isolation is cleared through the row objects, so their change handlers update
                // the patch's Isolates array. This needs IsolateValues to hold a row for every
                // band.
                this.IsolateValues[i].Value = false;
            }

            // The setter sends the patch itself if the value changes, and the patch is sent again
            // below in any case.
            this.BandCoupling = 1.0f;
            this.SelectedBand = 4;

            this.dtpcGateway.SetAudioRegulatorPatch(this.patchValue);
            this.RefreshSliderValues();
        }

        public void Refresh()
        {
            this.patchValue = this.GetAudioRegulatorPatchOrDefault();
            this.RefreshSliderValues();
            this.RefreshIsolateBandValues();
            // Raised explicitly because the new patch may carry a different coupling value while
            // no setter ran.
            this.RaiseChanged(() => this.BandCoupling);
            // The gateway is told only if band 4 was not already selected.
            this.SelectedBand = 4;
        }

        private void RefreshSliderValues()
        {
            int bandCount = this.patchValue.Frequencies.Length;
            // Thresholds row 1 is the value shown on the sliders; row 0 is derived from it.
            int thresholdIndex = 1;

            this.EqualizerValues.Clear();
            for (int i = 0; i < bandCount; ++i)
            {
                // Local copy, so each handler captures its own band index.
                int index = i;
                var eqValueInfo = new EqualizerValueInfo(this.patchValue.Frequencies[index]);
                // Assigned before the handler is attached, so the initial load does not write
                // back.
                eqValueInfo.Gain = this.patchValue.Thresholds[thresholdIndex, index];
                this.EqualizerValues.Add(eqValueInfo);

                eqValueInfo.PropertyChanged += (sender, e) =>
                    {
                        this.SetEqualizerValue(index, (sender as EqualizerValueInfo).Gain);
                    };
            }
        }

        private void RefreshIsolateBandValues()
        {
            int bandCount = this.patchValue.Frequencies.Length;

            this.IsolateValues.Clear();
            for (int i = 0; i < bandCount; ++i)
            {
                int index = i;
                var isolateValueInfo = new IsolateValueInfo(this.patchValue.Frequencies[index]);
                // Set before the handler is attached, so loading the flag does not resend the
                // patch.
                isolateValueInfo.Value = this.patchValue.Isolates[index];

                this.IsolateValues.Add(isolateValueInfo);
                isolateValueInfo.PropertyChanged += (sender, e) =>
                    {
                        this.SetIsolateValue(index, (sender as IsolateValueInfo).Value);
                    };
            }
        }

        private AudioRegulatorPatch GetAudioRegulatorPatchOrDefault()
        {
            return this.dtpcGateway.GetAudioRegulatorPatch();
        }

        /// <summary>
        /// Stores the upper threshold and keeps the lower one 12 below it, so a slider at -20 gives
        /// -32. The patch is sent only on a real change, but the band becomes the selected test
        /// band either way.
        /// </summary>
        private void SetEqualizerValue(int index, float value)
        {
            if (this.patchValue.Thresholds[1, index] != value)
            {
                this.patchValue.Thresholds[1, index] = value;
                this.patchValue.Thresholds[0, index] = value - 12.0f;
                this.dtpcGateway.SetAudioRegulatorPatch(this.patchValue);
            }

            this.SelectedBand = index;
        }

        private void SetIsolateValue(int index, bool value)
        {
            // The patch is sent only when the flag differs from the stored one.
            if (this.patchValue.Isolates[index] != value)
            {
                this.patchValue.Isolates[index] = value;
                this.dtpcGateway.SetAudioRegulatorPatch(this.patchValue);
            }
        }

        public int SelectedBand
        {
            get
            {
                return this.selectedBand;
            }
            set
            {
                if (this.selectedBand != value)
                {
                    this.selectedBand = value;
                    this.RaiseChanged(() => this.SelectedBand);

                    this.dtpcGateway.SetAudioRegulatorTestBand(this.selectedBand);
                }
            }
        }
    }
}
