/*
 * Defines the value series classification in the content namespace. It declares one meta property,
 * VALUE_SERIES, with a fixed UID.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Kernel.Classification
{
    public class ValueSeriesClassification : SystemClassification
    {
        public ValueSeriesClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName        = "SYSCLS_VALUE_SERIES";
            CodedNamespace   = "System.Classification.Content";
            CodedDescription = "Value Series classification object";

            DefineMetaProperties(new List<Guid>{SERIES_PROPERTY_UID});
        }
        public static Guid GUID = new Guid("4A9F14B6-0089-4D22-A85E-826A616A28EF");

        /// <summary>
        /// A compile-time constant, unlike most property names here, which are static fields. It
        /// can therefore appear in switch cases and attribute arguments.
        /// </summary>
        public const string SERIES_PROPERTY_NAME = "VALUE_SERIES";
        public static readonly Guid SERIES_PROPERTY_UID = Guid.Parse("d7ff4349-1890-43cb-b502-91881b701eaf");
    }
}
