/*
 * View item whose children are the results of a linked query. Evaluation copies the query into a
 * working instance and turns the owner's unlocked, non-null property values into equality search
 * criteria on it. It then evaluates the query and keeps the content objects among the results, up
 * to an optional limit. A child's parent is the query itself when the child's class derives from
 * the query's filter class. Adding and removing elements only log a warning and return false.
 */
using System;
using System.Linq;
using System.Reflection;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel.Attributes;

namespace CYVIVEX.Kernel
{
  public class QueryViewItem : ViewItem, IViewItem
  {
    #region Public Methods
    public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
    {
      if (environment != null)
        return environment.GetSystemMetaClass(SystemObjects.VIEWITEM_QUERY);

      return null;
    }

    /// <summary>
    /// Stored as a linked object. The setter ignores values that are not BaseClass, including null,
    /// so assigning null leaves the old link in place.
    /// </summary>
    public virtual IQuery QueryInstance
    {
      get
      {
        BaseClass b = GetLinkedObject(SystemStrings.QUERYINSTANCE);
        if (b != null && b is IQuery)
          return (IQuery)b;

        return null;
      }

      set
      {
        if (value is BaseClass)
          SetLinkedObject(SystemStrings.QUERYINSTANCE, (BaseClass)value);
      }
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Only a Query yields a working instance; any other IQuery gives an empty list. Criteria are
    /// set on the working instance rather than on the linked query.
    /// </summary>
    protected virtual CYVIVEXClassList<ContentClass> EvaluateQueryInstance(IACMCyvivexContent ownerObject, IExtendedViewInformation viewInformation)
    {
      CYVIVEXClassList<ContentClass> ret = new CYVIVEXClassList<ContentClass>();

      IQuery queryItem = QueryInstance;
      int? maxResult = MaxResultItems();

      if (queryItem != null)
      {
        IQuery query = null;

        if (queryItem is Query)
          query = ((Query)queryItem).CreateWorkingInstance();

        if(query != null)
        {
          IACMPropertyValue[] propValues = ownerObject.GetPropertyValues();
          if (propValues != null)
          {
            foreach (IACMPropertyValue propValue in propValues)
            {
              if (propValue.GetValue() != null && !propValue.Locked)
                InitSearchCriterionOnQuery(query, propValue);
            }
          }

          CYVIVEXClassList<BaseClass> res = query.Evaluate(viewInformation);
          if (res != null)
          {
            foreach (BaseClass r in res)
            {
              if (r != null && r is ContentClass)
              {
                ret.Add((ContentClass)r);
                // The limit is checked after each add. With a limit of 3 and results A, X (not
                // content), B, C, D, the list becomes A, B, C. A limit of 0 still returns one
                // item.
                if (maxResult.HasValue && ret.Count >= maxResult.Value)
                  return ret;
              }
            }
          }
        }
      }

      return ret;
    }

    [MethodCustomizing(true)]
    protected virtual int? MaxResultItems()
    {
      return null;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// First tries to update the criterion with this ID. If that fails, it adds a new criterion for
    /// the property name and returns the ID the query reports for it.
    /// </summary>
    private Guid InitSearchCriterion<T>(IQuery query, Guid criterionID, T value, string propertyName, int index, QuerySearchItemOperator op, bool logicalAnd)
    {
      if (!query.SetSearchCriterion<T>(criterionID, value))
        return query.AddSearchCriterion<T>(propertyName, index, value, op, true);

      return criterionID;
    }

    /// <summary>
    /// Looks up the value's MetaPropertyID as a system object. A MetaProperty, including a pool
    /// one, is used as is, while a QueryItem is matched by name on the query's filter class. The
    /// MetaPropertyID is the criterion ID offered for update first.
    /// </summary>
    private void InitSearchCriterionOnQuery(IQuery query, IACMPropertyValue propertyValue)
    {
      if (query != null && query.FilterClass != null && propertyValue != null && !propertyValue.Locked)
      {
        MetaProperty prop = null;

        BaseClass pmp = Environment.CYVIVEXDataFactory().SystemObject(propertyValue.MetaPropertyID);
        if (pmp != null)
        {
          if (pmp is PoolMetaProperty)
            prop = (PoolMetaProperty)pmp;
          else if (pmp is MetaProperty)
            prop = (MetaProperty)pmp;
          else if (pmp is QueryItem)
          {
            QueryItem qi = (QueryItem)pmp;
            prop = query.FilterClass.GetMetaProperty(qi.Name);
          }

          if (prop != null)
          {
            // Each case casts the raw value to the property's type. Types without a case here add
            // no criterion.
            switch (prop.PropertyType)
            {
              case PropertyTypes.BoolType:
                InitSearchCriterion<bool>(query, propertyValue.MetaPropertyID, (bool)propertyValue.GetValue(), prop.Name, -1, QuerySearchItemOperator.Equals, true);
                break;
              case PropertyTypes.StringType:
              case PropertyTypes.TextType:
                InitSearchCriterion<string>(query, propertyValue.MetaPropertyID, (string)propertyValue.GetValue(), prop.Name, -1, QuerySearchItemOperator.Equals, true);
                break;
              case PropertyTypes.IntType:
                InitSearchCriterion<int>(query, propertyValue.MetaPropertyID, (int)propertyValue.GetValue(), prop.Name, -1, QuerySearchItemOperator.Equals, true);
                break;
              case PropertyTypes.LongType:
                InitSearchCriterion<long>(query, propertyValue.MetaPropertyID, (long)propertyValue.GetValue(), prop.Name, -1, QuerySearchItemOperator.Equals, true);
                break;
              case PropertyTypes.DoubleType:
              case PropertyTypes.CompletenessType:
                // Converts the value to the property's base unit when the property has a unit
                // item, so the criterion compares in base units.
                double d = (double)propertyValue.GetValue();
                if (prop.UnitItem != null)
                  d = prop.UnitItem.CalculateToBaseUnit((double)d);

                InitSearchCriterion<double>(query, propertyValue.MetaPropertyID, d, prop.Name, -1, QuerySearchItemOperator.Equals, true);
                break;
              case PropertyTypes.DateTimeType:
                InitSearchCriterion<DateTime>(query, propertyValue.MetaPropertyID, (DateTime)propertyValue.GetValue(), prop.Name, -1, QuerySearchItemOperator.Equals, true);
                break;
              case PropertyTypes.ObjectIdType:
                InitSearchCriterion<Guid>(query, propertyValue.MetaPropertyID, (Guid)propertyValue.GetValue(), prop.Name, -1, QuerySearchItemOperator.Equals, true);
                break;
              case PropertyTypes.ListType:
              case PropertyTypes.ListUserMetaclassType:
              case PropertyTypes.MetaReferenceType:
                return; // no key available
            }
          }
        }
      }
    }

    /// <summary>
    /// The query's filter class, or null when no query is linked.
    /// </summary>
    public override MetaClass TargetMetaClass()
    {
      if (QueryInstance != null)
        return QueryInstance.FilterClass;

      return null;
    }

    protected override CYVIVEXClassList<ContentClass> EvaluateBaseChildrenCollection(IACMCyvivexContent ownerObject)
    {
      return EvaluateQueryInstance(ownerObject, null);
    }

    protected override CYVIVEXClassList<ContentClass> EvaluateBaseChildrenCollectionExt(IACMCyvivexContent ownerObject, IExtendedViewInformation viewInformation)
    {
      return EvaluateQueryInstance(ownerObject, viewInformation);
    }

    /// <summary>
    /// Returns the linked query as the only parent when the child's class derives from the filter
    /// class and the query is a ContentClass; otherwise the list is empty.
    /// </summary>
    protected override CYVIVEXClassList<ContentClass> EvaluateBaseParentsCollection(IACMCyvivexContent childObject)
    {
      CYVIVEXClassList<ContentClass> ret = new CYVIVEXClassList<ContentClass>();

      if (childObject != null && QueryInstance != null)
      {
        MetaClass mc = Environment.CYVIVEXDataFactory().MetaClass(childObject.MetaClassID);
        if (mc != null && mc.IsDerivateOf(QueryInstance.FilterClass))
        {
          if (QueryInstance is ContentClass) //parents can only be contentclass
            ret.Add((ContentClass)QueryInstance);
        }
      }

      return ret;
    }

    /// <summary>
    /// True only when the owner converts to the very query this item is linked to.
    /// </summary>
    public virtual bool IsDefinedForChildsEvaluation(IACMCyvivexContent owner)
    {
      if (owner != null && QueryInstance != null)
      {
        ContentClass contentObject = ConvertToContentClass(owner);
        if (contentObject != null && contentObject is IQuery && QueryInstance.Equals(contentObject))
          return true;
      }

      return false;
    }

    /// <summary>
    /// True when the child's class derives from the filter class of the linked query.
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

    public bool AddElement(ContentClass owner, ContentClass child)
    {
      CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 22005, this, "Adding an element to a Query - ViewItem is not allowed.");

      return false;
    }

    public bool RemoveElement(ContentClass owner, ContentClass child)
    {
      CYVIVEXKernel.LogWarning(MethodBase.GetCurrentMethod(), 22006, this, "Removing an element from a Query - ViewItem is not allowed.");

      return false;
    }
    #endregion
  }
}
