/*
 * Marks content that the kernel's hierarchy filter can act on, and lets that filter's predefined
 * property names decide what gets preloaded.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
    public class HierarchyFilterableClassification : BaseClassification, IHierarchyFilterableClassification
    {
        public static Guid GUID = new Guid("FFFF063B-BB37-4481-BFC3-5E6F748EE001");

        public HierarchyFilterableClassification(string sessionId) : base(sessionId)
        {
        }

        /// <summary>
        /// Uses the hierarchy filter's predefined names when a filter exists and supplies them;
        /// otherwise it falls back to the base preload list.
        /// </summary>
        protected override IEnumerable<string> PropertiesToPreload => CYVIVEX.Kernel.Kernel.HierarchyFilter?.PredefinedPropertyNames ?? base.PropertiesToPreload;

        public override Guid ClassificationUID => GUID;

        public override bool FullfilledBy(IWinXContent content)
        {
            return base.FullfilledBy(content);
        }
    }
}
