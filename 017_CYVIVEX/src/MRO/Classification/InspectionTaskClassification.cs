/*
 * Inspection-task classification: a TaskClassification with its own ID that also reads the task's
 * relevant property as a nullable bool.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.MRO.Classification
{
    internal class InspectionTaskClassification : TaskClassification, IInspectionTaskClassification
    {
        public static Guid GUID = new Guid("836F4D58-A466-4BB4-8D34-1B056077A431");

        public InspectionTaskClassification(string sessionId) : base(sessionId){}

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        /// <summary>
        /// Returns true as soon as the relevant property is a bool? property, even when its value
        /// is null; a property of another type gives false with statusValue null.
        /// </summary>
        public bool TryGetValue(IContent task, out bool? statusValue)
        {
            statusValue = null;
            var property = TaskRelevantProperty(task) as IProperty<bool?>;
            if (property != null)
            {
                statusValue = property.Value;
                return true;
            }
            return false;
        }
    }
}
