using System;
using Caliburn.Micro;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors
{
    /// <summary>
    /// Base of the editors: shows the bound property's display name and description, and reads and writes
    /// its value as TValue; a change of the property from elsewhere is passed on as a change of Value.
    /// </summary>
    public abstract class EditorBase<TValue> : PropertyChangedBase, IEditor
    {
        private BoundPropertyDescriptor _boundPropertyDescriptor;

        public string Name
        {
            get { return BoundPropertyDescriptor.PropertyDescriptor.DisplayName; }
        }

        public string Description
        {
            get { return BoundPropertyDescriptor.PropertyDescriptor.Description; }
        }

        public bool IsReadOnly
        {
            get { return BoundPropertyDescriptor.PropertyDescriptor.IsReadOnly; }
        }

        public BoundPropertyDescriptor BoundPropertyDescriptor
        {
            get { return _boundPropertyDescriptor; }
            set
            {
                if (_boundPropertyDescriptor != null)
                    _boundPropertyDescriptor.ValueChanged -= OnBoundValueChanged;
                _boundPropertyDescriptor = value;
                if (_boundPropertyDescriptor != null)
                    _boundPropertyDescriptor.ValueChanged += OnBoundValueChanged;
            }
        }

        public TValue Value
        {
            get { return (TValue)BoundPropertyDescriptor.Value; }
            set
            {
                BoundPropertyDescriptor.Value = value;
                NotifyOfPropertyChange(() => Value);
            }
        }

        private void OnBoundValueChanged(object sender, EventArgs e)
        {
            NotifyOfPropertyChange(() => Value);
        }
    }
}
