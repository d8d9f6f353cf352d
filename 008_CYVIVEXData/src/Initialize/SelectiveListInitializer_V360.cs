/*
 * Adds one selective list on top of the V262 chain: the list built from OfflineSyncConfiguration,
 * stored under the OfflineConfigurationState key.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.Content.Service;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Data.Initialize
{
    internal class SelectiveListInitializer_V360 : SelectiveListInitializer_V262
    {


        public SelectiveListInitializer_V360(CYVIVEXEnvironment environment)
            : base(environment)
        { }

        public override bool Initialize()
        {
            bool template = base.Initialize();


            SystemSelectiveList syncStatusList = new SystemSelectiveList(Environment, typeof(OfflineSyncConfiguration));
            // Enum ToString yields the member name for a defined value, so this name is the same
            // as nameof would give.
            syncStatusList.Name = SystemObjects.OfflineConfigurationState.ToString();
            syncStatusList.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.OfflineConfigurationState));
            Environment.AddSystemObject(SystemObjects.OfflineConfigurationState, syncStatusList);
            AddSelectiveList(syncStatusList);

            return template;


        }
    }
}
