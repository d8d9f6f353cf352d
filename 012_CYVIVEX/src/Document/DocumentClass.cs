/*
 * Represents a stored document whose file can also be kept as a copy in the environment's local
 * document folder. The original location is held in the file-path property. Changing the path, the
 * local flag or the file type recomputes the local file name at once. The actual copy or delete
 * happens during save preparation, which also raises the before-delete, available, updated and
 * no-longer-available notifications. Saving fills in a missing file type from the document path's
 * extension and builds a thumbnail when none is stored. Values assigned to the file type must
 * match an entry of its selection list when that list exists.
 */
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Content;
using CYVIVEX.Kernel.Logging;

namespace CYVIVEX.Document
{
    public class DocumentClass : ContentClass, IBinariesContainer
    {
        /// <summary>
        /// Status text used by ToString when the document is not local; the published variant is
        /// followed by the local file name instead.
        /// </summary>
        public static String TXT_NOT_PUBLISHED_DOC = "not published document";
        public static String TXT_PUBLISHED = "published";

        public delegate void DocumentAvailableHandler(String filepath);
        public delegate void DocumentUpdatedHandler(String filepath);
        public delegate void DocumentNotLongerAvailableHandler();
        /// <summary>
        /// Raised with the local full path after a copy is created during save preparation. The
        /// updated event follows only when an earlier copy was replaced. The no-longer-available
        /// event follows a successful local delete.
        /// </summary>
        public event DocumentAvailableHandler LocalFileDocumentAvailable;
        public event DocumentUpdatedHandler LocalFileDocumenUpdated;
        public event DocumentNotLongerAvailableHandler LocalFileDocumentNoLongerAvailable;

        /// <summary>
        /// Subscribers can set Cancel on the shared CancelEventArgs to keep the local file from
        /// being deleted; InternalBeforeDeleteFile collects the result.
        /// </summary>
        public event BeforeDeleteHandler BeforeDeleteFile;

        /// <summary>
        /// Get the associated metaclass
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {

            // Without an environment there is no metaclass table to consult, so null is returned.
            if (environment != null)
            {
                return environment.GetSystemMetaClass(SystemObjects.DOCUMENT);
            }
            return null;
        }

        #region Properties

        public virtual string FullPath
        {
            get
            {
                string result;
                // An unset stored path and an empty one both read as an empty string, never null.
                if (TryGetValue<string>(SystemStrings.FILEPATH, out result) && !String.IsNullOrEmpty(result))
                {
                    return result;
                }

                return "";
            }
            set
            {
                // The path must be stored first, because SetLocalPath reads FullPath to derive the
                // local file name's extension.
                TrySetValue<string>(SystemStrings.FILEPATH, value);
                SetLocalPath();
            }
        }

        public virtual string LocalPath
        {
            get
            {
                string result;
                if (TryGetValue<string>(SystemStrings.LOCALPATH, out result) && !String.IsNullOrEmpty(result))
                {
                    return result;
                }

                return "";
            }
            set
            {
                // Holds only the file name relative to the document folder; SetLocalPath
                // overwrites it whenever the path, local flag or file type changes.
                TrySetValue<string>(SystemStrings.LOCALPATH, value);
            }
        }


        public virtual String LocalFullPath
        {
            get
            {

                // Plain string concatenation with no separator inserted; when LocalPath is empty
                // the result is just the document folder path.
                return Environment.FileSystem.DocumentPath + LocalPath;
            }
        }

        /// <summary>
        /// Get the file info
        /// </summary>
        public virtual FileInfo GetLocalFileInfo()
        {
            String path = LocalFullPath;
            // Null comes back only when both the folder path and LocalPath are empty; otherwise a
            // FileInfo is returned even if no file exists there.
            if (!String.IsNullOrEmpty(path))
            {

                FileInfo fileInfo = new FileInfo(path);

                return fileInfo;
            }
            return null;
        }


        /// <summary>
        /// Get the MD5 hash of the file
        /// </summary>
        public string GetMD5Hash()
        {

            // Any failure, for example OpenRead throwing because the local file is missing, is
            // logged and turns into a null result.
            try
            {

                FileInfo info = GetLocalFileInfo();
                if (info != null)
                {

                    using (var md5 = System.Security.Cryptography.MD5.Create())
                    {
                        using (var stream = info.OpenRead())
                        {
                            // BitConverter yields uppercase hex pairs joined by dashes, such as
                            // "9E-10-7D"; removing the dashes leaves a 32-character uppercase
                            // string for the 16-byte MD5 digest.
                            String hash_value = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "");
                            return hash_value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(5206, this, ex);
            }

            return null;
        }

        public virtual String GetContentAsBase64()
        {
            // Reads the local copy, not the original at FullPath.
            return Environment.FileSystem.GetContentAsBase64(this.LocalFullPath);
        }

        public virtual void SetExtension(String extension)
        {
            // Example: "pdf" becomes the pattern "*.pdf", which the private GetDefaultExtension
            // matches case-insensitively against the selection list; when no entry lists that
            // extension, FileType is set to null.
            if (!String.IsNullOrEmpty(extension))
            {
                this.FileType = this.GetDefaultExtension("*." + extension);
            }
        }

        public virtual Boolean SetContentAsBase64(String x64)
        {

            // Empty input writes nothing and reports false; otherwise the content goes to the
            // local copy's location, not to FullPath.
            if (!String.IsNullOrEmpty(x64))
            {

                return Environment.FileSystem.UploadFromBase64(this.LocalFullPath, x64, true);
            }

            return false;
        }

        public virtual Boolean SetContent(Stream stream)
        {
            // A null stream reports false; otherwise the data is written to the local copy's
            // location.
            if (stream != null)
            {
                return Environment.FileSystem.UploadFromStream(this.LocalFullPath, stream);
            }

            return false;
        }


        /// <summary>
        /// boolean, 
        /// Indicate if the Document is locally available
        /// </summary>
        public virtual Boolean IsLocalDoc
        {
            get
            {
                Boolean result;
                // An unset flag reads as false, so documents count as not local by default.
                if (TryGetValue<Boolean>(SystemStrings.LOCALDOC, out result))
                {
                    return result;
                }

                return false;

            }
            set
            {
                TrySetValue<Boolean>(SystemStrings.LOCALDOC, value);
                // Switching the flag immediately recomputes or clears LocalPath; the file itself
                // is only copied or removed later, during save preparation.
                SetLocalPath();
            }
        }

        #endregion
        #region Binaries Property

        /// <summary>
        /// Liste von in diesem Dokument eingebetteten Bildern
        /// </summary>
        public virtual String Binaries
        {

            get
            {
                String value;
                if (TryGetPropertyValue<String>("BINARIES", out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue<String>("BINARIES", value);
            }

        }




        #endregion

        /// <summary>
        /// Derives LocalPath from ID plus an extension. With ID "42" and FullPath
        /// "C:\docs\report.pdf", the result is "42.pdf".
        /// </summary>
        private void SetLocalPath()
        {
            if (IsLocalDoc)
            {
                String extension = ID;
                // FileInfo throws for an empty path, which FullPath returns when unset. The
                // fallback then uses the first file-type pattern with its wildcard trimmed:
                // "*.PDF;*.XPS" gives "42.PDF".
                try
                {
                    extension += new FileInfo(this.FullPath).Extension ?? "";

                }
                catch
                {
                    extension += this.FileType?.Split(';')?.FirstOrDefault()?.TrimStart('*') ?? "";

                }

                // Writing only when the value differs avoids a needless property change on every
                // call.
                if (this.LocalPath != (extension ?? ""))
                {
                    this.LocalPath = extension ?? "";
                }
            }
            else
            {
                // A document that is not local never keeps a local name.
                if (!String.IsNullOrEmpty(this.LocalPath))
                {
                    this.LocalPath = "";
                }
            }
        }

        /// <summary>
        /// Holds semicolon-separated wildcard patterns such as "*.PDF;*.XPS" from the selection
        /// list. The setter recomputes LocalPath because the first pattern is the fallback source
        /// of its extension.
        /// </summary>
        public virtual String FileType
        {

            get
            {
                String value;
                if (TryGetPropertyValue<String>(SystemStrings.FILETYPE, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue<String>(SystemStrings.FILETYPE, value);
                SetLocalPath();
            }
        }


        public virtual Boolean OFFLINE_AVAILABLE
        {

            get
            {
                Boolean value;
                if (TryGetPropertyValue<Boolean>(SystemStrings.OFFLINE_AVAILABLE, out value))
                {
                    return value;
                }
                return false;
            }
            set
            {
                TrySetPropertyValue<Boolean>(SystemStrings.OFFLINE_AVAILABLE, value);

            }
        }
        #region CheckOut/CheckIn


        /// <summary>
        /// Tries the given extension first, then the extension of each file-type pattern in turn
        /// ("*.PDF" yields ".PDF"), stopping at the first successful delete. False means no
        /// candidate file could be removed.
        /// </summary>
        private Boolean InternalDeleteFile(DocumentTypes type, string extension)
        {
            Boolean result = false;

            if (!String.IsNullOrEmpty(extension))
            {
                result = Environment.FileSystem.DeleteFile(type, this.UID, extension);
            }

            if (!result)
            {
                if (!String.IsNullOrEmpty(this.FileType))
                {
                    String[] fileExtensions = this.FileType.Split(';');
                    if (fileExtensions != null)
                    {


                        foreach (String fe in fileExtensions)
                        {
                            if (Environment.FileSystem.DeleteFile(type, this.UID, Path.GetExtension(fe)))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Copies the original into the local folder, named as UID plus the original extension, and
        /// tells CopyFile not to overwrite. With overwriteExisting, an existing copy is first
        /// removed through DeleteLocalDocumentFile. If the before-delete check vetoes that, the old
        /// file stays, the copy is skipped and false is returned.
        /// </summary>
        private Boolean MakeFileLocal(Boolean overwriteExisting, IObjectUpdateInformation updateInformation = null)
        {
            Boolean result = false;

            if (!String.IsNullOrEmpty(this.FullPath))
            {

                String extension = Path.GetExtension(this.FullPath);
                String localFileName = this.UID.ToString() + extension;

                Boolean wasDeleted = false;

                if (overwriteExisting)
                {
                    if (Environment.FileSystem.FileExists(DocumentTypes.Document, this.UID, extension))
                    {
                       wasDeleted =  DeleteLocalDocumentFile();
                    }
                }


                if (!Environment.FileSystem.FileExists(DocumentTypes.Document, this.UID, extension))
                {
                    result = Environment.FileSystem.CopyFile(this.FullPath, DocumentTypes.Document, this.UID, extension, false);
                    // LocalPath is assigned even when the copy failed; the SetLocalPath call at
                    // the end recomputes it from the current flags anyway.
                    this.LocalPath = localFileName;

                    if (result)
                    {
                        // The available notification re-renders the thumbnail. When an older copy
                        // was replaced, the updated notification follows without rendering a
                        // second time.
                        InternalLocalFileDocumentIsAvailable(true, updateInformation);
                        if (wasDeleted)
                        {
                            InternalLocalFileDocumentUpdated(false);
                        }
                    }
                }
            }

            // Runs on every path, including an empty FullPath, so LocalPath matches the flags on
            // return.
            SetLocalPath();
            return result;
        }



        /// <summary>
        /// Deletes the local copy unless the before-delete check vetoes it. The no-longer-available
        /// notification fires only after a successful delete, not after a veto or when no file was
        /// found.
        /// </summary>
        protected virtual Boolean DeleteLocalDocumentFile()
        {
            Boolean result = false;


            if (InternalBeforeDeleteFile())
            {

                // The extension comes from the current FullPath; if that changed, the file-type
                // fallback in InternalDeleteFile may still find the old copy.
                String extension = Path.GetExtension(this.FullPath);

                result = InternalDeleteFile(DocumentTypes.Document, extension);

                if (result)
                {
                    InternalLocalFileDocumentNoLongerAvailable();
                }
            }

            return result;
        }

        protected override void InternalPrepareForSave(IObjectUpdateInformation updateInformation)
        {


            // Settles the local file before the base save. Deleted objects and non-local documents
            // lose their copy; local ones get one, replacing an existing copy only when the file
            // path has unsaved changes.
            if (this.IsDeleted)
            {
                DeleteLocalDocumentFile();
            }
            else
            {
                if (this.IsLocalDoc)
                {
                    MakeFileLocal(FullPathChanged(), updateInformation);

                }
                else
                {

                    DeleteLocalDocumentFile();
                }
            }

            base.InternalPrepareForSave(updateInformation);
        }

        protected override void OnPropertyValueValidating(BaseProperty property, object value, object oldValue, object originalValue, ref bool cancel)
        {
            // Extra checks run only when the base validation did not already cancel.
            base.OnPropertyValueValidating(property, value, oldValue, originalValue, ref cancel);
            if (!cancel)
            {
                String fileTypeName;
                if (Environment.TryGetSystemString(SystemStrings.FILETYPE, out fileTypeName))
                {
                    // The property is identified by the name the environment maps to the file-type
                    // system string.
                    if (fileTypeName == property.Name)
                    {
                        // A null value, or a property without a selection list, is accepted.
                        // Otherwise cancel is set and cleared only if some item's value equals the
                        // new value, so "*.DOC" is rejected unless an item holds exactly that
                        // string.
                        if (value != null && property.SelectiveList != null)
                        { 
                            // Prüfe ob Wert in Selektiereung vorhanden ist
                            cancel = true;
                            foreach (ISelectiveItem item in property.SelectiveList.Items())
                            {
                                if (item.Value.Equals(value))
                                {
                                    cancel = false;
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when the file-type property exists and has a selected entry in its list.
        /// </summary>
        internal Boolean IsFileTypeValid()
        {
            BaseProperty property;
            if (this.TryGetSystemProperty(SystemStrings.FILETYPE, typeof(Property<String>), out property))
            {
                return property.SelectedItem != null;
            }
            return false;
        }



        /// <summary>
        /// True when the stored file-path property is not saved, meaning it changed since the last
        /// save. A missing property counts as unchanged, so an existing local copy is kept.
        /// </summary>
        private Boolean FullPathChanged()
        {

            BaseProperty bp;
            if (this.TryGetSystemProperty(SystemStrings.FILEPATH, typeof(Property<String>), out bp))
            {

                return !bp.IsSaved();
            }

            return false;
        }

        /// <summary>
        /// Only an empty file type is filled in, using the local copy's path for local documents
        /// and the original path otherwise. An extension with no matching entry leaves FileType
        /// null.
        /// </summary>
        protected override void OnBeforeSave(ref bool cancel)
        {

            if (String.IsNullOrEmpty(this.FileType))
            {

                String documentFullPath = DocumentFullPath();
                if (!String.IsNullOrEmpty(documentFullPath))
                {
                    this.FileType = this.GetDefaultExtension(documentFullPath);
                }
            }
        }

        /// <summary>
        /// Reduces a selection entry's pattern list to its first extension without wildcard or
        /// dots. "*.PDF;*.XPS" gives "PDF", and "*.tar.gz" gives "targz" because every dot is
        /// removed. A null item, a non-string value or only empty tokens give null.
        /// </summary>
        public static String GetDefaultExtension(SelectiveItem fileType)
        {
            String result = null;
            if (fileType != null && fileType.Value != null && fileType.Value is String)
            {
                String extensions = (String)fileType.Value;
                if (extensions != null)
                {
                    String[] tokens = extensions.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    if (tokens.Length > 0)
                    {
                        String item = tokens.FirstOrDefault();
                        if (!String.IsNullOrWhiteSpace(item))
                        {
                            item = item.Replace("*", String.Empty);
                            item = item.Replace(".", String.Empty);
                            result = item;
                        }
                    }
                }
            }



            return result;
        }


        /// <summary>
        /// Maps a path to the selection-list value that contains its extension. "report.final.pdf"
        /// is split on every dot and keeps "pdf"; the code then searches for "*.PDF" in upper case
        /// and returns the whole matching value, such as "*.PDF;*.XPS". No dot, a trailing dot or
        /// no match returns null; exceptions are logged and also give null.
        /// </summary>
        private String GetDefaultExtension(string fullPath)
        {
            try
            {
                String[] tokens = fullPath.Split('.');
                if (tokens != null && tokens.Length > 1 && !String.IsNullOrEmpty(tokens.Last()))
                {
                    String searchFileTypeExtensions = "*." + tokens.Last().ToUpper();
                    BaseProperty ft;
                    if (this.TryGetSystemProperty(SystemStrings.FILETYPE, out ft) && ft.SelectiveList != null)
                    {
                        foreach (SelectiveItem item in ft.SelectiveList.Items())
                        {
                            if (item.Value != null && !String.IsNullOrEmpty(item.Value.ToString()))
                            {
                                String[] fromTypes = item.Value.ToString().Split(';');
                                if (fromTypes != null)
                                {
                                    foreach (String current in fromTypes)
                                    {
                                        if (current != null && current.ToUpper().Equals(searchFileTypeExtensions))
                                        {
                                            return item.Value.ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(5205, this, ex);
            }

            return null;
        }

        /// <summary>
        /// Formats as "Description &lt;&lt;status&gt;&gt;", for example "Invoice &lt;&lt;published:
        /// 42.pdf&gt;&gt;", or just "&lt;&lt;not published document&gt;&gt;" when the description
        /// is empty.
        /// </summary>
        public override string ToString()
        {
            string result = Description;

            string isLocaltext = TXT_NOT_PUBLISHED_DOC;
            if (IsLocalDoc)
            {
                isLocaltext = TXT_PUBLISHED + ": " + LocalPath;
            }

            if (result.Length > 0)
            {
                result = String.Format("{0} <<{1}>>", result, isLocaltext);
            }
            else
            {
                result = String.Format("<<{0}>>", isLocaltext);
            }

            return result;
        }
        #endregion


        #region Thumbnail

        /// <summary>
        /// An absent or null thumbnail property reads as an empty string, which Save treats as the
        /// signal to build one.
        /// </summary>
        public virtual String ThumbnailImage
        {

            get
            {

                BaseProperty p;

                if (TryGetSystemProperty(SystemStrings.THUMBNAIL, typeof(ByteStreamProperty<Image>), out p) && !p.IsNull())
                {

                    return ((ByteStreamProperty<Image>)p).Value;
                }

                return "";

            }
            set
            {
                BaseProperty p;
                // Assignment is silently ignored when the metaclass has no thumbnail property.
                if (TryGetSystemProperty(SystemStrings.THUMBNAIL, typeof(ByteStreamProperty<Image>), out p))
                {

                    ((ByteStreamProperty<Image>)p).Value = value;
                  
                }

            }
        }

        /// <summary>
        /// The path used for thumbnails and file-type detection: the local copy for local
        /// documents, the original location otherwise.
        /// </summary>
        public virtual String DocumentFullPath()
        {
            if (IsLocalDoc)
            {
                return LocalFullPath;
            }
            return this.FullPath;
        }

        /// <summary>
        /// Create thumbnail image
        /// </summary>
        public virtual void UpdateThumbnailImage()
        {
            
            BaseProperty p;
            // Renders a bitmap from the current document path through the file system and stores
            // it in the thumbnail property; without that property nothing happens.
            if (TryGetSystemProperty(SystemStrings.THUMBNAIL, typeof(ByteStreamProperty<Image>), out p))
            {

                ThumnailCreator tnCreator = new ThumnailCreator(Environment, DocumentFullPath());
                Bitmap thumbNail = tnCreator.CreateThumbnail(Environment.FileSystem);
                ((ByteStreamProperty<Image>)p).ReadFromObject(thumbNail);
            }

        }

     
        public override Boolean Save()
        {
            BaseProperty p;
            // A thumbnail is generated only when saving is allowed and none is stored yet. Later
            // saves keep the existing image unless UpdateThumbnailImage runs again, for instance
            // when a local copy becomes available.
            if (SaveAllowed() && String.IsNullOrEmpty(ThumbnailImage) && TryGetSystemProperty(SystemStrings.THUMBNAIL, typeof(ByteStreamProperty<Image>), out p))
            {
                UpdateThumbnailImage();
            }

            return base.Save();
        }

       


        /// <summary>
        /// Subscribers are notified first, then the two overridable hooks, all with the local full
        /// path; nothing is raised when that path is empty.
        /// </summary>
        protected virtual void InternalLocalFileDocumentIsAvailable(Boolean updateThumbnail = true, IObjectUpdateInformation updateInformation = null)
        {
            if (updateThumbnail)
            {
                UpdateThumbnailImage();
            }
            if (!String.IsNullOrEmpty(this.LocalFullPath))
            {
                if (LocalFileDocumentAvailable != null)
                {
                    LocalFileDocumentAvailable(this.LocalFullPath);
                }

                OnLocalFileDocumentIsAvailable(this.LocalFullPath);
                OnLocalFileDocumentAvailable(this.LocalFullPath,updateInformation);
            }

        }

        /// <summary>
        /// Same order as the available notification; the flag lets callers skip re-rendering the
        /// thumbnail.
        /// </summary>
        protected virtual void InternalLocalFileDocumentUpdated(Boolean updateThumbnail = true)
        {
            if (updateThumbnail)
            {
                UpdateThumbnailImage();
            }
            if (!String.IsNullOrEmpty(this.LocalFullPath))
            {
                if (LocalFileDocumenUpdated != null)
                {
                    LocalFileDocumenUpdated(this.LocalFullPath);
                }

                OnLocalFileDocumentUpdated(this.LocalFullPath);
            }

        }

        protected virtual void InternalLocalFileDocumentNoLongerAvailable()
        {

            // Fires unconditionally and without a path, because the local copy is already gone.
            if (LocalFileDocumentNoLongerAvailable != null)
            {
                LocalFileDocumentNoLongerAvailable();
            }
            OnLocalFileDocumentNoLongerAvailable();

        }

        /// <summary>
        /// Called before a document get deleted from filesystem
        /// </summary>
        protected virtual Boolean InternalBeforeDeleteFile()
        {
            // All subscribers share one CancelEventArgs, so the Cancel value left by the last
            // handler counts. The overridable hook then sees that value and may reverse it. True
            // means deletion may proceed.
            Boolean cancel = false;
            if (BeforeDeleteFile != null)
            {
                CancelEventArgs args = new CancelEventArgs();
                BeforeDeleteFile(this, args);
                cancel = args.Cancel;
            }

            OnBeforeDeleteFile(ref cancel);
            return !cancel;
        }
        #endregion

        #region eventlisteners

        /// <summary>
        /// A event listener fired if a local copy of this document is available
        /// </summary>
        [EventCustomizing(true)]
        protected virtual void OnLocalFileDocumentIsAvailable(string localFullPath)
        {
        }




        /// <summary>
        /// Listener called if document is checked out
        /// </summary>
        [EventCustomizing(true)]
        protected virtual void OnLocalFileDocumentAvailable(string localFullPath, IObjectUpdateInformation updateInformation)
        {

        }

        /// <summary>
        /// Listener called if document is updated
        /// </summary>
        [EventCustomizing(true)]
        protected virtual void OnLocalFileDocumentUpdated(string localFullPath)
        {

        }

        /// <summary>
        /// Listener called if document is no longer available as local copy
        /// </summary>
        [EventCustomizing(true)]
        protected virtual void OnLocalFileDocumentNoLongerAvailable()
        {

        }

        /// <summary>
        /// Listener called before file should be deleted
        /// </summary>
        [EventCustomizing(true)]
        protected virtual void OnBeforeDeleteFile(ref Boolean cancel)
        {

        }
        #endregion

    }
}
