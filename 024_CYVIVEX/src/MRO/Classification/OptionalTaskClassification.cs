/*
 * Marks a task as optional; it changes only the identifier and keeps all task behaviour from
 * TaskClassification.
 */
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Utility.ClassificationProcessor;
using System;
namespace CYVIVEX.MRO.Classification
{
	public class OptionalTaskClassification : TaskClassification, IOptionalTaskClassification
	{

        public static Guid GUID = new Guid("65624392-CB1A-42C0-9788-EA53F3D22582");

        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

		#region " Constructor "

		public OptionalTaskClassification() { }

		#endregion


	}
}
