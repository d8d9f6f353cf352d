using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Caliburn.Micro;

namespace CYVIVEX.SmartModelling.UI
{
    /// <summary>
    /// Property change notification of the view models: Caliburn's NotifyOfPropertyChange plus
    /// RaisePropertyChanged, which names the property by a lambda (() => Name).
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class ExtendedPropertyChangedBase : PropertyChangedBase
    {
        /// <summary>
        /// Raises PropertyChanged for the property the expression reads.
        /// </summary>
        public virtual void RaisePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            NotifyOfPropertyChange(property);
        }
    }
}
