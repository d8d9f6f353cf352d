using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Caliburn.Micro;

namespace CYVIVEX.SmartModelling.UI
{
    /// <summary>
    /// Property change notification of the view models: Caliburn's NotifyOfPropertyChange, Refresh and
    /// IsNotifying as its PropertyChangedBase gives them, plus RaisePropertyChanged, which names the property
    /// by a lambda (() => Name). Not derived from PropertyChangedBase: that is a data contract without
    /// IsReference, and the data contract serializer refuses a type whose IsReference differs from its base
    /// type's, so no view model (a worksheet's elements in the project file) could be written.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class ExtendedPropertyChangedBase : INotifyPropertyChangedEx
    {
        // Inverted so that a deserialized object (no constructor runs) notifies as a new one does.
        [NonSerialized]
        private bool _notNotifying;

        [field: NonSerialized]
        public virtual event PropertyChangedEventHandler PropertyChanged;

        public bool IsNotifying
        {
            get { return !_notNotifying; }
            set { _notNotifying = !value; }
        }

        /// <summary>
        /// Raises PropertyChanged for the property while notifying, on the UI thread where the platform
        /// wants it.
        /// </summary>
        public virtual void NotifyOfPropertyChange([CallerMemberName] string propertyName = null)
        {
            if (!IsNotifying || PropertyChanged == null)
                return;
            if (PlatformProvider.Current.PropertyChangeNotificationsOnUIThread)
                Execute.OnUIThread(() => OnPropertyChanged(new PropertyChangedEventArgs(propertyName)));
            else
                OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            NotifyOfPropertyChange(property.GetMemberInfo().Name);
        }

        /// <summary>
        /// Notifies a change of every property.
        /// </summary>
        public virtual void Refresh()
        {
            NotifyOfPropertyChange(string.Empty);
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises PropertyChanged for the property the expression reads.
        /// </summary>
        public virtual void RaisePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            NotifyOfPropertyChange(property);
        }
    }
}
