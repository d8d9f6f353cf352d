/*
 * Check-task classification whose relevant property is a nullable bool. It redefines when a task
 * counts as finished and exposes that bool unchanged.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.MRO.Classification
{
    internal class CheckTaskClassification : TaskClassification, ICheckTaskClassification
    {
        public static Guid GUID = new Guid("2F020D90-05D4-42FD-A069-81EF72FC3029");

        public CheckTaskClassification(string sessionId) : base(sessionId){}

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        /// <summary>
        /// A relevant property that is not IProperty&lt;bool?&gt; gives false. A set value is
        /// returned as it is. No value and no validation timestamp gives false. No value but a
        /// validation timestamp gives true, so a validated but empty check counts as finished.
        /// </summary>
        public override bool TaskIsFinished(IContent task)
        {
            var property = TaskRelevantProperty(task) as IProperty<bool?>;
            if (property != null)
            {
                if (property.Value.HasValue || (!property.Value.HasValue && !property.ValidationTS.HasValue))
                {
                    return property.Value.HasValue ? property.Value.Value : false;
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Returns true whenever the relevant property is a bool? property, even if its value is
        /// null; on false, statusValue stays null.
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
