/*
 * Marks content as a file document by way of a FILETYPE string property. It reads and writes that
 * property, and lists the extensions a meta definition allows for it. GetDocumentInfo builds a
 * DocumentInfo from the content's UID and a file ending. The ending comes from TryGetFileType: the
 * first semicolon-separated entry, with its leading wildcard and dot removed. GetProcessors hands
 * the library one FileDocumentClassificationProcessor, bound to the given content and to this
 * classification.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Abstract.Content;

using CYVIVEX.Library.Interfaces;
using CYVIVEX.Library.Classes;
using CYVIVEX.Library;
using CYVIVEX.Utility.ClassificationProcessor;


namespace CYVIVEX.Kernel.Classification
{
    public class FileDocumentClassification : DocumentClassification, IFileDocumentClassification
    {
        /// <summary>
        /// Fixed identifier of this classification, returned by ClassificationUID.
        /// </summary>
        public readonly static Guid GUID = new Guid("01475137-5028-400B-8E03-AB66C2444D30");
        /// <summary>
        /// Name of the file type property, shared by the getter, the setter and the extension
        /// lookup.
        /// </summary>
        public readonly static string FILETYPE_PROPERTY_NAME = "FILETYPE";

        public FileDocumentClassification(string sessionId)
            : base(sessionId)
        { }

        public override Guid ClassificationUID
        {
            get { return FileDocumentClassification.GUID; }
        }

        #region BaseClassification Members
        public override IEnumerable<IClassificationProcessor> GetProcessors(IWinXContent content)
        {
            var list = new List<IClassificationProcessor>();
            list.Add(new FileDocumentClassificationProcessor(content, this));
            return list;
        }
        #endregion

        #region IFileDocumentClassification Members
        /// <summary>
        /// Returns true whenever the property exists, even if its value is null. When it returns
        /// false, fileType is null.
        /// </summary>
        public virtual Boolean TryGetFileType(IContent content, out string fileType)
        {
            fileType = null;

            IProperty<string> property;
            if (BaseClassification.TryGetProperty<string>(content, FileDocumentClassification.FILETYPE_PROPERTY_NAME, out property))
            {
                fileType = property.Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes only to a property the content already has. When the property is absent it
        /// returns false and creates nothing.
        /// </summary>
        public virtual bool TrySetFileType(IContent content, string fileType)
        {
            IProperty<string> property;
            if (BaseClassification.TryGetProperty<string>(content, FileDocumentClassification.FILETYPE_PROPERTY_NAME, out property))
            {
                property.Value = fileType;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when metaDefinition is null or not defined by this classification.
        /// Otherwise it returns a list, possibly empty, built from every meta property whose name
        /// matches FILETYPE by ordinal, case-sensitive comparison. Selective list items that are
        /// not ISelectiveItem&lt;string&gt; are skipped.
        /// </summary>
        public virtual List<string> GetPossibleFileExtensions(IMetaDefinition metaDefinition)
        {
            if (metaDefinition != null && this.DefinedBy(metaDefinition))
            {
                var possibleFileExtensions = new List<string>();
                foreach (var metaProperty in metaDefinition.MetaProperties)
                {
                    if (metaProperty.Name.Equals(FileDocumentClassification.FILETYPE_PROPERTY_NAME))
                    {
                        var selectiveList = metaProperty.SelectiveList as ISelectiveList<string>;
                        if (selectiveList != null)
                        {
                            foreach (var item in selectiveList.Items)
                            {
                                if (item is ISelectiveItem<string>)
                                {
                                    possibleFileExtensions.Add(item.Value);
                                }
                            }
                        }
                    }
                }

                return possibleFileExtensions;
            }

            return null;
        }
        #endregion

        #region IDocumentClassification Members
        public virtual DocumentInfo GetDocumentInfo(IWinXContent content)
        {
            if (content != null)
            {
                string fileType = null;
                string fileEnding = null;
                if (this.TryGetFileType(content, out fileType) && fileType != null)
                {
                    // Example: "*.pdf;*.PDF" gives "*.pdf" and "*.PDF", and the first is used.
                    // Empty entries are dropped, so ";;*.doc" still yields "*.doc". A value made
                    // only of separators yields no parts, and FileEnding is left unset.
                    var fileTypeParts = fileType.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (fileTypeParts.Length > 0)
                    {
                        fileEnding = fileTypeParts[0];
                    }
                }

                var info = new DocumentInfo();
                info.DocumentID = content.UID;
                if (fileEnding != null)
                {
                    // TrimStart removes any leading run of '*' and '.' characters in any order:
                    // "*.pdf" becomes "pdf" and ".*.x" becomes "x".
                    info.FileEnding = fileEnding.TrimStart(new char[] { '*', '.' });
                }

                // Every DocumentInfo built here is marked as not available offline.
                info.IsOfflineAvailable = false;
                return info;
            }

            // Null content yields null instead of an empty DocumentInfo.
            return null;
        }
        #endregion
    }
}
