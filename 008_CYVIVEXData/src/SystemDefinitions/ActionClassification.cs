/*
 * Defines the system classification for actions, registered under a fixed GUID with the coded name
 * SYSCLS_ACTION and the namespace System.Action.
 */
using System;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.SystemDefinitions
{
    public class ActionClassification : SystemClassification
    {
        public static Guid GUID = new Guid("4e3915ab-f07b-4947-a846-4bbdfc73850d");

        public ActionClassification(CYVIVEXEnvironment environment)
            : base(GUID, environment)
        {
            this.CodedName = "SYSCLS_ACTION";
            this.CodedNamespace = "System.Action";
            this.CodedDescription = "CYVIVEX Actions";
        }

        /// <summary>
        /// Ignores prefix and always returns the full type name of IUBIKAction, whatever the caller
        /// passes.
        /// </summary>
        public override string InheritanceString(string prefix)
        {
            return typeof(IUBIKAction).FullName;
        }
    }
}
