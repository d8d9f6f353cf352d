/*
 * Models one edge of the graph editor between an output connector and an input connector, and
 * keeps its endpoint coordinates, its color and the connectors' own connection lists in step.
 * Setting From or To unhooks the old connector's PositionChanged handler and connection entry,
 * then hooks the new connector and copies its position, so a connector that moves pushes its
 * coordinates into FromPosition or ToPosition. Each endpoint change notifies both the endpoint and
 * the midpoint annotation, then calls RequestPositionUpdate, which raises PositionUpdateRequested
 * and passes the request on to both connectors. The constructors assign the ends before Initialize
 * runs.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor;
using CYVIVEX.SmartModelling.UI.ViewModel;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels
{
    [DataContract(IsReference = true)]
    public class ConnectionViewModel : ViewModelBase, IGraphObject
    {

        OutputConnectorViewModel _from;
        [Inspectable(InspectableAttribute.AccessLevel.RO)]
        [Category("Connection")]
        [DataMember]
        public OutputConnectorViewModel From
        {
            get { return _from; }
            set
            {
                // The equality guard means that assigning the same connector again neither
                // subscribes the handler a second time nor raises notifications.
                if (_from != value)
                {
                    // The previous source is detached first, so that connector stops driving
                    // FromPosition and no longer lists this connection.
                    if (_from != null)
                    {
                        _from.PositionChanged -= OnFromPositionChanged;
                        _from.Connections.Remove(this);
                    }

                    _from = value;
                    if (_from != null)
                    {
                        _from.PositionChanged += OnFromPositionChanged;
                        // The Contains check keeps the connector's list free of duplicates if this
                        // connection was already added to it.
                        if (!_from.Connections.Contains(this))
                            _from.Connections.Add(this);
                        FromPosition = value.Position;
                    }
                    NotifyOfPropertyChange(() => From);
                    OnFromChanged();
                }
            }
        }

        Point _fromPosition;
        [DataMember]
        public Point FromPosition
        {
            get { return _fromPosition; }
            set
            {
                if (_fromPosition != value)
                {
                    _fromPosition = value;
                    NotifyOfPropertyChange(() => FromPosition);
                    NotifyOfPropertyChange(() => AnnotationPosition);
                    RequestPositionUpdate(this);
                }
            }
        }

        public virtual bool IsExclusiveInputConnection
        {
            // This is false only when _to is a ClassificationConnectorViewModel that is not a
            // DynamicClassificationConnectorViewModel. A null _to yields true, because null
            // matches no type.
            get { return !(_to is ClassificationConnectorViewModel) || _to is DynamicClassificationConnectorViewModel; }
        }

        InputConnectorViewModel _to;
        [Inspectable(InspectableAttribute.AccessLevel.RO)]
        [Category("Connection")]
        [DataMember]
        public InputConnectorViewModel To
        {
            get
            {
                return _to;
            }
            set
            {
                if (_to != value)
                {
                    var oldValue = _to;
                    // The old input is unhooked before _to is reassigned, so its position changes
                    // no longer move this end.
                    if (oldValue != null)
                    {
                        oldValue.PositionChanged -= OnToPositionChanged;
                        oldValue.RemoveConnection(this);
                    }

                    _to = value;
                    if (_to != null)
                    {
                        _to.PositionChanged += OnToPositionChanged;
                        // IsExclusiveInputConnection reads the new _to, so the field must be
                        // assigned first. Exclusive targets get SetConnection and the rest get
                        // AddConnection.
                        ToPosition = _to.Position;
                        if (IsExclusiveInputConnection)
                            _to.SetConnection(this);
                        else
                            _to.AddConnection(this);
                        // The connection always takes its color from the input connector it is
                        // attached to.
                        Color = _to.Color;
                    }
                    NotifyOfPropertyChange(() => To);
                    OnToChanged();
                }
            }
        }

        /// <summary>
        /// This hook runs after the From notification. By default it calls Refresh, which re-raises
        /// change notification for every property.
        /// </summary>
        protected virtual void OnFromChanged()
        {
            Refresh();
        }

        protected virtual void OnToChanged()
        {
            Refresh();
        }

        Point _toPosition;
        [DataMember]
        public Point ToPosition
        {
            get { return _toPosition; }
            set
            {
                if (_toPosition != value)
                {
                    _toPosition = value;
                    NotifyOfPropertyChange(() => ToPosition);
                    NotifyOfPropertyChange(() => AnnotationPosition);
                    RequestPositionUpdate(this);
                }
            }
        }

        string _annotation;
        public string Annotation
        {
            get { return _annotation; }
            set
            {
                _annotation = value;
                NotifyOfPropertyChange(() => Annotation);
            }
        }

        /// <summary>
        /// This is the midpoint of the two ends, shifted 20 units down on Y. For example, From
        /// (0,0) and To (100,40) give a midpoint of (50,20), which is drawn at (50,40).
        /// </summary>
        public Point AnnotationPosition => new Point(_fromPosition.X + (_toPosition.X - _fromPosition.X) / 2F, _fromPosition.Y + (_toPosition.Y - _fromPosition.Y) / 2F + 20);

        bool _initialized = false;

        /// <summary>
        /// From is assigned before To, and both before Initialize, so the endpoints, the color and
        /// the connector lists are in place when OnInitialized runs.
        /// </summary>
        public ConnectionViewModel(OutputConnectorViewModel from, InputConnectorViewModel to)
        {
            From = from;
            To = to;
            Initialize();
        }

        /// <summary>
        /// To stays null here, so Initialize skips the color copy and the default black is kept.
        /// </summary>
        public ConnectionViewModel(OutputConnectorViewModel from)
        {
            From = from;
            Initialize();
        }

        /// <summary>
        /// This copies the input's color, makes the connection visible, marks it initialized and
        /// then calls the subclass hook.
        /// </summary>
        public void Initialize()
        {
            if (To != null)
                Color = To.Color;
            IsVisible = true;
            _initialized = true;
            OnInitialized();
        }

        protected virtual void OnInitialized()
        { }
        protected bool IsInitialized
        {
            get { return _initialized; }
        }


        Color _color = Colors.Black;

        [DataMember]
        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                NotifyOfPropertyChange(() => Color);
            }
        }
        /// <summary>
        /// The handler is subscribed only while From holds the sending connector, so From is
        /// non-null whenever it fires.
        /// </summary>
        private void OnFromPositionChanged(object sender, EventArgs e)
        {
            FromPosition = From.Position;
        }

        private void OnToPositionChanged(object sender, EventArgs e)
        {
            ToPosition = To.Position;
        }

        public override string ToString()
        {
            string fromString = "Not connected";
            string toString = "Not connected";
            if (From != null) fromString = From.Name;
            if (To != null) toString = To.Name;
            return $"{GetType().Name}, From:{fromString} To:{toString}";
        }

        public event EventHandler PositionUpdateRequested;

        /// <summary>
        /// This raises the connection's own event first and then forwards the request to each
        /// attached connector, passing this connection as the sender. The sender parameter itself
        /// is not used.
        /// </summary>
        public void RequestPositionUpdate(object sender)
        {
            PositionUpdateRequested?.Invoke(this, EventArgs.Empty);
            From?.RequestPositionUpdate(this);
            To?.RequestPositionUpdate(this);
        }

        public virtual void OnRemoved()
        {
        }
    }
}
