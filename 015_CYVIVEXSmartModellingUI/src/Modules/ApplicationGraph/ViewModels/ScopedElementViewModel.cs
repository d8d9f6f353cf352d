using System.ComponentModel;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;
using CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels.Elements;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;
using CYVIVEX.SmartModelling.UI.ViewModel;


namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.ViewModels
{
    /// <summary>
    /// Base view model for graph elements whose model wraps a scoped object.
    /// </summary>
    /// <typeparam name="T">The scoped model type.</typeparam>
    /// <typeparam name="TT">The type of the wrapped object.</typeparam>
    [DataContract(IsReference = true)]
    public abstract class ScopedElementViewModel<T, TT> : SmartModelViewModel, IScopedElementViewModel where T : SMScopedObject<TT> where TT : SMObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScopedElementViewModel{T, TT}" /> class.
        /// </summary>
        /// <param name="source">The source of the element.</param>
        /// <param name="relationGraph">The graph holding the element.</param>
        /// <param name="x">The horizontal position.</param>
        /// <param name="y">The vertical position.</param>
        public ScopedElementViewModel(Source source, ApplicationGraphViewModel relationGraph, double x, double y) :
            base(source, relationGraph, x, y)
        {
        }

        /// <summary>
        /// Gets or sets the object the model is scoped to.
        /// </summary>
        [Inspectable(InspectableAttribute.AccessLevel.READWRITE), Category("Scope")]
        public virtual IScopable ScopedObject
        {
            // Returns null when no model is attached, or when the wrapped object does not
            // implement IScopable.
            get
            {
                // The cast to T throws if SmartModel is set but is not a T; the type constraint on
                // the class does not check it.
                return SmartModel != null
                    ? ((T) SmartModel).SMObject as IScopable
                    : null;
            }
            set
            {
                // Nothing is written and no change is raised when there is no model or the value
                // is already the wrapped object, so setting the same object twice raises no
                // notification.
                if (SmartModel != null && ((T) SmartModel).SMObject != value)
                {
                    ((T) SmartModel).SMObject = (TT) value;
                    // Raised only after the model holds the new object, so listeners that read
                    // ScopedObject get the new value.
                    RaisePropertyChanged(() => ScopedObject);
                }
            }
        }
    }
}
