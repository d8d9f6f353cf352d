/*
 * View item that links owners to children through one reference property. In forward mode the
 * owner's property points at the child; in reverse mode the child's property points at the owner.
 * Children and parents are read either straight from the reference or by searching for objects
 * that refer back. AddElement and RemoveElement set or clear the reference. Preload can fill the
 * inherited cache, keyed by owner UID, in one pass, and the add and remove paths keep it current
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel
{

  #region ReferenceViewItem

  public class ReferenceViewItem : RelatedViewItem, IViewItem
  {
    #region Public Methods
    public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
    {
      if (environment != null)
        return environment.GetSystemMetaClass(SystemObjects.VIEWITEM_REFERENCE);

      return null;
    }

    /// <summary>
    /// The class of the children; reverse mode also searches this class.
    /// </summary>
    public virtual MetaClass ChildrenMetaClassType
    {
      get
      {
        BaseClass b = GetLinkedObject(SystemStrings.REVERSEREFTYPE);
        if (b != null && b is MetaClass)
          return (MetaClass)b;

        return null;
      }

      set
      {
        SetLinkedObject(SystemStrings.REVERSEREFTYPE, value);
      }
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// In forward mode the target is read from the reference property of DefinedMetaClass. When
    /// that yields nothing, or in reverse mode, ChildrenMetaClassType is used. An empty reference
    /// name gives null.
    /// </summary>
    public override MetaClass TargetMetaClass()
    {
      string refName = ReferencePropertyName;
      if (!string.IsNullOrEmpty(refName))
      {
        if (!EvaluateRelationReverse && DefinedMetaClass != null)
        {
          MetaProperty prop = DefinedMetaClass.GetMetaProperty(refName);
          if (prop != null && prop.MetaReference != null)
            return prop.MetaReference.TargetMetaClass;
        }

        return ChildrenMetaClassType;
      }

      return null;
    }

    /// <summary>
    /// An unset or empty stored value reads as an empty string, which callers treat as no
    /// reference.
    /// </summary>
    public virtual string ReferencePropertyName
    {
      get
      {
        string ret = "";
        if (TryGetPropertyValue<string>(SystemStrings.REFERENCE, out ret) && String.IsNullOrEmpty(ret) == false)
          return ret;

        return "";
      }

      set
      {
        TrySetPropertyValue<string>(SystemStrings.REFERENCE, value);
      }
    }

    /// <summary>
    /// The XOR picks how to follow the reference. Forward children and reverse parents use the
    /// object's own link, giving at most one result. Reverse children and forward parents are the
    /// objects that refer to this one, searched in TargetMetaClass for children or DefinedMetaClass
    /// for parents. For example, reverse = true with children = true gives false, so the children
    /// are the TargetMetaClass objects whose reference names this owner.
    /// </summary>
    private CYVIVEXClassList<ContentClass> GetReferenceObjects(ContentClass contentObject, string referenceName, bool evaluateRelationReverse, bool evaluateChildren)
    {
      CYVIVEXClassList<ContentClass> ret = new CYVIVEXClassList<ContentClass>();

      if (!string.IsNullOrEmpty(referenceName))
      {
        if (evaluateRelationReverse ^ evaluateChildren)
        {
          BaseClass b = contentObject.GetLinkedObject(referenceName);
          if (b != null && b is ContentClass)
            ret.Add((ContentClass)b);
        }
        else
        {
          MetaClass metaclass;
          if (evaluateChildren)
            metaclass = TargetMetaClass();
          else
            metaclass = DefinedMetaClass;

          CYVIVEXClassList<BaseClass> objects = contentObject.ReferencedByObjects(metaclass, new string[] { referenceName });

          if (objects != null)
            ret.AddRange(objects.OfType<ContentClass>());
        }
      }
      return ret;
    }

    [MethodCustomizing(true)]
    protected override CYVIVEXClassList<ContentClass> EvaluateBaseChildrenCollection(IACMCyvivexContent ownerObject)
    {
      CYVIVEXClassList<ContentClass> ret = new CYVIVEXClassList<ContentClass>();

      if (ownerObject != null)
      {
        string refName = ReferencePropertyName;
        if (!string.IsNullOrEmpty(refName))
        {
          ContentClass contentObject = ConvertToContentClass(ownerObject);
          if (contentObject != null)
            ret.AddRange(GetReferenceObjects(contentObject, refName, EvaluateRelationReverse, true));
        }
      }

      return ret;
    }

    [MethodCustomizing(true)]
    protected override CYVIVEXClassList<ContentClass> EvaluateBaseParentsCollection(IACMCyvivexContent childObject)
    {
      CYVIVEXClassList<ContentClass> ret = new CYVIVEXClassList<ContentClass>();

      string refName = ReferencePropertyName;
      if (!string.IsNullOrEmpty(refName))
      {
        ContentClass contentObject = ConvertToContentClass(childObject);
        if (contentObject != null)
          ret.AddRange(GetReferenceObjects(contentObject, refName, EvaluateRelationReverse, false));
      }

      return ret;
    }

    /// <summary>
    /// A null owner or child is reported through ThrowAssertion with its own code. The final return
    /// false covers the case where that call returns.
    /// </summary>
    public virtual bool AddElement(ContentClass owner, ContentClass child)
    {
      if (owner == null)
        CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10190, this);
      else if (child == null)
        CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10191, this);
      else
      {
        bool ret = false;
        string refName = ReferencePropertyName;
        if (!string.IsNullOrEmpty(refName))
        {
          BaseClass refObj = null;

          // After setting, the link is read back and compared, so a set that did not take effect
          // yields false.
          if (!EvaluateRelationReverse)
          {
            owner.SetLinkedObject(refName, child);
            refObj = owner.GetLinkedObject(refName);

            if (refObj != null)
              ret = refObj.Equals(child);
          }
          else
          {
            child.SetLinkedObject(refName, owner);
            refObj = child.GetLinkedObject(refName);

            if (refObj != null)
              ret = refObj.Equals(owner);
          }

          // Keeps the preloaded cache consistent with the new link.
          if (ret && Preloaded)
            AddToCache(owner.UID, child);
        }
        return ret;
      }

      return false; //fail-safe
    }

    /// <summary>
    /// Clears the link only when it currently points at the expected object. A link to anything
    /// else is left alone, and the method returns false.
    /// </summary>
    public virtual bool RemoveElement(ContentClass owner, ContentClass child)
    {

      if (owner == null)
        CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10192, this);
      else if (child == null)
        CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 10193, this);
      else
      {
        bool ret = false;
        string refName = ReferencePropertyName;
        if (!string.IsNullOrEmpty(refName))
        {
          BaseClass refObj;
          if (!EvaluateRelationReverse)
          {
            refObj = owner.GetLinkedObject(refName);
            if (refObj != null && refObj.Equals(child))
            {
              owner.SetLinkedObject(refName, null);
              ret = (owner.GetLinkedObject(refName) == null);
            }
          }
          else
          {
            refObj = child.GetLinkedObject(refName);
            if (refObj != null && refObj.Equals(owner))
            {
              child.SetLinkedObject(refName, null);
              ret = (child.GetLinkedObject(refName) == null);
            }
          }

          // Keeps the preloaded cache consistent with the cleared link.
          if (ret && Preloaded)
            RemoveFromCache(owner.UID, child);
        }
        return ret;
      }

      return false; //fail-safe
    }

    [MethodCustomizing(true)]
    protected virtual CYVIVEXClassList<ContentClass> PreloadBaseChildrenCollection(ViewCacheState state)
    {
      if (ChildrenMetaClassType != null)
        return ChildrenMetaClassType.AllInstances("*").ConvertToContents();

      return null;
    }

    [MethodCustomizing(true)]
    protected virtual CYVIVEXClassList<ContentClass> PreloadBaseParentsCollection(ViewCacheState state)
    {
      if (DefinedMetaClass != null)
        return DefinedMetaClass.AllInstances("*").ConvertToContents();

      return null;
    }

    /// <summary>
    /// base.Preload empties the cache first, so a view that cannot preload ends with an empty cache
    /// and Preloaded unchanged. Filling runs under cacheLock, which AddToCache takes again on the
    /// same thread; C# locks are reentrant, so this does not block.
    /// </summary>
    public override void Preload(ViewCacheState state)
    {
      base.Preload(state);

      if (ProvidesPreloading(state) && ChildrenMetaClassType != null)
      {
        lock (cacheLock)
        {
          if (EvaluateRelationReverse)
            PreloadReverseReferences(PreloadBaseChildrenCollection(state));
          else
            PreloadForwardReferences(PreloadBaseChildrenCollection(state), PreloadBaseParentsCollection(state));
        }

        // Set only after the cache is filled, so AddElement and RemoveElement update the cache
        // from then on.
        Preloaded = true;
      }
    }

    /// <summary>
    /// Indexes the children by UID, which must be distinct because Dictionary.Add throws on a
    /// repeated key. It then caches each parent's referenced child under the parent's UID. For
    /// example, parent P whose reference holds C1's UID gives cache[P] = [C1]. A parent pointing
    /// outside the loaded children is skipped.
    /// </summary>
    private void PreloadForwardReferences(CYVIVEXClassList<ContentClass> children, CYVIVEXClassList<ContentClass> parents)
    {
      string refName = ReferencePropertyName;
      if (children != null && parents != null && !string.IsNullOrEmpty(refName))
      {
        Dictionary<Guid, ContentClass> contents = new Dictionary<Guid, ContentClass>();

        foreach (ContentClass content in children)
        {
          contents.Add(content.UID, content);
        }

        foreach (RelationalObject item in parents)
        {
          Guid refUID;
          if (item is ContentClass && TryGetGuidValue(item, refName, out refUID))
          {
            ContentClass content;
            if (contents.TryGetValue(refUID, out content))
              AddToCache(item.UID, content);
          }
        }
      }
    }

    /// <summary>
    /// Caches each child under the UID its reference holds, so children C1 and C2 that both refer
    /// to O give cache[O] = [C1, C2]. The owners themselves are never loaded.
    /// </summary>
    private void PreloadReverseReferences(CYVIVEXClassList<ContentClass> children)
    {
      string refName = ReferencePropertyName;
      if (children != null && !string.IsNullOrEmpty(refName))
      {
        foreach (ContentClass child in children)
        {
          Guid refUID;
          if (TryGetGuidValue(child, refName, out refUID))
          {
            AddToCache(refUID, child);
          }
        }
      }
    }

    /// <summary>
    /// Needs both classes, since forward preloading reads instances of each.
    /// </summary>
    public override bool ProvidesPreloading(ViewCacheState state)
    {
      return ChildrenMetaClassType != null && DefinedMetaClass != null;
    }
    #endregion
  }

  #endregion
}
