/*
 * Classifies content that carries a name and a description, stored as the string properties NAME
 * and DESCR. Content fulfils the classification only when both properties can be read. A meta
 * definition defines it only when it lists both names. Reads and writes go through the
 * Try...Property helpers, which fetch the property object so the setters can assign its value in
 * place.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;

namespace CYVIVEX.Kernel.Classification
{
	public class NamedObjectClassification : BaseClassification, INamedObjectClassification
	{
		public static String NAME_PROPERTY_NAME = "NAME";
		public static String DESCR_PROPERTY_NAME = "DESCR";
		public override Guid ClassificationUID { get { return Guid.Empty; } }

		protected override System.Collections.Generic.IEnumerable<string> PropertiesToPreload
		{
			get
			{
				return new string[] { NAME_PROPERTY_NAME, DESCR_PROPERTY_NAME };
			}
		}

		public NamedObjectClassification (string sessionId)
			: base(sessionId)
		{
		}

		public override bool FullfilledBy(IWinXContent content)
		{
			String name;
			String description;
			// The && short-circuits, so the description is looked up only when the name was found;
			// either value may itself be null and still count.
			return (TryGetName(content, out name) &&
				TryGetDescription(content, out description));
		}

		public override bool DefinedBy(IMetaDefinition metaDefinition)
		{
			var hasNameProperty = false;
			var hasDescrProperty = false;
			// Names are compared exactly and case-sensitively, so a definition listing NAME twice
			// and no DESCR still fails.
			foreach (var metaProperty in metaDefinition.MetaProperties)
			{
				if (metaProperty.Name == NAME_PROPERTY_NAME) hasNameProperty = true;
				if (metaProperty.Name == DESCR_PROPERTY_NAME) hasDescrProperty = true;
			}
			return (hasNameProperty && hasDescrProperty);
		}

		public virtual Boolean TryGetNameProperty(IContent content, out IProperty<String> nameProperty)
		{
			nameProperty = null;

			IProperty<String> property;
			if (TryGetProperty<String>(content, NAME_PROPERTY_NAME, out property))
			{
				nameProperty = property;
			}

			// Success depends on whether a property object came back, not on its value, so a NAME
			// property holding null still counts as found.
			return nameProperty != null;
		}

		public virtual Boolean TryGetName(IContent content, out String name)
		{
			name = null;

			IProperty<String> nameProperty;
			if (TryGetNameProperty(content, out nameProperty))
			{
				name = nameProperty.Value;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes only to an existing NAME property; when none is found, nothing is created and
		/// false is returned.
		/// </summary>
		public virtual Boolean TrySetName(IContent content, String name)
		{
			IProperty<String> nameProperty;
			if (TryGetNameProperty(content, out nameProperty))
			{
				nameProperty.Value = name;
				return true;
			}
			return false;
		}

		public Boolean TryGetDescriptionProperty(IContent content, out IProperty<String> descrProperty)
		{
			descrProperty = null;

			IProperty<String> property;
			if (TryGetProperty<String>(content, DESCR_PROPERTY_NAME, out property))
			{
				descrProperty = property;
			}

			return descrProperty != null;
		}

		public virtual Boolean TryGetDescription(IContent content, out String description)
		{
			description = null;

			IProperty<String> descrProperty;
			if (TryGetDescriptionProperty(content, out descrProperty))
			{
				description = descrProperty.Value;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Like TrySetName, this assigns through the fetched DESCR property object and never adds
		/// the property.
		/// </summary>
		public virtual Boolean TrySetDescription(IContent content, String description)
		{
			IProperty<String> descrProperty;
			if (TryGetDescriptionProperty(content, out descrProperty))
			{
				descrProperty.Value = description;
				return true;
			}
			return false;
		}
	}
}
