/*
 * Evaluates offline queries against content locally. A query is a content object whose
 * classification supplies a list of meta class ids, and whose other properties act as criteria.
 * GetResultFor fetches candidates of those meta classes from the session's data provider on a
 * background task, then keeps those whose properties satisfy every criterion. IsQueryResult
 * applies the same two tests to a single candidate, while ClearCriteria and FillOutCriteria edit
 * the criteria in place. The data provider and classification are looked up from the kernel by
 * session id on each access, so the id is the only state held.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Utility
{
    public class OfflineQueryManager : IOfflineQueryManager
    {
        /// <summary>
        /// Single space used by GetSplitStringCollection to break string criteria into words.
        /// </summary>
        private static readonly string[] StringSeperators = new string[] { " " };

        public OfflineQueryManager(string sessionId)
        {
            // The session id keys every kernel lookup below and cannot change after construction.
            this.SessionId = sessionId;
        }

        /// <see cref="IOfflineQueryManager" />
        protected string SessionId { get; private set; }
        /// <see cref="IOfflineQueryManager" />
        private IDataProvider DataProvider
        {
            get
            {
                // Resolved from the kernel on every access rather than stored;
                // GetMetaClassIdsQueryCriteria checks it for null.
                return Kernel.Kernel.GetDataProvider(this.SessionId);
            }
        }

       /// <see cref="IOfflineQueryManager" />
        private IOfflineQueryClassification OfflineQueryClassification
        {
            get
            {
                // The null-conditional yields null when the session has no classification manager,
                // which GetMetaClassIdsQueryCriteria treats as "no meta class ids".
                return Kernel.Kernel.GetClassificationManager(this.SessionId)?.GetOfflineQueryClassification();
            }
        }
        /// <see cref="IOfflineQueryManager" />
        public void ClearCriteria(IWinXContent offlineQuery)
        {
            // A null or locked query is left unchanged, and within an unlocked query each locked
            // criterion keeps its values.
            if (offlineQuery != null)
            {
                if (!offlineQuery.IsLocked())
                {
                    // The meta class ids property is skipped, so clearing removes the criteria but
                    // keeps the query's target classes.
                    foreach (IProperty criterion in offlineQuery.PropertyValues().Where(p => p.ID != Kernel.Classification.OfflineQueryClassification.METACLASS_IDS_NAME))
                    {
                        if (criterion != null)
                        {
                            if (!criterion.IsLocked())
                            {
                                criterion.DeleteValues();
                            }
                        }
                    }
                }
            }
        }

        /// <see cref="IOfflineQueryManager" />
        public void FillOutCriteria(IWinXContent offlineQuery, IWinXContent criteriaSource)
        {
            // A null query, a null source or a locked query leaves everything unchanged; the meta
            // class ids property is never overwritten.
            if (offlineQuery != null)
            {
                if (criteriaSource != null)
                {
                    if (!offlineQuery.IsLocked())
                    {
                        foreach (IProperty criterion in offlineQuery.PropertyValues().Where(p => p.ID != Kernel.Classification.OfflineQueryClassification.METACLASS_IDS_NAME))
                        {
                            if (criterion != null)
                            {
                                if (!criterion.IsLocked())
                                {
                                    // Criteria are paired with source properties by MetaUID. A
                                    // criterion with no counterpart in the source keeps its
                                    // current values rather than being cleared.
                                    IProperty criterionToCopy = criteriaSource.PropertyValues().FirstOrDefault(p => p.MetaUID == criterion.MetaUID);
                                    if (criterionToCopy != null)
                                    {
                                        criterion.CopyValueFrom(criterionToCopy);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <see cref="IOfflineQueryManager" />
        public Task<IList<IWinXContent>> GetResultFor(IWinXContent offlineQuery)
        {
            // The work runs through RunAsync; when nothing matches, the caller receives an empty
            // list, not null.
            return this.RunAsync(() =>
            {
                IList<IWinXContent> results = new List<IWinXContent>();
                // The data provider narrows candidates by the query's meta class ids, and the
                // property criteria are then checked locally, one candidate at a time.
                IList<IWinXContent> contentObjects = this.DataProvider.GetContentObjects(this.GetMetaClassIdsQueryCriteria(offlineQuery));
                if (contentObjects != null)
                {
                    if (contentObjects.Count > 0)
                    {
                        foreach (IWinXContent resultCandidate in contentObjects)
                        {
                            // A candidate is kept only if it meets every property criterion
                            // (logical AND).
                            if (this.IsQueryResultByProperties(resultCandidate, offlineQuery.PropertyValues()))
                            {
                                results.Add(resultCandidate);
                            }
                        }
                    }
                }
                return results;
            });
        }

        /// <see cref="IOfflineQueryManager" />
        public bool IsQueryResult(IWinXContent offlineQuery, IWinXContent resultCandidate)
        {
            // Both tests must pass: the candidate's MetaUID must appear in the query's meta class
            // ids, and all property criteria must match. If the ids cannot be read, the result is
            // false, because IsQueryResultByMetaClasses rejects a null or empty list.
            return offlineQuery != null && resultCandidate != null
                && (
                    this.IsQueryResultByMetaClasses(resultCandidate, this.GetMetaClassIdsQueryCriteria(offlineQuery)) && this.IsQueryResultByProperties(resultCandidate, offlineQuery.PropertyValues())
                    );
        }

        /// <see cref="IOfflineQueryManager" />
        protected virtual Task<T> RunAsync<T>(Func<T> function)
        {
            // Virtual so a subclass can change how the work is scheduled, for example running it
            // inline.
            return Task.Run<T>(function);
        }

        /// <see cref="IOfflineQueryManager" />
        private IList<Guid> GetMetaClassIdsQueryCriteria(IWinXContent offlineQuery)
        {
            // Returns null unless the data provider and classification exist, the query satisfies
            // the classification and its ids can be read. Null entries in the stored list are
            // dropped, so [a, null, b] becomes [a, b].
            IList<Guid?> metaClassIds = null;
            IOfflineQueryClassification offlineQueryClassification = this.OfflineQueryClassification;
            if (this.DataProvider != null)
            {
                if (offlineQueryClassification != null)
                {
                    if (offlineQueryClassification.FullfilledBy(offlineQuery))
                    {
                        if (offlineQueryClassification.TryGetMetaClassIds(offlineQuery, out metaClassIds))
                        {
                            if (metaClassIds != null)
                            {
                                return metaClassIds.Where(m => m.HasValue).Select(m => m.Value).ToList();
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <see cref="IOfflineQueryManager" />
        private bool IsQueryResultByMetaClasses(IWinXContent resultCandidate, IList<Guid> metaClassIds)
        {
            if (resultCandidate != null)
            {
                if (metaClassIds != null)
                {
                    if (metaClassIds.Count > 0)
                    {
                        // An empty id list matches nothing rather than everything.
                        return metaClassIds.Contains(resultCandidate.MetaUID);
                    }
                }
            }
            return false;
        }
        /// <see cref="IOfflineQueryManager" />
        private bool IsQueryResultByProperties(IWinXContent resultCandidate, IList<IProperty> properties)
        {
            if (resultCandidate == null)
            {
                return false;
            }
            if (properties == null)
            {
                return false;
            }
            // The meta class ids property is excluded because it is handled by
            // IsQueryResultByMetaClasses, so a query with no other criteria returns true.
            foreach (IProperty property in properties.Where(p => p.ID != Kernel.Classification.OfflineQueryClassification.METACLASS_IDS_NAME))
            {
                if (!this.IsQueryResultByProperty(resultCandidate, property))
                {
                    return false;
                }
            }
            return true;
        }
        /// <see cref="IOfflineQueryManager" />
        private bool IsQueryResultByProperty(IWinXContent resultCandidate, IProperty property)
        {
            // A criterion with neither a value nor a value definition constrains nothing and
            // passes.
            if (property == null || (property.GenericValue == null && !property.ValueDefinition.HasValue))
            {
                return true;
            }
            // The candidate fails, by falling through to false, when its meta definition has no
            // meta property with the criterion's MetaUID or when no property instance with that
            // MetaUID is found.
            if ((resultCandidate != null) && (property != null))
            {
                // querying indexed properties as values will often out dated in the meta class structure so we will check the meta class structure first to be safe (otherwise we wouldnt find indexed properties)
                if (resultCandidate.MetaDefinition.MetaProperties.FirstOrDefault(m => m.UID == property.MetaUID) != null)
                {
                    // as an alternative we could allow searching by raw non-value properties as well which would have the advantage that even uninitialized properties could be searched (#example as uninitialized form number)
                    // therefor the check ensures that raw properties will also checked first (we dont have to check the index values then, see below)
                    IProperty resultProperty = resultCandidate.RawProperties.FirstOrDefault(p => p.MetaUID == property.MetaUID);
                    if (resultProperty == null)
                    {
                        // proceed like usual
                        resultProperty = resultCandidate
                            .PropertyValues()
                            .FirstOrDefault(p => p.MetaUID == property.MetaUID);
                    }
                    if (resultProperty != null)
                    {
                        // A result property that satisfies the live value classification passes
                        // whatever the criterion says.
                        if (Kernel.Kernel.DataProvider.GetClassificationManager().GetLiveValueClassification().FullfilledBy(resultProperty))
                        {
                            return true; // ignore live values with respect to querying!
                        }
                        // any indexvalues in this property should be handled as a criterion (and not as an existing value)
                        switch (property.MetaProperty.PropertyType)
                        {
                            // The criterion's meta property type selects the generic type. If
                            // either `as` cast fails, IsPropertyRelevant receives null and returns
                            // true, and property types not listed here also pass.
                            case PropertyTypes.String:
                                return this.IsPropertyRelevant(resultProperty as IProperty<string>, property as IProperty<string>);
                            case PropertyTypes.Integer:
                                return this.IsPropertyRelevant(resultProperty as IProperty<int?>, property as IProperty<int?>);
                            case PropertyTypes.Double:
                                return this.IsPropertyRelevant(resultProperty as IProperty<double?>, property as IProperty<double?>);
                            case PropertyTypes.DateTime:
                                return this.IsPropertyRelevant(resultProperty as IProperty<DateTime?>, property as IProperty<DateTime?>);
                            case PropertyTypes.Guid:
                                return this.IsPropertyRelevant(resultProperty as IProperty<Guid?>, property as IProperty<Guid?>);
                            case PropertyTypes.Bool:
                                return this.IsPropertyRelevant(resultProperty as IProperty<bool?>, property as IProperty<bool?>);
                            default:
                                return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <see cref="IOfflineQueryManager" />
        private bool IsPropertyRelevant<T>(IProperty<T> candidateProperty, IProperty<T> queryProperty)
        {
            // Either property being null, or the criterion having no IndexValues list, means no
            // constraint. Even a plain OwnValue criterion is therefore only checked when
            // IndexValues is non-null.
            if (candidateProperty != null && queryProperty != null)
            {
                if (queryProperty.IndexValues != null) // no indexvalue or value given? indifference = install the whole world as result! ;)
                {
                    // special handling for in lists ...
                    if (queryProperty.ValueDefinition == ValueDefinition.OwnValueIsInIndexList)
                    {
                        // check if the candidate value is inside the index value list
                        return this.IsValueInCollection(candidateProperty.Value, queryProperty.IndexValues);
                    }
                    else if ((!queryProperty.ValueDefinition.HasValue) || (queryProperty.ValueDefinition.Value == ValueDefinition.OwnValue))
                    {
                        // Single-value equality goes through IsValueInCollection, so strings still
                        // use word-split partial matching: criterion "red car" matches candidate
                        // "Old Car" because "car" occurs, ignoring case.
                        return this.IsValueInCollection(candidateProperty.Value, new List<T>() { queryProperty.Value });
                    }
                    /* if not the value is not important ...*/
                    Type type = typeof(T);
                    // Range definitions do not apply to bool, string and Guid, so any remaining
                    // definition passes for them.
                    if (type.Equals(typeof(bool?))
                        || type.Equals(typeof(string))
                        || type.Equals(typeof(Guid?)))
                    {
                        return true;
                    }
                    /* we now have a more complex types...
                     * bool, number, datetime, guid - so we have to check for (in)equality.
                     * These types of properties will handle split values individually (because of mostly used between or some similar queries)
                     * identify left and right value (or just one of them)
                     */
                    bool isRelevant = true;
                    // With LeftValueIsInclusive and IndexValues [10, 20], the first entry is the
                    // lower bound and the last the upper, both inclusive: 10, 15 and 20 pass, 21
                    // fails. With one entry only the lower bound applies. Definitions not handled
                    // by this chain leave isRelevant true.
                    if (queryProperty.ValueDefinition == ValueDefinition.LeftValueIsInclusive)
                    {
                        if (queryProperty.IndexValues.Count > 0)
                        {
                            isRelevant = this.CompareValues(candidateProperty.Value as IComparable, queryProperty.IndexValues[0] as IComparable, true, false);
                        }
                        if (queryProperty.IndexValues.Count > 1)
                        {
                            isRelevant &= this.CompareValues(candidateProperty.Value as IComparable, queryProperty.IndexValues[queryProperty.IndexValues.Count - 1] as IComparable, false, false);
                        }
                    }
                    else if (queryProperty.ValueDefinition == ValueDefinition.LeftValueIsExclusive)
                    {
                        // Same as the inclusive case but with both bounds exclusive: for [10, 20],
                        // 15 passes while 10 and 20 fail.
                        if (queryProperty.IndexValues.Count > 0)
                        {
                            isRelevant = isRelevant = this.CompareValues(candidateProperty.Value as IComparable, queryProperty.IndexValues[0] as IComparable, true, true);
                        }
                        if (queryProperty.IndexValues.Count > 1)
                        {
                            isRelevant &= this.CompareValues(candidateProperty.Value as IComparable, queryProperty.IndexValues[queryProperty.IndexValues.Count - 1] as IComparable, false, true);
                        }
                    }
                    else if (queryProperty.ValueDefinition == ValueDefinition.OwnValueIsGreaterInclusive)
                    {
                        // The greater and smaller definitions compare against the criterion's own
                        // Value, not IndexValues. For example, OwnValueIsGreaterInclusive with
                        // Value 5 passes 5 and 6 and fails 4.
                        isRelevant = this.CompareValues(candidateProperty.Value as IComparable, queryProperty.Value as IComparable, true, false);
                    }
                    else if (queryProperty.ValueDefinition == ValueDefinition.OwnValueIsGreaterExclusive)
                    {
                        isRelevant = this.CompareValues(candidateProperty.Value as IComparable, queryProperty.Value as IComparable, true, true);
                    }
                    else if (queryProperty.ValueDefinition == ValueDefinition.OwnValueIsSmallerInclusive)
                    {
                        isRelevant = this.CompareValues(candidateProperty.Value as IComparable, queryProperty.Value as IComparable, false, false);
                    }
                    else if (queryProperty.ValueDefinition == ValueDefinition.OwnValueIsSmallerExclusive)
                    {
                        isRelevant = this.CompareValues(candidateProperty.Value as IComparable, queryProperty.Value as IComparable, false, true);
                    }
                    /* LEFT AND RIGHT CAN ONLY BE HANDLED IF NOT EQUAL! */
                    return isRelevant;
                }
            }
            return true;
        }
        /// <see cref="IOfflineQueryManager" />
        private bool IsValueInCollection<T>(T value, IList<T> collection)
        {
            // A list with no usable values (all null, or for strings all null or empty) leaves the
            // criterion unspecified, so it passes.
            if (this.IsValueCriteriaUnspecified(collection))
            {
                return true;
            }

            if (value == null) 
            {
                // A null candidate matches only if the criteria list itself contains null.
                return collection.Contains(value);
            }

            // String matching is word-based and partial, and any single word is enough: criterion
            // "ab cd" matches candidate "xCDy" because "cd" is found ignoring case.
            if (typeof(T).Equals(typeof(string)))
            {
                // if the criteria are strings we will split them using a space as seperator
                return this.GetSplitStringCollection(collection).FirstOrDefault(v => (value as string).IndexOf(v, StringComparison.OrdinalIgnoreCase) >= 0) != null;
            }
            // return whether the searched value is inside the defined value of a property
            return (collection.FirstOrDefault(v => DataComparationUtil.Equals(value, v))) != null;
        }
        /// <see cref="IOfflineQueryManager" />
        private bool IsValueCriteriaUnspecified<T>(IList<T> collection)
        {
            if (typeof(T).Equals(typeof(string)))
            {
                // For strings, empty text counts as missing; for other types only null does.
                return collection.Where(v => !string.IsNullOrEmpty(v as string)).Count() == 0;
            }
            return collection.Where(v => v != null).Count() == 0;
        }
        /// <see cref="IOfflineQueryManager" />
        private IList<string> GetSplitStringCollection<T>(IList<T> collection)
        {
            List<string> stringCollection = new List<string>();
            // Null input yields an empty list, and items that are not strings are skipped.
            if (collection != null)
            {
                foreach (T item in collection)
                {
                    if (item is string)
                    {
                        // RemoveEmptyEntries drops the gaps left by repeated spaces, so "a  b"
                        // gives ["a", "b"].
                        stringCollection.AddRange((item as string).Split(OfflineQueryManager.StringSeperators, StringSplitOptions.RemoveEmptyEntries));
                    }
                }
            }
            return stringCollection;
        }
        /// <see cref="IOfflineQueryManager" />
        private bool CompareValues(IComparable candidate, IComparable criterion, bool greater, bool exclusive)
        {
// checks input of comparison and checks whether to return greater or lower/smaller
            if ((candidate != null) && (criterion != null))
            {
                // Result above zero means the candidate is greater, so true is returned only when
                // greater is requested; equality passes unless the bound is exclusive.
                int result = candidate.CompareTo(criterion);
                // Example: candidate 7 and criterion 5 give a positive result, so the method
                // returns true with greater=true and false with greater=false.
                if (result > 0)
                {
                    return greater;
                }
                else if (result < 0)
                {
                    return !greater;
                }
                return !exclusive; // candidate is equal to criterion
            }
            // A null criterion means no bound, so it passes; a null candidate against a non-null
            // bound fails.
            if (criterion == null)
            {
                return true;
            }
            return false;
        }
    }
}
