/*
 * Counts an item's children, writing the number of document children to DOCCOUNT and the number of
 * other children to NONDOCCHILDRENCOUNT. Both SetAdditionalInformation overloads first try
 * GetQueryCount when the origin content is a Query, which executes a working copy of the query and
 * assigns all its records to one of the two counts. Only when that fails do they count children,
 * either from a given array or by walking the next content level of a context. The final step
 * writes both counts into the DTO's property values and its additional version info.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Document;
using CYVIVEX.Service;
using CYVIVEX.Content.ACM;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Content.Data.Classes;
using CYVIVEX.Kernel.Content.Data;
using CYVIVEX.Service.DTO.V240;
using CyvivexContent = CYVIVEX.Service.DTO.V240.CyvivexContent;

namespace CYVIVEX.Kernel.Classification
{
    public class DocumentOwnerClassification : AutonomousClassification, IViewCacheRelevantClassification
    {
        public static Guid GUID = new Guid("AABAF5E1-28D8-4CCC-86FC-C3CC1FA633E2");

        /// <summary>
        /// IDs listed as autonomous properties in the constructor; the write step, however, matches
        /// property values by the name constants below, not by these IDs.
        /// </summary>
        public static Guid DOCCOUNT_PROPERTY_UID = new Guid("1B196689-D63B-4A23-9A90-512E512435E7");
        public static Guid NONDOCCOUNT_PROPERTY_UID = new Guid("90CFAC57-B388-41CE-9DE4-5A293C8889E1");
        public static string DOCCOUNT_PROPERTY_NAME = "DOCCOUNT";
        public static string NONDOCCOUNT_PROPERTY_NAME = "NONDOCCHILDRENCOUNT";

        public DocumentOwnerClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_CHILDINFOOWNER";
            CodedNamespace = "System.Classification.ChildInfo";
            CodedDescription = "Childinfo classification object";

            Description = CodedDescription;
            AutonomousPropertyIDs = new List<Guid>
            {
                DOCCOUNT_PROPERTY_UID,
                NONDOCCOUNT_PROPERTY_UID
            };
        }

        /// <summary>
        /// Parent is UpdateOnChildChangedClassification, resolved from the data factory on every
        /// read; assigning it throws.
        /// </summary>
        public override MetaClass Inheritance
        {
            get { return Environment.CYVIVEXDataFactory().MetaClass(UpdateOnChildChangedClassification.GUID); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Updates the content data
        /// </summary>
        /// <param name="content"></param>
        /// <param name="children"></param>
        /// <param name="session"></param>
        public void SetAdditionalInformation(CyvivexContent content, CyvivexContent[] children, IUBIKSession session)
        {
            if (content != null)
            {
                int docCount = 0;
                int childCount = 0;
                bool successful = false;

                // Query origin: the counts come from executing the query instead of from the
                // children array.
                if (content.OriginContent != null
                   && content.OriginContent as Query != null)
                {
                    successful = GetQueryCount((Query)content.OriginContent, out docCount, out childCount);
                }

                if (!successful)
                {
                    // Children are sorted by origin type, e.g. two document children and one
                    // non-document child give docCount 2 and childCount 1. A null children array
                    // leaves both at zero, and the zeros are still written.
                    if (children != null)
                    {
                        foreach (CyvivexContent child in children)
                        {
                            if (child.OriginContent is DocumentClass)
                            {
                                docCount += 1;
                            }
                            else
                            {
                                childCount += 1;
                            }
                        }
                    }
                }

                //Now set the results in the core content object
                SetChildCoundAndDocCountAsAdditionalProperties(content, docCount, childCount);
            }
        }

        /// <summary>
        /// Updates the content data
        /// </summary>
        /// <param name="content"></param>
        /// <param name="context"></param>
        /// <param name="session"></param>
        /// <param name="avoidRecursion"></param>
        public override void SetAdditionalInformation(CyvivexContent content, Context context, CYVIVEXSession session, bool avoidRecursion = false)
        {
            // Does nothing when avoidRecursion is set or no context is given, so the properties
            // keep their previous values.
            if (content != null && context != null && !avoidRecursion)
            {
                int docCount = 0;
                int childCount = 0;
                bool successful = false;

                if (content.OriginContent != null
                    && content.OriginContent as Query != null)
                {
                    successful = GetQueryCount((Query)content.OriginContent, out docCount, out childCount);
                }

                if (!successful)
                {
                    CYVIVEXClassList<ContentClass> childrenContent = new CYVIVEXClassList<ContentClass>();
                    // Each child is serialized for the session and kept only if the result is
                    // non-null and passes the OS validity and user rights checks, so the counts
                    // reflect what this session may see.
                    foreach (ContentClass childContent in context.NextContentLevel(content, null))
                    {
                        //First we serialize the content
                        CYVIVEX.Service.CyvivexContent childCertain = context.SerializeContent(childContent, DataEvaluator.ConvertToServiceVersion(-1), true, session, true);
                        if (childCertain != null
                            && ViewProvider.EvaluateOSValidity(childCertain, session)
                            && ViewProvider.EvaluateUserRights(childCertain, session, context.GetGroupRightsEvaluator())
                            )
                            childrenContent.Add(childContent);
                    }
                    // Documents are counted among the visible children and the rest is the
                    // difference, e.g. 7 visible children with 4 documents give docCount 4 and
                    // childCount 3.
                    docCount = childrenContent.ConvertToDocuments().Count;
                    childCount = childrenContent.Count - docCount;
                }

                //Now set the results in the core content object
                SetChildCoundAndDocCountAsAdditionalProperties(content, docCount, childCount);
            }
        }

        private bool GetQueryCount(Query query, out int docCount, out int childCount)
        {
            childCount = 0;
            docCount = 0;
            // A query without a filter class, or whose working instance cannot be created, returns
            // false so the caller falls back to counting children.
            if (query != null && query.FilterClass != null)
            {
                Query executionQuery = query.CreateWorkingInstance();
                if (executionQuery != null)
                {
                    int recordCount = executionQuery.RecordCount();
                    // All records go to one count: if the filter class derives from the document
                    // meta class, 12 records give docCount 12 and childCount 0; otherwise
                    // childCount 12 and docCount 0.
                    if (query.FilterClass.IsDerivateOf(DocumentClass.SystemMetaClass(this.Environment)))
                    { docCount = recordCount; }
                    else
                    {
                        childCount = recordCount;
                    }
                    return true;
                }
            }

            return false;
        }

        private void SetChildCoundAndDocCountAsAdditionalProperties(CyvivexContent content, int docCount, int childCount)
        {
            if (content != null && content.PropertyValues != null)
            {
                foreach (PropertyValue value in content.PropertyValues)
                {
                    // Property values without a tag are skipped, and only values of nullable int
                    // type are written; the two checks are separate ifs, but a tag name can equal
                    // only one of the constants.
                    if (value.MetaPropertyTag != null)
                    {
                        if (value.MetaPropertyTag.Name == DOCCOUNT_PROPERTY_NAME && value is TypePropertyValue<Nullable<int>>)
                        {
                            ((TypePropertyValue<Nullable<int>>)value).Value = docCount;
                            //Avoids DB-circle test
                            ((TypePropertyValue<Nullable<int>>)value).DisplayValue = docCount.ToString();
                            //These information needs to go into the version when autonmous properties did not get into views
                            content.AddAdditionalVersionInfo(value.MetaPropertyID, docCount);
                        }
                        if (value.MetaPropertyTag.Name == NONDOCCOUNT_PROPERTY_NAME && value is TypePropertyValue<Nullable<int>>)
                        {
                            ((TypePropertyValue<Nullable<int>>)value).Value = childCount;
                            //Avoids DB-circle test
                            ((TypePropertyValue<Nullable<int>>)value).DisplayValue = childCount.ToString();
                            //These information needs to go into the version when autonmous properties did not get into views
                            content.AddAdditionalVersionInfo(value.MetaPropertyID, childCount);
                        }
                    }
                }
            }
        }
    }
}
