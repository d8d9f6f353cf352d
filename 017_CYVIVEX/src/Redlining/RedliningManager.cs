namespace CYVIVEX.Redlining
{
    using Abstract.Content;
    using Kernel.Classification;
    using Library.Classes;
    using Library.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Redlining EC
    /// </summary>
    public class RedliningManager : IRedLiningManager
    {
        /// <summary>
        /// The data provider
        /// </summary>
        protected virtual CYVIVEX.Library.Interfaces.IDataProvider DataProvider { get; set; }

        /// <summary>
        /// The redline marker, added to the originating document and the newly created redlined document
        /// </summary>
        public static string REDLINE_MARKER = "REDLINED";

        /// <summary>
        /// List with all registered content UIDs
        /// </summary>
        private HashSet<System.Guid> m_registeredItems = new HashSet<System.Guid>();
        /// <summary>
        /// Guards m_registeredItems, which is read and changed from RegisterItem, ItemRegistered
        /// and ExecuteRedlining; every access to the set goes through this lock.
        /// </summary>
        private object semaphore = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="RedliningManager"/> class.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public RedliningManager(IDataProvider dataProvider)
        {
            // A null provider is rejected here, so later members dereference DataProvider without
            // checking it.
            if (dataProvider == null) throw new ArgumentNullException();
            this.DataProvider = dataProvider;
        }

        //// Private Helpers //////////////////////////////////////////////////////////

        /// <summary>
        /// Gets the meta definitions.
        /// </summary>
        /// <value>
        /// The meta definitions.
        /// </value>
        protected virtual IList<IMetaDefinition> MetaDefinitions
        {
            // Fetched from the provider on every access.
            get { return this.DataProvider.GetMetaDefinitions(); }
        }

        /// <summary>
        /// Gets the meta definition.
        /// </summary>
        /// <param name="uid">The uid.</param>
        /// <returns>meta definition</returns>
        protected virtual IMetaDefinition MetaDefinition(Guid uid)
        {
            return this.DataProvider.GetMetaDefinition(uid);
        }

        //// IRedlining Implementation //////////////////////////////////////////////////////////
        /// <summary>
        /// Check, if redlining is generally possible
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns></returns>
        public virtual bool IsRedliningPossible(IWinXContent content)
        {
            //Check, if there is a corresponding meta class for the redlined document;
            return GetRedlinedDocumentMetaClass(content) != null;
        }

        /// <summary>
        /// Indicates that the given document is registered for redling.
        /// </summary>
        /// <param name="content">Content of the document.</param>
        /// <returns></returns>
        public virtual bool RegisterItem(IWinXContent content)
        {
            if (content != null)
            {
                lock (semaphore)
                {
                    // Returns false both for null content and for a UID that is already
                    // registered, so a second registration of the same document reports false.
                    if (!this.m_registeredItems.Contains(content.UID))
                    {
                        return this.m_registeredItems.Add(content.UID);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Check, if the given document is registered for redlining.
        /// </summary>
        /// <param name="content">Content of the document.</param>
        /// <returns></returns>
        public virtual bool ItemRegistered(IWinXContent content)
        {
            if (content != null)
            {
                lock (semaphore)
                {
                    // Null content counts as not registered rather than throwing.
                    return m_registeredItems.Contains(content.UID);
                }
            }
            return false;
        }

        /// <summary>
        /// Executes the redlining.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="document">The document.</param>
        /// <returns></returns>
        public virtual IWinXContent ExecuteRedlining(IWinXContent content, byte[] document)
        {
            // Null content or null bytes skip everything, including unregistering, and yield null.
            if (content != null && document != null)
            {
                lock (semaphore)
                {
                    //Remove from registered...
                    if (this.m_registeredItems.Contains(content.UID))
                    {
                        // The item is unregistered before any creation step, so it stays
                        // unregistered even when no meta class or object can be made and null is
                        // returned.
                        this.m_registeredItems.Remove(content.UID);
                    }
                }

                //Create Redlined Document
                var redlinedDocMetaClassUid = GetRedlinedDocumentMetaClass(content);
                // No child meta class carrying the redlined-file classification means no redlined
                // copy can be created.
                if (redlinedDocMetaClassUid != null)
                {
                    //look for the target meta class
                    var metaDef = MetaDefinition(redlinedDocMetaClassUid.Value);
                    if (metaDef != null)
                    {
                        //create new redlined document instance
                        var redlinedDocObject = this.DataProvider.CreateNewContentObject(metaDef, null);
                        // Objects that are not IWinXContent are dropped and null is returned.
                        if (redlinedDocObject != null && redlinedDocObject is IWinXContent)
                        {
                            redlinedDocObject.IsNewInstance = true;
                            // File type is set before the display texts; neither step depends on
                            // the other's result.
                            this.SetDocumentTypeOnNewRedlineDoc(redlinedDocObject, content);
                            this.SetDisplayTextsOnNewRedlineDoc(redlinedDocObject, content);
                            return redlinedDocObject;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the document type of the new redlined document object.
        /// The origin file extension is transferred to new document instance, if there is any classification for file type.
        /// </summary>
        /// <param name="redlinedDocObject">The redlined document object.</param>
        /// <param name="originDocument">The origin document.</param>
        private void SetDocumentTypeOnNewRedlineDoc(IWinXContent redlinedDocObject, IWinXContent originDocument)
        {
            if (originDocument != null)
            {
                // Without a file-type classification the new document keeps no file type at all.
                var fileTypeClassification = this.DataProvider.GetClassificationManager().GetFileDocumentClassification();
                if (fileTypeClassification != null)
                {
                    var originDocInfo = DataProvider?.GetDocumentInfo(originDocument);
                    if (originDocInfo != null)
                    {
                        string origFileType = null;
                        // An explicit file type on the origin is copied as is; otherwise one is
                        // built from the file ending, e.g. ending "pdf" gives "*.pdf".
                        if (fileTypeClassification.TryGetFileType(originDocument, out origFileType))
                        {
                            fileTypeClassification.TrySetFileType(redlinedDocObject, origFileType);
                        }
                        else
                            fileTypeClassification.TrySetFileType(redlinedDocObject, "*." + originDocInfo.FileEnding);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the display texts on new redlined document.
        /// There is the added redline marker to name and description 
        /// </summary>
        /// <param name="redlinedDocObject">The redlined document object.</param>
        /// <param name="originDocument">The origin document.</param>
        private void SetDisplayTextsOnNewRedlineDoc(IWinXContent redlinedDocObject, IWinXContent originDocument)
        {
            // The first display string is the name; the marker is appended only once, e.g. "Pump"
            // becomes "Pump_REDLINED" while "Pump_REDLINED" stays unchanged. A null name becomes
            // "_REDLINED".
            string nameExt = originDocument.DisplayStrings[0] ?? "";
            if (!nameExt.EndsWith(REDLINE_MARKER)) nameExt += "_" + REDLINE_MARKER;
            // The new array has the same length as the origin's, so an empty origin array makes
            // the index-0 write throw.
            redlinedDocObject.DisplayStrings = new string[originDocument.DisplayStrings.Length];
            redlinedDocObject.DisplayStrings[0] = nameExt;
            for (int i = 1; i < originDocument.DisplayStrings.Length; i++)
            {
                redlinedDocObject.DisplayStrings[i] = originDocument.DisplayStrings[i];
                // Only the second display string falls back to the bare marker when empty; later
                // entries are copied unchanged even when empty.
                if (i == 1 && string.IsNullOrEmpty(redlinedDocObject.DisplayStrings[i]))
                {
                    redlinedDocObject.DisplayStrings[i] = REDLINE_MARKER;
                }
            }

            var titleDescriptionClassification = this.DataProvider.GetClassificationManager().GetNamedObjectClassification();
            if (titleDescriptionClassification != null)
            {
                // The description receives the marked name, not the origin's second display
                // string.
                titleDescriptionClassification.TrySetDescription(redlinedDocObject, nameExt);
            }
        }


        /// <summary>
        /// Gets the redlined document meta class.
        /// </summary>
        /// <param name="docContentObj">The content obj.</param>
        /// <returns>meta class id uid, which defines the class for redlined documents instances based on the original meta document</returns>
        protected virtual Guid? GetRedlinedDocumentMetaClass(IWinXContent docContentObj)
        {
            // Null content or a missing classification manager yields null, which
            // IsRedliningPossible reports as not possible.
            if (docContentObj != null && DataProvider.GetClassificationManager() != null)
            {
                //Look for classification definition
                var fileClassification = this.DataProvider.GetClassificationManager().GetRedLinedFileDocumentClassification();
                if (fileClassification != null)
                {
                    var metaDefinitions = this.MetaDefinitions;
                    if (metaDefinitions == null)
                    {
                        return null;
                    }
                    //look for meta classes based on this classification
                    List<IMetaDefinition> metaSubClassesWithSearchedClassification = new List<IMetaDefinition>();
                    metaSubClassesWithSearchedClassification.AddRange(fileClassification.DefinedBy(metaDefinitions));
                    foreach (var meta in metaDefinitions)
                    {
                        // Only the content's own meta class is searched, and only its direct
                        // children count; the first child carrying the classification wins, in the
                        // order of the classified list.
                        if (meta.UID == docContentObj.MetaUID)
                        {
                            foreach (var metaWithClass in metaSubClassesWithSearchedClassification)
                            {
                                foreach (var childUid in meta.ChildMetaDefinitions)
                                {
                                    if (metaWithClass.UID == childUid) return childUid;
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
