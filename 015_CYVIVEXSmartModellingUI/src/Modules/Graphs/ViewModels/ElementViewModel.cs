/*
 * Abstract base for the nodes placed on a worksheet. It holds the node's position, its name and
 * its lists of input and output connectors, and it offers helpers to create connectors and a
 * default connection. Changing X or Y marks the worksheet dirty and raises
 * PositionUpdateRequested. Each input connector's SourceChanged event is routed to
 * OnInputConnectorConnectionChanged, which recolors that connector's connections.
 * AddInputConnector wires this up for new connectors, and OnInitialized wires it again after
 * deserialization. CreateDefaultConnection links the first output to the target's first input
 * through an undoable AddConnection action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Caliburn.Micro;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.UI.Common.Modules.GraphEditor;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.Actions;
using CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels;
using CYVIVEX.SmartModelling.UI.ViewModel;
using CYVIVEX.WPF.Gemini.Modules.UndoRedo;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels
{
    [Serializable]
    [DataContract(IsReference = true)]
    public abstract class ElementViewModel : ViewModelBase, IGraphObject
    {
        public const double PreviewSize = 100;
        /// <summary>
        /// The connector collections are excluded from binary serialization, while the DataMember
        /// properties expose them. The lazy getters create a collection on first access, so a null
        /// field is never returned.
        /// </summary>
        [NonSerialized]
        private BindableCollection<InputConnectorViewModel> _inputConnectors;
        string _name;
        [NonSerialized]
        private BindableCollection<OutputConnectorViewModel> _outputConnectors;
        [NonSerialized]
        private WorksheetViewModel _worksheet;
        double _x;
        double _y;

        /// <summary>
        /// With this constructor the worksheet and name stay unset and Initialize is not called.
        /// </summary>
        protected ElementViewModel()
        {
        }

        protected ElementViewModel(WorksheetViewModel worksheet) : this(worksheet, 0, 0)
        {
        }

        /// <summary>
        /// The name defaults to the runtime type name. Initialize is virtual and is called here, so
        /// a subclass override runs before the subclass constructor body has executed.
        /// </summary>
        protected ElementViewModel(WorksheetViewModel worksheet, double x, double y)
        {
            Worksheet = worksheet;
            _name = GetType().Name;

            _x = x;
            _y = y;

            Initialize();
        }

        public virtual void Initialize()
        {
            
        }

        public event EventHandler OutputChanged;

        /// <summary>
        /// A new list is built on each call, with connections on the inputs first and those on the
        /// outputs after. Changing the returned list does not alter the connectors.
        /// </summary>
        public virtual IEnumerable<ConnectionViewModel> AttachedConnections
        {
            get
            {
                List<ConnectionViewModel> connections = new List<ConnectionViewModel>();

                foreach (var inputConnector in InputConnectors)
                    connections.AddRange(inputConnector.Connections);

                foreach (var outputConnector in OutputConnectors)
                    connections.AddRange(outputConnector.Connections);

                return connections;
            }
        }

        [DataMember]
        public IList<InputConnectorViewModel> InputConnectors
        {
            get { return _inputConnectors ?? (_inputConnectors = new BindableCollection<InputConnectorViewModel>()); }
        }
        public event EventHandler PositionUpdateRequested;

        public virtual bool IsMultiPlaceable => false;

        public virtual string TypeDescription => "Element";

        [DataMember]
        public IList<OutputConnectorViewModel> OutputConnectors
        {
            get
            {
                return _outputConnectors ?? (_outputConnectors = new BindableCollection<OutputConnectorViewModel>());
            }
        }

        /// <summary>
        /// OnWorksheetChanged runs only when a different worksheet is assigned.
        /// </summary>
        public virtual WorksheetViewModel Worksheet
        {
            get { return _worksheet; }
            set
            {
                if (_worksheet != value)
                {
                    _worksheet = value;
                    OnWorksheetChanged();
                }
            }
        }

        protected virtual void OnWorksheetChanged() { }

        [DataMember]
        [Inspectable(InspectableAttribute.AccessLevel.RO)]
        [Category("Graph")]
        public double X
        {
            get { return _x; }
            set
            {
                // Only a real change marks the worksheet dirty and raises notifications. Without a
                // worksheet the dirty flag is skipped, but the position update is still requested.
                if (_x != value)
                {
                    if (Worksheet != null)
                        Worksheet.IsDirty = true;
                    _x = value;
                    RaisePropertyChanged(()=>X);
                    RequestPositionUpdate(this);
                }
            }
        }

        [DataMember]
        [Inspectable(InspectableAttribute.AccessLevel.RO)]
        [Category("Graph")]
        public double Y
        {
            get { return _y; }
            set
            {
                if (_y != value)
                {
                    if (Worksheet != null)
                        Worksheet.IsDirty = true;
                    _y = value;
                    RaisePropertyChanged(() => Y);
                    RequestPositionUpdate(this);
                }
            }
        }

        [Inspectable(InspectableAttribute.AccessLevel.RO)]
        [Category("Common")]
        public virtual string Name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// This only raises the element's own event. The requestor argument is not used or passed
        /// on.
        /// </summary>
        public void RequestPositionUpdate(object requestor)
        {
            PositionUpdateRequested?.Invoke(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return string.Format("{0}, X:{1} Y:{2}", Name, X, Y);
        }

        /// <summary>
        /// DataContract deserialization runs neither constructors nor Initialize, so this callback
        /// is where the SourceChanged handlers of restored input connectors get attached.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            OnInitialized();
        }

        protected virtual void OnInitialized()
        {
            foreach (var connector in InputConnectors)
            {
                connector.SourceChanged -= (sender, e) => OnInputConnectorConnectionChanged(sender, e);
                connector.SourceChanged += (sender, e) => OnInputConnectorConnectionChanged(sender, e);
            }
        }

        protected InputConnectorViewModel AddInputConnector(string name, int before = -1)
        {
            return AddInputConnector(typeof(InputConnectorViewModel), name, before);
        }

        /// <summary>
        /// The type must have a constructor taking this element and a name, or CreateInstance
        /// throws. A before value of -1 appends the connector. Any other value inserts it at that
        /// index, and an index outside 0..Count throws.
        /// </summary>
        public InputConnectorViewModel AddInputConnector(Type type, string name, int before = -1)
        {
            InputConnectorViewModel connector = (InputConnectorViewModel)Activator.CreateInstance(type, this, name);
            if(before == -1)
                InputConnectors.Add(connector);
            else
                InputConnectors.Insert(before, connector);
            // This subscription covers connectors created at runtime, while OnInitialized covers
            // deserialized ones.
            connector.SourceChanged += (sender, e) => OnInputConnectorConnectionChanged(sender, e);
            return connector;
        }

        protected OutputConnectorViewModel AddOutputConnector(string name)
        {
            // Output connectors get no SourceChanged wiring, because only inputs drive the
            // recoloring.
            OutputConnectorViewModel connector = new OutputConnectorViewModel(this, name);
            OutputConnectors.Add(connector);
            return connector;
        }

        protected virtual void OnInputConnectorConnectionChanged(object sender, SourceChangedEventArgs e)
        {
            // Senders that are not input connectors are ignored. Each connection on the input
            // takes the input's color, as the To setter does when a connection is first attached.
            var inputConnector = sender as InputConnectorViewModel;
            if(inputConnector != null)
            {
                foreach (var connection in inputConnector.Connections)
                    connection.Color = inputConnector.Color;
            }
        }

        protected virtual void RaiseOutputChanged() {
            this.OutputChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The worksheet must be a GraphViewModel, and both elements need at least one connector,
        /// since indexing an empty list throws. The graph supplies the connection instance for the
        /// source connector, and the action goes through the active document's undo/redo manager so
        /// it can be undone.
        /// </summary>
        public virtual void CreateDefaultConnection(ElementViewModel to)
        {
            if (Worksheet is GraphViewModel)
            {
                var parentgraph = (GraphViewModel)Worksheet;
                var undoRedoManager = IoC.Get<WPF.Gemini.Framework.Services.IShell>().ActiveItem.UndoRedoManager;

                InputConnectorViewModel to_connector = to.InputConnectors[0];
                OutputConnectorViewModel from_connector = OutputConnectors[0];
                var connection = parentgraph.GetConnectionInstance(from_connector);

                undoRedoManager.ExecuteAction(new AddConnection(parentgraph, connection, from_connector, to_connector));
            }
            else
            {
                throw new InvalidOperationException("Model is not in a Graph that supports Connections!");
            }
        }


    }
}
