using CYVIVEX.Kernel;

namespace CYVIVEX.UIBase.MetaProperties
{
    /// <summary>
    /// An editor for one property of an object, as a meta-property host lists, binds, sorts and
    /// groups it: the host finds the property by PropertyName, hands it over, enables the editor,
    /// orders by OrderID, puts it on the tab of its Category and sets IsSaved and IsValid.
    /// </summary>
    public interface IUBIKMetaProperty
    {
        string PropertyName { get; set; }

        BaseProperty CYVIVEXBaseProperty { get; set; }

        bool Enabled { get; set; }

        int OrderID { get; }

        SelectiveItem Category { get; }

        bool IsSaved { get; set; }

        bool IsValid { get; set; }
    }
}
