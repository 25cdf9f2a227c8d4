using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Entity
{
    /// <summary>
    /// Base of the bindable classes: raises PropertyChanged with the name of the property that the
    /// expression names.
    /// </summary>
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(((MemberExpression)property.Body).Member.Name));
        }
    }
}
