using CYVIVEX.Content.ACM;
using CYVIVEX.Service;
using CYVIVEX.SmartStudio.Modules.EnvironmentView.ACM.Event;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentView.ACM
{
    /// <summary>
    /// GetCurrentACMStatus returns one of NONE, PREVIEW or RELEASED. The doc comments below
    /// describe preview, then release of previewed definitions.
    /// </summary>
    public interface IMetaDefinitionsProvider
    {
        event ProgressEventHandler Progress;

        ACMStatus GetCurrentACMStatus(Context context);

        /// <summary>
        /// Compile MetaDefinitions in Previewed mode
        /// </summary>
        string PreviewMetaDefinitions(Context context, out MetaDefinitionSerializedItem metaDefs);

        /// <summary>
        /// Release previewed MetaDefinitions
        /// </summary>
        bool ReleasePreviewedMetaDefinitions(Context context);

        /// <summary>
        /// Clear all Previewed MetaDefinitions
        /// </summary>
        void ClearMetaDefinitions(Context context);

        string ReleasedMetaDefinitions(Context context);
    }
}
