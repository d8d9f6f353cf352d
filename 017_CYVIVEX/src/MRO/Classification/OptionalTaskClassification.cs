/*
 * Optional-task classification: a TaskClassification whose only change is its own classification
 * ID, so it keeps the base rules for the relevant property, completion and progress.
 */
using System;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.MRO.Classification
{
    public class OptionalTaskClassification : TaskClassification, IOptionalTaskClassification
    {
        public static Guid GUID = new Guid("65624392-CB1A-42C0-9788-EA53F3D22582");

        public OptionalTaskClassification(string sessionId) : base(sessionId){}

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }
    }
}
