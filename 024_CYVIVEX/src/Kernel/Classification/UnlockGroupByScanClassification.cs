/*
 * Specialises the unlock-by-scan classification for groups: it keeps the base processors, reports
 * its own identifier, and adds an unlock-code property to the inherited property names.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    class UnlockGroupByScanClassification : UnlockByScanClassification, IUnlockGroupByScanClassification
    {
        public static Guid GUID = new Guid("000007B9-83AB-4566-B9AB-B1D4BE861777");
        public override Guid ClassificationUID { get { return GUID; } }
        public const string UNLOCK_PROPERTY_NAME = "UNLOCK_CODE";

        /// <summary>
        /// A new list is built on each read, with UNLOCK_CODE first and the base names after it.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                List<string> result = new List<string>();
                result.Add(UNLOCK_PROPERTY_NAME);
                result.AddRange(base.PropertyNames);
                return result;
            }
        }

        protected virtual string UnlockPropertyName
        {
            get { return UNLOCK_PROPERTY_NAME; }
        }

        /// <summary>
        /// Reads the constant directly, so overriding UnlockPropertyName does not change which
        /// property is read.
        /// </summary>
        public bool TryGetUnlockCode(IContent content, out string code)
        {
            return TryGetValue(content, UNLOCK_PROPERTY_NAME, out code);
        }


    }
}
