/*
 * Adds the ScanMarkerType list after all V400 lists, using the same build, name, UID, register and
 * add steps as the other enum-backed lists. Its UID comes from the ScanMarkerType case in
 * SystemUIDProvider.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Data.Initialize
{
    internal class SelectiveListInitializer_V440 : SelectiveListInitializer_V400
    {
        public SelectiveListInitializer_V440(CYVIVEXEnvironment environment)
            : base(environment)
        { }

        public override bool Initialize()
        {
            bool template = base.Initialize();


            SystemSelectiveList markerTypes = new SystemSelectiveList(Environment, typeof(ScanMarkerType));
            markerTypes.Name = nameof(SystemObjects.ScanMarkerType);
            markerTypes.SetUID(SystemUIDProvider.GetSystemUID(SystemObjects.ScanMarkerType));
            Environment.AddSystemObject(SystemObjects.ScanMarkerType, markerTypes);
            AddSelectiveList(markerTypes);

            return template;


        }
    }
}
