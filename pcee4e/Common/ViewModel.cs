using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Fentetia.Pcee.Common
{
    /// <summary>
    /// Base of every view model: RaiseChanged(() => this.X) raises PropertyChanged with the name
    /// "X".
    /// </summary>
    public abstract class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaiseChanged<T>(Expression<Func<T>> property)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(((MemberExpression)property.Body).Member.Name));
            }
        }
    }
}
