using System;

using Fentetia.Pcee.Common;
using Fentetia.Pcee.Dtpc.Interop;

namespace Fentetia.Pcee.Dtpc.Tuning
{
    /// <summary>
    /// Holds the optimizer and regulator manual tuning on a gateway of its own, which is
    /// initialized once the visualization's window exists.
    /// </summary>
    public class TuningViewModel : ViewModel
    {
        private DtpcGateway dtpcGateway;

        public TuningViewModel()
        {
            this.dtpcGateway = new DtpcGateway();
            this.OptimizerManualTuning = new OptimizerManualTuningViewModel(this.dtpcGateway);
            this.RegulatorManualTuning = new RegulatorManualTuningViewModel(this.dtpcGateway);
        }

        public OptimizerManualTuningViewModel OptimizerManualTuning { get; private set; }

        public RegulatorManualTuningViewModel RegulatorManualTuning { get; private set; }

        /// <summary>
        /// Starts the engine in tuning mode, drawing into the given window, then loads both
        /// patches.
        /// </summary>
        public void OnViewReady(IntPtr visualizationHandle)
        {
            this.dtpcGateway.Initialize(true, visualizationHandle, false);
            this.OptimizerManualTuning.Refresh();
            this.RegulatorManualTuning.Refresh();
        }
    }
}
