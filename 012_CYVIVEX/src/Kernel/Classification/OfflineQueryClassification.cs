/*
 * Defines the offline query classification and its template variant. Both are autonomous
 * classifications whose autonomous property, METAPROP_GUID, receives a query's target metaclasses.
 * SetAdditionalInformation finds the Query behind a content object, asks the context for a
 * suitable scope, and, if that scope is a QueryScope, writes the scope's target metaclasses with
 * SetTargetGuids.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content.ACM;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel.Classification
{
    public class OfflineQueryClassification : AutonomousClassification
    {
        public static Guid GUID = new Guid("9D2B3F72-8638-4ADA-B53D-02C06CC3BF2E");

        public OfflineQueryClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_OFFLINE_QUERY";
            CodedNamespace   = "System.Classification.Query";
            CodedDescription = "Offline query classification object";

            AutonomousPropertyIDs = new List<Guid>() { METAPROP_GUID };
   
        }

        /// <summary>
        /// Used by the template subclass, which supplies its own UID. It sets the autonomous
        /// property but leaves the coded name, namespace and description to the subclass.
        /// </summary>
        public OfflineQueryClassification(Guid id, CYVIVEXEnvironment environment): base(id, environment)
        {
            AutonomousPropertyIDs = new List<Guid>() { METAPROP_GUID };

        }

        public static Guid METAPROP_GUID = new Guid("60898E9E-321C-4F2C-941A-687530935065");
        public static string METACLASS_IDS_PROPERTY_NAME = "METACLASS_IDS";

        public override MetaClass Inheritance { get => Environment.CYVIVEXDataFactory().MetaClass(QueryClassification.GUID); set => throw new NotSupportedException(); }

        public override void SetAdditionalInformation(Service.DTO.V240.CyvivexContent content, Context context, CYVIVEXSession session, bool avoidRecursion = false)
        {
            if (content != null)
            {
                Query query;

                // The origin object is used directly when it is already a Query. Otherwise the
                // query is loaded by the content's UID, and a non-query result becomes null and
                // ends the method.
                if (content.OriginContent != null && content.OriginContent is Query)
                {
                    query = (Query)content.OriginContent;
                }
                else
                {
                    query = Environment.CYVIVEXDataFactory().ContentObject(content.UID) as Query;
                }

                if (query != null)
                {
                    // context must be non-null at this point. If no scope is found, or the scope
                    // is not a QueryScope, no target IDs are set.
                    IContextScope qs = context.FindSuitableScope(query);

                    if (qs != null && qs is QueryScope)
                    {
                        SetTargetGuids(content, METAPROP_GUID, ((QueryScope)qs).QueryTargetMetaClasses(context));
                    }
                }
            }
        }
    }

    public class OfflineTemplateQueryClassification : OfflineQueryClassification
    {
        public static Guid GUID = new Guid("0C56930E-E42D-4B1C-8CE6-11B1316558F5");

        public OfflineTemplateQueryClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_OFFLINE_TEMPLATE_QUERY";
            CodedNamespace = "System.Classification.Replication";
            CodedDescription = "Offline template query classification object";
        }
        /// <summary>
        /// Its parent is the offline query classification, and it inherits that class's
        /// METAPROP_GUID property and SetAdditionalInformation.
        /// </summary>
        public override MetaClass Inheritance { get => Environment.CYVIVEXDataFactory().MetaClass(OfflineQueryClassification.GUID); set => throw new NotSupportedException(); }
    }
}
