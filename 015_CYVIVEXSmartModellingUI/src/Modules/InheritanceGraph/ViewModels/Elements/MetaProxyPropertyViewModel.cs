/*
 * Exposes the mapping settings of an SMMetaProxyProperty as READ_WRITE inspector fields in the
 * Proxy category. Each getter reads the proxy model and gives null or false when there is none.
 * Each setter writes into the model and raises its change through FireChanged; without a model it
 * does nothing and announces no change.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using CYVIVEX.SmartModelling.Common.Attributes;
using CYVIVEX.SmartModelling.Common.SmartModels.Models.Proxy;
using CYVIVEX.SmartModelling.UI.Modules.MetaProxyGraph.ViewModels;
using CYVIVEX.WPF.Gemini.Modules.Toolbox;

namespace CYVIVEX.SmartModelling.UI.Modules.InheritanceGraph.ViewModels.Elements
{
    /// <summary>
    /// A property of a meta proxy: which property of the target class it maps to and how.
    /// </summary>
    [DataContract(IsReference = true)]
    [CYVIVEX.WPF.Gemini.Modules.Toolbox.ToolboxItem(typeof(MetaProxyGraphViewModel), "MetaProxyProperty", "Others", @"pack://application:,,,/CYVIVEX.SmartModelling.UI;component/Modules/InheritanceGraph/Resources/action_add_16xLG.png")]
    public class MetaProxyPropertyViewModel : MetaPropertyViewModel
    {
        /// <summary>
        /// Hides the base SmartModel; a base model that is not an SMMetaProxyProperty reads as
        /// null, which turns every field below into a no-op.
        /// </summary>
        public new SMMetaProxyProperty SmartModel
        {
            get { return base.SmartModel as SMMetaProxyProperty; }
            set { base.SmartModel = value; }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Proxy")]
        public string CYVIVEXPropertyName
        {
            // The ?. operator makes the getter return null without a model instead of throwing.
            get { return SmartModel?.CYVIVEXPropertyName; }
            set
            {
                if (SmartModel == null)
                    return;
                SmartModel.CYVIVEXPropertyName = value;
                // FireChanged after the write lets the inspector and bindings reread the value
                // from the model.
                FireChanged(() => CYVIVEXPropertyName);
            }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Proxy")]
        public bool IsExternalPrimaryKey
        {
            // The && operator keeps the getter from touching a missing model and reports false
            // instead.
            get { return SmartModel != null && SmartModel.IsExternalPrimaryKey; }
            set
            {
                if (SmartModel == null)
                    return;
                SmartModel.IsExternalPrimaryKey = value;
                FireChanged(() => IsExternalPrimaryKey);
            }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Proxy")]
        public bool Import
        {
            get { return SmartModel != null && SmartModel.Import; }
            set
            {
                if (SmartModel == null)
                    return;
                SmartModel.Import = value;
                FireChanged(() => Import);
            }
        }

        [Inspectable(InspectableAttribute.AccessLevel.READ_WRITE)]
        [Category("Proxy")]
        public bool Export
        {
            get { return SmartModel != null && SmartModel.Export; }
            set
            {
                if (SmartModel == null)
                    return;
                SmartModel.Export = value;
                FireChanged(() => Export);
            }
        }
    }
}
