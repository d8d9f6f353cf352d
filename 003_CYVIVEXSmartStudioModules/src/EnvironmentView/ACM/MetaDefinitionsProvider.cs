/*
 * Manages an ACM meta-definition set on a Context in two stages: a preview held in
 * context.MetaDefinitions and a released copy stored as serialized XML in
 * context.MetaDefinitionsXML. PreviewMetaDefinitions evaluates the temporary set and serializes it
 * without storing the result. ReleasePreviewedMetaDefinitions serializes the current preview into
 * the released XML and saves. ClearMetaDefinitions drops both and saves. The preview and release
 * methods report each step through the Progress event, out of a total of 3.
 */
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;
using CYVIVEX.Service;
using MetaDefinitionSerializedItem = CYVIVEX.Service.MetaDefinitionSerializedItem;
using CYVIVEX.SmartStudio.Modules.EnvironmentView.ACM.Event;

namespace CYVIVEX.SmartStudio.Modules.EnvironmentView.ACM
{
    public class MetaDefinitionsProvider : IMetaDefinitionsProvider
    {
        public event ProgressEventHandler Progress;

        /// <summary>
        /// Removes both the temporary set and the released XML, then persists the context so the
        /// cleared state is kept.
        /// </summary>
        public void ClearMetaDefinitions(Context context)
        {
            context.ClearTemporaryACM();
            context.MetaDefinitionsXML = null;
            context.ShallowSave();
        }

        public ACMStatus GetCurrentACMStatus(Context context)
        {
            // The preview check comes first, so a context with both a preview and released XML
            // reports PREVIEW. RELEASED needs a null preview and non-null XML.
            if (context.MetaDefinitions != null)
                return ACMStatus.PREVIEW;

            if (context.MetaDefinitionsXML == null)
                return ACMStatus.NONE;

            return ACMStatus.RELEASED;
        }

        public string PreviewMetaDefinitions(Context context, out MetaDefinitionSerializedItem metaDefs)
        {
            var totalProgress = 3;
            RaiseProgress(0, totalProgress);

            MetaDefinitionSerializedItem tmpItem = null;
            string serializedString = null;
            
            // The temporary set is evaluated before the null check. If MetaDefinitions is still
            // null afterwards, progress stops at 1 of 3 and both the return value and metaDefs are
            // null.
            context.EvaluateTempACM();
            RaiseProgress(1, totalProgress);

            if (context.MetaDefinitions != null)
            {
                tmpItem = new MetaDefinitionSerializedItem(context.MetaDefinitions.MetaDefinitions
                                                                , context.MetaDefinitions.SelectiveLists);
                RaiseProgress(2, totalProgress);

                // The constructor takes only the definitions and selective lists, so the admin
                // info tag is copied separately before serializing.
                tmpItem.AdminInfoTag = context.MetaDefinitions.AdminInfoTag;
                serializedString = CYVIVEXSerializer.SerializeMetaDefinitionXMLItem(tmpItem);
                RaiseProgress(3, totalProgress);
            }
            metaDefs = tmpItem;
            return serializedString;
        }

        /// <summary>
        ///     Sets the Released ACM to the one from the previewed state.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public bool ReleasePreviewedMetaDefinitions(Context context)
        {
            var totalProgress = 3;
            RaiseProgress(0, totalProgress);

            var saved = false;
            if (context.MetaDefinitions != null)
            {
                var tmpItem = new MetaDefinitionSerializedItem(context.MetaDefinitions.MetaDefinitions
                                                                , context.MetaDefinitions.SelectiveLists);
                RaiseProgress(1, totalProgress);

                tmpItem.AdminInfoTag = context.MetaDefinitions.AdminInfoTag;
                context.MetaDefinitionsXML = CYVIVEXSerializer.SerializeMetaDefinitionXMLItem(tmpItem);
                RaiseProgress(2, totalProgress);

                saved = context.MetaDefinitionsXML != null;

                if (!context.IsSaved() && context.SaveAllowed())
                    saved &= saved ? context.ShallowSave() : false;
                RaiseProgress(3, totalProgress);
            }

            return saved;
        }

        public string ReleasedMetaDefinitions(Context context)
        {
            return context.MetaDefinitionsXML;
        }

        private void RaiseProgress(int progress, int total, string text = "")
        {
            var arg = new ProgressEventArgs(progress, total, text);
            OnProgress(arg);
        }

        protected virtual void OnProgress(ProgressEventArgs e)
        {
            // With no subscribers, Progress is null and nothing is raised.
            if (Progress != null)
                Progress(this, e);
        }
    }
}
