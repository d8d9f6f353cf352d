/*
 * Extends replication so that each created replicate is marked either as a template or as a
 * non-template, depending on a flag in the paste parameters.
 */
namespace CYVIVEX.DataService
{
    using CYVIVEX.Kernel.Classification;
    using CYVIVEX.Library;
    using CYVIVEX.Library.Interfaces;

    public class TemplateReplicationProcessor : ReplicationProcessor
    {
        public const string ParamKey_ReplicateAsTemplate = "ParamKey_ReplicateAsTemplate";

        protected virtual ITemplatableDataClassification TemplatableDataClassification
        {
            // This is null when the kernel has no classification manager; the null-conditional
            // calls below then skip the marking.
            get { return Kernel.Kernel.ClassificationManager?.GetTemplatableDataClassification(); }
        }

        public override void OnReplicateCreated(IWinXContent replicate, PasteParameter param)
        {
            // The base handling runs before the template flag is set.
            base.OnReplicateCreated(replicate, param);

            object templat;
            // Only a boxed true counts here. Null extras, a missing key, or any other value, such
            // as the string "true", all lead to false.
            if (param?.Extras != null && param.Extras.TryGetValue(ParamKey_ReplicateAsTemplate, out templat) && templat != null && templat.Equals(true))
            {
                TemplatableDataClassification?.SetIsTemplate(replicate, true);
            }
            else
            {
                TemplatableDataClassification?.SetIsTemplate(replicate, false);
            }
        }
    }
}
