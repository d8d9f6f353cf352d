/*
 * Holds a document's temp path, local flag and file type as abstract values, each with its own
 * flag so that only values explicitly assigned are written back. UpdateAndSaveOriginContent runs
 * the base save first; if that succeeds and the origin is a DocumentClass, it copies the assigned
 * values onto it, saves it and folds IsSaved into the result. GetFileTypeExtension maps the stored
 * file type value through the file-type property's selective items to a default extension.
 */
using System;

using CYVIVEX.Content;
using CYVIVEX.Document;
using CYVIVEX.Kernel;
using SelectiveItem = CYVIVEX.Kernel.SelectiveItem;
using CYVIVEX.Service;
using CYVIVEX.Utility;

namespace CYVIVEX.Content.ACM
{
	public class DocumentContentAbstract : ScopedContentAbstract
	{
		/// <summary>
		/// These flags separate "never assigned" from "assigned null or false", so an unset value
		/// is not restored onto the document.
		/// </summary>
		private bool docPathPropertySet = false;
		private bool isLocalPropertySet = false;
		private bool fileTypePropertySet = false;

		private string docPath = null;
		private bool isLocal = false;
		private string fileType = null;

		// Constructor.
		public DocumentContentAbstract(ContentClass content)
			: base(content)
		{
		}

		// Constructor.
		public DocumentContentAbstract(ContentClass content, MetaClass mClass)
			: base(content, mClass)
		{
		}

		// Constructor.
		public DocumentContentAbstract(ContentClass content, MetaClass mClass, IContextScope scope)
			: base(content, mClass, scope)
		{
		}

		/// <summary>
		/// Save AbstractContent back to the ContentObject
		/// </summary>
		public override bool UpdateAndSaveOriginContent(IObjectUpdateInformation updateInfo)
		{
			// This local shadows the field and receives the file-type property's system name, not
			// its value.
			string fileType = "";
			bool retValue = base.UpdateAndSaveOriginContent(updateInfo);

			if (retValue)
			{
				DocumentClass doc = OriginContent as DocumentClass;
				if (doc != null)
				{
					if (docPathPropertySet)
					{
						// local doc path has been changed, restore the file in the repository
						doc.FullPath = DocumentTempPath;
					}
					// When the file type was set, the result of TrySetValue replaces retValue, and
					// that result is then ANDed with IsSaved.
					if (fileTypePropertySet && OriginContent.Environment.TryGetSystemString(SystemStrings.FILETYPE, out fileType))
					{
						// restore file type 
						retValue = doc.TrySetValue<string>(fileType, FileTypeValue);
					}
					if (isLocalPropertySet)
					{
						// restore isLocal property of document class 
						doc.IsLocalDoc = DocumentIsLocal;
					}
					// save the document 
					doc.Save(updateInfo);
					// A failed document save makes the result false even when the base save
					// succeeded.
					retValue &= doc.IsSaved();
				}
			}
			return retValue;
		}

		/// <summary>
		/// Returns the first item whose Value equals value with case-sensitive string Equals;
		/// returns null for a blank value, a null item list or no match.
		/// </summary>
		private SelectiveItem GetSelectiveItem(BaseProperty property, string value)
		{
			if (!string.IsNullOrWhiteSpace(value))
			{
				CYVIVEXClassList<SelectiveItem> items = property.SelectiveItems;

				if (items != null)
				{
					foreach (SelectiveItem item in items)
					{
						if (value.Equals(item.Value))
						{
							return item;
						}
					}
				}
			}
			return null;
		}

		public virtual string GetFileTypeExtension(CYVIVEXEnvironment environment)
		{
			if (!string.IsNullOrEmpty(FileTypeValue))
			{
				string ft = "";
				BaseProperty fileType;
				// Without the system name or a matching property on this abstract, the method
				// falls through and returns "".
				if (environment.TryGetSystemString(SystemStrings.FILETYPE, out ft) && TryGetProperty(ft, out fileType))
				{
					SelectiveItem item = GetSelectiveItem(fileType, FileTypeValue);
					if (item != null && item.Value != null)
					{
						return DocumentClass.GetDefaultExtension(item);
					}
				}
			}
			return "";
		}

		/// <summary>
		/// local os path to the document
		/// </summary>
		public virtual string DocumentTempPath
		{
			get
			{
				if (docPathPropertySet) return docPath;
				return null;
			}
			set
			{
				docPathPropertySet = true;
				docPath = value;
			}
		}

		/// <summary>
		/// document is located in repository or is stored locale
		/// </summary>
		public virtual bool DocumentIsLocal
		{
			get
			{
				// An unassigned flag reads as false, so false here does not show whether the value
				// was set.
				return isLocalPropertySet && isLocal;
			}
			set
			{
				isLocalPropertySet = true;
				isLocal = value;
			}
		}

		/// <summary>
		/// value of file type property
		/// </summary>
		public virtual string FileTypeValue
		{
			get
			{
				if (fileTypePropertySet) return fileType;
				return null;
			}
			set
			{
				fileTypePropertySet = true;
				fileType = value;
			}
		}

	}
}
