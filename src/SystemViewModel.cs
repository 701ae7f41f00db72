using System;
using System.Linq.Expressions;

using Fentetia.Interop;
using Fentetia.Pcee.Common;
using Fentetia.Pcee.Dtpc.Interop;
using Fentetia.Pcee.Dtpc.ImportExport;

namespace Fentetia.Pcee.Dtpc
{
    /// <summary>
    /// Exposes system-wide master enables and options. Each change is sent to the driver through a
    /// gateway as soon as the property is set.
    /// </summary>
    public class SystemViewModel : ViewModel, IDisposable
    {
        private FentetiaGateway gateway;

        private DtpcGateway dtpcGateway;

        public SystemViewModel(string systemName)
        {
            this.gateway = new FentetiaGateway();
            this.gateway.Initialize();

            this.SubsystemId = Helper.GetCurrentSubsystemId();
            // An empty or null name falls back to the current subsystem id; if both are empty the
            // given value is kept as is.
            if (string.IsNullOrEmpty(systemName) && !string.IsNullOrEmpty(this.SubsystemId))
            {
                systemName = this.SubsystemId;
            }
            this.SystemName = systemName;
        }

        public DtpcGateway DtpcGateway
        {
            get
            {
                if (this.dtpcGateway == null)
                {
                    this.dtpcGateway = new DtpcGateway();
                    this.dtpcGateway.Initialize();
                }

                return this.dtpcGateway;
            }
        }

        /// <summary>
        /// Flag set behind the technology checkboxes. It must be assigned before those properties
        /// are read; none of the setters reload it from the driver.
        /// </summary>
        public MasterEnables CustomSkuMasterEnables { get; set; }

        public string SystemName { get; set; }

        public string SubsystemId { get; private set; }


        /// <summary>
        /// Gets or sets a value indicating whether the Audio Optimizer master enable is
        /// checked in System Settings.
        /// </summary>
        public bool AudioOptimizer
        {
            get { return (this.CustomSkuMasterEnables & MasterEnables.FentetiaAudioOptimizer) != 0; }
            set { this.OnCustomMasterEnablesChanged(MasterEnables.FentetiaAudioOptimizer, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Audio Regulator master enable is
        /// checked in System Settings.
        /// </summary>
        public bool AudioRegulator
        {
            get { return (this.CustomSkuMasterEnables & MasterEnables.FentetiaAudioRegulator) != 0; }
            set { this.OnCustomMasterEnablesChanged(MasterEnables.FentetiaAudioRegulator, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Intelligent Equalizer master enable
        /// is checked in System Settings.
        /// </summary>
        public bool IntelligentEqualizer
        {
            get { return (this.CustomSkuMasterEnables & MasterEnables.IntelligentEQ) != 0; }
            set { this.OnCustomMasterEnablesChanged(MasterEnables.IntelligentEQ, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Graphic Equalizer master enable is
        /// checked in System Settings.
        /// </summary>
        public bool GraphicEqualizer
        {
            get { return (this.CustomSkuMasterEnables & MasterEnables.GraphicEQ) != 0; }
            set { this.OnCustomMasterEnablesChanged(MasterEnables.GraphicEQ, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Volume Leveler master enable is
        /// checked in System Settings.
        /// </summary>
        public bool VolumeLeveler
        {
            get { return (this.CustomSkuMasterEnables & MasterEnables.VolumeLeveler) != 0; }
            set { this.OnCustomMasterEnablesChanged(MasterEnables.VolumeLeveler, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Dialog Enhancer master enable is
        /// checked in System Settings.
        /// </summary>
        public bool DialogEnhancer
        {
            get { return (this.CustomSkuMasterEnables & MasterEnables.DialogEnhancer) != 0; }
            set { this.OnCustomMasterEnablesChanged(MasterEnables.DialogEnhancer, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Virtual Speaker master enable is
        /// checked in System Settings.
        /// </summary>
        public bool SpeakersVirtualizer
        {
            get { return (this.CustomSkuMasterEnables & MasterEnables.VirtualSpeakerVirtualizer) != 0; }
            set { this.OnCustomMasterEnablesChanged(MasterEnables.VirtualSpeakerVirtualizer, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Virtual Headphone master enable is
        /// checked in System Settings.
        /// </summary>
        public bool HeadphonesVirtualizer
        {
            get { return (this.CustomSkuMasterEnables & MasterEnables.VirtualHeadphoneVirtualizer) != 0; }
            set { this.OnCustomMasterEnablesChanged(MasterEnables.VirtualHeadphoneVirtualizer, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Virtual Surround master enable is
        /// checked in System Settings.
        /// </summary>
        public bool NextGenSurround
        {
            get { return (this.CustomSkuMasterEnables & MasterEnables.VirtualSurround) != 0; }
            set { this.OnCustomMasterEnablesChanged(MasterEnables.VirtualSurround, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the Volume Maximizer is available as
        /// a settable option in System Settings.
        /// </summary>
        public bool VolumeMaximizer
        {
            get { return true; }
        }

        /// <summary>
        /// Sends the whole flag set to the driver, never just the one bit, and only when that bit
        /// actually changes. Setting a checkbox to its current state sends nothing.
        /// </summary>
        private void OnCustomMasterEnablesChanged(MasterEnables technology, bool value)
        {
            if (((this.CustomSkuMasterEnables & technology) != 0) != value)
            {
                if (value)
                {
                    // Example: Optimizer|GraphicEQ with GraphicEQ cleared leaves just Optimizer;
                    // every other bit is kept.
                    this.CustomSkuMasterEnables |= technology;
                }
                else
                {
                    this.CustomSkuMasterEnables &= ~technology;
                }

                this.DtpcGateway.SetTechnologyMasterEnables(this.CustomSkuMasterEnables);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Audio Optimizer is available when
        /// Fentetia Audio is toggled off.
        /// </summary>
        public bool NormalModeAudioOptimizerOffState
        {
            get { return this.DtpcGateway.AllowAudioOptimizerWhenFentetiaOff; }
            set { this.DtpcGateway.AllowAudioOptimizerWhenFentetiaOff = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Audio Regulator is available when
        /// Fentetia Audio is toggled off.
        /// </summary>
        public bool NormalModeAudioRegulatorOffState
        {
            get { return this.DtpcGateway.AllowAudioRegulatorWhenFentetiaOff; }
            set { this.DtpcGateway.AllowAudioRegulatorWhenFentetiaOff = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Audio Optimizer is available when
        /// demo mode is toggled off.
        /// </summary>
        public bool DemoModeAudioOptimizerOffState
        {
            get { return this.DtpcGateway.AllowAudioOptimizerWhenDemoOff; }
            set { this.DtpcGateway.AllowAudioOptimizerWhenDemoOff = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Audio Regulator is available when
        /// demo mode is toggled off.
        /// </summary>
        public bool DemoModeAudioRegulatorOffState
        {
            get { return this.DtpcGateway.AllowAudioRegulatorWhenDemoOff; }
            set { this.DtpcGateway.AllowAudioRegulatorWhenDemoOff = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Fentetia Audio will stay loaded when Fentetia
        /// Audio is toggled off.
        /// </summary>
        public bool KeepLibraryLoadedWhenOff
        {
            get { return !this.DtpcGateway.AllowPCEE4LibraryUnloadWhenFentetiaOff; }
            set { this.DtpcGateway.AllowPCEE4LibraryUnloadWhenFentetiaOff = !value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the MultiChannel to Stereo Mono speaker
        /// fill is enabled.
        /// </summary>
        public bool MonoSpeakerFillEnable
        {
            get { return this.DtpcGateway.MonoSpeakerFillEnable; }
            set { this.DtpcGateway.MonoSpeakerFillEnable = value; }
        }

        /// <summary>
        /// Gets or sets the VolumeMaximizer gain.
        /// </summary>
        public float VolumeMaximizerGain
        {
            get
            {
                return this.DtpcGateway.AudioMaximizerGain;
            }
            set
            {
                // Skips the driver write and the change notification when the gain is unchanged,
                // avoiding a feedback loop from two-way bindings.
                if (this.DtpcGateway.AudioMaximizerGain != value)
                {
                    this.DtpcGateway.AudioMaximizerGain = value;
                    this.RaiseChanged(() => this.VolumeMaximizerGain);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of frames between each sending of the visualization
        /// event.
        /// </summary>
        public int VisualizationSamplingPeriod
        {
            get
            {
                return this.gateway.VisualizationSamplingPeriod;
            }
            set
            {
                if (this.gateway.VisualizationSamplingPeriod != value)
                {
                    this.gateway.VisualizationSamplingPeriod = value;
                    this.RaiseChanged(() => this.VisualizationSamplingPeriod);
                }
            }
        }

        public void Dispose()
        {
            this.gateway.Dispose();
            this.gateway = null;

            this.dtpcGateway = null;
        }
    }
}
