/*
 * Project classification that reads the planned start and end dates of project content as nullable
 * DateTime values through the inherited TryGetValue. Both property names are private constants, so
 * other code reaches these values only through the two methods.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.MRO.Classification
{
    internal class ProjectClassification : CollectableClassification, IProjectClassification
    {
        public static Guid GUID = new Guid("24B881FF-8576-467D-AE43-596C22E43A26");

        private const string START_PROPERTY_NAME = "PLANNED_START";
        private const string END_PROPERTY_NAME = "PLANNED_END";

        public ProjectClassification(string sessionId) : base(sessionId)
        {
        }

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        public bool TryGetStartDate(IContent content, out DateTime? date)
        {
            return TryGetValue(content, START_PROPERTY_NAME, out date);
        }

        public bool TryGetEndDate(IContent content, out DateTime? date)
        {
            return TryGetValue(content, END_PROPERTY_NAME, out date);
        }
    }
}
