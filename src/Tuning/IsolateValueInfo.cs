/*
 * Holds one band's fixed frequency and a bindable on/off flag, raising a change notification only
 * when the flag actually flips.
 */
using System.Linq.Expressions;

using Fentetia.Pcee.Common;

namespace Fentetia.Pcee.Dtpc.Tuning
{
    public class IsolateValueInfo : ViewModel
    {
        private bool value;


        public IsolateValueInfo(float frequency)
        {
            this.Frequency = frequency;
        }


        public float Frequency { get; private set; }

        public bool Value
        {
            get { return this.value; }
            set
            {
                // Equal values are skipped, so subscribers that write the flag back see no
                // redundant notification.
                if (this.value != value)
                {
                    this.value = value;
                    this.RaiseChanged(() => this.Value);
                }
            }
        }
    }
}
