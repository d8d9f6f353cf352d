using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels
{
    /// <summary>
    /// A connector connections end at. ElementTypes names the models whose elements may be
    /// connected to it. An exclusive connection replaces the ones the connector held (SetConnection),
    /// a shared one is added beside them (AddConnection); each change is reported by SourceChanged.
    /// </summary>
    [DataContract(IsReference = true)]
    public class InputConnectorViewModel : ConnectorViewModel
    {
        public InputConnectorViewModel(ElementViewModel element, string name)
            : base(element, name)
        {
        }

        public event EventHandler<SourceChangedEventArgs> SourceChanged;

        /// <summary>
        /// A plain input accepts no model type; the typed connectors list theirs.
        /// </summary>
        public virtual List<Type> ElementTypes
        {
            get { return new List<Type>(); }
        }

        /// <summary>
        /// Makes the connection the only one of this connector. The connections it replaces lose
        /// their end here.
        /// </summary>
        public void SetConnection(ConnectionViewModel connection)
        {
            var old = Connections.Where(c => c != connection).ToList();
            foreach (var c in old)
            {
                Connections.Remove(c);
                if (c.To == this)
                    c.To = null;
            }
            if (!Connections.Contains(connection))
                Connections.Add(connection);
            OnSourceChanged(new SourceChangedEventArgs(old.FirstOrDefault(), connection));
        }

        public void AddConnection(ConnectionViewModel connection)
        {
            if (!Connections.Contains(connection))
                Connections.Add(connection);
            OnSourceChanged(new SourceChangedEventArgs(connection));
        }

        public void RemoveConnection(ConnectionViewModel connection)
        {
            if (Connections.Remove(connection))
                OnSourceChanged(new SourceChangedEventArgs(connection, null));
        }

        protected virtual void OnSourceChanged(SourceChangedEventArgs e)
        {
            SourceChanged?.Invoke(this, e);
        }
    }
}
