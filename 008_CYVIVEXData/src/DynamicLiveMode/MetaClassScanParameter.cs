using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.DynamicLiveMode
{
    /// <summary>
    /// Defines the filters used when scanning the loaded meta classes: by type, by a part of the
    /// name, and by the UID of the direct parent (null with ScanForInheritance: root classes).
    /// </summary>
    internal class MetaClassScanParameter
    {
        public bool ScanForType { get; set; }

        public MetaClassTypes Type { get; set; }

        public bool ScanForName { get; set; }

        public string Name { get; set; }

        public bool ScanForInheritance { get; set; }

        public Guid? Inheritance { get; set; }
    }
}
