using System.Linq.Expressions;

using Fentetia.Pcee.Common;

namespace Fentetia.Pcee.Editor
{
    /// <summary>
    /// One equalizer band: Frequency identifies the band and Gain is the slider's value in dB.
    /// </summary>
    public class EqualizerValueInfo : ViewModel
    {
        private float gain;

        public EqualizerValueInfo(float frequency)
        {
            this.Frequency = frequency;
        }

        public float Frequency { get; private set; }

        public float Gain
        {
            get { return this.gain; }
            set
            {
                // Raises PropertyChanged only on a real change, as IsolateValueInfo does.
                if (this.gain != value)
                {
                    this.gain = value;
                    this.RaiseChanged(() => this.Gain);
                }
            }
        }
    }
}
