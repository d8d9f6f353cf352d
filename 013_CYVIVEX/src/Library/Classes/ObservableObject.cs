/*
 * Base class for objects that report property changes: setters call SetProperty, which stores a
 * changed value and raises PropertyChanged with the caller's name, while the other helpers raise
 * it by name or by a member expression.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace CYVIVEX.Library.Classes
{
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // NotifyPropertyChanged invokes the event directly, so overriding this method does not
            // affect notifications from the other helpers.
            PropertyChanged?.Invoke(this, e);
        }

        protected void NotifyPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            NotifyPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected void NotifyPropertyChanged(Expression<Func<object>> propertyExpression)
        {
            NotifyPropertyChanged(propertyExpression.GetMemberName());
        }

        protected void RaisePropertyChanged(Expression<Func<object>> propertyExpression)
        {
            NotifyPropertyChanged(propertyExpression.GetMemberName());
        }


        protected bool SetProperty<T>(ref T property, T value, [CallerMemberName] string propertyName = null)
        {
            // object.Equals decides; an equal value leaves the field alone, raises nothing and
            // returns false.
            if (Equals(property, value))
            {
                return false;
            }
            property = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }
    }
}
