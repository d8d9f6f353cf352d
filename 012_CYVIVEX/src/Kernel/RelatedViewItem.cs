/*
 * Holds the owner class and direction shared by relation-based view items, and checks whether an
 * object's class fits either end of the relation.
 */
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;

namespace CYVIVEX.Kernel
{
  public abstract class RelatedViewItem : ViewItem
  {
    #region Public Methods
    public virtual MetaClass DefinedMetaClass
    {
      get
      {
        BaseClass t = GetLinkedObject(SystemStrings.DEFMETACLASS);
        if (t != null && t is MetaClass)
          return (MetaClass)t;

        return null;
      }

      set
      {
        SetLinkedObject(SystemStrings.DEFMETACLASS, value);
      }
    }

    /// <summary>
    /// Unset reads as false, which is forward mode.
    /// </summary>
    public virtual bool EvaluateRelationReverse
    {
      get
      {
        bool ret = false;
        if (TryGetPropertyValue<bool>(SystemStrings.REVERSE, out ret))
          return ret;

        return false;
      }

      set
      {
        TrySetPropertyValue<bool>(SystemStrings.REVERSE, value);
      }
    }

    /// <summary>
    /// True when IsDerivateOf reports the owner's class as derived from DefinedMetaClass. A null
    /// owner or an unset class gives false.
    /// </summary>
    public virtual bool IsDefinedForChildsEvaluation(IACMCyvivexContent owner)
    {
      if (owner != null && DefinedMetaClass != null)
      {
        MetaClass ownerClass = GetMetaClassForCyvivexContent(owner);
        if (ownerClass != null && ownerClass.IsDerivateOf(DefinedMetaClass))
          return true;
      }

      return false;
    }

    /// <summary>
    /// Applies the same test to a child against TargetMetaClass, so a subclass returning null there
    /// matches no child.
    /// </summary>
    public virtual bool IsDefinedForParentsEvaluation(IACMCyvivexContent child)
    {
      if (child != null && TargetMetaClass() != null)
      {
        MetaClass childClass = GetMetaClassForCyvivexContent(child);
        if (childClass != null)
          return childClass.IsDerivateOf(TargetMetaClass());
      }

      return false;
    }
    #endregion
  }
}
