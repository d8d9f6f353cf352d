/*
 * Defines the sorted item classification, an autonomous classification with group ID and order ID
 * meta properties. It reports ISortedItem's full type name as its inheritance string.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content.ACM;
using CYVIVEX.Service.DTO.V240;
using CYVIVEX.Kernel;

namespace CYVIVEX.Kernel.Classification
{
    public class SortedItemClassification : AutonomousClassification
    {
        public static Guid GUID = new Guid("1DA5FD30-CA81-40DB-B43A-57E914075261");

		public static Guid GROUPID_METAPROPERTY_UID = new Guid("0d3c220a-ad70-4152-949f-38d5d9257516");
		public static Guid ORDERID_METAPROPERTY_UID = new Guid("105b9cbd-8f82-43a0-a5cd-dde9db54ad93");

		public const string GROUPID_PROPERTY_NAME = "GROUPID";
		public const string ORDERID_PROPERTY_NAME = "ORDERID";

		public SortedItemClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
		{
            CodedName = "SYSCLS_SORTEDITEM";
            CodedNamespace = "System.Classification.Content";
            CodedDescription = "Sorted item classification object";

			DefineMetaProperties(new List<Guid>() { GROUPID_METAPROPERTY_UID, ORDERID_METAPROPERTY_UID });
			// The same two UIDs are declared again as AutonomousPropertyIDs; adding a property
			// here means updating both lists.
			AutonomousPropertyIDs = new List<Guid>() { GROUPID_METAPROPERTY_UID, ORDERID_METAPROPERTY_UID } ;
		}

        /// <summary>
        /// Left empty, so no additional values are computed for content of this classification.
        /// </summary>
        public override void SetAdditionalInformation(CyvivexContent content, Context context, CYVIVEXSession session, bool avoidRecursion = false)
        {
        }

		/// <summary>
		/// The prefix is ignored.
		/// </summary>
		public override string InheritanceString(string prefix)
		{
			return typeof(ISortedItem).FullName;
		}
	}
}
