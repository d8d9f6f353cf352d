/*
 * Defines a search criterion fixed to an object's identifier. The constructor flag decides whether
 * it targets the METAID or the ID property. Its index is always -1 and it is always marked
 * extraordinary. The setters only accept the values already reported and throw
 * NotSupportedException for anything else.
 */
using System;

namespace CYVIVEX.Kernel
{
	internal class IDQuerySearchCriteria : TypedQuerySearchCriterion<System.Guid>
	{
		private bool m_useMetaID;
		public IDQuerySearchCriteria()
			: base()
		{
		}
		public IDQuerySearchCriteria(System.Guid value)
			: base(value)
		{
		}

		public IDQuerySearchCriteria(System.Guid value, bool queryOverMetaID)
			: base(value)
		{
			m_useMetaID = queryOverMetaID;
		}

		public override string PropertyName { 
			get 
			{ 
				if(m_useMetaID)
					return "METAID";
				else
					return "ID";
			}
			set 
			{
				// Example: with the flag off, assigning "ID" passes silently and assigning
				// "METAID" throws.
				if(!m_useMetaID && value != "ID" || (m_useMetaID && value != "METAID"))
					throw new NotSupportedException();
			}
		}

		public override int Index 
		{ 
			get
			{
				return -1;
			}
			set
			{
				if(value != -1)
					throw new NotSupportedException();
			}
		}

		protected override QuerySearchCriterion CreateCloneInstance()
		{
			return new IDQuerySearchCriteria(SearchValue, this.m_useMetaID);
		}

		public override bool ExtraOrdinaryProperty
		{
			get
			{
				return true;
			}
			set
			{
				throw new NotSupportedException();
			}
		}
	}
}
