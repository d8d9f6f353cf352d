/*
 * Defines the project classification with PLANNED_START and PLANNED_END date properties and typed
 * accessors that read them through the inherited TryGetValue.
 */
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using System;

namespace CYVIVEX.MRO.Classification
{
	internal class ProjectClassification : CollectableClassification, IProjectClassification
	{
		#region " Fields"

		private const string START_PROPERTY_NAME = "PLANNED_START";
		private const string END_PROPERTY_NAME = "PLANNED_END";

		public static Guid GUID = new Guid("24B881FF-8576-467D-AE43-596C22E43A26");

		#endregion


		#region " Content Specific "

		public override Guid ClassificationUID
		{
			get { return GUID; }
		}

		/// <summary>
		/// Only these two names are declared; nothing from the collectable base is appended here.
		/// </summary>
		protected override IEnumerable<string> PropertyNames
		{
			get { return new List<string>(new string[] { START_PROPERTY_NAME, END_PROPERTY_NAME }); }
        }

        /// <summary>
        /// Reads PLANNED_START as a DateTime?; TryGetEndDate reads PLANNED_END in the same way.
        /// </summary>
        public bool TryGetStartDate(IContent content, out DateTime? date)
        {
            return base.TryGetValue(content, START_PROPERTY_NAME, out date);
        }

        public bool TryGetEndDate(IContent content, out DateTime? date)
        {
            return base.TryGetValue(content, END_PROPERTY_NAME, out date);
        }

        #endregion


	}
}
