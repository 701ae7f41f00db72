/*
 * Exposes one audio optimizer patch as per-channel band gain sliders and pushes every edit back to
 * the gateway. Refresh reads the patch, lists its channels and selects the first one, and the
 * slider rows are then rebuilt from that channel's gains. Slider change handlers, the increment
 * and decrement commands and flatten all change the cached patch in place and resend the whole
 * patch. Edits reach only the selected channel, or every channel when AdjustAllChannels is set.
 * Refresh must run before any command or slider is used, because the patch is only loaded there.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;

using Fentetia.Pcee.Common;
using Fentetia.Pcee.Dtpc.Interop;
using Fentetia.Pcee.Editor;

namespace Fentetia.Pcee.Dtpc.Tuning
{
    public class OptimizerManualTuningViewModel : ViewModel
    {
        private DtpcGateway dtpcGateway;

        /// <summary>
        /// Cached patch from the gateway; every edit changes it in place and then sends it whole,
        /// so Refresh must have set it first.
        /// </summary>
        private AudioOptimizerPatch patchValue;

        private AudioChannel selectedChannel;

        /// <summary>
        /// Decides whether gain edits touch only the selected channel row or every row in the
        /// patch.
        /// </summary>
        private bool adjustAllChannels;

        private int selectedBand;

        public OptimizerManualTuningViewModel(DtpcGateway dtpcGateway)
        {
            this.dtpcGateway = dtpcGateway;
            this.EqualizerValues = new ObservableCollection<EqualizerValueInfo>();
            this.AvailableChannels = new ObservableCollection<AudioChannel>();
            this.IncrementGain = new DelegateCommand(() => this.AdjustGain(1.0f));
            this.DecrementGain = new DelegateCommand(() => this.AdjustGain(-1.0f));
            this.Flatten = new DelegateCommand(() => this.FlattenAll());

            this.AdjustAllChannels = false;
        }

        public ObservableCollection<EqualizerValueInfo> EqualizerValues { get; private set; }

        public ObservableCollection<AudioChannel> AvailableChannels { get; private set; }

        public ICommand Flatten { get; private set; }

        public ICommand IncrementGain { get; private set; }

        public ICommand DecrementGain { get; private set; }

        /// <summary>
        /// Shifts every band of the targeted channels by amount and clamps the result to -30..30;
        /// for example, a gain of 29.5 raised by 1 becomes 30.5 and is clamped to 30.
        /// </summary>
        private void AdjustGain(float amount)
        {
            int bandCount = this.patchValue.Frequencies.Length;
            foreach (var channelRow in this.patchValue.Channels)
            {
                if (channelRow.Channel == this.SelectedChannel || this.adjustAllChannels)
                {                    
                    for (int i = 0; i < bandCount; ++i)
                    {
                        channelRow.Gains[i] += amount;
                        if (channelRow.Gains[i] < -30.0)
                        {
                            channelRow.Gains[i] = -30.0f;
                        }
                        else if (channelRow.Gains[i] > 30.0f)
                        {
                            channelRow.Gains[i] = 30.0f;
                        }
                    }
                }
            }

            this.dtpcGateway.SetAudioOptimizerPatch(this.patchValue);
            // The sliders are rebuilt because the gains were changed directly in the patch, not
            // through the slider rows.
            this.RefreshSliderValues();
        }

        /// <summary>
        /// Zeroes every band on every channel, whatever the selected channel or the all-channels
        /// flag.
        /// </summary>
        private void FlattenAll()
        {
            int bandCount = this.patchValue.Frequencies.Length;
            foreach (var channelRow in this.patchValue.Channels)
            {
                for (int i = 0; i < bandCount; ++i)
                {
                    channelRow.Gains[i] = 0.0f;
                }
            }

            this.dtpcGateway.SetAudioOptimizerPatch(this.patchValue);
            this.RefreshSliderValues();
        }

        public AudioChannel SelectedChannel
        {
            get
            {
                return this.selectedChannel;
            }
            set
            {
                // Slider rows are rebuilt only on a real change, but the test channel and the
                // change notification go out on every set, even when the same channel is set
                // again.
                if (this.selectedChannel != value)
                {
                    this.selectedChannel = value;
                    this.RefreshSliderValues();
                }

                this.dtpcGateway.SetAudioOptimizerTestChannel(this.selectedChannel);
                this.RaiseChanged(() => this.SelectedChannel);
            }
        }

        public bool AdjustAllChannels
        {
            get
            {
                return this.adjustAllChannels;
            }
            set
            {
                if (this.adjustAllChannels != value)
                {
                    this.adjustAllChannels = value;
                    this.RaiseChanged(() => this.AdjustAllChannels);
                }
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

                    // The gateway's test band is updated only when the index actually changes.
                    this.dtpcGateway.SetAudioOptimizerTestBand(this.selectedBand);
                }
            }
        }

        public void Refresh()
        {
            this.patchValue = this.GetAudioOptimizerPatchOrDefault();
            this.AvailableChannels.Clear();
            foreach (var channel in this.patchValue.Channels)
            {
                this.AvailableChannels.Add(channel.Channel);
            }

            // First throws if the patch has no channels. If this channel is already selected, the
            // setter skips its rebuild, so the sliders are refreshed explicitly below.
            this.SelectedChannel = this.AvailableChannels.First();

            this.RefreshSliderValues();
        }

        /// <summary>
        /// Builds one slider row per patch frequency, in frequency-array order, from the selected
        /// channel's gains.
        /// </summary>
        private void RefreshSliderValues()
        {
            int bandCount = this.patchValue.Frequencies.Length;
            var selectedChannel = this.GetSelectedChannel();

            this.EqualizerValues.Clear();
            for (int i = 0; i < bandCount; ++i)
            {
                // Local copy, so each handler keeps its own band index rather than the shared loop
                // variable.
                int index = i;
                var eqValueInfo = new EqualizerValueInfo(this.patchValue.Frequencies[index]);
                // The gain is set before the handler is attached, so loading the initial value
                // does not write back to the patch.
                eqValueInfo.Gain = selectedChannel.Gains[index];
                this.EqualizerValues.Add(eqValueInfo);

                eqValueInfo.PropertyChanged += (sender, e) =>
                    {
                        this.SetEqualizerValue(index, (sender as EqualizerValueInfo).Gain);
                    };
            }
        }

        private AudioOptimizerPatch GetAudioOptimizerPatchOrDefault()
        {
            return this.dtpcGateway.GetAudioOptimizerPatch();
        }

        /// <summary>
        /// Writes one band's gain into the selected channel, or into all channels when
        /// AdjustAllChannels is set, then resends the whole patch even if no gain differed.
        /// </summary>
        private void SetEqualizerValue(int index, float value)
        {
            foreach (var channelRow in this.patchValue.Channels)
            {
                if (channelRow.Channel == this.SelectedChannel || this.adjustAllChannels)
                {
                    if (channelRow.Gains[index] != value)
                    {
                        channelRow.Gains[index] = value;
                    }
                }
            }

            this.dtpcGateway.SetAudioOptimizerPatch(this.patchValue);
        }

        private AudioOptimizerPatch.ChannelGains GetSelectedChannel()
        {
            // Throws if no patch row matches SelectedChannel.
            return this.patchValue.Channels.First(x => x.Channel == this.SelectedChannel);
        }
    }
}
