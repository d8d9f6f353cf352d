/*
 * Base for view items that turn relations into lists of content objects. It builds and remembers a
 * sort comparer from the view's sort relation. It also keeps a lock-guarded map from an owner UID
 * to that owner's cached child objects. Preload empties the map, derived items fill it through
 * AddToCache and RemoveFromCache, and GetItemsFromCache reads it back.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel.Comparer;

namespace CYVIVEX.Kernel
{

  public abstract class BaseViewItem : ContentClass
  {
    #region Member Variables
    /// <summary>
    /// Built once by CreateComparer; it stays null when the view has no sort properties.
    /// </summary>
    private IComparer<BaseClass> m_cachedComparer;
    private bool m_comparerInitialized;
    protected object cacheLock = new object();
    /// <summary>
    /// Maps an owner UID to the content objects cached for it. Preload replaces it, and cacheLock
    /// guards it.
    /// </summary>
    private Dictionary<Guid, List<ContentClass>> m_cache = new Dictionary<Guid, List<ContentClass>>();
    #endregion

    #region Public Methods
    protected virtual ContentClass ConvertToContentClass(IACMCyvivexContent cyvivexContent)
    {
      return ViewItem.ConvertToContentClass(cyvivexContent, Environment);
    }

    protected virtual MetaClass GetMetaClassForCyvivexContent(IACMCyvivexContent cyvivexContent)
    {
      return ViewItem.GetMetaClassForCyvivexContent(cyvivexContent, Environment);
    }

    /// <summary>
    /// Reads the properties linked through the view-sort relation, ordered by their sort id, and
    /// turns each MetaProperty among them into a sort criterion. One criterion yields a
    /// PropertyValueComparer; two or more yield a PropertyValueSetComparer. The result is computed
    /// only on the first call, even when it is null.
    /// </summary>
    public virtual IComparer<BaseClass> CreateComparer()
    {
      if (!m_comparerInitialized)
      {
        PropertyValueComparer firstComparer = new PropertyValueComparer(GetSystemName(SystemStrings.SORTID));
        CYVIVEXClassList<RelationalObject> properties = RelatesTo(SystemObjects.RELATION_VIEW_SORT, firstComparer);
        
        List<MetaPropertySortCriteria> sortCriteria = new List<MetaPropertySortCriteria>();

        foreach (RelationalObject prop in properties)
        {
          if (prop is MetaProperty)
          {
            // Receives the relation's sort-descending flag and is passed on negated, so a stored
            // true gives a criterion with false.
            bool sortAsc = false;
            string sortDescKeyName = GetSystemName(SystemStrings.SORTDESCENDING);
            Relationship rel = Environment.GetSystemRelation(SystemObjects.RELATION_VIEW_SORT);
            if (rel != null)
            {
              BaseProperty baseProp = GetRelationalProperty(rel, prop, sortDescKeyName, false);
              if (baseProp != null && baseProp is Property<bool>)
                sortAsc = ((Property<bool>)baseProp).Value;
            }

            sortCriteria.Add(new MetaPropertySortCriteria((MetaProperty)prop, !sortAsc));
          }
        }

        if (sortCriteria.Count > 0)
        {
          if (sortCriteria.Count == 1)
            m_cachedComparer = new PropertyValueComparer(sortCriteria[0].MetaProperty.Name, sortCriteria[0].SortAcending);
          else
            m_cachedComparer = new PropertyValueSetComparer(sortCriteria.ToArray());
        }

        // Set even when no criteria were found, so later calls return the same null without
        // reading the relation again.
        m_comparerInitialized = true;
      }

      return m_cachedComparer;
    }

    public virtual bool ProvidesPreloading(ViewCacheState state)
    {
      return false;
    }

    public virtual void Preload(ViewCacheState state)
    {
      lock (cacheLock)
      {
        // Replaces the map rather than clearing it, so lists handed out earlier by
        // GetItemsFromCache keep their contents.
        m_cache = new Dictionary<Guid, List<ContentClass>>();
      }
    }
    #endregion

    #region Protected Methods

    protected void AddToCache(Guid uid, ContentClass item)
    {
      // Null and deleted items are skipped. The same item added twice appears twice in the list.
      if (item != null && !item.IsDeleted)
      {
        List<ContentClass> items;
        lock (cacheLock)
        {
          if (!m_cache.TryGetValue(uid, out items))
          {
            items = new List<ContentClass>();
            m_cache.Add(uid, items);
          }

          items.Add(item);
        }
      }
    }

    protected void RemoveFromCache(Guid uid, ContentClass item)
    {
      lock (cacheLock)
      {
        List<ContentClass> items;
        if (m_cache.TryGetValue(uid, out items))
          items.Remove(item);
      }
    }

    /// <summary>
    /// Returns the stored list itself, so callers see later additions. An unknown UID gives a new
    /// empty list that is not stored.
    /// </summary>
    protected List<ContentClass> GetItemsFromCache(Guid uid)
    {
      lock (cacheLock)
      {
        List<ContentClass> items;
        if (m_cache.TryGetValue(uid, out items))
          return items;
      }

      return new List<ContentClass>();
    }

    /// <summary>
    /// Succeeds only for a non-null item with a non-empty name whose property is a GuidProperty
    /// holding a value; every other case returns false.
    /// </summary>
    protected static bool TryGetGuidValue(RelationalObject item, string refName, out Guid value)
    {
      value = Guid.Empty;

      BaseProperty prop;
      if (item != null && !string.IsNullOrEmpty(refName) && item.TryGetProperty(refName, out prop))
      {
        GuidProperty guidProp = prop as GuidProperty;
        if (guidProp != null)
        {
          Guid? guid = guidProp.Value;
          if (guid.HasValue)
          {
            value = guid.Value;
            return true;
          }
        }
      }

      return false;
    }
    #endregion

    /// <summary>
    /// Sums the list sizes over all owners, so an item cached under two owners counts twice.
    /// </summary>
    public int CacheSize()
    {
      int ret = 0;

      if (m_cache != null)
      {
        foreach (List<ContentClass> items in m_cache.Values)
        {
          if (items != null)
          {
            ret += items.Count;
          }
        }
      }

      return ret;
    }
  }
}
