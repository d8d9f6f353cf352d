#region Using Directives

using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.WinX.Library.Classes;
using System;

#endregion

namespace CYVIVEX.Kernel.Classification
{
    using META = CYVIVEX.Abstract.Content;

    /// <summary>
    /// Classifies an item as a Document beiing a file. 
    /// </summary>
    public class FileDocumentClassification : DocumentClassification, IFileDocumentClassification
    {
        /// <summary>
        ///     Uniquely identifies this class.
        /// </summary>
        public static Guid GUID = new Guid("01475137-5028-400B-8E03-AB66C2444D30");

        /// <summary>
        /// The stored value can hold several patterns separated by semicolons, and only the first
        /// is used when opening.
        /// </summary>
        public static string FILETYPE_PROPERTY_NAME = "FILETYPE";

        #region IFileDocumentClassification Members

        /// <summary>
        /// Identifies this classification.
        /// </summary>
        public override Guid ClassificationUID
        {
            get { return GUID; }
        }

        /// <summary>
        /// Returns the files type property name.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                var returnValue = new List<string>();
                returnValue.Add(FILETYPE_PROPERTY_NAME);
                returnValue.AddRange(base.PropertyNames);
                return returnValue;
            }
        }

        /// <summary>
        /// Tries to get the file-type-property.
        /// </summary>
        /// <param name="content">Content to get the property from.</param>
        /// <param name="fileType">Value of the file-type-property.</param>
        /// <returns><code>True</code> if the property exists, otherwise <code>False</code>.</returns>
        public virtual bool TryGetFileType(IContent content, out string fileType)
        {
            fileType = null;
            Property<string> propFileType;
            if (TryGetProperty(content, FILETYPE_PROPERTY_NAME, out propFileType))
            {
                fileType = propFileType.Value;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Writes only into an existing property; if it is absent, false is returned and nothing is
        /// added.
        /// </summary>
        public virtual bool TrySetFileType(IContent content, string fileType)
        {
            Property<string> propFileType;
            if (TryGetProperty(content, FILETYPE_PROPERTY_NAME, out propFileType))
            {
                propFileType.Value = fileType;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the available extensions from the filetype property definition.
        /// </summary>
        /// <param name="metaDefinition">The meta-defintion to look at.</param>
        /// <returns>A list of extensions extracted from the definition.</returns>
        public virtual List<string> GetPossibleFileExtensions(IMetaDefinition metaDefinition)
        {
            // Returns null for a null definition or one this classification does not define, and
            // an empty list when the property has no string choices.
            if (metaDefinition != null)
            {
                if (DefinedBy(metaDefinition))
                {
                    var returnValue = new List<string>();
                    foreach (IMetaProperty prop in metaDefinition.MetaProperties)
                    {
                        // The comparison is ordinal and case-sensitive; every matching property
                        // contributes its items.
                        if (prop.Name.Equals(FILETYPE_PROPERTY_NAME))
                        {
                            META.ISelectiveList<string> selectiveStringList = prop.SelectiveList as META.ISelectiveList<string>;
                            if (selectiveStringList != null)
                            {
                                foreach (META.ISelectiveItem item in selectiveStringList.Items)
                                {
                                    // Items not typed as string are skipped rather than converted.
                                    if (item is META.ISelectiveItem<string>)
                                    {
                                        returnValue.Add(((item as META.ISelectiveItem<string>).Value));
                                    }
                                }
                            }
                        }
                    }
                    return returnValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the information needed by the file manager to open a document.
        /// </summary>
        /// <param name="content">The content, that gets asked to provide information.</param>
        public virtual DocumentInfo GetDocumentInfo(IContent content)
        {
            // Null content gives null; content without a file type still gets info with only the
            // identifier set.
            if (content != null)
            {
                string fileType = null;
                string fileEnding = null;
                if (TryGetFileType(content, out fileType))
                {
                    if (fileType != null)
                    {
                        // Empty segments are dropped, so for example ";*.pdf;*.doc" gives "*.pdf"
                        // as the first entry.
                        var splittedFileTypes = fileType.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                        if (splittedFileTypes.Length > 0) fileEnding = splittedFileTypes[0];
                    }
                }
                var returnValue = new DocumentInfo
                {
                    DocumentID = content.UID,
                };

                // Leading asterisks and dots are removed, so "*.pdf" becomes "pdf".
                if (fileEnding != null) returnValue.FileEnding = fileEnding.TrimStart(new[] {'*', '.'});

                // Always reports the document as not available offline.
                returnValue.IsOfflineAvailable = false;
                return returnValue;
            }
            return null;
        }

        #endregion
    }
}
