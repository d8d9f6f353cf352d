/*
 * Extends the V250 selective-list setup with two enum-backed lists, LockStatus and OSTypes. Each
 * list is built from its enum type and named after its SystemObjects key. It gets the fixed UID
 * that SystemUIDProvider.GetSystemUID returns for that key, is registered with Environment as a
 * system object, and is then added through AddSelectiveList.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Kernel.Content.Service;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Data.Initialize
{
    internal class SelectiveListInitializer_V262 : SelectiveListInitializer_V250
    {
        public SelectiveListInitializer_V262(CYVIVEXEnvironment environment)
            : base(environment)
        { }

        public override bool Initialize()
        {
            // The base lists are created first. Their result is returned unchanged, and the two
            // lists below are added even when it is false.
            bool template = base.Initialize();


            SystemSelectiveList lockStatus = new SystemSelectiveList(Environment, typeof(LockStatus));
            lockStatus.Name = nameof(SystemObjects.LockStatus);
            lockStatus.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.LockStatus));
            Environment.AddSystemObject(SystemObjects.LockStatus, lockStatus);
            AddSelectiveList(lockStatus);

            SystemSelectiveList osTypesList = new SystemSelectiveList(Environment, typeof(OSTypes));
            osTypesList.Name = nameof(SystemObjects.OSTypes);
            osTypesList.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.OSTypes));
            Environment.AddSystemObject(SystemObjects.OSTypes, osTypesList);
            AddSelectiveList(osTypesList);

            return template;


        }
    }
}
