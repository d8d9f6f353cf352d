/*
 * Pairs the meta class-to-meta property link with its scoped meta property for one parsed cell;
 * SMP can be null when the meta class has no scope.
 */
using CYVIVEX.SmartModelling.Common.Models;
using CYVIVEX.SmartModelling.Common.Models.ACM;

namespace CYVIVEX.SmartModelling.UI.Modules.OleDBModelImport.Import
{
    public class MetaPropertyConfiguration
    {
        public MetaPropertyConfiguration(SMMetaClass2MetaProperty mc2mp, SMScopedMetaProperty smp)
        {
            MC2MP = mc2mp;
            SMP = smp;
        }

        public SMMetaClass2MetaProperty MC2MP { get; set; }

        public SMScopedMetaProperty SMP { get; set; }
    }
}
