using System.Collections.Generic;
using CYVIVEX.SmartModelling.Common.Models.Enum;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;
using CYVIVEX.SmartModelling.UI.Services;

namespace CYVIVEX.SmartModelling.UI.Inspectors
{
    /// <summary>
    /// Picks a meta property's data type from the property types the system knows.
    /// </summary>
    public class DataTypeEditorViewModel : EditorBase<SMPropertyTypes>, ILabelledInspector
    {
        public List<SMPropertyTypes> PropertyTypes
        {
            get { return SmartModelerObjectService.MetaPropertyTypes; }
        }
    }
}
