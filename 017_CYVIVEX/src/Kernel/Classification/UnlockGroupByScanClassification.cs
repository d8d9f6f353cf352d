/*
 * Extends unlock-by-scan with an unlock code read from the UNLOCK_CODE property and keeps a lookup
 * from each code to the UIDs of registered instances. RegisterInstance adds entries, Reset clears
 * them along with the base state, and GetInstancesWithUnlockCode queries them.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
	internal class UnlockGroupByScanClassification : UnlockByScanClassification, IUnlockGroupByScanClassification
	{
		public const string UNLOCK_PROPERTY_NAME = "UNLOCK_CODE";

	    /// <summary>
	    /// The new keyword hides the base GUID field, so UnlockByScanClassification.GUID and this
	    /// GUID are separate values; the override below returns this one.
	    /// </summary>
	    public static new Guid GUID = new Guid("000007B9-83AB-4566-B9AB-B1D4BE861777");
		public override Guid ClassificationUID { get { return GUID; } }

		private Dictionary<string, ISet<Guid>> dict = new Dictionary<string, ISet<Guid>>();
		
		protected override IEnumerable<string> PropertiesToPreload
		{
			get
			{
				List<string> preloadProperties = new List<string>();
				preloadProperties.Add(UNLOCK_PROPERTY_NAME);

				preloadProperties.AddRange(base.PropertiesToPreload);

				return preloadProperties;
			}
		}

		public UnlockGroupByScanClassification(string sessionId)
			: base(sessionId)
		{
		}

		protected virtual String UnlockPropertyName
		{
			get { return UNLOCK_PROPERTY_NAME; }
		}

		public bool TryGetUnlockCode(IContent content, out string code)
		{
			return base.TryGetValue<String>(content, UNLOCK_PROPERTY_NAME, out code);
		}

		public override void RegisterInstance(IWinXContent instance)
		{
			base.RegisterInstance(instance);

			string code = null;
			// Content without a code, or with a null code, is still registered with the base but
			// gets no entry in the code lookup.
			if (instance != null
				&& TryGetUnlockCode(instance, out code)
				&& code != null)
			{
				// Codes are stored exactly as read, with no lowercasing, so lookups here are
				// case-sensitive, unlike the OCR text lookup.
				base.RegisterInstance<String>(dict, instance.UID, code);
			}
		}

		public override void Reset()
		{
			base.Reset();
			dict.Clear();
		}

		public ISet<Guid> GetInstancesWithUnlockCode(String unlockCode)
		{
			return base.GetInstancesWithValue<String>(dict, unlockCode == null ? null : unlockCode);
		}
	}
}
