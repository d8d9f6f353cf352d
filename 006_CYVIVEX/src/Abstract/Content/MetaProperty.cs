/*
 * Plain settable description of one property type, read by Property and Property<T> for name,
 * type, defaults and filter query.
 */
using System;
using CYVIVEX.Service;

namespace CYVIVEX.Abstract.Content
{
	public class MetaProperty : IMetaProperty
	{
		#region IMetaProperty implementation

		public Guid UID{ get; set; }

		public string Name{ get; set; }

		public string Description{ get; set; }

		public PropertyTypes PropertyType{ get; set; }

		public string Unit{ get; set; }

		public string FormatString{ get; set; }

		public int OrderID{ get; set; }

		public int Priority{ get; set; }

		public int IndexCount{ get; set; }

		public bool NeedsValidation{ get; set; }

		public int Visibility{ get; set; }

		public ISelectiveList SelectiveList{ get; set; }

		public LockStatus Lockstatus{ get; set;}

		public Guid[] Classifications{ get; set; }

		public DefaultValues InitialValues{ get; set; }

		/// <summary>
		/// Property&lt;T&gt; casts this object to GeoDefaultValues, GuidDefaultValues or
		/// TypeDefaultValues&lt;T&gt; depending on PropertyType, so its runtime type has to match
		/// that type.
		/// </summary>
		public DefaultValues DefaultValues { get; set; }

		/// <summary>
		/// Property.FilterQuery falls back to this value whenever the property itself has none.
		/// </summary>
		public Guid? FilterQuery { get; set; }

		#endregion
	}
}
