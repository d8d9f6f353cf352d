/*
 * Named schema version markers. Each getter builds a fresh System.Version on every call, so
 * callers compare them by value with ==, CompareTo or the relational operators, never by
 * reference. Their order follows Version's component-wise numeric comparison, not the order or
 * spelling of the property names.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace CYVIVEX.Data
{
    [ExcludeFromCodeCoverage]
    public static class CYVIVEXDatabaseVersions
    {
        /// <summary>
        /// Every marker gives three components, so Build is set and Revision is -1. A two-part
        /// Version(2, 0) has Build -1 and therefore compares lower than this 2.0.0.
        /// </summary>
        public static Version V200_Version2
        {
            get { return new Version(2, 0, 0); }
        }

        public static Version V202_PartialLiveMode
        {
            get { return new Version(2, 0, 2); }
        }

        public static Version V210_Thumbnails
        {
            get { return new Version(2, 1, 0); }
        }

        public static Version V211_CodePropertyType
        {
            get { return new Version(2, 1, 1); }
        }

        public static Version V212_ContentQueries
        {
            get { return new Version(2, 1, 2); }
        }

        /// <summary>
        /// Components compare as numbers, so 2.1.14 sorts after V212_ContentQueries (2.1.2),
        /// although the text "2.1.14" would sort before "2.1.2".
        /// </summary>
        public static Version V2_1_14
        {
            get { return new Version(2, 1, 14); }
        }

        public static Version V2_1_15
        {
            get { return new Version(2, 1, 15); }
        }

        public static Version V2_1_16
        {
            get { return new Version(2, 1, 16); }
        }
        
        public static Version V2_2_0
        {
            get { return new Version(2, 2, 0); }
        }

        public static Version V2_2_1
        {
            get { return new Version(2, 2, 1); }
        }

        public static Version V2_2_2
        {
            get { return new Version(2, 2, 2); }
        }

        public static Version V2_2_3
        {
            get { return new Version(2, 2, 3); }
        }

        public static Version V2_3_0
        {
            get { return new Version(2, 3, 0); }
        }

        public static Version V2_3_1
        {
            get { return new Version(2, 3, 1); }
        }

        public static Version V2_3_2
        {
            get { return new Version(2, 3, 2); }
        }

        public static Version V2_4_0
        {
            get { return new Version(2, 4, 0); }
        }

        public static Version V2_5_0
        {
            get { return new Version(2, 5, 0); }
        }

        public static Version V2_5_1
        {
            get { return new Version(2, 5, 1); }
        }

        public static Version V2_5_2
        {
            get { return new Version(2, 5, 2); }
        }

        public static Version V2_5_3
        {
            get { return new Version(2, 5, 3); }
        }

        public static Version V2_6_0
        {
            get { return new Version(2, 6, 0); }
        }
    }
}
