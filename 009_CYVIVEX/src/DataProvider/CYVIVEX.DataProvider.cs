/*
 * Compares metadata definitions, their properties, selective lists, GUID lists, byte arrays and
 * default values field by field, and returns true only when every checked field matches, for use
 * as a concurrency check. The list overloads pair items by UID regardless of position and hand
 * each pair to the single-item overloads. A definition's comparison calls the property-list
 * overload, so one call on two definition lists walks the whole tree down to selective lists and
 * default values. Every method has the same null rule: two nulls are equal, and exactly one null
 * is unequal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace CYVIVEX.DataProvider
{
	public static class MetaDefinitionComparer
    {
		/// <summary>
		/// Vergleicht zwei IMetaDefinition Listen auf insgesamte Gleichheit. Zweck: Concurrency Check.
		/// </summary>
		/// <param name="metaDefsSource">
		/// Source.
		/// </param>
		/// <param name="metaDefsCompare">
		/// Compare.
		/// </param>
		public static bool AreEqual(IList<Abstract.Content.IMetaDefinition> metaDefsSource, IList<Abstract.Content.IMetaDefinition> metaDefsCompare)
        {
            if (metaDefsSource == null)
                return metaDefsCompare == null;

            if (metaDefsCompare == null)
                return false;

            // Equal counts are required because the loop below only checks that each compare item
            // finds a partner, not that every source item is used.
            if (metaDefsSource.Count != metaDefsCompare.Count)
                return false;

            // Matching ignores position, so source [A, B] and compare [B, A] are equal when A
            // matches A and B matches B; each compare item scans the whole source list, so the
            // cost grows with the product of the two counts.
            foreach (Abstract.Content.IMetaDefinition compMetaDef in metaDefsCompare)
            {
                bool found = false;

                foreach (Abstract.Content.IMetaDefinition sourceMetaDef in metaDefsSource)
                {
                    // Assigning rather than OR-ing means that if several source items share the
                    // UID, the result for the last one scanned decides found.
                    if (sourceMetaDef.UID == compMetaDef.UID)
                        found = AreEqual(sourceMetaDef, compMetaDef);
                }

                // A compare item whose UID never appears in the source leaves found false and ends
                // the comparison at once.
                if (!found)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Vergleicht zwei IMetaProperty Listen auf insgesamte Gleichheit. Zweck: Concurrency Check.
        /// </summary>
        /// <param name="metaPropsSource">
        /// Source.
        /// </param>
        /// <param name="metaPropsCompare">
        /// Compare.
        /// </param>
        public static bool AreEqual(IList<Abstract.Content.IMetaProperty> metaPropsSource, IList<Abstract.Content.IMetaProperty> metaPropsCompare)
        {
            if (metaPropsSource == null)
                return metaPropsCompare == null;

            if (metaPropsCompare == null)
                return false;

            if (metaPropsSource.Count != metaPropsCompare.Count)
                return false;

            foreach (Abstract.Content.IMetaProperty compMetaProp in metaPropsCompare)
            {
                bool found = false;

                foreach (Abstract.Content.IMetaProperty sourceMetaProp in metaPropsSource)
                {
                    if (sourceMetaProp.UID == compMetaProp.UID)
                        found = AreEqual(sourceMetaProp, compMetaProp);
                }

                if (!found)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Vergleicht zwei IMetaDefinition auf Gleichheit. Zweck: Concurrency Check.
        /// </summary>
        /// <param name="metaDefSource">
        /// Source meta definition.
        /// </param>
        /// <param name="metaDefCompare">
        /// Compare meta definition.
        /// </param>
        public static bool AreEqual(Abstract.Content.IMetaDefinition metaDefSource, Abstract.Content.IMetaDefinition metaDefCompare)
        {
            if (metaDefSource == null)
                return metaDefCompare == null;

            if (metaDefCompare == null)
                return false;

            // The checks short-circuit in this order, so the first differing field returns false
            // and later, more costly checks such as the image bytes and the property tree are
            // skipped.
            if (!metaDefSource.UID.Equals(metaDefCompare.UID))
                return false;

			// Classifications and child definitions are compared as GUID collections where order
			// does not matter.
			if (!CompareGuidLists(metaDefSource.Classifications, metaDefCompare.Classifications))
                return false;

			if (!CompareGuidLists(metaDefSource.ChildMetaDefinitions, metaDefCompare.ChildMetaDefinitions))
                return false;

            if (metaDefSource.DisplayString != metaDefCompare.DisplayString)
                return false;

            if (metaDefSource.DeleteInfo != metaDefCompare.DeleteInfo)
                return false;

            if (!CompareByteArrays(metaDefSource.Image, metaDefCompare.Image))
                return false;

			// This recurses into the property-list overload, so every property of the definition
			// is compared as well.
			if (!AreEqual(metaDefSource.MetaProperties, metaDefCompare.MetaProperties))
				return false;

            return true;
        }

        /// <summary>
        /// Vergleicht zwei Byte Arrays
        /// </summary>
        /// <returns>
        /// <c>true</c>, if byte arrays are equal, <c>false</c> otherwise.
        /// </returns>
        /// <param name="a">First array.</param>
        /// <param name="b">Second array.</param>
        public static bool CompareByteArrays(byte[] a, byte[] b)
        {
            if (a == null)
                return b == null;

            if (b == null)
                return false;

            // SequenceEqual compares length and each byte in order, so arrays of the same bytes in
            // a different order are unequal.
            return a.SequenceEqual(b);
        }
            
        /// <summary>
        /// Compares GUID lists.
        /// </summary>
        /// <returns>
        /// <c>true</c>, if GUID lists are equal, <c>false</c> otherwise.
        /// </returns>
        /// <param name="ids0">Identifiers 0.</param>
        /// <param name="ids1">Identifiers 1.</param>
        public static bool CompareGuidLists(IEnumerable<Guid> ids0, IEnumerable<Guid> ids1)
        {
            if (ids0 == null)
                return ids1 == null;

            if (ids1 == null)
                return false;

            // Count() may enumerate each sequence, and Contains below may enumerate ids1 once for
            // every id in ids0.
            if (ids0.Count() != ids1.Count())
                return false;

            // Order is ignored: [a, b] and [b, a] give equal counts and each id of the first is
            // found in the second, so the result is true.
            foreach (Guid id in ids0)
                if (!ids1.Contains(id))
                    return false;

            return true;
        }

        /// <summary>
        /// Vergleicht zwei IMetaProperty auf Gleichheit. Zweck: Concurrency Check.
        /// </summary>
        /// <param name="metaPropSource">
        /// Source meta property.
        /// </param>
        /// <param name="metaPropCompare">
        /// Compare meta property.
        /// </param>
        public static bool AreEqual(Abstract.Content.IMetaProperty metaPropSource, Abstract.Content.IMetaProperty metaPropCompare)
        {
            if (metaPropSource == null)
                return metaPropCompare == null;

            if (metaPropCompare == null)
                return false;

            // Property-Type muss immer gleich sein
            if (metaPropSource.PropertyType != metaPropCompare.PropertyType)
                return false;

            if (!metaPropSource.UID.Equals(metaPropCompare.UID))
                return false;

            if (metaPropSource.Name != metaPropCompare.Name)
                return false;

            if (metaPropSource.Description != metaPropCompare.Description)
                return false;

            if (metaPropSource.Unit != metaPropCompare.Unit)
                return false;

            if (metaPropSource.FormatString != metaPropCompare.FormatString)
                return false;

            if (metaPropSource.OrderID != metaPropCompare.OrderID)
                return false;

            if (metaPropSource.Priority != metaPropCompare.Priority)
                return false;

            if (metaPropSource.Lockstatus != metaPropCompare.Lockstatus)
                return false;

            if (metaPropSource.IndexCount != metaPropCompare.IndexCount)
                return false;

            if (metaPropSource.NeedsValidation != metaPropCompare.NeedsValidation)
                return false;

			if (metaPropSource.Visibility != metaPropCompare.Visibility)
				return false;

			// The remaining checks compare the classifications as an unordered GUID collection,
			// the default and initial values through the first-value helper, and the selective
			// lists through their own comparison.
			if (!CompareGuidLists(metaPropSource.Classifications, metaPropCompare.Classifications))
                return false;

            if (metaPropSource.FilterQuery != metaPropCompare.FilterQuery)
                return false;

            // Initial values go through the same helper below, so the same first-value rule
            // applies to them.
            if (!AreDefaultValuesEqual(metaPropSource.DefaultValues, metaPropCompare.DefaultValues))
                return false;

            if (!AreDefaultValuesEqual(metaPropSource.InitialValues, metaPropCompare.InitialValues))
                return false;

            if (!AreEqual(metaPropSource.SelectiveList, metaPropCompare.SelectiveList))
                return false;

            return true;
        }

        /// <summary>
        /// Vergleicht zwei DefaultValues auf Gleichheit. Zweck: Concurrency Check.
        /// </summary>
        /// <param name="source">
        /// Source.
        /// </param>
        /// <param name="compare">
        /// Compare.
        /// </param>
        private static bool AreDefaultValuesEqual(CYVIVEX.Service.DefaultValues source, CYVIVEX.Service.DefaultValues compare)
        {
			// A null DefaultValues object, an empty value list and a list whose first entry is
			// null all count as having no value.
			List<object> valuesSource = source != null ? source.GetAllValues() : null;
			bool sourceIsNull = valuesSource == null || !valuesSource.Any () || valuesSource[0] == null;

			List<object> valuesCompare = compare != null ? compare.GetAllValues() : null;
			bool compareIsNull = valuesCompare == null || !valuesCompare.Any () || valuesCompare[0] == null;

            // Two sides without a value are equal, for example a null DefaultValues on one side
            // and a list holding only null on the other.
            if (sourceIsNull && compareIsNull)
                return true;

            if (sourceIsNull || compareIsNull)
                return false;

			// Only the first value of each list is compared: [5, 7] against [5, 9] is equal here
			// because index 1 is never read.
			return CYVIVEX.Kernel.DataComparationUtil.Equals(valuesSource[0], valuesCompare[0]);
        }

        /// <summary>
        /// Vergleicht zwei ISelectiveList auf Gleichheit. Zweck: Concurrency Check.
        /// </summary>
        /// <param name="selListSource">
        /// Source.
        /// </param>
        /// <param name="selListCompare">
        /// Compare.
        /// </param>
		public static bool AreEqual(CYVIVEX.Abstract.Content.ISelectiveList selListSource, CYVIVEX.Abstract.Content.ISelectiveList selListCompare)
        {
            if (selListSource == null)
                return selListCompare == null;

            if (selListCompare == null)
                return false;

			// Past the null checks, the selective lists' own CompareTo decides equality, and its
			// boolean result is returned directly.
			return selListSource.CompareTo (selListCompare);
        }
    }
}
