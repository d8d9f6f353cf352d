/*
 * Extends the standard selective list initializer: Initialize runs all base groups first, then
 * adds four lists for preset keys, preset restriction levels, ACM delete configuration and delete
 * status without any version check, and returns the base result.
 */
using System;
using CYVIVEX.Content.ACM;
using CYVIVEX.Document;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Initialize {
    /// <summary>
    /// System selective lists for version 2.5.0
    /// </summary>
    internal class SelectiveListInitializer_V250 : SelectiveListInitializer
    {

        public SelectiveListInitializer_V250(CYVIVEXEnvironment environment) : base(environment)
        {
        }

        /// <summary>
        /// Because these lists follow the base call, they come after every base list and are built
        /// on every database version.
        /// </summary>
        public override bool Initialize()
        {
            bool result = base.Initialize();

            // V2_5_0 - PresetKeys)
            var ssl2_5 = new SystemSelectiveList(Environment, typeof(PresetKeys));
            ssl2_5.Name = nameof(SystemObjects.PresetKeyDisplayNameSelectiveList);
            ssl2_5.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.PresetKeyDisplayNameSelectiveList));

            Environment.AddSystemObject(SystemObjects.PresetKeyDisplayNameSelectiveList, ssl2_5);
            AddSelectiveList(ssl2_5);

            // V2_5_0 - PresetRestrictionLevel)
            ssl2_5 = new SystemSelectiveList(Environment, typeof(PresetRestrictionLevel));
            ssl2_5.Name = nameof(SystemObjects.PresetRestrictionLevelSelectiveList);
            ssl2_5.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.PresetRestrictionLevelSelectiveList));

            Environment.AddSystemObject(SystemObjects.PresetRestrictionLevelSelectiveList, ssl2_5);
            AddSelectiveList(ssl2_5);

            // V2_5_0 - ACMDeleteConfiguration
            ssl2_5 = new SystemSelectiveList(Environment, typeof(ACMDeleteConfiguration));
            // Enum ToString on a defined value returns the member name, so this name matches what
            // nameof gives for the other lists.
            ssl2_5.Name = SystemObjects.ACMDeleteConfigurationSelectiveList.ToString();
            ssl2_5.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.ACMDeleteConfigurationSelectiveList));

            Environment.AddSystemObject(SystemObjects.ACMDeleteConfigurationSelectiveList, ssl2_5);
            AddSelectiveList(ssl2_5);

            // V2.5 Migrate)
            ssl2_5 = new SystemSelectiveList(Environment, typeof(DeleteStatus));
            ssl2_5.Name = nameof(SystemObjects.DeleteStatusSelectiveList);
            ssl2_5.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.DeleteStatusSelectiveList));

            Environment.AddSystemObject(SystemObjects.DeleteStatusSelectiveList, ssl2_5);
            AddSelectiveList(ssl2_5);


            // Only the base result is returned; adding these four lists cannot change it.
            return result;
        }

    }

}
