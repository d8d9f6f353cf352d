/*
 * Serves the content-list pages of one signed-in session by turning data from the session's data
 * provider into list view models and choosing a view for them. Most actions call
 * GenerateModel(Guid), which fetches a child-information result and hands it to
 * GenerateModel(WebDataProviderResult, ...); that overload fills in the owner, sorted and filtered
 * children, icons, file documents, back routes and query overrides. The actions then narrow the
 * offered child types and pick a plain or a dynamic view, depending on the
 * "client:DynamicPropertyEdit" setting. Creating actions build a temporary content object and
 * redirect to the property-list editor. Quick edits change one property and commit it through the
 * session's SyncManager. Shared state lives in the session (TemporaryGuid, TemporaryContent,
 * navigation and tree memories, the query cache) and in one static list of GUIDs read from
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Web;
using System.Web.Mvc;
using System.Net.Mime;
using System.Threading.Tasks;

using CYVIVEX.Library.Interfaces;
using CYVIVEX.Utility;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Abstract.Content;

using CYVIVEX.WebClient.Models;
using CYVIVEX.WebClient.DataProvider;
using CYVIVEX.WebClient.Config;
using CYVIVEX.Extensions.MetaExtensions;
using CYVIVEX.MRO.Classification;

namespace CYVIVEX.WebClient.Controllers
{
    /// <summary>
    /// Members used below but not declared here, such as SessionDataProvider, TemporaryContent,
    /// NavigationMemory, TreeMemory, QueryCache, IndexPath, DocumentIndexPath, DebugConnect and
    /// LoadCustomIconImage, come from CYVIVEXControllerBase.
    /// </summary>
    public class CYVIVEXContentListController : CYVIVEXControllerBase
    {
        #region Properties (17) 

        /// <summary>
        /// Holds the UID of a content object that Create has made but that is not yet saved. It is
        /// kept in session state under "TemporaryGuid", so it lasts from the Create request to the
        /// next list request. The next model built by GenerateModel drops that object from its
        /// children and then clears this value, so the object is hidden only once.
        /// </summary>
        private System.Guid? TemporaryGuid
        {
            get
            {
                // A missing session key yields null, which the cast turns into a Guid? with no
                // value.
                return (System.Guid?)Session["TemporaryGuid"];
            }
            set
            {
                Session["TemporaryGuid"] = value;
            }
        }

        /// <summary>
        /// Looked up from the kernel by session ID on every access, so each browser session
        /// commits, creates children and uploads files through its own sync manager.
        /// </summary>
        public CYVIVEX.Library.Interfaces.ISyncManager SyncManager
        {
            get
            {
                return CYVIVEX.Kernel.Kernel.GetSyncManager(this.Session.SessionID);
            }
        }

        /// <summary>
        /// The per-session data provider from the kernel. In this controller it is used only for
        /// deleting on the server; reads go through SessionDataProvider.
        /// </summary>
        public IDataProvider DataProvider
        {
            get
            {
                return CYVIVEX.Kernel.Kernel.GetDataProvider(this.Session.SessionID);
            }
        }

        private CYVIVEXPropertyListController mPropertyListController;
        /// <summary>
        /// Created lazily and reused for the rest of this controller instance. Dynamic models,
        /// display values and saving are delegated to it.
        /// </summary>
        public CYVIVEXPropertyListController PropertyListController
        {
            get
            {
                if (mPropertyListController == null)
                {
                    mPropertyListController = new CYVIVEXPropertyListController();
                    // The helper controller is made with new rather than by the MVC pipeline, so
                    // it has no request context of its own; SetTempSession gives it this
                    // controller's session, so it works on the same session state.
                    mPropertyListController.SetTempSession(this.Session);
                }
                return mPropertyListController;
            }
        }

        /// <summary>
        /// When the form carries "ContentList.OwnerUID", the bound model is replaced by one rebuilt
        /// from the server. The chosen child type then comes from that model or from the raw form
        /// field. If a type resolves, a new content object is created under the owner and the user
        /// is sent to the property editor with isNewContent=true. Otherwise the owner's list is
        /// shown again, or the root list when there is no owner.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken] 
        public async Task<ActionResult> Create(CYVIVEXContentListViewModel parentModel)
        {
            // Read straight from the form because a regenerated model is a fresh object and need
            // not carry the user's selection; the raw value serves as the fallback at the TryParse
            // below.
            String newchildMetaDefinition = Request.Form["ContentList.NewChildMetaDefinition"];
            System.Guid ownerGuid;
            if (Guid.TryParse(Request.Form["ContentList.OwnerUID"], out ownerGuid)) {
                // GenerateModel(Guid) returns a new model even when the provider finds nothing, so
                // after this line parentModel is not null.
                parentModel = await GenerateModel(ownerGuid);
            }

            if (parentModel != null) {            
                Guid metaGuid;
                // Guid.Empty is rejected so that an empty selection in the form does not create
                // anything.
                if (Guid.TryParse(parentModel.NewChildMetaDefinition ?? newchildMetaDefinition, out metaGuid) && !metaGuid.Equals(Guid.Empty))
                {
                    IMetaDefinition md = await SessionDataProvider.GetMetaDefinitionWinX(metaGuid);
                    if (md != null)
                    {
                        // Create new content object
                        TemporaryContent = SessionDataProvider.CreateNewContentObject(md, parentModel.OwnerUID);
                        // Remembered so that the list built after the editor returns leaves out
                        // this not-yet-saved object.
                        TemporaryGuid = TemporaryContent.UID;
                        // The configured index (default 0) picks which of the new object's display
                        // strings becomes the back-route title, so the editor can link back to the
                        // owner.
                        int stringIndex = WebConfigHelper.GetInteger("client:DisplayStringIndex", 0);
                        NavigationMemory.AddBackRoute(TemporaryContent.UID, TemporaryContent.DisplayStrings[stringIndex], parentModel.OwnerUID, null, false); // new route as element of backRouteItem (with title etc.) from parentModel

                        return RedirectToAction("Edit", "CYVIVEXPropertyList", new { uid = TemporaryContent.UID, isNewContent = true, parentUid = parentModel.OwnerUID });
                    }
                }

                // When the setting is absent it counts as false here, so the plain Index is shown.
                if (CYVIVEX.WebClient.Config.WebConfigHelper.GetBool("client:DynamicPropertyEdit", false))
                {
                    return await DynamicIndex(parentModel.OwnerUID);
                }
                return await Index(parentModel.OwnerUID);
            }

            //No OwnerUID given use root View.
            if (CYVIVEX.WebClient.Config.WebConfigHelper.GetBool("client:DynamicPropertyEdit", false))
            {
                return await DynamicRoot();
            }
            return await Root();
        }

        /// <summary>
        /// A single hit is opened as the owner, so its children are listed. Several hits become a
        /// flat list with no owner. In dynamic mode the model is wrapped by the property-list
        /// controller and given an owner model. When nothing is found, the list of ownerUID is
        /// shown instead.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult> Search(String criterion, Guid? ownerUID)
        {
            // Connects the session first when a provider exists but is not yet signed in, so the
            // search runs with a session.
            if (SessionDataProvider != null && !SessionDataProvider.IsSignedIn) {
                await this.DebugConnect();
            }

            IList<IWinXContent> searchObjects = await ScanManager.SearchObjectsByIDMarkerAwaitable(criterion);

            if (searchObjects != null && searchObjects.Count > 0)
            {
                CYVIVEXContentListViewModel model = null;
                if (searchObjects.Count == 1)
                {
                    // Example: searching a marker that matches one object shows that object's
                    // children with the object as owner, not a one-row list.
                    model = await GenerateModel(searchObjects[0].UID);
                }
                else
                {
                    // With no owner, this model gets no child types, properties or back routes;
                    // only the items, icons and descriptions are filled.
                    model = await GenerateModel(searchObjects,false);
                }
          
                if (CYVIVEX.WebClient.Config.WebConfigHelper.GetBool("client:DynamicPropertyEdit", false))
                {
                    CYVIVEXDynamicContentListViewModel dynModel = await PropertyListController.GenerateDynamicModel(model);
                    if (dynModel.Owner != null) //Necesarry for Dynamic edit ContentList where owner must be known.
                    {
                        // The owner model shares the same navigation route list object, so both
                        // show the same trail.
                        dynModel.OwnerModel = await CYVIVEXContentController.GenerateModel(dynModel.Owner, SessionDataProvider);
                        dynModel.OwnerModel.NavigationRouteItems = dynModel.NavigationRouteItems;
                    }
                    return View("../CYVIVEXContentList/" + IndexPath, dynModel);
                }

                return View("../CYVIVEXContentList/" + IndexPath, model);
            }
          
            //nothing found
            if (CYVIVEX.WebClient.Config.WebConfigHelper.GetBool("client:DynamicPropertyEdit", false))
            {
                return await DynamicIndex(ownerUID);
            }
            return await Index(ownerUID);
        }

        /// <summary>
        /// Makes a new content object of type metaUid under parentUid and sends it to the property
        /// editor, as Create does, but from a GET link. The parent must exist on the server first.
        /// Unlike Create, it does not set TemporaryGuid, so the new object is not filtered out of
        /// the next list. If any step fails, the parent's list is shown.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> CreateRedlineDocument(Guid? parentUid, Guid? metaUid, Guid? backUid)
        {
            if (SessionDataProvider != null && !SessionDataProvider.IsSignedIn) {
                await this.DebugConnect();
            }

            if (parentUid.HasValue) {
                if (await SessionDataProvider.GetContentWinX(parentUid.Value) != null) {
                    IMetaDefinition md = await SessionDataProvider.GetMetaDefinitionWinX(metaUid.Value);
                    if (md != null)
                    {
                        TemporaryContent = SessionDataProvider.CreateNewContentObject(md, parentUid);
                        int stringIndex = CYVIVEX.WebClient.Config.WebConfigHelper.GetInteger("client:DisplayStringIndex", 0);
                        NavigationMemory.AddBackRoute(TemporaryContent.UID, TemporaryContent.DisplayStrings[stringIndex], parentUid, null, false); // new route as element of backRouteItem (with title etc.)

                        return RedirectToAction("Edit", "CYVIVEXPropertyList", new { uid = TemporaryContent.UID, isNewContent = true, parentUid = parentUid });
                    }
                }
            }

            // Failure case: Show document list:
            return await Index(parentUid);
        }

        /// <summary>
        /// Shows an owner's file documents. Redlined child documents are fetched only when
        /// "client:PreviewRedlinedDocuments" is on. The offered child types are swapped for the
        /// file-document types, so the create menu here offers only document kinds.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> DocumentIndex(Guid? uid, bool? backToParent)
        {
            if (uid.HasValue) {
                bool prevRedliningDocs = CYVIVEX.WebClient.Config.WebConfigHelper.GetBool("client:PreviewRedlinedDocuments", false);
                CYVIVEXContentListViewModel model = await GenerateModel(uid.Value, null, prevRedliningDocs);
                //should return a view if all properties are Priority High and we have document childs in the folder
                if (model != null)
                {
                    int stringIndex = WebConfigHelper.GetInteger("client:DisplayStringIndex", 0);
                    if (model.Owner != null) {
                        // A back link to the owner is added unless backToParent is explicitly
                        // true; null counts as false.
                        if (backToParent == null || (backToParent != null && backToParent == false)) {
                            // The index falls back to 0 when the configured index is past the end;
                            // for example, index 2 on an owner with two display strings uses the
                            // first one.
                            model.NavigationRouteItems.Add(new NavigationInfo() { 
                                BackUID = model.Owner.UID, 
                                BackName = model.Owner.DisplayStrings[(stringIndex < model.Owner.DisplayStrings.Length) ? stringIndex : 0]
                            });
                        }
                    }

                    // Replaces the general child types with the file-document ones in place; the
                    // view reads PossibleChildMetaDefinitions.
                    model.PossibleChildMetaDefinitions = model.PossibleFileDocumentChildMetaDefinitions;

                    return View("../CYVIVEXContentList/DocumentIndex", model);
                }
            }

            //No OwnerUID given use root View.
            return await Root();
        }

        /// <summary>
        /// The dynamic counterpart of DocumentIndex. It adds the same back link and narrows the
        /// child types on the inner ContentList, then passes the model through the property-list
        /// controller before rendering DynamicDocumentIndex.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> DynamicDocumentIndex(Guid? uid, bool? backToParent)
        {
            if (uid.HasValue) {
                //should return a view if all properties are Priority High and we have document childs in the folder
                bool prevRedliningDocs = CYVIVEX.WebClient.Config.WebConfigHelper.GetBool("client:PreviewRedlinedDocuments", false);
                CYVIVEXDynamicContentListViewModel model = (CYVIVEXDynamicContentListViewModel)await GenerateModel(uid.Value, null, prevRedliningDocs);
                if (model != null)
                {
                    int stringIndex = WebConfigHelper.GetInteger("client:DisplayStringIndex", 0);
                    if (model.Owner != null) {
                        if (backToParent == null || (backToParent != null && backToParent == false)) {
                            model.NavigationRouteItems.Add(new NavigationInfo() { 
                                BackUID = model.Owner.UID, 
                                BackName = model.Owner.DisplayStrings[(stringIndex < model.Owner.DisplayStrings.Length) ? stringIndex : 0]
                            });
                        }
                    }
                    model.ContentList.PossibleChildMetaDefinitions = model.ContentList.PossibleFileDocumentChildMetaDefinitions;
                    CYVIVEXDynamicContentListViewModel dynModel = await PropertyListController.GenerateDynamicModel(model);

                    return View("../CYVIVEXContentList/DynamicDocumentIndex", dynModel);
                }
            }

            //No OwnerUID given use root View.
            return await Root();
        }

        /// <summary>
        /// Sends a document's bytes, or redirects when the document is a URL document. The null
        /// return tells MVC to execute no result, because SendDocumentResponse has already written
        /// and ended the response.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> DownloadDocument(Guid? documentId, bool? inline)
        {
            IWinXContent docContent = await SessionDataProvider.GetContentWinX(documentId.Value);

            if (docContent != null) {

                string url; //If URLDocument is detected
                // A redirect happens only when the object has the URL-document classification and
                // a URL can actually be read from it; otherwise the stored bytes are sent.
                if (SessionDataProvider.GetClassificationManager().GetUrlDocumentClassification().FullfilledBy(docContent)
                    && SessionDataProvider.GetClassificationManager().GetUrlDocumentClassification().TryGetUrl(docContent, out url)) { //redirect to the URL
                    return Redirect(url);
                }

                await SendDocumentResponse(docContent, inline);
            }
            return null;
        }

        /// <summary>
        /// Loads the document's bytes and writes them as application/octet-stream with a
        /// Content-Disposition header holding the file name, size and inline flag. When the
        /// provider returns no data, nothing is written and the caller's null result leaves an
        /// empty response.
        /// </summary>
        async Task SendDocumentResponse(IWinXContent docContent, bool? inline)
        {
            await Task.Delay(0);
            byte[] binaryData = await SessionDataProvider.LoadDocumentData(docContent.UID, true);
            if (binaryData != null)
            {
                // Inline unless inline is explicitly false: null or true opens the file in the
                // browser, false makes it an attachment download.
                ContentDisposition cnDisp = new ContentDisposition
                {
                    FileName = SessionDataProvider.GetDocumentFileName(docContent),
                    Inline = (inline == null || inline.Value == true) ? true : false,
                    Size = binaryData.Length,
                };

                // Buffering keeps the headers and body together until Response.End sends them.
                Response.BufferOutput = true;
                Response.ContentType = "application/octet-stream";
                Response.AppendHeader("Content-Disposition", cnDisp.ToString());
                Response.BinaryWrite(binaryData);
                // Ends the request, so nothing the calling action does after this adds to the file
                // bytes.
                Response.End();
            }
        }

        /// <summary>
        /// Stores an uploaded file as a new file-document child of ownerId, with the file's
        /// extension in FILETYPE and the form text in DESCR. The first child type of the owner's
        /// type that carries the file-document classification is used. The bytes are written to
        /// local storage, the child is created on the server and the file is uploaded. The owner's
        /// list is then rebuilt and shown in the document view.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken] 
        public async Task<ActionResult> FileDocumentUpload(HttpPostedFileBase @file, Guid? ownerId, String description)
        {
            if (ownerId != null && @file != null && !String.IsNullOrEmpty(@file.FileName))
            {
                // The extension keeps its dot: "report.pdf" gives ".pdf".
                String fileType = Path.GetExtension(@file.FileName);

                IWinXContent owner = await SessionDataProvider.GetContentWinX(ownerId.Value);

                if (owner != null)
                {
                    byte[] data = null;
                    String fileName = Path.GetFileName(@file.FileName);

                    // An unreadable or empty stream leaves data null, so no object is created, but
                    // the list is still rebuilt below.
                    if (@file.InputStream != null && @file.InputStream.CanRead && @file.InputStream.Length > 0)
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            @file.InputStream.CopyTo(ms);
                            data = ms.ToArray();
                        }
                    }

                    if (data != null)
                    {
                        IMetaDefinition fileDocMD = null;

                        // Decide Meta Definition
                        IMetaDefinition parentMd = await SessionDataProvider.GetMetaDefinitionWinX(owner.MetaUID);
                        // Only child types of the owner's type that carry the file-document
                        // classification qualify.
                        IList<IMetaDefinition> possibleMds = await SessionDataProvider.GetPossibleChildMetaDefinitionsWinX(parentMd, new IClassification[] { SessionDataProvider.GetClassificationManager().GetFileDocumentClassification() });
                        if (possibleMds != null && possibleMds.Count > 0)
                        {
                            // When several document types are allowed, the first one returned is
                            // used.
                            fileDocMD = possibleMds.First();
                            IWinXContent cont = SessionDataProvider.CreateNewContentObject(fileDocMD, ownerId);
                            if (cont != null)
                            {
                                SessionDataProvider.SetPropertyValue<string>(cont, "FILETYPE", fileType);
                                SessionDataProvider.SetPropertyValue<string>(cont, "DESCR", description);
                            }
                            // The file goes into the session's document storage, where the upload reads it.
                            await SessionDataProvider.WriteFile(cont.UID, data);
                            // CreateChild runs before UploadFile, so the new object is registered
                            // under the owner on the server before its file is sent.
                            await this.SyncManager.CreateChild(cont.UID, ownerId.Value, false);
                            await this.SyncManager.UploadFile(cont.UID);
                        }
                    }
                }
            }

            await Task.Delay(2000);//wait for the wcf sync; otherwise we deliver the old model

            CYVIVEXContentListViewModel model = await GenerateModel(ownerId.Value);
            return View(DocumentIndexPath, model);
        }

        /// <summary>
        /// Static, so one list is shared by all sessions and requests. It is filled from
        /// configuration on first use and not re-read afterwards.
        /// </summary>
        private static List<Guid> mDirectEditGuids;

        private List<Guid> DirectEditGuids
        {
            get
            {
                if (mDirectEditGuids == null)
                {
                    mDirectEditGuids = new List<Guid>();

                    // The setting is a semicolon-separated list of GUIDs; entries that do not
                    // parse are dropped. For example, "a valid GUID;xyz" yields a list of one.
                    String sGuids = CYVIVEX.WebClient.Config.WebConfigHelper.GetString("client:DirectPropertyEditIDs", "");

                    if (!String.IsNullOrEmpty(sGuids))
                    {
                        foreach (String s in sGuids.Split(new char[] { ';' }))
                        {
                            Guid directEditGuid;
                            if (Guid.TryParse(s, out directEditGuid))
                            {
                                mDirectEditGuids.Add(directEditGuid);
                            }
                        }
                    }
                }
                return mDirectEditGuids;
            }
        }

        /// <summary>
        /// The GET entry point for the dynamic list. It forwards with checkShowProperties=true, so
        /// owners that should open as a property form are redirected to the editor.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> DynamicIndex(Guid? uid, int? page = null, Guid? sortingMetaPropertyUID = null, bool? sortAscending = null, int? previousVersion = null, bool? queryEval = null)
        {
            return await DynamicIndex2(uid, page, sortingMetaPropertyUID, sortAscending, previousVersion, true, queryEval);
        }

        /// <summary>
        /// Builds the dynamic list of one owner. Owners in DirectEditGuids, or owners with the
        /// show-properties classification, are first redirected to the property editor (skipped
        /// when queryEval is true). It then retries while a query owner has no results or while the
        /// owner still has the version the caller saw. It marks the file-document child types and
        /// wraps the model through the property-list controller. The document view is used when the
        /// owner has only file documents.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> DynamicIndex2(Guid? uid, int? page = null, Guid? sortingMetaPropertyUID = null, bool? sortAscending = null, int? previousVersion = null, bool? checkShowProperties = false, bool? queryEval = false)
        {
            await Task.Delay(100);
            if (uid.HasValue)
            {
                #region Look for Properties
                // The direct-edit check runs before any model is built, so listed owners never
                // load their children here.
                if (checkShowProperties.HasValue && checkShowProperties.Value) {
                    if (queryEval == null || (queryEval != null && queryEval == false)) {
                        if(DirectEditGuids.Contains(uid.Value))
                        {
                            // parentUid is the owner itself, so the editor's back link returns to
                            // this owner.
                            return RedirectToAction("../CYVIVEXPropertyList/Edit", new { uid = uid, isNewContent = false, parentUid = uid });
                        }

                    }
                }
                #endregion

                // Without sortAscending the direction stays null, and GenerateModel then applies
                // no property sort.
                ListSortDirection? lsd = null;
                if (sortAscending.HasValue)
                {
                    lsd = sortAscending.Value ? ListSortDirection.Ascending : ListSortDirection.Descending;
                }

                CYVIVEXContentListViewModel model = await GenerateModel(uid.Value, null, false, sortingMetaPropertyUID, lsd);
                int retries = 0;
                // A query owner with no results gets up to five rebuilds, one second apart.
                // retries++ < 5 passes for 0 through 4, so results arriving after about 2.5 s
                // appear on the third rebuild and the wait ends at about 5 s.
                while (model.OwnerIsQuery && model != null && model.ContentItems.Count == 0 && (retries++ < 5))
                {
                    await Task.Delay(1000);
                    model = await GenerateModel(uid.Value, null, false, sortingMetaPropertyUID, lsd);
                }

                #region Check and Redirect To Properties
                if (checkShowProperties.HasValue && checkShowProperties.Value) {
                    if (queryEval == null || (queryEval != null && queryEval == false)) {
                        // An owner with the show-properties classification opens as a property
                        // form instead of a list. This check needs the loaded owner, so it comes
                        // after the model is built.
                        if (model != null && model.Owner != null && SessionDataProvider.GetClassificationManager().GetShowPropertiesClassification().FullfilledBy(model.Owner))
                        {
                            return RedirectToAction("../CYVIVEXPropertyList/Edit", new { uid = uid, isNewContent = false, parentUid = uid });
                        }
                    }
                }
                #endregion

                // previousVersion is the owner version the caller saw before an edit. While the
                // rebuilt owner still has that version, the model is rebuilt 500 ms later: once
                // for query owners and three times otherwise, since retry-- > 0 passes for 3, 2
                // and 1.
                int retry = (model.OwnerIsQuery) ? 1 : 3; //Retry because of async loading obj timestamp
                while (previousVersion.HasValue && model != null && model.Owner != null && model.Owner.Version == previousVersion.Value && retry-- > 0)
                {
                    await Task.Delay(500);
                    model = await GenerateModel(uid.Value, null, false, sortingMetaPropertyUID, lsd);
                }
                
                if (model != null)
                {
                    if (model.PossibleChildMetaDefinitions != null)
                    {
                        // Unlike Index, this keeps the full child-type list and stores only the
                        // file-document subset in PossibleFileDocumentChildMetaDefinitions, so the
                        // dynamic view can offer both.
                        List<IMetaDefinition> onlyChilds = new List<IMetaDefinition>();
                        foreach (IMetaDefinition md in model.PossibleChildMetaDefinitions) {
                            if (SessionDataProvider.GetClassificationManager().GetFileDocumentClassification().DefinedBy(md)) {
                                onlyChilds.Add(md);
                            }
                        }
                        model.PossibleFileDocumentChildMetaDefinitions = onlyChilds;
                    }

                    if (sortingMetaPropertyUID.HasValue)
                    {
                        IMetaProperty mpOrderBy = null;
                        foreach (CYVIVEXContentViewModel cvMo in model.ContentItems)
                        {
                            foreach (IProperty prop in cvMo.Content.Properties)
                            {
                                if (prop.MetaProperty.UID.Equals(sortingMetaPropertyUID))
                                {
                                    mpOrderBy = prop.MetaProperty; break;
                                }
                            }
                            if (mpOrderBy != null) { break; }
                        }
                    }

                    CYVIVEXDynamicContentListViewModel dynModel = await PropertyListController.GenerateDynamicModel(model);

                    // The owner model shares the dynamic model's route list, so the owner header
                    // and the list show the same trail.
                    if (dynModel != null && dynModel.Owner != null)
                    {
                        dynModel.OwnerModel = await CYVIVEXContentController.GenerateModel(dynModel.Owner, SessionDataProvider);
                        dynModel.OwnerModel.NavigationRouteItems = dynModel.NavigationRouteItems;
                    }

                    // An owner with no ordinary children but some file documents is shown with the
                    // document view instead of an empty list.
                    if (model.ContentItems.Count == 0 && model.FileDocuments != null && model.FileDocuments.Count > 0)
                    {
                        return View("../CYVIVEXContentList/" + DocumentIndexPath, dynModel);
                    }

                    return View("../CYVIVEXContentList/" + IndexPath, dynModel);
                }
            }
            
            //No OwnerUID given use root View.
            return await DynamicRoot();
        }

        /// <summary>
        /// The plain list of one owner. It applies the same version-wait as DynamicIndex2, three
        /// rebuilds 500 ms apart, and removes the file-document types from the offered child types,
        /// since documents are added through the document view. With no uid it falls back to Root.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> Index(Guid? uid, int? page = null, Guid? sortingMetaPropertyUID = null, bool? sortAscending = null, int? previousVersion = null)
        {
            await Task.Delay(500);
            if (uid.HasValue) {

                ListSortDirection? lsd = null;
                if (sortAscending.HasValue) {
                    lsd = sortAscending.Value ? ListSortDirection.Ascending : ListSortDirection.Descending;
                }

                CYVIVEXContentListViewModel model = await GenerateModel(uid.Value, null, false, sortingMetaPropertyUID, lsd);
                
                int retry = 3; //Retry because of async loading obj timestamp
                // Three rebuilds at most, about 1.5 s in all; after that the last model is shown
                // even if the version has not moved.
                while (previousVersion.HasValue && model != null && model.Owner != null && model.Owner.Version == previousVersion.Value && retry-- > 0) {
                    await Task.Delay(500);
                    model = await GenerateModel(uid.Value, null, false, sortingMetaPropertyUID, lsd);
                }
                
                if (model != null)
                {
                    if (model.PossibleChildMetaDefinitions != null)
                    {
                        List<IMetaDefinition> onlyChilds = new List<IMetaDefinition>();
                        foreach (IMetaDefinition md in model.PossibleChildMetaDefinitions) {
                            if (!SessionDataProvider.GetClassificationManager().GetFileDocumentClassification().DefinedBy(md)) {
                                onlyChilds.Add(md);
                            }
                        }
                        // Afterwards the create menu offers only non-document types; for example,
                        // a folder type that allows "Drawing" (a file document) and "Subfolder"
                        // offers only "Subfolder" here.
                        model.PossibleChildMetaDefinitions = onlyChilds;
                    }

                    if (sortingMetaPropertyUID.HasValue)
                    {
                        IMetaProperty mpOrderBy = null;
                        foreach (CYVIVEXContentViewModel cvMo in model.ContentItems)
                        {
                            foreach (IProperty prop in cvMo.Content.Properties)
                            {
                                if (prop.MetaProperty.UID.Equals(sortingMetaPropertyUID))
                                {
                                    mpOrderBy = prop.MetaProperty; break;
                                }
                            }
                            if (mpOrderBy != null) { break; }
                        }
                    }

                    // Chooses the document view only when there are no ordinary children and at
                    // least one file document.
                    if (model != null && model.ContentItems != null && model.FileDocuments != null && model.ContentItems.Count == 0 && model.FileDocuments.Count > 0)
                    {
                        return View("../CYVIVEXContentList/DocumentIndex", model);
                    }

                    return View("../CYVIVEXContentList/Index", model);
                }
            }

            //No OwnerUID given use root View.
            return await Root();
        }

        /// <summary>
        /// Filters one owner's children by display string. GenerateModel keeps only children whose
        /// configured display string starts with filterText (a case-sensitive prefix match).
        /// Without an owner, Root filters with Contains instead, so "um" finds "Pump" at the root
        /// but not under an owner. File-document child types are removed as in Index.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken] 
        public async Task<ActionResult> FilterIndex(Guid? ownerUID, String filterText, int? page = null)
        {          
            if (ownerUID.HasValue)
            {
                CYVIVEXContentListViewModel model = await GenerateModel(ownerUID.Value, filterText);

                if (model != null)
                {
                    if (model.PossibleChildMetaDefinitions != null)
                    {
                        List<IMetaDefinition> onlyChilds = new List<IMetaDefinition>();
                        foreach (IMetaDefinition md in model.PossibleChildMetaDefinitions)
                        {
                            if (!SessionDataProvider.GetClassificationManager().GetFileDocumentClassification().DefinedBy(md))
                            {
                                onlyChilds.Add(md);
                            }
                        }
                        model.PossibleChildMetaDefinitions = onlyChilds;
                    }

                    return View("../CYVIVEXContentList/" + IndexPath, model);
                }
            }

            //No OwnerUID given use root View.
            return await Root(filterText);
        }

        /// <summary>
        /// Shows the BulkEditor view for an owner's children, unfiltered, with the file-document
        /// child types removed as in Index.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> BulkEditor(Guid? uid, int? page = null)
        {
            if (uid.HasValue) {

                CYVIVEXContentListViewModel model = await GenerateModel(uid.Value, null);

                if (model != null)
                {
                    if (model.PossibleChildMetaDefinitions != null)
                    {
                        List<IMetaDefinition> onlyChilds = new List<IMetaDefinition>();
                        foreach (IMetaDefinition md in model.PossibleChildMetaDefinitions)
                        {
                            if (!SessionDataProvider.GetClassificationManager().GetFileDocumentClassification().DefinedBy(md))
                            {
                                onlyChilds.Add(md);
                            }
                        }
                        model.PossibleChildMetaDefinitions = onlyChilds;
                    }

                    return View("../CYVIVEXContentList/BulkEditor", model);
                }
            }

            //No OwnerUID given use root View.
            return await Root();
        }

        //-- Task updating

        protected async Task<bool> Commit(IWinXContent c) {
            // Commits one content object through the session's SyncManager, wrapped in a one-item
            // list. Any exception is swallowed and reported as false, which callers use to decide
            // whether to show the parent's list.
            try {
                List<IWinXContent> lead = new List<IWinXContent>();
                lead.Add(c);
                await SyncManager.Commit(lead, false);
                return true;
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Writes a numeric progress value onto a task object and, on a successful commit, shows
        /// the parent's list. The property is looked up by ID from
        /// "client:AlternativeTaskProgressID", which defaults to "VALUE"; only when that setting is
        /// null or empty does the progress-reporting classification choose the property. If the
        /// property is not a double? property, nothing is changed and the root list is shown.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> ReportValue(Guid? uid, double? reportedValue, Guid? parentUid) {
            string alternativeTaskProgressID = WebConfigHelper.GetString("client:AlternativeTaskProgressID", "VALUE");
            if (uid.HasValue) {
                IWinXContent content = await SessionDataProvider.GetContentWinX(uid.Value);
                IProperty propToSet = null;
                if (!String.IsNullOrEmpty(alternativeTaskProgressID)) {
                    propToSet = content.Properties.FirstOrDefault(p => p.ID.Equals(alternativeTaskProgressID));
                } else {
                    propToSet = SessionDataProvider.GetClassificationManager().GetProgressReportingClassification().TaskRelevantProperty(content);
                }

                if (propToSet is IProperty<double?>) {
                    (propToSet as IProperty<double?>).Value = reportedValue;
                    // The validation timestamp is set to the local server time of the report,
                    // together with the value.
                    propToSet.ValidationTS = DateTime.Now;
                    if (await Commit(content) && parentUid.HasValue) {
                        CYVIVEXContentListViewModel model = await GenerateModel(parentUid.Value);
                        if (model != null) {
                            return View("../CYVIVEXContentList/" + IndexPath, (CYVIVEXDynamicContentListViewModel)model);
                        }
                    }
                }
            }

            //No OwnerUID given use root View.
            return await Root();
        }

        /// <summary>
        /// The Boolean counterpart of ReportValue: the same lookup of the property and the same
        /// commit. The parent's model is wrapped in a new dynamic model through its constructor.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> ReportBoolValue(Guid? uid, Boolean? reportedValue, Guid? parentUid) {
            string alternativeTaskProgressID = WebConfigHelper.GetString("client:AlternativeTaskProgressID", "VALUE");
            if (uid.HasValue) {
                IWinXContent content = await SessionDataProvider.GetContentWinX(uid.Value);
                IProperty propToSet = null;
                if (!String.IsNullOrEmpty(alternativeTaskProgressID)) {
                    propToSet = content.Properties.FirstOrDefault(p => p.ID.Equals(alternativeTaskProgressID));
                } else {
                    propToSet = SessionDataProvider.GetClassificationManager().GetProgressReportingClassification().TaskRelevantProperty(content);
                }

                // Only a property typed as bool? is set; for any other type nothing is committed
                // and the root list is shown.
                if (propToSet is IProperty<Boolean?>) {
                    (propToSet as IProperty<Boolean?>).Value = reportedValue;
                    propToSet.ValidationTS = DateTime.Now;
                    if (await Commit(content) && parentUid.HasValue) {
                        CYVIVEXDynamicContentListViewModel model = new CYVIVEXDynamicContentListViewModel(await GenerateModel(parentUid.Value));
                        if (model != null) {
                            return View("../CYVIVEXContentList/" + IndexPath, model);
                        }
                    }
                }
            }

            //No OwnerUID given use root View.
            return await Root();
        }

        #endregion Properties 

        #region Methods (8) 

        /// <summary>
        /// Deletes the owner of the model built for uid on the server. On success it redirects to
        /// the list of the model's NavigateBackItem, the entry the user came from. A failed or
        /// impossible delete shows the root list.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Delete(Guid? uid)
        {
            if (uid.HasValue)
            {
                CYVIVEXContentListViewModel model = await GenerateModel(uid.Value);
                if (model.Owner != null && DataProvider.DeleteOnServer(model.Owner)) {
                    return RedirectToAction(IndexPath, "CYVIVEXContentList", new { uid = model.NavigateBackItem.BackUID });
                }
            }
            return await Root();
        }

        /// <summary>
        /// Starts adding a document to an owner: the first file-document child type is used to
        /// create a temporary object, a back route to the owner is recorded, and the user is sent
        /// to the property editor. TemporaryGuid is not set here. Owners without document types
        /// fall back to the root list.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> AddDocument(Guid? uid)
        {
            CYVIVEXContentListViewModel model = await GenerateModel(uid.Value);
            if (model.PossibleFileDocumentChildMetaDefinitions != null && model.PossibleFileDocumentChildMetaDefinitions.Count>0)
            {
                IMetaDefinition md = model.PossibleFileDocumentChildMetaDefinitions.FirstOrDefault();
                if (md != null) {
                    //Redirectto property editing
                    TemporaryContent = SessionDataProvider.CreateNewContentObject(md, model.OwnerUID);

                    int stringIndex = WebConfigHelper.GetInteger("client:DisplayStringIndex", 0);
                    NavigationMemory.AddBackRoute(TemporaryContent.UID, TemporaryContent.DisplayStrings[stringIndex], model.OwnerUID, null, false); // new route as element of backRouteItem (with title etc.)
                    return RedirectToAction("Edit", "CYVIVEXPropertyList", new { uid = TemporaryContent.UID, isNewContent = true, parentUid = model.OwnerUID });
                }
            }
            return await Root();
        }



        /// <summary>
        /// Root view
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public async Task<ActionResult> Root(String filterText = null)
        {
            // When "client:DynamicPropertyEdit" is absent it counts as true here (Create and
            // Search read it as false), so the plain root view below is used only when the setting
            // is explicitly false.
            if(CYVIVEX.WebClient.Config.WebConfigHelper.GetBool("client:DynamicPropertyEdit", true))
            {
                return await DynamicRoot(filterText);
            }

            int displayStringIndex = WebConfigHelper.GetInteger("client:DisplayStringIndex", 0);
            CYVIVEXContentListViewModel model = new CYVIVEXContentListViewModel();
            // Root objects are turned into view models, unwrapped, sorted by the configured
            // display string and wrapped again, so each root object passes through
            // CYVIVEXContentController.GenerateModel twice.
            model.ContentItems = await ToViewModelList(await SessionDataProvider.GetRootObjectsWinX());
            IList<IWinXContent> orderedContent = await ToWinXContent(model.ContentItems);
            model.ContentItems = await ToViewModelList(SessionDataProvider.SortSortableContent(orderedContent, displayStringIndex));

            if (model.ContentItems != null)
            {
                if (!String.IsNullOrWhiteSpace(filterText))
                {
                    // String.Contains is an ordinal, case-sensitive match: "pump" does not find
                    // "Pump 1".
                    model.ContentItems = model.ContentItems.Where(m => m.Content.DisplayStrings[displayStringIndex].Contains(filterText)).ToList();
                }

                foreach (CYVIVEXContentViewModel c in model.ContentItems)
                {
                    // A custom icon takes precedence and the provider's icon is the fallback. The
                    // cache key is the content UID when the object has its own icon, and its
                    // type's meta UID otherwise, so objects of the same type use the same key.
                    byte[] imageData = await LoadCustomIconImage(c.Content);
                    if (imageData == null) {
                        imageData = await SessionDataProvider.GetContentIcon(c.Content);
                    }
                    if (await SessionDataProvider.HasContentIcon(c.Content))
                    {
                        model.CacheContentImageData(c.Content.UID, imageData, c.Content.UID);
                    }
                    else
                    {
                        model.CacheContentImageData(c.Content.MetaUID, imageData, c.Content.UID);
                    }
                    // The description text shown under each item is the secondary display string.
                    model.SetDescriptionCache(c.Content.UID, GetSecondaryDisplayString(c.Content));
                }
            }

            return View("../CYVIVEXContentList/Index", model);
        }

        /// <summary>
        /// Builds the dynamic root list. It first waits for the session's data provider to finish
        /// initializing and for infrastructure objects to appear, then loads, sorts, filters and
        /// decorates the root objects as Root does. When the navigation tree is on, it also records
        /// each root object in tree memory.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> DynamicRoot(String filterText = null)
        {
            int displayStringIndex = WebConfigHelper.GetInteger("client:DisplayStringIndex", 0);

            int retries = 60;
            // Waits up to 60 × 500 ms = 30 s for initialization; after that the page is built
            // anyway.
            while (SessionDataProvider.Initializing && retries-- > 0)
            {
                await Task.Delay(500);
            }

            retries = 20;
            bool infrastructureLoaded = false;
            // The body runs at most 20 times (--retries > 0 passes 19 times after the first pass),
            // sleeping 500 ms after each miss, so the wait ends after about 10 s even if no
            // infrastructure has loaded.
            do
            {
                IList<IWinXContent> infras = SessionDataProvider.GetInfrastructureObjects();
                    infrastructureLoaded = infras != null && infras.Count() > 0;
                if (!infrastructureLoaded)
                {
                    await Task.Delay(500);
                }

               
                if (infrastructureLoaded) { break; }
            }
            while(--retries > 0);

			// The dynamic model keeps its list items in ContentList, while icon and description
			// caches are set on the outer model.
			CYVIVEXDynamicContentListViewModel model = new CYVIVEXDynamicContentListViewModel();

			IList<IWinXContent> rootObjects = await SessionDataProvider.GetRootObjectsWinX();
			model.ContentList.ContentItems = await ToViewModelList(rootObjects);
			IList<IWinXContent> orderedContent = await ToWinXContent(model.ContentList.ContentItems);
			model.ContentList.ContentItems = await ToViewModelList(SessionDataProvider.SortSortableContent(orderedContent, displayStringIndex));

            if (model.ContentList.ContentItems != null)
            {
                if (!String.IsNullOrWhiteSpace(filterText))
                {
                    model.ContentList.ContentItems = model.ContentList.ContentItems.Where(m => m.Content.DisplayStrings[displayStringIndex].Contains(filterText)).ToList();
                }

                foreach (CYVIVEXContentViewModel c in model.ContentList.ContentItems)
                {
                    byte[] imageData = await LoadCustomIconImage(c.Content);
                    if (imageData == null)
                    {
                        imageData = await SessionDataProvider.GetContentIcon(c.Content);
                    }

                    if (await SessionDataProvider.HasContentIcon(c.Content))
                    {
                        model.CacheContentImageData(c.Content.UID, imageData, c.Content.UID);
                    }
                    else
                    {
                        model.CacheContentImageData(c.Content.MetaUID, imageData, c.Content.UID);
                    }
                    model.SetDescriptionCache(c.Content.UID, GetSecondaryDisplayString(c.Content));

                    if (CYVIVEX.WebClient.Config.WebConfigHelper.GetBool("client:ShowNavigationTree", false) && this.TreeMemory != null)
                    {
                        // Root objects are recorded with Guid.Empty as parent and the title
                        // "ROOT", which the navigation tree can use as its top node.
                        this.TreeMemory.AddBackRoute(c.Content.UID, c.Content.DisplayStrings[displayStringIndex], System.Guid.Empty, "ROOT", false);
                    }
                }
            }

            return View("../CYVIVEXContentList/" + IndexPath, model);
        }

        /// <summary>
        /// Sends the user to the property-list controller's task-editing form for uid; parentUid is
        /// passed through for the way back.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> TaskFinish(Guid? uid, Guid? parentUid)
        {
            if (uid.HasValue)
            {
                return RedirectToAction("EditTask", "CYVIVEXPropertyList", new { uid = uid, isNewContent = false, parentUid = parentUid });
            }

            //No OwnerUID given use root View.
            return await Root();
        }

        /// <summary>
        /// Sets one Boolean property of a content object and commits it. Only a property with the
        /// given ID that is of type ptBool and has lock status lsNone is changed; otherwise the
        /// object is committed unchanged. The parent's list is then rebuilt as a dynamic model with
        /// an owner model.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> SetBoolProperty(Guid? uid, Guid? parentUid, string propertyId, bool? value)
        {
            if (uid.HasValue)
            {
                // Reads the object from the provider's local content with GetContentObject instead
                // of the awaited server lookup used by the other quick edits.
                IWinXContent c = SessionDataProvider.GetContentObject(uid.Value, false);
                if (c != null) {
                    IProperty p = c.Properties.FirstOrDefault(a => a.ID.Equals(propertyId) && a.MetaProperty.PropertyType == PropertyTypes.ptBool && a.MetaProperty.Lockstatus == LockStatus.lsNone);
                    if (p is IProperty<bool?>) {
                        (p as IProperty<bool?>).Value = value;
                    }

                    await Commit(c);
                    CYVIVEXContentListViewModel model = await GenerateModel(parentUid.Value);

                    CYVIVEXDynamicContentListViewModel dynModel = await PropertyListController.GenerateDynamicModel(model);
                    if (dynModel != null && dynModel.Owner != null)
                    {
                        dynModel.OwnerModel = await CYVIVEXContentController.GenerateModel(dynModel.Owner, SessionDataProvider);
                        dynModel.OwnerModel.NavigationRouteItems = dynModel.NavigationRouteItems;
                    }
                    return View("../CYVIVEXContentList/" + IndexPath, dynModel);
                }
            }

            //No OwnerUID given use root View.
            return await Root();
        }

        /// <summary>
        /// Reopens a task: when the classification handler recognizes the object as a task,
        /// ResetTask clears its finished state in memory, and the object is committed. The parent's
        /// list is then shown in a dynamic model built through its constructor.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> TaskReOpen(Guid? uid, Guid? parentUid)
        {
            if (uid.HasValue)
            {
                IWinXContent c = await SessionDataProvider.GetContentWinX(uid.Value);
                ITaskClassification task = ClassificationHandler.CreateTaskClassification(c);
                if (task != null) {
                    task.ResetTask(c);
                }
                await Commit(c);

                CYVIVEXDynamicContentListViewModel model = new CYVIVEXDynamicContentListViewModel(await GenerateModel(parentUid.Value));

                return View(IndexPath, model);
            }

            //No OwnerUID given use root View.
            return await Root();
        }

        /// <summary>
        /// Clears one reference property: the unlocked ptRef property whose ID equals refId is set
        /// to null and the object is committed. Without a parentUid the object's own list is shown
        /// afterwards.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> RemoveReference(Guid? uid, String refId, Guid? parentUid) {
            if (uid.HasValue) {
                IWinXContent c = await SessionDataProvider.GetContentWinX(uid.Value);
                IProperty p = c.Properties.FirstOrDefault(a => a.ID == refId
                    && a.MetaProperty.PropertyType == PropertyTypes.ptRef && a.MetaProperty.Lockstatus == LockStatus.lsNone);
                if (p is IProperty<Guid?>) {
                    (p as IProperty<Guid?>).Value = default(System.Guid?);
                }

                await Commit(c);
                if (!parentUid.HasValue) {
                    parentUid = uid;
                }
                CYVIVEXDynamicContentListViewModel model = new CYVIVEXDynamicContentListViewModel(await GenerateModel(parentUid.Value));

                return View(IndexPath, model);
            }

            //No OwnerUID given use root View.
            return await Root();
        }

        /// <summary>
        /// Streams the first child of uid that carries the document classification inline, as if
        /// the container were the document itself. If the child-information classification is
        /// unavailable or no child qualifies, the root list is shown.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> ShowDocument(Guid? uid, Guid? parentUid)
        {
            if (uid.HasValue) {
                IWinXContent parentContent = await SessionDataProvider.GetContentWinX(uid.Value);
                IChildInformationProviderClassification childInfoClassification = SessionDataProvider.GetClassificationManager().GetChildInformationProviderClassification();
                IDocumentClassification docCls = SessionDataProvider.GetClassificationManager().GetDocumentClassification();
                if (childInfoClassification != null) {
                    System.Threading.Tasks.Task taskContent;
                    IList<IWinXContent> docContents = SessionDataProvider.GetNextContentLevel(uid.Value, out taskContent, null, true);
                    // The first call may return a partial level together with a loading task;
                    // after awaiting the task, a second call reads the completed level.
                    if (taskContent != null) { await taskContent; docContents = SessionDataProvider.GetNextContentLevel(uid.Value, null, true); }
                    if (docContents != null) {
                        foreach (IWinXContent docContent in docContents) {
                            // The first qualifying child wins; any later documents are ignored.
                            if (docContent != null && docCls != null && docCls.FullfilledBy(docContent)) {
                                await SendDocumentResponse(docContent, true);
                                return null;
                            }
                        }
                    }
                }
            }

            //No OwnerUID given use root View.
            return await Root();
        }
        #endregion Methods 




        #region Model Methods (7) 

        /// <summary>
        /// Builds an owner-less list model from a given set of objects, such as search hits: they
        /// are sorted by the configured display string, and icons and descriptions are cached as in
        /// Root. No child types, properties, documents or routes are filled.
        /// </summary>
        private async Task<CYVIVEXContentListViewModel> GenerateModel(IList<IWinXContent> items, bool fetchRedliningDocs = false)
        {
            int displayStringIndex = WebConfigHelper.GetInteger("client:DisplayStringIndex", 0);

            CYVIVEXContentListViewModel model = new CYVIVEXContentListViewModel();
            model.ContentItems = await ToViewModelList(await SessionDataProvider.GetRootObjectsWinX());
            model.ContentItems = await ToViewModelList(SessionDataProvider.SortSortableContent(items, displayStringIndex));

            if (model.ContentItems != null)
            {
                foreach (CYVIVEXContentViewModel c in model.ContentItems)
                {                
                    byte[] imageData = await LoadCustomIconImage(c.Content);
                    if (imageData == null)
                    {
                        imageData = await SessionDataProvider.GetContentIcon(c.Content);
                    }

                    if (await SessionDataProvider.HasContentIcon(c.Content))
                    {
                        model.CacheContentImageData(c.Content.UID, imageData, c.Content.UID);
                    }
                    else
                    {
                        model.CacheContentImageData(c.Content.MetaUID, imageData, c.Content.UID);
                    }
                    model.SetDescriptionCache(c.Content.UID, GetSecondaryDisplayString(c.Content));
                }
            }

            return model;
        }

        private string GetPrimaryDisplayString(IWinXContent content)
        {
            return GetDisplayString(content, WebConfigHelper.GetInteger("client:DescriptionStringIndex", 0));
        }

        /// <summary>
        /// Reads "client:DescriptionStringIndex" with a default of 1, so without the setting the
        /// second display string becomes an item's description.
        /// </summary>
        private string GetSecondaryDisplayString(IWinXContent content)
        {
            return GetDisplayString(content, WebConfigHelper.GetInteger("client:DescriptionStringIndex", 1));
        }

        /// <summary>
        /// Returns null instead of failing when the object has too few display strings: with two
        /// strings, index 1 gives the second and index 2 gives null.
        /// </summary>
        private string GetDisplayString(IWinXContent content, int index)
        {
            string displayString = null;

            if (content.DisplayStrings.Length > index)
            {
                displayString = content.DisplayStrings[index];
            }

            return displayString;
        }

        /// <summary>
        /// The core model builder used by every owner-based action. With a root object it fills the
        /// owner data, the possible child types, the owner's icon and description, sorted and
        /// filtered children, high-priority properties, optional child property columns with
        /// property sorting, file documents with thumbnails and optional redlined versions, back
        /// routes and the owner's route list. Independently of the root, it records children in
        /// tree memory, hides the temporary object and overlays cached query values. Without a
        /// root, an owner-less model is returned.
        /// </summary>
        private async Task<CYVIVEXContentListViewModel> GenerateModel(WebDataProviderResult childInformation, string filterText, bool fetchRedliningDocs = false, Guid? sortingMetaPropertyUID = null, ListSortDirection? propertySortDirection = null)
        {
            int displayStringIndex = WebConfigHelper.GetInteger("client:DisplayStringIndex", 0);
            // Properties at or above these priorities are previewed; the child-column threshold
            // defaults to the owner threshold, which defaults to 100.
            int propertyPreviewPriority = WebConfigHelper.GetInteger("client:PropertyPreviewPriority", 100);
            int childContentPropertyPreviewPriority = WebConfigHelper.GetInteger("client:ChildContentPropertyPreviewPriority", propertyPreviewPriority);

            #region Build Model Owner

            CYVIVEXContentListViewModel model = new CYVIVEXContentListViewModel();
            model.Owner = childInformation.Root;

            if (model.Owner != null)
            {
                #region Set Model Owner

                model.OwnerUID = model.Owner.UID;
                // OwnerIsQuery drives the result retries in DynamicIndex2 and the query-cache
                // overlay at the end of this method.
                model.OwnerIsQuery = SessionDataProvider.GetClassificationManager().GetQueryClassification().FullfilledBy(model.Owner);
                // Rights stay null for owners that do not implement IHasRightDefinition.
                model.OwnerRights = (model.Owner is IHasRightDefinition) ? (model.Owner as IHasRightDefinition).Right : null;
                IMetaDefinition mdOwner = await SessionDataProvider.GetMetaDefinitionWinX(model.Owner.MetaUID);

                if (mdOwner != null)
                {
                    // Two lists: all allowed child types, and the subset with the file-document
                    // classification. The actions then pick or remove the subset depending on the
                    // view.
                    model.PossibleChildMetaDefinitions = await SessionDataProvider.GetPossibleChildMetaDefinitionsWinX(mdOwner);
                    model.PossibleFileDocumentChildMetaDefinitions = await SessionDataProvider.GetPossibleChildMetaDefinitionsWinX(mdOwner, new IClassification[] { SessionDataProvider.GetClassificationManager().GetFileDocumentClassification() });
                    model.DeletionAllowed = mdOwner.DeletionAllowed;
                }

                byte[] iconData = await LoadCustomIconImage(model.Owner);
                if (iconData == null)
                {
                    iconData = await SessionDataProvider.GetContentIcon(model.Owner);
                }
                // The owner's icon is cached only when one was found, keyed like the items in
                // Root.
                if (iconData != null) {
                    if (await SessionDataProvider.HasContentIcon(model.Owner))
                    {
                        model.CacheContentImageData(model.Owner.UID, iconData, model.Owner.UID);
                    }
                    else
                    {
                        model.CacheContentImageData(model.Owner.MetaUID, iconData, model.Owner.UID);
                    }
                }
                model.SetDescriptionCache(model.Owner.UID, GetSecondaryDisplayString(model.Owner));

                // Children are sorted by the configured display string before wrapping, with the
                // owner's UID passed as each item's parent.
                model.ContentItems = await ToViewModelList(SessionDataProvider.SortSortableContent(childInformation.Children, displayStringIndex), model.Owner.UID);

                if (model.ContentItems != null)
                {
                    if (!String.IsNullOrWhiteSpace(filterText))
                    {
                        // StartsWith is culture-sensitive and case-sensitive: "Pu" keeps "Pump 1"
                        // and drops "pump 2" and "Spare Pump".
                        model.ContentItems = model.ContentItems.Where(m => m.Content.DisplayStrings[displayStringIndex].StartsWith(filterText)).ToList();
                    }

                    foreach (CYVIVEXContentViewModel c in model.ContentItems)
                    {
                        byte[] imageData2 = await LoadCustomIconImage(c.Content);
                        // The flag is passed to the cache so that a custom icon is stored under
                        // the item's own UID and marked as custom, even when the provider reports
                        // no own icon.
                        bool useCustomIcon = imageData2 != null;
                        if (imageData2 == null)
                        {
                            imageData2 = await SessionDataProvider.GetContentIcon(c.Content);
                        }

                        model.SetDescriptionCache(c.Content.UID, GetSecondaryDisplayString(c.Content));

                        if (imageData2 != null)
                        {
                            if (useCustomIcon || await SessionDataProvider.HasContentIcon(c.Content))
                            {
                                model.CacheContentImageData(c.Content.UID, imageData2, c.Content.UID, useCustomIcon);
                            }
                            else
                            {
                                model.CacheContentImageData(c.Content.MetaUID, imageData2, c.Content.UID);
                            }
                        }
                    }
                }

                #endregion
                #region Set Visible Properties in Model

                model.VisibleProperties = SessionDataProvider.GetVisibleProperties(model.Owner);

                // The threshold is inclusive: with 100, a property of priority 100 is shown in the
                // header and one of priority 99 is not.
                IEnumerable<IProperty> highPrioProps = model.VisibleProperties.Where(x => x.MetaProperty.Priority >= propertyPreviewPriority);
                model.HighPriorityProperties = new List<CYVIVEXPropertyViewModel>();
                if (highPrioProps != null)
                {
                    foreach (IProperty hp in highPrioProps)
                    {
                        model.HighPriorityProperties.Add(new CYVIVEXPropertyViewModel()
                        {
                            Description = hp.MetaProperty.Description,
                            PropertyType = hp.MetaProperty.PropertyType,
                            DisplayValue = await CYVIVEXPropertyListController.GetDisplayValue(hp, this.SessionDataProvider),
                            GenericValue = hp.GenericValue,
                            Owner = model.Owner,
                            Property = hp,
                            ID = hp.ID,
                        });
                    }
                }
                // Child property columns and the sort attribute are built only when
                // "client:ShowChildContentPropertyColumns" is on, so sorting by a property needs
                // this setting.
                if (WebConfigHelper.GetBool("client:ShowChildContentPropertyColumns", false))
                {
                    model.ChildPriorityMetaProperties = new List<IMetaProperty>();
                    foreach (CYVIVEXContentViewModel childContent in model.ContentItems)
                    {
                        if (childContent != null && childContent.Content != null)
                        {
                            foreach (IProperty propItem in childContent.Content.Properties)
                            {
                                // Each meta property becomes a column once, keyed by UID, in the
                                // order it is first met across the children.
                                if (model.ChildPriorityMetaProperties.Where(x => x.UID == propItem.MetaProperty.UID).Count() == 0)
                                {
                                    if (propItem.MetaProperty.Priority >= childContentPropertyPreviewPriority)
                                    {
                                        model.ChildPriorityMetaProperties.Add(propItem.MetaProperty);

                                        IProperty sortProp = null;
                                        if (sortingMetaPropertyUID.HasValue)
                                        {
                                            Guid sortingUid = sortingMetaPropertyUID.Value;
                                            if (sortingUid.Equals(propItem.MetaProperty.UID))
                                            {
                                                // The sort attribute takes the typed value of the
                                                // child's property with the sort UID; PropertyTypes
                                                // other than the six handled below give null.
                                                if (childContent.Content.TryGetPropertyValue(propItem.MetaProperty.UID, out sortProp) && sortProp != null && sortProp.MetaProperty != null) {
                                                    switch (sortProp.MetaProperty.PropertyType) {
                                                        case PropertyTypes.ptBool: {
                                                                childContent.SortingAttribute = (sortProp as IProperty<bool?>).Value;
                                                                break;
                                                            }
                                                        case PropertyTypes.ptText: {
                                                                childContent.SortingAttribute = (sortProp as IProperty<string>).Value;
                                                                break;
                                                            }
                                                        case PropertyTypes.ptDouble: {
                                                                childContent.SortingAttribute = (sortProp as IProperty<double?>).Value;
                                                                break;
                                                            }
                                                        case PropertyTypes.ptInt: {
                                                                childContent.SortingAttribute = (sortProp as IProperty<int?>).Value;
                                                                break;
                                                            }
                                                        case PropertyTypes.ptDate: {
                                                                childContent.SortingAttribute = (sortProp as IProperty<DateTime?>).Value;
                                                                break;
                                                            }
                                                        case PropertyTypes.ptRef: {
                                                                childContent.SortingAttribute = (sortProp as IProperty<Guid?>).Value;
                                                                break;
                                                            }
                                                        default: {
                                                                childContent.SortingAttribute = null;
                                                                break;
                                                            }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Sorting needs both a sort UID and a direction. OrderBy on object values uses
                    // the default comparer, which puts null attributes first when ascending and
                    // last when descending.
                    if (sortingMetaPropertyUID.HasValue && propertySortDirection.HasValue)
                    {
                        model.SortCriterionMetaPropertyUID = sortingMetaPropertyUID;
                        if (propertySortDirection.Value == ListSortDirection.Ascending)
                        {
                            model.ContentItems = model.ContentItems.OrderBy(c => c.SortingAttribute).ToList();
                            model.PropertySortDirection = ListSortDirection.Ascending;
                        }
                        else
                        {
                            model.ContentItems = model.ContentItems.OrderByDescending(c => c.SortingAttribute).ToList();
                            model.PropertySortDirection = ListSortDirection.Descending;
                        }
                    }
                    else
                    {
                        // With no complete sort request, the view is told no direction is active,
                        // while the sort UID keeps its default.
                        model.PropertySortDirection = null;
                    }
                }

                #endregion

                // File documents are listed separately from ContentItems, so they do not count as
                // ordinary children for the view choice in the actions.
                model.FileDocuments = await ToViewModelList(childInformation.ChildDocuments, model.OwnerUID);

                if (model.FileDocuments != null)
                {
                    foreach (CYVIVEXContentViewModel c in model.FileDocuments)
                    {
                        // A document's own thumbnail is cached under its UID; otherwise a custom
                        // or provider icon is cached under its type's meta UID.
                        byte[] thumbData = SessionDataProvider.GetThumbnailData(c.Content);
                        if (thumbData != null) {
                            model.CacheContentImageData(c.Content.UID, thumbData);
                        }
                        else {
                            byte[] imageData = await LoadCustomIconImage(c.Content);
                            if (imageData == null)
                            {
                                imageData = await SessionDataProvider.GetContentIcon(c.Content);
                            }

                            if (imageData != null)
                            {
                                model.CacheContentImageData(c.Content.MetaUID, imageData);
                            }
                        }

                        // Adding Redlining-PDF data, along with thumbnails:
                        if (fetchRedliningDocs && c.Content != null) {
                            // For each document, its own children are fetched and only those with
                            // the redlined-file-document classification are kept, each with a
                            // thumbnail or icon.
                            WebDataProviderResult redlinedDocs = await SessionDataProvider.GetChildrenInformation(c.Content.UID, 0);
                            if (redlinedDocs != null && redlinedDocs.ChildDocuments != null) {
                        		IList<CYVIVEXContentViewModel> rlDocs = await ToViewModelList(redlinedDocs.ChildDocuments, c.Content.UID, SessionDataProvider.GetClassificationManager().GetRedLinedFileDocumentClassification());
                                if (rlDocs != null && rlDocs.Count > 0) {
                                    // The dictionary is created only when the first redlined list
                                    // is found, so RedliningDocuments stays null when there are
                                    // none.
                                    if (model.RedliningDocuments == null) {
                                        model.RedliningDocuments = new Dictionary<Guid, IList<CYVIVEXContentViewModel>>();
                                    }
                                    // Generate thumbnails for each redlined doc:
                                    foreach (CYVIVEXContentViewModel rlDoc in rlDocs) {
                                        thumbData = SessionDataProvider.GetThumbnailData(rlDoc.Content);
                                        if (thumbData != null) {
                                            rlDoc.CacheContentImageData(rlDoc.Content.UID, thumbData, null, false);
                                        }
                                        else {
                                            byte[] imageData = await LoadCustomIconImage(rlDoc.Content);
                                            if (imageData == null)
                                            {
                                                imageData = await SessionDataProvider.GetContentIcon(rlDoc.Content);
                                            }

                                            if (imageData != null)
                                            {
                                                rlDoc.CacheContentImageData(rlDoc.Content.MetaUID, imageData, null, false);
                                            }                                                                                        
                                        }
                                    }
                                    // Redlined versions are stored under the UID of the document
                                    // they belong to, which the view uses to look them up.
                                    model.RedliningDocuments.Add(c.Content.UID, rlDocs);
                                }
                            }
                        }
                    }
                }

                // Every child, documents included, gets a back route to this owner so the pages
                // opened from this list can link back. Both titles fall back to display string 0
                // when the configured index is too large.
                foreach (IWinXContent info in childInformation.AllChildren)
                {
                    int stringIndex = WebConfigHelper.GetInteger("client:DisplayStringIndex", 0);
                    NavigationMemory.AddBackRoute(info.UID, info.DisplayStrings[(stringIndex < info.DisplayStrings.Length) ? stringIndex : 0], model.Owner.UID, model.Owner.DisplayStrings[(displayStringIndex < model.Owner.DisplayStrings.Length) ? displayStringIndex : 0], false);

                }

                model.OwnerIsThumbnailedFileDocument = SessionDataProvider.GetClassificationManager().GetFileDocumentClassification().FullfilledBy(model.Owner);

                // The owner's stored back route is reversed before becoming the route list shown
                // by the view.
                model.NavigationRouteItems = (await NavigationMemory.GetBackRouteContent(model.Owner.UID)).Reverse<NavigationInfo>().ToList();
            }

            #endregion

            #region Add Child Nodes to Memory

            //this is used for navigation tree. no required publication clf.
            if (CYVIVEX.WebClient.Config.WebConfigHelper.GetBool("client:ShowNavigationTree", false) && this.TreeMemory != null)
            {
                // Tree memory gets the ordinary children only; without an owner the parent is
                // Guid.Empty with an empty title.
                foreach (IWinXContent child in childInformation.Children)
                {
                    this.TreeMemory.AddBackRoute(child.UID, child.DisplayStrings[displayStringIndex], (model.Owner != null) ? model.Owner.UID : System.Guid.Empty, (model.Owner != null) ? model.Owner.DisplayStrings[displayStringIndex] : "", false);
                }
            }
            #endregion

            #region Remove Temorary Guid from Model

            // The object Create made in this session is removed from the list once and the marker
            // is cleared, so later lists show it normally if it was saved.
            if (TemporaryGuid.HasValue)
            {
                model.ContentItems = model.ContentItems.Where(c => c.Content.UID != TemporaryGuid).ToList();
                TemporaryGuid = null;
            }

            #endregion

            #region Model Modifications for dynamic replacement of weaker typed properties by strongly typed props.

            // if owner is query, replace FilterQuery Property with new strongly typed ones.
            if (model.OwnerIsQuery && QueryCache.ContainsKey(model.OwnerUID.Value))
            {
                try
                {
                    // Replace strongly typed properties

                    foreach (CYVIVEXPropertyViewModel editModel in QueryCache[model.OwnerUID.Value].EditModelsWriteable)
                    {
                        IProperty cachedProp = editModel.Property;
                        IProperty actualModelOwnerProperty = model.VisibleProperties.FirstOrDefault(p => p.ID == cachedProp.ID);

                        //onlyreplacing if types matching
                        if (actualModelOwnerProperty != null && cachedProp.MetaProperty.PropertyType.Equals(actualModelOwnerProperty.MetaProperty.PropertyType))
                        {
                            if (cachedProp.MetaProperty.PropertyType == PropertyTypes.ptBool)
                            {
                                (actualModelOwnerProperty as Property<bool?>).Value = (cachedProp as Property<bool?>).Value;
                            }
                            else if (cachedProp.MetaProperty.PropertyType == PropertyTypes.ptText)
                            {
                                (actualModelOwnerProperty as Property<String>).Value = (cachedProp as Property<String>).Value;
                            }
                            else if (cachedProp.MetaProperty.PropertyType == PropertyTypes.ptInt)
                            {
                                (actualModelOwnerProperty as Property<int?>).Value = (cachedProp as Property<int?>).Value;
                            }
                            else if (cachedProp.MetaProperty.PropertyType == PropertyTypes.ptDouble)
                            {
                                (actualModelOwnerProperty as Property<double?>).Value = (cachedProp as Property<double?>).Value;
                            }
                            else if (cachedProp.MetaProperty.PropertyType == PropertyTypes.ptDate)
                            {
                                (actualModelOwnerProperty as Property<DateTime?>).Value = (cachedProp as Property<DateTime?>).Value;
                            }
                            else if (cachedProp.MetaProperty.PropertyType == PropertyTypes.ptRef)
                            {
                                (actualModelOwnerProperty as Property<Guid?>).Value = (cachedProp as Property<Guid?>).Value;
                            }
                        }
                    }
                }
                catch { }
            }

            #endregion

            return model;
        }

        /// <summary>
        /// Loads the child information of uid and builds the full model from it. When the provider
        /// returns nothing, a new model with no owner is returned instead of null, which callers
        /// rely on when they read its fields.
        /// </summary>
        public async Task<CYVIVEXContentListViewModel> GenerateModel(Guid uid, string filterText = null, bool fetchRedliningDocs = false, Guid? sortingMetaPropertyUID = null, ListSortDirection? propertySortDirection = null)
        {
            int displayStringIndex = WebConfigHelper.GetInteger("client:DisplayStringIndex", 0);
            int propertyPreviewPriority = WebConfigHelper.GetInteger("client:PropertyPreviewPriority", 100);

            CYVIVEXContentListViewModel model = new CYVIVEXContentListViewModel();

            WebDataProviderResult childInformation = await SessionDataProvider.GetChildrenInformation(uid, 0);

            if (childInformation != null)
            {
                // When the provider leaves out the root, the object is taken from the provider's
                // local content; if that also fails, the model is built without an owner.
                if (childInformation.Root == null)
                { //fallback in case we dont want to get the root in the dataprovider
                    IWinXContent c = SessionDataProvider.GetContentObject(uid, false);
                    if (c != null)
                    {
                        childInformation.Root = c;
                    }
                }

                model = await GenerateModel(childInformation, filterText, fetchRedliningDocs, sortingMetaPropertyUID, propertySortDirection);
            }
            return model;
        }

        /// <summary>
        /// Wraps each object through CYVIVEXContentController.GenerateModel, keeping only those
        /// that fulfil the classification when one is given. A null input gives an empty list, not
        /// null.
        /// </summary>
        private async Task<IList<CYVIVEXContentViewModel>> ToViewModelList(IList<IWinXContent> winxcontent, Guid? parentUID = null, IClassification classification = null)
        {
            IList<CYVIVEXContentViewModel> result = new List<CYVIVEXContentViewModel>();

            if (winxcontent != null)
            {
                foreach (IWinXContent c in winxcontent)
                {
                    if (classification == null || classification.FullfilledBy(c))
                    {
                        CYVIVEXContentViewModel cM = await CYVIVEXContentController.GenerateModel(c, SessionDataProvider, parentUID);
                        result.Add(cM);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Unwraps view models to their content objects in the same order, so they can be sorted by
        /// the data provider and wrapped again.
        /// </summary>
        private async Task<IList<IWinXContent>> ToWinXContent(IList<CYVIVEXContentViewModel> winxvmcontent)
        {
            await Task.Delay(1);
            IList<IWinXContent> result = new List<IWinXContent>();

            foreach (CYVIVEXContentViewModel cvm in winxvmcontent)
            {
                result.Add(cvm.Content);
            }
            return result;
        }

        /// <summary>
        /// Saves the dynamic list model's property form, as used for query criteria and the dynamic
        /// property menu. OwnerParentUid is set to the owner itself before delegating to the
        /// property-list controller, so after saving the editor returns to this owner's list.
        /// </summary>
        [HttpPost]
        [ActionName("Save")]
        [ValidateAntiForgeryToken] 
        public async Task<ActionResult> Save(CYVIVEXDynamicContentListViewModel savedModel, HttpPostedFileBase @file) //Save Model of Dynamic View
        {//Save Action used only for Property Editing by Query and Dynamic Property Menu
            if (PropertyListController != null)
            {
                savedModel.OwnerParentUid = savedModel.OwnerUID;
                return await PropertyListController.Save(savedModel, @file);
            }

            return View(IndexPath, savedModel);   
        }
        #endregion Model Methods 
    }
}
