/*
 * Overrides only the class type of the OPC data point metaclass, which then always reads
 * INTERFACE_OPCSERVER_DATAPOINT and ignores writes.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class OPCDataPointMetaClass440 : OPCDataPointMetaClass
    {
        public OPCDataPointMetaClass440(CYVIVEXEnvironment environment)
            : base(environment)
        {
        }

        public override MetaClassTypes ClassType
        {
            get
            {
                return MetaClassTypes.INTERFACE_OPCSERVER_DATAPOINT;
            }
            set
            {
            }
        }
    }

}
