using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels
{
    /// <summary>
    /// A named connection point of a graph element. The view reports where the connector is drawn
    /// (Position); the connections attached to it follow that position.
    /// IsReference keeps one instance per connector when elements and connections are serialized.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class ConnectorViewModel : ViewModelBase
    {
        private BindableCollection<ConnectionViewModel> _connections;
        private Point _position;

        protected ConnectorViewModel(ElementViewModel element, string name)
        {
            Element = element;
            Name = name;
        }

        public event EventHandler PositionChanged;

        [DataMember]
        public ElementViewModel Element { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Created on first use: deserialization runs no constructor, and the connections add
        /// themselves again when their From and To are read back.
        /// </summary>
        public IList<ConnectionViewModel> Connections
        {
            get { return _connections ?? (_connections = new BindableCollection<ConnectionViewModel>()); }
        }

        public bool IsConnected
        {
            get { return Connections.Count > 0; }
        }

        /// <summary>
        /// The model of the element the connector belongs to; null for elements without one.
        /// </summary>
        public object Value
        {
            get { return (Element as ISmartModelViewModel)?.SmartModel; }
        }

        public Point Position
        {
            get { return _position; }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    NotifyOfPropertyChange(() => Position);
                    PositionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public Color Color
        {
            get { return GetColor(); }
        }

        protected virtual Color GetColor()
        {
            return Colors.Black;
        }

        /// <summary>
        /// Asks the view to report the connector's position again.
        /// </summary>
        public void RequestPositionUpdate(object requestor)
        {
            NotifyOfPropertyChange(() => Position);
        }

        public override string DisplayText
        {
            get { return Name; }
        }

        public override string ToString()
        {
            return string.Format("{0} of {1}", Name, Element);
        }
    }
}
