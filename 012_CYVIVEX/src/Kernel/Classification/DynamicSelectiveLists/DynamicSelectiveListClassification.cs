/*
 * Declares the dynamic selective list system classification under a fixed GUID; its Inheritance
 * getter looks up the offline query classification's metaclass through the environment's data
 * factory on every read, and setting it throws.
 */
using System;

namespace CYVIVEX.Kernel.Classification.DynamicSelectiveLists
{
    public class DynamicSelectiveListClassification : SystemClassification
    {
        public static Guid GUID = new Guid("707B6D8B-D99A-4832-82A9-5341741BE50D");
        //Offline Query ist vergleichbar. Vererbt von dieser Klasse, um den gleichen metakollegen wiederverwenden zu können.
        public override MetaClass Inheritance { get => Environment.CYVIVEXDataFactory().MetaClass(OfflineQueryClassification.GUID); set => throw new NotSupportedException(); }


        /// <summary>
        /// Sets only the coded name, namespace and description; no meta properties are defined in
        /// this class.
        /// </summary>
        public DynamicSelectiveListClassification(CYVIVEXEnvironment environment) : base(GUID, environment)
        {
            CodedName = "SYSCLS_DYNAMIC_SELECTIVE_LIST";
            CodedNamespace = "System.Classification.Lists";
            CodedDescription = "Dynamic selective list";
        }
    }
}
