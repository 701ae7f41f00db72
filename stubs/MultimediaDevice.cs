// Stand-in for Fentetia.Pcee.MultimediaDevice, the list of the machine's audio devices, which is
// not on this machine. The default render device's hardware ids are read from the environment
// variable DTPC_RENDER_HARDWARE_IDS, and are null when it is unset.
using System;

namespace Fentetia.Pcee.MultimediaDevice
{
    public class MMDeviceEnumerator
    {
        public MMDevice DefaultRenderEndpoint
        {
            get { return new MMDevice(); }
        }
    }

    public class MMDevice
    {
        public PropertyStore PropertyStore
        {
            get { return new PropertyStore(); }
        }
    }

    public class PropertyStore
    {
        public string HardwareIds
        {
            get { return Environment.GetEnvironmentVariable("DTPC_RENDER_HARDWARE_IDS"); }
        }
    }
}
