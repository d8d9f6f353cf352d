/*
 * Verifiers that decide whether a query scope or a meta class scope carries every meta property
 * the classification object requires, delegating the comparison to
 * MetaPropertyImplementationVerifier. The query verifier first builds a name-keyed dictionary,
 * resolving names that are GUID strings to the name of the matching query item.
 */
using System.Collections.Generic;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;

namespace CYVIVEX.Kernel.Classification
{
    public class QueryScopeImplementationVerifier : MetaPropertyImplementationVerifier, IImplementationVerifier<QueryScope>
    {
        public QueryScopeImplementationVerifier(MetaClass classifcationObject)
        {
            ClassificationObject = classifcationObject;
        }

        public virtual bool RequirementsImplemented(QueryScope obj)
        {
            // Without a query instance and a filter class the scope fails outright.
            if (obj != null && obj.QueryInstance != null && obj.QueryInstance.FilterClass != null)
            {
                var htMetaProperties = new Dictionary<string, MetaProperty>();
                foreach (MetaProperty property in obj.MetaProperties())
                {
                    string queryName = property.Name;
                    System.Guid currentQueryPropertyItemID;
                    //Check if we got a guid as string, we keep this code snippet in for back-ward compatibility
                    if (!string.IsNullOrEmpty(queryName) &&
                        System.Guid.TryParse(queryName, out currentQueryPropertyItemID))
                    {
                        // Only a QueryItem supplies a replacement name; any other object leaves
                        // the GUID text as the key.
                        BaseClass queryElement = obj.Environment.CYVIVEXDataFactory().SystemObject(currentQueryPropertyItemID);
                        if (queryElement is QueryItem)
                            queryName = queryElement.Name;
                    }

                    // Empty names are skipped and, for duplicate names, the first property wins.
                    if (!string.IsNullOrEmpty(queryName)
                        && !htMetaProperties.ContainsKey(queryName))
                        htMetaProperties.Add(queryName, property);
                }

                CYVIVEXClassList<MetaProperty> temp = null;
                // exitOnFirstMiss is true, so the first missing or mistyped property returns false
                // and the missing list is discarded.
                return ContainsAllRequiredMetaProperties(htMetaProperties, true, out temp);
            }

            return false;
        }
    }

    public class MetaClassScopeImplementationVerifier : MetaPropertyImplementationVerifier, IImplementationVerifier<MetaClassScope>
    {
        public MetaClassScopeImplementationVerifier(MetaClass classifcationObject)
        {
            ClassificationObject = classifcationObject;
        }

        public virtual bool RequirementsImplemented(MetaClassScope obj)
        {
            // Requires a target meta class; the property check uses the name-keyed,
            // stop-at-first-miss overload.
            return obj != null && obj.TargetMetaClass != null && ContainsAllRequiredMetaProperties(obj.MetaProperties());
        }
    }
}
