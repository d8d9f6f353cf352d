/*
 * Adds the SystemEventLevel and LoginEventStatus lists after the lists of all earlier
 * initializers. Unlike the V262 and V360 lists, these two are only passed to AddSelectiveList and
 * are not registered with Environment.AddSystemObject.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.Content.Service;
using CYVIVEX.Service.DTO.V220;



namespace CYVIVEX.Data.Initialize
{
    internal class SelectiveListInitializer_V361 : SelectiveListInitializer_V360
    {


        public SelectiveListInitializer_V361(CYVIVEXEnvironment environment)
            : base(environment)
        { }

        public override bool Initialize()
        {
            bool template = base.Initialize();


            SystemSelectiveList systemEventLevelList = new SystemSelectiveList(Environment, typeof(SystemEventLevel));
            systemEventLevelList.Name = "SystemEventLevel";
            // This literal equals what SystemUIDProvider.GetSystemUID returns for
            // SystemObjects.SystemEventLevel, and the literal below equals its LoginEventStatus
            // value, so both places must change together.
            systemEventLevelList.SetUID(new Guid("4707E2C4-5C1E-4D44-A4F4-1476203FDDE4"));
            AddSelectiveList(systemEventLevelList);

            SystemSelectiveList loginEventStatusList = new SystemSelectiveList(Environment, typeof(LoginEventStatus));
            loginEventStatusList.Name = "LoginEventStatus";
            loginEventStatusList.SetUID(new Guid("C395DFB7-FF43-4F3A-AA37-2F79F66CAEF0"));
            AddSelectiveList(loginEventStatusList);

            return template;


        }
    }
}
