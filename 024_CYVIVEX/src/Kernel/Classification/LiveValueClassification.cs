/*
 * A meta-property classification whose only added behavior is reporting the fixed CLASSIFICATIONID
 * through ClassificationUID.
 */
using System;
using CYVIVEX.Abstract.Content;

namespace CYVIVEX.Kernel.Classification
{
	public class LiveValueClassification : MetaPropertyClassification, ILiveValueClassification
	{
		public static Guid CLASSIFICATIONID = new Guid("5E5B8B25-AB79-4743-A7DB-F1CFC914CE19");

		public override Guid ClassificationUID
		{
			get
			{
				return CLASSIFICATIONID;
			}
		}
	}
}
