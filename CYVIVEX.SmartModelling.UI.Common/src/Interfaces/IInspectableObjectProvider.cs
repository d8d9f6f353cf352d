using System;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector;

namespace CYVIVEX.SmartModelling.UI.Common.Interfaces
{
    /// <summary>
    /// An object the inspector can show: its inspectable form, and the export contract of the editors of
    /// the document it is shown in (null when only the default editors apply).
    /// </summary>
    public interface IInspectableObjectProvider
    {
        IInspectableObject InspectableObject { get; }

        Type PropertyEditorBuilderProviderContractType { get; }
    }
}
