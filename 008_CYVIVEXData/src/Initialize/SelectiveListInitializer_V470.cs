/*
 * Adds a VALUE_TYPE selective list built from the ValueTypes enum, after all lists of the V440
 * chain.
 */
using System;
using CYVIVEX.Data.SystemDefinitions;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Data.Initialize
{
    internal class SelectiveListInitializer_V470 : SelectiveListInitializer_V440
    {
        public SelectiveListInitializer_V470(CYVIVEXEnvironment environment)
            : base(environment)
        { }

        public override bool Initialize()
        {
            bool template = base.Initialize();          
            


            SystemSelectiveList valueTypesList = new SystemSelectiveList(Environment, typeof(ValueTypes));
            valueTypesList.Name = "VALUE_TYPE";
            // The UID is taken from MetaProperties_V470a rather than SystemUIDProvider, and the
            // list is not registered with Environment as a system object.
            valueTypesList.SetUID(MetaProperties_V470a.PROPERTY_UID_VALUE_TYPES_SELECTIVE_LIST);            
            AddSelectiveList(valueTypesList);            

            return template;


        }
    }
}
