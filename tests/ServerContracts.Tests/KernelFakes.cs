/*
 * Minimal in-memory kernel objects for contract tests. A FakeContent holds FakeProperty values
 * keyed by name, and each property points at a FakeMetaProperty that supplies its name and type.
 * Most members return fixed or null values, so only what a test sets varies between objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Service.DTO.V240;
using CYVIVEX.Service.DTO.V260;

namespace CYVIVEX.Tests.ServerContracts
{
    // Kernel objects as the kernel (012) hands them to the contracts: plain implementations of 001's interfaces.

    class FakeMetaClass : IMetaClass
    {
        /// <summary>
        /// Each instance draws its own random UID, so separate fakes are told apart by UID.
        /// </summary>
        public Guid UID { get; } = Guid.NewGuid();
    }

    class FakeMetaProperty : IMetaProperty
    {
        public Guid UID { get; } = Guid.NewGuid();
        public string Name { get; set; }
        public PropertyTypes PropertyType { get; set; }
        public IContentClass PropertyValueValidationObject => null;
        public string Description { get; set; }
        public string[] InternationalDescriptions => null;
        public int OrderID { get; set; }
        public string SystemFormatString() => null;
        public string DefaultValue { get; set; }
        public string InitialValue { get; set; }
        public string[] DefaultIndexValues { get; set; }
        public string GetInitialIndexValue(int index) => null;
        /// <summary>
        /// Returns null while no defaults are set; once they are set, an index past the array's end
        /// throws IndexOutOfRangeException.
        /// </summary>
        public string GetDefaultIndexValue(int index) => DefaultIndexValues?[index];
        public int IndexCount { get; set; }
        public ByteStreamTypes ByteStreamType { get; set; }
        public ISelectiveList SelectiveList => null;
        public IUnitItem UnitItem => null;
        public bool NeedsValidation { get; set; }
    }

    class FakeProperty : IBaseProperty
    {
        readonly object m_value;
        readonly object[] m_index;
        public FakeProperty(IMetaProperty metaProperty, object value, params object[] indexValues)
        {
            MetaProperty = metaProperty; m_value = value; m_index = indexValues;
        }
        public string Name => MetaProperty.Name;
        public bool IsNull() => m_value == null;
        /// <summary>
        /// Index values come from the constructor's params array. With none passed the array is
        /// empty, so any index throws and MaxIndex is 0.
        /// </summary>
        public bool IsNull(int index) => m_index[index] == null;
        public object GetValue() => m_value;
        public object GetValue(int index) => m_index[index];
        public DateTime? ValidationTimeStamp => null;
        public Guid? ValidationLoginUID => null;
        public string DisplayValue() => m_value?.ToString();
        /// <summary>
        /// MaxIndex is the count of index values, not the highest index: two values give 2, not 1.
        /// </summary>
        public int MaxIndex => m_index.Length;
        public IMetaProperty MetaProperty { get; }
        public PropertyValueRecord[] ValueRecords => null;
        public bool Locked => false;
    }

    class FakeContent : IContentClass
    {
        public FakeContent(IMetaClass metaClass, params IBaseProperty[] properties)
        {
            // Properties are keyed by their meta property's Name. Two properties with the same
            // name make ToDictionary throw ArgumentException, and a null name throws
            // ArgumentNullException.
            MetaClass = metaClass; Properties = properties.ToDictionary(p => p.Name);
        }
        public Dictionary<string, IBaseProperty> Properties;
        /// <summary>
        /// CustomGroupRights returns this as is and ignores the defaults it is given; it stays null
        /// until a test sets it.
        /// </summary>
        public GroupRight[] Rights;
        public Guid UID { get; } = Guid.NewGuid();
        public IMetaClass MetaClass { get; }
        public int Version => 1;
        public bool IsDeleted => false;
        public string[] DisplayStrings => new[] { "Pump P-7" };
        public string Name => "P-7";
        public string Description => "Pump";
        public string Namespace => "PLANT";
        /// <summary>
        /// Lookups go through the Properties dictionary, so names are matched case-sensitively by
        /// the default string comparer.
        /// </summary>
        public bool TryGetBaseProperty(string propertyName, out IBaseProperty property) => Properties.TryGetValue(propertyName, out property);
        public IContentClass LoadContentObject(Guid uid) => null;
        public int GetHashCode(string[] propertyNames) => 4711;
        public IEnumerable<GroupRight> CustomGroupRights(IEnumerable<GroupRight> defaultRights) => Rights;
        public IEnumerable<GroupRight> CustomPropertyGroupRights(string metaPropertyName, IEnumerable<GroupRight> defaultRights) => defaultRights;
    }
}
