/*
 * Input connector that receives inheritance links on an element. It takes its color from the
 * shared graph settings. It lists meta classes and meta proxies as its element types.
 */
using System.Runtime.Serialization;
using System.Windows.Media;
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.UI.Modules.Graphs.ViewModels;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels
{
    [DataContract(IsReference = true)]
    public class ParentConnectorViewModel : InputConnectorViewModel
    {
        #region Constructors

        public ParentConnectorViewModel(ElementViewModel element, string name)
            : base(element, name)
        {
        }

        #endregion

        #region Methods

        protected override Color GetColor()
        {
            // Read on every call, so a changed InheritanceColor setting applies to connectors that
            // ask again.
            return CYVIVEX.SmartModelling.UI.Properties.Graphs.Default.InheritanceColor;
        }

        #endregion

        public override System.Collections.Generic.List<System.Type> ElementTypes
        {
            get
            {
                // Returns a fresh list each time, so a caller that modifies it does not affect
                // other callers.
                var list = new System.Collections.Generic.List<System.Type>();
                list.Add(typeof(SMMetaClass));
                list.Add(typeof(CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy.SMMetaProxy));
                return list;
            }
        }
    }
}
