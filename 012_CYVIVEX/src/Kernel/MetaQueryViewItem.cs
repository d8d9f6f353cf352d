/*
 * View item whose owner is itself a query, so its children are that query's results. For each
 * evaluation it resolves the owner to a Query and wraps it in a fresh private QueryViewItem
 * subclass that keeps the query and result limit in fields. The inherited query evaluation then
 * runs with the owner as the source of search values. Parents are not evaluated, and adding or
 * removing elements is refused.
 */
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel
{
  public class MetaQueryViewItem : RelatedViewItem, IViewItem
  {
    /// <summary>
    /// Keeps the query and limit in fields instead of linked properties. It also makes the
    /// protected extended evaluation callable from the outer class.
    /// </summary>
    private class MyQueryViewItem : QueryViewItem
    {
      #region Member Variables
      private IQuery m_query;
      private int? m_maxResultItem;
      #endregion

      #region Constructors
      public MyQueryViewItem(CYVIVEXEnvironment environment)
      {
        SetEnvironment(environment);
      }
      #endregion

      #region Public Methods
      public override IQuery QueryInstance
      {
        get
        {
          return m_query ;
        }

        set
        {
          m_query = value ;
        }
      }
      
      public new CYVIVEXClassList<ContentClass> GetBaseChildrenCollection(IACMCyvivexContent ownerObject, IExtendedViewInformation viewInformation)
      {
        return EvaluateBaseChildrenCollectionExt(ownerObject, viewInformation);
      }

      public void SetMaxResultItem(int? value)
      {
        m_maxResultItem = value;
      }
      #endregion

      /// <summary>
      /// A limit set through SetMaxResultItem wins; otherwise the base limit applies.
      /// </summary>
      protected override int? MaxResultItems()
      {
        if (m_maxResultItem.HasValue)
          return m_maxResultItem;
        else
          return base.MaxResultItems();
      }
    }


    #region Public Methods
    public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
    {
      if (environment != null)
        return environment.GetSystemMetaClass(SystemObjects.META_QUERY_VIEWITEM);

      return null;
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Uses the owner directly when it is a Query. Otherwise it loads the content object with the
    /// owner's UID and uses it only if that object is a Query.
    /// </summary>
    protected virtual IQuery GetQueryInstance(IACMCyvivexContent ownerObject)
    {
      if (ownerObject != null)
      {
        if (ownerObject is Query)
          return (Query)ownerObject;
        else
        {
          ContentClass content = Environment.CYVIVEXDataFactory().ContentObject(ownerObject.UID);
          if (content is Query)
            return (Query)content;
        }
      }

      return null;
    }

    /// <summary>
    /// With no target class, the inherited IsDefinedForParentsEvaluation returns false for every
    /// child.
    /// </summary>
    public override MetaClass TargetMetaClass()
    {
      return null;
    }

    protected override CYVIVEXClassList<ContentClass> EvaluateBaseChildrenCollection(IACMCyvivexContent ownerObject)
    {
      return EvaluateBaseChildrenCollectionExt(ownerObject, null);
    }
    
    protected override CYVIVEXClassList<ContentClass> EvaluateBaseChildrenCollectionExt(IACMCyvivexContent ownerObject, IExtendedViewInformation viewInformation)
    {
      IQuery query = GetQueryInstance(ownerObject);
      if (query != null)
      {
        // A new item is built on each call, so repeated evaluations share no query or limit state.
        MyQueryViewItem reverseViewItem = new MyQueryViewItem(Environment);
        // Only a non-null limit is copied; null leaves the nested item on its base limit.
        int? maxResult = MaxResultItems();
        if (maxResult.HasValue)
          reverseViewItem.SetMaxResultItem(maxResult);

        reverseViewItem.QueryInstance = query;
        // The owner is passed on too, so its unlocked, non-null property values become search
        // criteria on the working query.
        return reverseViewItem.GetBaseChildrenCollection(ownerObject, viewInformation);
      }

      return new CYVIVEXClassList<ContentClass>();
    }

    [MethodCustomizing(true)]
    protected virtual int? MaxResultItems()
    {
      return null;
    }

    protected override CYVIVEXClassList<ContentClass> EvaluateBaseParentsCollection(IACMCyvivexContent childObject)
    {
      return new CYVIVEXClassList<ContentClass>(); // not evaluated - no meta reference knowledge
    }

    /// <summary>
    /// Refuses without logging the warning that QueryViewItem logs.
    /// </summary>
    public bool AddElement(ContentClass owner, ContentClass child)
    {
      return false;
    }

    public bool RemoveElement(ContentClass owner, ContentClass child)
    {
      return false;
    }

    #endregion
  }
}
