/*
 * Defines the lazy-loading query classification, a child of the query classification. It declares
 * the single meta property MANUAL_EVALUATION_ONLY_GUID.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class LazyLoadingQueryClassification : SystemClassification
    {
        public LazyLoadingQueryClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_LAZY_LOADING_QUERY";
            CodedNamespace = "System.Classification.Query";
            CodedDescription = "Lazy loading Query classification object";

            DefineMetaProperties(new List<Guid> { MANUAL_EVALUATION_ONLY_GUID });

        }
        public static Guid GUID = new Guid("BF689790-1AE2-4014-B592-B4464F3E1F45");

        /// <summary>
        /// This is the only meta property this classification passes to DefineMetaProperties.
        /// MANUAL_EVALUATION_ONLY_NAME on the next line is its string name.
        /// </summary>
        public static Guid MANUAL_EVALUATION_ONLY_GUID = new System.Guid("2AC34EA3-E53E-48FF-A5F9-5DC169510095");
        public static string MANUAL_EVALUATION_ONLY_NAME = "MANUAL_EVALUATION_ONLY";
        public override MetaClass Inheritance { get => Environment.CYVIVEXDataFactory().MetaClass(QueryClassification.GUID); set => throw new NotSupportedException(); }
    }
}
