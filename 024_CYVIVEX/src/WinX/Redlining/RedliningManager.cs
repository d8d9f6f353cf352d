/*
 * Creates redline copies of documents. For a document whose meta definition lists a child type
 * that the redlined file-document classification defines, it builds a new content object of that
 * type and copies the file type and display texts across. Meta definitions are loaded from the
 * data provider on first use and cached. A set of registered UIDs, guarded by one lock, tracks
 * items marked for redlining, and ExecuteRedlining removes an item's registration before building
 * the copy.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel;
using CYVIVEX.WinX.Library.Classes;
using CYVIVEX.WinX.Library.Interfaces;

namespace CYVIVEX.WinX.Redlining
{
	public class RedliningManager : IRedLiningManager
	{
		protected virtual IDataProvider DataProvider { get; set; }
		/// <summary>
		/// Filled on first access to MetaDefinitions; it stays null while the provider's result is
		/// not a DataProviderMetaDefinitionResult, so each later access asks the provider again.
		/// </summary>
		private List<IMetaDefinition> m_metaDefs = null;
		
		private HashSet<Guid> m_registeredItems = new HashSet<Guid>();
		private Object semaphore = new Object();

		public RedliningManager(IDataProvider dataProvider)
		{
			if (dataProvider == null)
			{
				// Every other member calls through the provider, so it is required here.
				throw new ArgumentNullException();
			}
			this.DataProvider = dataProvider;
		}

		protected virtual List<IMetaDefinition> MetaDefinitions
		{
			get
			{
				if (m_metaDefs == null)
				{
					var result = DataProvider.GetMetaDefinitions();
					if (result is DataProviderMetaDefinitionResult)
					{
						m_metaDefs = new List<IMetaDefinition>();
						m_metaDefs.AddRange((result as DataProviderMetaDefinitionResult).ResultList);
					}
				}
				return m_metaDefs;
			}
		}

		/// <summary>
		/// Linear search by UID that returns the first match, or null.
		/// </summary>
		protected virtual IMetaDefinition MetaDefinition(Guid uid)
		{
			foreach (IMetaDefinition item in MetaDefinitions)
			{
				if (item.UID == uid)
				{
					return item;
				}
			}
			return null;
		}

		public static string REDLINE_MARKER = "REDLINED";

		
		/// <summary>
		/// True when GetRedlinedDocumentMetaClass finds a redline child type for the content's meta
		/// definition.
		/// </summary>
		public virtual bool IsRedliningPossible(IWinXContent content)
		{
			return (GetRedlinedDocumentMetaClass(content) != null);
		}



		/// <summary>
		/// Returns true only for a non-null item whose UID was not yet registered; duplicates and
		/// null give false.
		/// </summary>
		public virtual bool RegisterItem(IWinXContent content)
		{
			if (content != null)
			{
				lock (semaphore)
				{
                    if (!m_registeredItems.Contains(content.UID))
					{
                        return m_registeredItems.Add(content.UID);
					}
				}
			}
			return false;
		}

		public virtual bool ItemRegistered(IWinXContent content)
		{
			if (content != null)
			{
				lock (semaphore)
				{
                    return m_registeredItems.Contains(content.UID);
				}
			}
			return false;
		}

		/// <summary>
		/// Needs both content and document bytes. The registration is dropped even if no redline
		/// type is found afterwards. Returns the new content object with IsNewContentUI set, or
		/// null when the type, its definition or a created IWinXContent is missing.
		/// </summary>
		public virtual IWinXContent ExecuteRedlining(IWinXContent content, byte[] document)
		{
			if (content != null && document != null)
			{

				lock (semaphore)
				{
					if (m_registeredItems.Contains(content.UID))
					{
                        m_registeredItems.Remove(content.UID);
					}
				}

				var redlineMetaUid = GetRedlinedDocumentMetaClass(content);

				if (redlineMetaUid != null)
				{
                    var redlinedMetaDef = MetaDefinition(redlineMetaUid.Value);
					if (redlinedMetaDef != null)
					{
						var redlineDocBaseContent = DataProvider.CreateNewContentObject(redlinedMetaDef);

						if (redlineDocBaseContent != null && redlineDocBaseContent is IWinXContent)
						{
							redlineDocBaseContent.IsNewContentUI = true;


							SetDocumentTypeOnNewRedlineDoc(redlineDocBaseContent, content);

							SetDisplayTextsOnNewRedlineDoc(redlineDocBaseContent, content);

							return redlineDocBaseContent;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Copies the origin's file type if it has one; otherwise, writes "*." plus the document
		/// info's FileEnding, e.g. ending pdf gives "*.pdf". Nothing is set when the document info
		/// is null.
		/// </summary>
		private void SetDocumentTypeOnNewRedlineDoc(IWinXContent redlinedDocObject, IWinXContent originDocument)
		{
			if (originDocument != null)
			{
				var documentClassification = DataProvider.GetClassificationManager().GetFileDocumentClassification();
				if (documentClassification != null)
				{
					var documentInfo = documentClassification.GetDocumentInfo(originDocument);
					if (documentInfo != null)
					{
						string fileTyp = null;
						if (documentClassification.TryGetFileType(originDocument, out fileTyp))
						{
							documentClassification.TrySetFileType(redlinedDocObject, fileTyp);
						}
						else
						{
							documentClassification.TrySetFileType(redlinedDocObject, "*." + documentInfo.FileEnding);
						}
					}
				}
			}
		}

		/// <summary>
		/// The first display string gets "_REDLINED" appended unless it already ends with the
		/// marker, e.g. "Plan" becomes "Plan_REDLINED". The other strings are copied in place, and
		/// an empty second entry is replaced by the marker. The new first string is also set as the
		/// named-object description.
		/// </summary>
		private void SetDisplayTextsOnNewRedlineDoc(IWinXContent redlinedDocObject, IWinXContent originDocument)
		{
			var newLineDescription = originDocument.DisplayStrings[0] ?? "";
			if (!newLineDescription.EndsWith(RedliningManager.REDLINE_MARKER))
			{
				newLineDescription = newLineDescription + "_" + RedliningManager.REDLINE_MARKER;
			}
			redlinedDocObject.DisplayStrings = new string[originDocument.DisplayStrings.Length];
			redlinedDocObject.DisplayStrings[0] = newLineDescription;
			for (int i = 1; i < originDocument.DisplayStrings.Length; i++)
			{
				redlinedDocObject.DisplayStrings[i] = originDocument.DisplayStrings[i];
				if (i == 1 && String.IsNullOrEmpty(redlinedDocObject.DisplayStrings[i]))
				{
					redlinedDocObject.DisplayStrings[i] = RedliningManager.REDLINE_MARKER;
				}
			}

			var namedObjectClassification = DataProvider.GetClassificationManager().GetNamedObjectClassification();
			if (namedObjectClassification != null)
			{
				namedObjectClassification.TrySetDescription(redlinedDocObject, newLineDescription);
			}
		}

		/// <summary>
		/// Matches the meta definitions defined by the redlined-document classification against the
		/// child definitions of the content's own meta definition. The outer loop runs over the
		/// classification's list, so its order decides which match is returned first. Returns null
		/// when there is no match, no classification or no definitions.
		/// </summary>
		protected virtual Guid? GetRedlinedDocumentMetaClass(IWinXContent docContentObj)
		{
			if (docContentObj != null && DataProvider.GetClassificationManager() != null)
			{
				var classification = DataProvider.GetClassificationManager().GetRedLinedFileDocumentClassification();
				if (classification != null)
				{
					var metaDefinitions = this.MetaDefinitions;
					if (metaDefinitions == null)
					{
						return null;
					}
					var matchingMetas = new List<IMetaDefinition>();
					matchingMetas.AddRange(classification.DefinedBy(metaDefinitions));
					foreach (IMetaDefinition meta in metaDefinitions)
					{
						if (meta.UID == docContentObj.MetaUID)
						{
							foreach (IMetaDefinition item in matchingMetas)
							{
								foreach (Guid child in meta.ChildMetaDefinitions)
								{
									if (item.UID == child)
									{
										return child;
									}
								}
							}
						}
					}
				}
			}
			return null;
		}
	}
}
