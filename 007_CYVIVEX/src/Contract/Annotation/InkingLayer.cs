/*
 * Annotation tied to a page. Two layers are equal when the other is an InkingLayer with the same
 * Page; Content is ignored.
 */
using System;

namespace CYVIVEX.Contract.Annotation
{
	public class InkingLayer : Annotation
	{
		public int Page {get; set;}

		public virtual bool Equals (InkingLayer other)
		{
			return CheckEquality (other);
		}

		public override bool CheckEquality (Annotation other)
		{
			return (other is InkingLayer) ? this.Page.Equals(((InkingLayer)other).Page): false;
		}
	}
}
