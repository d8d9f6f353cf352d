/*
 * Reads and writes the OCRTEXT property of collectable content and keeps a lookup from lowercased
 * OCR text to the UIDs of registered instances. RegisterInstance fills the lookup, Reset empties
 * it along with the base state, and the query methods read it. Queries therefore see only
 * instances registered since the last reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
	public class ObjectWithOCRTextClassification : CollectableClassification, IObjectWithOCRTextClassification
	{
		public static Guid GUID = new Guid("672AFCE4-3DF4-4A61-A965-0BC4880E6ADE");
		public static String OCRTEXT_PROPERTY_NAME = "OCRTEXT";
		/// <summary>
		/// Keys are stored lowercased, and queries lowercase their argument too, so "ABC" and "abc"
		/// map to the same entry.
		/// </summary>
		Dictionary<string, ISet<Guid>> dict = new Dictionary<string, ISet<Guid>>();
		public override Guid ClassificationUID { get { return GUID; } }

		protected override IEnumerable<string> PropertiesToPreload
		{
			get
			{
				return (new string[] { OCRTEXT_PROPERTY_NAME });
			}
		}

		public ObjectWithOCRTextClassification(string sessionId)
			   : base(sessionId)
		{
		}

		public bool TryGetOCRText(IContent content, out string ocrText)
		{
			ocrText = null;
			IProperty<string> ocrTextProperty;
			if (TryGetProperty<string>(content, OCRTEXT_PROPERTY_NAME, out ocrTextProperty))
			{
				ocrText = ocrTextProperty.Value;

				return true;
			}
			return false;
		}

		public bool TrySetOCRText(IContent content, string barcode)
		{
			IProperty<string> ocrTextProperty;
			if (TryGetProperty<string>(content, OCRTEXT_PROPERTY_NAME, out ocrTextProperty))
			{
				ocrTextProperty.Value = barcode;

				return true;
			}
			return false;
		}

		public override void Reset()
		{
			base.Reset();

			dict.Clear();
		}

		public override void RegisterInstance(IWinXContent instance)
		{
			base.RegisterInstance(instance);

			string ocrText = null;
			// Instances with no OCRTEXT property, or with a null value, are still registered with
			// the base but are left out of the text lookup.
			if (instance != null
				&& TryGetOCRText(instance, out ocrText)
				&& ocrText != null)
			{
				base.RegisterInstance<string>(dict, instance.UID, ocrText.ToLower());
			}
		}

		public IEnumerable<string> GetAllOCRTexts()
		{
			// Yields keys lazily from the live dictionary, all in lowercase.
			return dict.Select(e => e.Key);
		}

		public System.Collections.Generic.ISet<Guid> GetInstancesWithOCRText(string ocrText)
		{
			return base.GetInstancesWithValue<string>(dict, ocrText == null ? null : ocrText.ToLower());
		}
	}
}
