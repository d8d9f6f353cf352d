/*
 * Adapts the DataProvider base class for a web client session. It swaps in a session-bound object
 * factory and wraps base lookups as awaitable methods. It also adds helpers for property access,
 * visible-property lists, sorting and document file names. Several wrappers share one pattern:
 * call a base lookup that may hand back a pending Task, await that Task if present, then repeat
 * the lookup without it to get the loaded result. Login goes through TryOnlineLogin or
 * ConnectAwaitable, which record the user name that LoginName reports, while signed-in state is
 * derived from Connected().
 */
namespace CYVIVEX.WebClient.DataProvider
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;

    using CYVIVEX.Abstract.Content;
    using CYVIVEX.DataProvider;
    using CYVIVEX.DataProvider.Classes.ContentFactory;
    using CYVIVEX.Library;
    using CYVIVEX.Library.Enum;
    using CYVIVEX.Library.Interfaces;
    using CYVIVEX.Service;
    using DataProvider = CYVIVEX.DataProvider.DataProvider;
    using IDataProvider = CYVIVEX.Library.Interfaces.IDataProvider;

    /// <summary>
    ///     This class provides an universal interface on cyvivex data source
    /// </summary>
    public class WebClientDataProvider : DataProvider, IDataProvider, IPasteManager
    {
        /// <summary>
        /// Stays empty until a login succeeds through TryOnlineLogin or ConnectAwaitable; only
        /// those two methods change it.
        /// </summary>
        private string m_loginName = string.Empty;

        /// <summary>
        /// The base gets nulls for its first three arguments and only the session ID, and the
        /// object factory it would use is then replaced by a DataServiceObjectFactory bound to the
        /// same session. The document storage is handed to the Kernel type rather than kept on this
        /// instance, so each new provider sets it again.
        /// </summary>
        public WebClientDataProvider(string sessionID, IDocumentStorage documentStorage) : base(null, null, null, sessionID)
        {
            // override std factory parent
            this.SetObjectFactory(new DataServiceObjectFactory(sessionID));
            CYVIVEX.Kernel.Kernel.SetDocumentStorage(documentStorage);
        }
        
        /// <summary>
        /// GetSignInStatus returns Success only when Connected() is true, so this is true exactly
        /// while the connection is up.
        /// </summary>
        public virtual bool IsSignedIn
        {
            get { return this.GetSignInStatus() == Microsoft.AspNet.Identity.Owin.SignInStatus.Success && Connected(); }
        }

        public virtual string LoginName
        {
            get
            {
                return this.m_loginName;
            }
        }

        public virtual async Task<byte[]> GetContentIcon(IWinXContent content)
        {
            // A custom image loaded by WebUtilities takes precedence. Otherwise the icon of the
            // content's meta definition is used, which is null when the definition is not found or
            // has no image.
            byte[] image = null;
            if (WebUtilities.TryLoadCustomImage(content, out image))
            {
                return image;
            }

            return await this.GetMetaDefinitionIcon(content.MetaUID);
        }

        public virtual async Task<bool> HasContentIcon(IWinXContent content)
        {
            byte[] image = null;
            // Only the custom image is checked, so this can return false while GetContentIcon
            // still returns the meta definition's icon.
            return WebUtilities.TryLoadCustomImage(content, out image);
        }

        public virtual async Task<byte[]> GetMetaDefinitionIcon(Guid metaUID)
        {
            var md = this.GetMetaDefinition(metaUID);
            return md?.Image;
        }

        public Microsoft.AspNet.Identity.Owin.SignInStatus GetSignInStatus()
        {
            if (!Connected())
            {
                return Microsoft.AspNet.Identity.Owin.SignInStatus.Failure;
            }

            return Microsoft.AspNet.Identity.Owin.SignInStatus.Success;
        }

        public virtual IList<IProperty> GetVisibleProperties(IWinXContent owner)
        {
            // A null owner or null Properties gives an empty list. Hidden properties are dropped,
            // and the rest are ordered by MetaProperty.Priority highest first, then by OrderID
            // ascending, then by Description.
            var result = new List<IProperty>();
            if ((owner != null) && (owner.Properties != null))
            {
                foreach (var prop in owner.Properties)
                {
                    if (prop.MetaProperty.Visibility != VisibilityState.Hidden)
                    {
                        result.Add(prop);
                    }
                }
            }

            return result.OrderByDescending(x => x.MetaProperty.Priority).ThenBy(x => x.MetaProperty.OrderID).ThenBy(x => x.MetaProperty.Description).ToList();
        }

        public virtual async Task<IList<IProperty>> GetVisibleProperties(Guid uid)
        {
            // A uid that resolves to no content gives null here, which the overload turns into an
            // empty list.
            IWinXContent owner = await this.GetContentWinX(uid);
            
            return this.GetVisibleProperties(owner);
        }

        public virtual byte[] GetThumbnailData(IWinXContent owner)
        {
            // Returns the bytes of the first property with ID "THUMBNAIL" that is an
            // IProperty<PngIconData> whose Value and inner Value are both non-null. A matching ID
            // without data does not stop the search, and null is returned when no property
            // qualifies.
            if (owner != null)
            {
                foreach (var prop in owner.Properties)
                {
                    if (prop != null)
                    {
                        if (prop.ID.Equals("THUMBNAIL"))
                        {
                            if (prop is IProperty<PngIconData>)
                            {
                                if (((IProperty<PngIconData>)prop).Value != null)
                                {
                                    if (((IProperty<PngIconData>)prop).Value.Value != null)
                                    {
                                        return ((IProperty<PngIconData>)prop).Value.Value;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }


        public virtual async Task<IWinXContent> GetContentWinX(Guid uid)
        {
            Task task;
            // The first call may return a Task that is still loading the object. If so, the first
            // result is discarded and, once the Task completes, the lookup is repeated through the
            // overload without the out parameter. GetChildrenInformation and GetRootObjectsWinX
            // use the same two-step pattern.
            var result = this.GetContentObject(uid, out task, false);
            if (task != null)
            {
                await task;
                result = this.GetContentObject(uid, false);
            }

            return result;
        }

        public virtual async Task<byte[]> LoadDocumentData(Guid documentId, bool forceLoad)
        {
            return await this.LoadDocument(documentId, forceLoad);
        }

        public virtual async Task<WebDataProviderResult> GetChildrenInformation(Guid uid, int displayStringIndex = 0)
        {
            WebDataProviderResult result = new WebDataProviderResult();

            Task task;
            var levelResult = this.GetNextContentLevel(uid, out task, null, true);
            if (task != null)
            {
                await task;
                levelResult = this.GetNextContentLevel(uid, null, true);
            }

            result.Children = new List<IWinXContent>();
            result.ChildDocuments = new List<IWinXContent>();

            // If the level is null, both lists stay empty and Root stays null.
            if (levelResult != null)
            {
                foreach (IWinXContent child in levelResult)
                {
                    if (child != null)
                    {
                        // The level can include the parent itself, which is put in Root rather
                        // than into either list.
                        if (child.UID.Equals(uid))
                        {
                            result.Root = child;
                            continue;
                        }
                        // Children that meet the file or URL document classification go to
                        // ChildDocuments, and everything else goes to Children.
                        if (this.GetClassificationManager().GetFileDocumentClassification().FullfilledBy(child) ||
                            this.GetClassificationManager().GetUrlDocumentClassification().FullfilledBy(child))
                        {
                            result.ChildDocuments.Add(child);
                            continue;
                        }

                        result.Children.Add(child);
                    }
                }

                result.ChildDocuments = this.SortContentByDisplayString(result.ChildDocuments, displayStringIndex);
                result.Children = this.SortContentByDisplayString(result.Children, displayStringIndex);
            }

            return result;
        }

        public IList<IWinXContent> SortContentByDisplayString(IList<IWinXContent> contentList, int displayStringIndex = 0)
        {
            IList<IWinXContent> result = null;
            try
            {
                // ToList runs the sort inside the try, so any exception from it makes the method
                // return the input list unsorted. This includes a displayStringIndex beyond a
                // content's DisplayStrings, and a null list is returned as null.
                result = contentList.OrderBy(c => c.DisplayStrings[displayStringIndex]).ToList();
            }
            catch
            {
                result = contentList;
            }

            return result;
        }
        
        public IList<IWinXContent> SortSortableContent(IList<IWinXContent> contentList, int displayStringIndex = 0)
        {
            // Contents meeting the sorted-item classification come first, ordered by GROUPID, then
            // ORDERID, then display string. The rest follow, ordered by display string only, and a
            // null list gives an empty result.
            IList<IWinXContent> left = new List<IWinXContent>();
            IList<IWinXContent> right = new List<IWinXContent>();
            if (contentList != null)
            {
                IList<ContentSortWrapper> leftSorters = new List<ContentSortWrapper>();
                foreach (var content in contentList)
                {
                    if (this.GetClassificationManager().GetSortedItemClassification().FullfilledBy(content))
                    {
                        int? orderId = this.GetPropertyValue<int?>(content, "ORDERID");
                        int? groupId = this.GetPropertyValue<int?>(content, "GROUPID");

                        // Missing ORDERID or GROUPID values become int.MaxValue, so those items
                        // sort after numbered ones. For example, groups 1 and 2 and a missing
                        // group sort as 1, 2, then missing.
                        ContentSortWrapper sorter = new ContentSortWrapper
                        {
                            Content = content,
                            OrderId = orderId.HasValue ? orderId.Value : int.MaxValue,
                            GroupId = groupId.HasValue ? groupId.Value : int.MaxValue
                        };
                  
                        leftSorters.Add(sorter);
                    }
                    else
                    {
                        right.Add(content);
                    }
                }

                // When a content has too few display strings for displayStringIndex, "zzzzzz" is
                // used as its key, placing it late within its group and order.
                left = leftSorters.OrderBy(ch => ch.GroupId).ThenBy(ch => ch.OrderId).ThenBy(ch => ch.Content.DisplayStrings.Length > displayStringIndex ? ch.Content.DisplayStrings[displayStringIndex] : "zzzzzz").Select(c => c.Content).ToList();
            }

            // Unsorted items fall back to their first display string when the index is out of
            // range.
            return left.Concat(right.OrderBy(c => c.DisplayStrings[displayStringIndex < c.DisplayStrings.Length ? displayStringIndex : 0])).ToList();
        }

        public int GetOrderId(IWinXContent content, string propertyId)
        {
            // A missing property, or one not typed as IProperty<int?>, yields int.MaxValue, which
            // matches the sort key used for missing ORDERID values.
            int? value = this.GetPropertyValue<int?>(content, propertyId);
            if (!value.HasValue)
            {
                return int.MaxValue;
            }

            return value.Value;
        }
        
        public virtual async Task<IList<IWinXContent>> GetRootObjectsWinX()
        {
            Task task;
            var result = this.GetRootObjects(out task);
            if (task != null)
            {
                await task;
                result = this.GetRootObjects();
            }

            return result;
        }

        public string GetDocumentFileName(IWinXContent document)
        {
            // FILETYPE wins. Only when it is blank is the extension taken from FULLPATH, or from
            // LOCALPATH if FULLPATH is blank too.
            string extensions = this.GetPropertyValue<string>(document, "FILETYPE");
            if (string.IsNullOrWhiteSpace(extensions))
            {
                string fullpath = this.GetPropertyValue<string>(document, "FULLPATH");
                if (string.IsNullOrWhiteSpace(fullpath))
                {
                    fullpath = this.GetPropertyValue<string>(document, "LOCALPATH");
                }

                if (!string.IsNullOrWhiteSpace(fullpath))
                {
                    // Extension from FileInfo includes the leading dot, e.g. ".pdf", which is
                    // removed here.
                    extensions = new FileInfo(fullpath).Extension.TrimStart('.');
                }
            }

            if (extensions != null)
            {
                // FILETYPE may hold a list in pattern form: for "*.pdf;*.doc" only the first entry
                // is kept and its "*." prefix is dropped, giving "pdf". An extension taken from a
                // path passes through unchanged.
                var exts = extensions.Split(';');
                extensions = exts[0];
                if (extensions.StartsWith("*.") && extensions.Length > 2)
                {
                    extensions = extensions.Substring(2, extensions.Length - 2);
                }
            }

            // The name is the content UID followed by "." and the extension, such as the UID plus
            // ".pdf", or the UID alone when no extension was found.
            return string.Format("{0}{1}{2}", document.UID.ToString(), !string.IsNullOrEmpty(extensions) ? "." : "", !string.IsNullOrEmpty(extensions) ? extensions : "");
        }

        public async Task<IList<IWinXContent>> GetContentListWinX(IList<Guid> idList)
        {
            IList<IWinXContent> list = new List<IWinXContent>();
            // Contents are fetched one after another, each awaited before the next. IDs that
            // resolve to null are left out, so the result can be shorter than idList but keeps its
            // order.
            foreach (var id in idList)
            {
                IWinXContent content = await this.GetContentWinX(id);
                if (content != null)
                {
                    list.Add(content);
                }
            }

            return list;
        }

        public async Task<IMetaDefinition> GetMetaDefinitionWinX(Guid uid)
        {
            return this.GetMetaDefinition(uid);
        }

        public async Task<IList<IMetaDefinition>> GetPossibleChildMetaDefinitionsWinX(IMetaDefinition metaDefinition)
        {
           // A null classification array is passed on as the filter.
           return await this.GetPossibleChildMetaDefinitionsWinX(metaDefinition, null);
        }


        public async Task<IList<IMetaDefinition>> GetPossibleChildMetaDefinitionsWinX(IMetaDefinition metaDefinition, CYVIVEX.Kernel.Classification.IClassification[] neededClassifications)
        {
            return this.GetPossibleChildren(metaDefinition, neededClassifications);
        }
        
        /// <summary>
        /// Sets the property value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="content">The content.</param>
        /// <param name="propId">The property id.</param>
        /// <param name="value">The value.</param>
        /// <returns>True, if operation was successful</returns>
        public bool SetPropertyValue<T>(IWinXContent content, string propId, T value)
        {
            // Only the first property with a matching ID is considered, compared case-sensitively.
            // If it is not an IProperty<T>, the method returns false without trying later matches.
            // On success, ValidationTS is set to the local time.
            if ((content != null) && (content.Properties != null) && (content.Properties.Count > 0))
            {
                var property = content.Properties.Where(x => x.ID.Equals(propId));
                if (property != null && property.Count() > 0)
                {
                    var prop = property.First() as IProperty<T>;
                    if (prop != null)
                    {
                        prop.Value = value;
                        prop.ValidationTS = DateTime.Now;
                        return true;
                    }
                }
            }

            return false;
        }

        private Guid? LoginUID
        {
            get
            {
                return null;
            }
        }

        public IProperty GetProperty(IWinXContent content, string propertyId)
        {
            // content must not be null; only a null Properties collection is handled, returning
            // null. IDs are compared with Equals, so the match is exact and case-sensitive.
            if (content.Properties != null)
            {
                foreach (var prop in content.Properties)
                {
                    if (prop.ID.Equals(propertyId))
                    {
                        return prop;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the value of a property in a generic way.
        /// </summary>
        /// <typeparam name="T">The type of the property contents</typeparam>
        /// <param name="content">The content.</param>
        /// <param name="propertyId">The property identifier.</param>
        /// <returns>The properties value if it exist, otherwise the default value.</returns>
        private T GetPropertyValue<T>(IWinXContent content, string propertyId)
        {
            var prop = this.GetProperty(content, propertyId);
            // The type test requires exactly IProperty<T>, so a property with another value type,
            // such as IProperty<int> when int? is asked, yields default(T).
            if (prop is IProperty<T>)
            {
                return ((IProperty<T>)prop).Value;
            }

            return default(T);
        }

        /// <summary>
        ///     This method tries to login the user, if a online data provider was selected.
        /// </summary>
        /// <param name="userName">The user's name</param>
        /// <param name="password">The password as plain text</param>
        /// <returns>The result of the login attempt</returns>
        public new LoginResult TryOnlineLogin(string userName, string password)
        {
            // Because this is declared with new, it only runs when called through a
            // WebClientDataProvider-typed reference. A call through a base-typed reference does
            // not record the login name. A null result or any non-success type leaves the name
            // unchanged.
            var result = base.TryOnlineLogin(userName, password);
            if (result != null)
            {
                if (result.Type == LoginResultType.Success)
                {
                    this.m_loginName = userName;
                }
            }

            return result;
        }

        /// <summary>
        /// The answer to the last login of ConnectAwaitable, which the login page shows when it failed.
        /// </summary>
        public LoginResult LastLoginResult { get; private set; }

        public async Task<bool> ConnectAwaitable(string userName, string password, ISyncHandlerSettings settings)
        {
            // Connect(settings) runs first, and the login is attempted whatever it returned. The
            // login result is kept in LastLoginResult either way.
            bool result = this.Connect(settings);
            var res = this.LastLoginResult = base.TryOnlineLogin(userName, password);
            result &= res.Type == LoginResultType.Success;
            // Only when both steps succeeded is the name recorded and the session connected in
            // online mode, and that last connect decides the return value.
            if (result)
            {
                this.m_loginName = userName;
                result = await this.Connect(userName, this.SessionId, password, SyncMode.Online);
            }

            return result;
        }

        /// <summary>
        /// Holds the keys that SortSortableContent orders by, with missing ORDERID and GROUPID
        /// values already replaced by int.MaxValue.
        /// </summary>
        private class ContentSortWrapper
        {
            public int OrderId { get; set; }

            public int GroupId { get; set; }

            public IWinXContent Content { get; set; }
        }
    }
}
