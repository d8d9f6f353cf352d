/*
 * Serves the MVC actions that show and edit the property list of one content item. The GET actions
 * build a view model with GenerateModel, either from a uid or from the session's unsaved
 * TemporaryContent. Save first takes TemporaryContent out of the session slot under a lock and
 * clears it. It then either redirects for a cancel, or commits the posted properties, refreshes
 * the query cache, writes and uploads a posted file, and commits through the session's sync
 * manager before redirecting. The static helpers take the data provider as a parameter, so they
 * build dropdown items and display text without a controller instance.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Transactions;
using System.Web;
using System.Web.Mvc;
using System.Web.Hosting;
using System.Web.Script.Serialization;
using System.Web.Routing;

using CYVIVEX.WebClient.Config;
using CYVIVEX.WebClient.DataProvider;
using CYVIVEX.WebClient.Models;

using CYVIVEX.Kernel;
using CYVIVEX.DataProvider;
using CYVIVEX.Library;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Abstract;
using CYVIVEX.Contract;
using CYVIVEX.Service;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.MRO.Classification;

namespace CYVIVEX.WebClient.Controllers
{
    public partial class CYVIVEXPropertyListController : CYVIVEXControllerBase
    {
        #region Member

        /// <summary>
        /// Fetched from the Kernel again on every access, keyed by the session id, so each use gets
        /// the sync manager belonging to the current session.
        /// </summary>
        protected CYVIVEX.Library.Interfaces.ISyncManager SyncManager
        {
            get { return CYVIVEX.Kernel.Kernel.GetSyncManager(SessionDataProvider.SessionId); }
        }

        /// <summary>
        /// Guards the read-and-clear of TemporaryContent in Save, so that reading the value and
        /// resetting it to null happen as one step.
        /// </summary>
        private object temporaryContentLock = new Object();

        #endregion

        /// <summary>
        /// Opens an existing item as an edited task: IsEditedTask is set and IsTemporaryOwner is
        /// always false, so Save will use the stored content and redirect to OwnerParentUid. If uid
        /// is missing or no model is built, the bare index view is returned.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> EditTask(Guid? uid, bool? isNewContent = false, Guid? parentUid = null)
        {
            if (uid.HasValue)
            {
                IUBIKPropertyListViewModel model = await (GenerateModel(uid.Value));

                if (model != null)
                {
                    model.IsTemporaryOwner = false;
                    model.IsEditedTask = true;
                    model.OwnerParentUid = parentUid;

                    // When a parent is given, the last navigation route entry is dropped; for
                    // example, a route A > B > C becomes A > B.
                    if (parentUid.HasValue && model.NavigationRouteItems.Count > 0)
                    {
                        model.NavigationRouteItems.RemoveAt(model.NavigationRouteItems.Count - 1);
                    }
                    
                    return View("Edit", model);
                }
            }

            return View(IndexPath);
        }

        /// <summary>
        /// Builds the model from the unsaved in-memory TemporaryContent only when isNewContent is
        /// true and that content's UID equals uid. In every other case the content is loaded by uid
        /// through GenerateModel.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> Edit(Guid? uid, bool? isNewContent = false, Guid? parentUid = null)
        {
            if (uid.HasValue)
            {
                IUBIKPropertyListViewModel model = null;
                if (isNewContent.HasValue && isNewContent.Value && TemporaryContent != null && TemporaryContent.UID == uid.Value)
                {
                    model = await (GenerateModel(TemporaryContent));

                    // The last route entry is removed only when its BackUID differs from
                    // parentUid. An entry that already points back to parentUid is kept.
                    if (model.NavigationRouteItems != null && model.NavigationRouteItems.Count > 0 &&
                        model.NavigationRouteItems.ElementAt(model.NavigationRouteItems.Count - 1).BackUID != parentUid)
                    {
                        model.NavigationRouteItems.RemoveAt(model.NavigationRouteItems.Count - 1);
                    }
                }
                else
                {
                    model = await (GenerateModel(uid.Value));
                }

                if (model != null)
                {
                    // A null isNewContent counts as false. Save reads this flag to decide whether
                    // the posted owner is the temporary content.
                    model.IsTemporaryOwner = isNewContent.HasValue ? isNewContent.Value : false;
                    model.OwnerParentUid = parentUid;
                    
                    return View("Edit", model);
                }
            }

            // The fallback view is resolved inside the content list's views folder, not this
            // controller's own folder.
            return View("..\\CYVIVEXContentList\\" + IndexPath);
        }

        [HttpGet]
        public async Task<ActionResult> DynamicIndex(Guid? uid)
        {
            // Gives the same result as Index for the same uid.
            return await Index(uid);
        }

        [HttpGet]
        public async Task<ActionResult> Index(Guid? uid)
        {
            // Without a uid, the index view is rendered with no model.
            if (uid.HasValue)
            {
                IUBIKPropertyListViewModel model = await (GenerateModel(uid.Value));
                
                return View(IndexPath, model);
            }
            else
            {
                return View(IndexPath);
            }
        }

        [HttpPost, ActionName("CancelSave"), ValidateAntiForgeryToken]
        public async Task<ActionResult> CancelSave(CYVIVEXPropertyListViewModel savedModel)
        {
            // Both settings default to false. If either one is on, the cancel returns to the owner
            // in the content list; otherwise this controller's index is rendered again for the
            // same owner.
            if (WebConfigHelper.GetBool("client:DynamicPropertyEdit", false) || WebConfigHelper.GetBool("client:PropertyDirectEdit", false))
            {
                return RedirectToAction("../CYVIVEXContentList/" + IndexPath, new { uid = savedModel.OwnerUID });
            }

            return await Index(savedModel.OwnerUID);
        }

        [HttpPost, ActionName("Save"), ValidateAntiForgeryToken]
        public async Task<ActionResult> Save(CYVIVEXPropertyListViewModel savedModel, HttpPostedFileBase file)
        {
            IWinXContent owner = null;

            // Because the slot is cleared here, the temporary content is used up by this request
            // whichever branch follows. A later Edit with isNewContent will no longer find it.
            lock (temporaryContentLock)
            {
                owner = TemporaryContent;
                TemporaryContent = null;
            }

            // A cancel is detected only by the presence of the btnCancel form field; its value is
            // not checked.
            if ((Request != null) && (Request.Form["btnCancel"] != null))
            {
                if (owner != null && owner.ParentUIDs != null && owner.ParentUIDs.Count > 0)
                {
                    owner = null;
                }

                if ((savedModel != null) && savedModel.OwnerUID.HasValue)
                {
                    // Cancel targets: temporary, edited-task or query owners return to
                    // OwnerParentUid; with PropertyDirectEdit on, the content list for the owner
                    // is shown; otherwise this controller's index is shown. File documents use
                    // DocumentIndexPath in place of IndexPath.
                    if (savedModel.IsTemporaryOwner || savedModel.IsEditedTask || savedModel.OwnerIsQuery)
                    {
                        if (savedModel.OwnerIsFileDocument)
                        {
                            return RedirectToAction("../CYVIVEXContentList/" + DocumentIndexPath, new { uid = savedModel.OwnerParentUid });
                        }
                        else
                        {
                            return RedirectToAction("../CYVIVEXContentList/" + IndexPath, new { uid = savedModel.OwnerParentUid });
                        }
                    }
                    else if (WebConfigHelper.GetBool("client:PropertyDirectEdit", false))
                    {
                        if (savedModel.OwnerIsFileDocument)
                        {
                            return RedirectToAction("../CYVIVEXContentList/" + DocumentIndexPath, new { uid = savedModel.OwnerUID });
                        }
                        else
                        {
                            return RedirectToAction("../CYVIVEXContentList/" + IndexPath, new { uid = savedModel.OwnerUID });
                        }
                    }
                    else
                    {
                        return RedirectToAction("../CYVIVEXPropertyList/" + IndexPath, new { uid = savedModel.OwnerUID });
                    }
                }
                else
                {
                    // A post without an owner uid can only fall back to the root list.
                    return RedirectToAction("../CYVIVEXContentList/Root");
                }
             }

            if (ModelState.IsValid)
            {
                if ((savedModel != null) && savedModel.OwnerUID.HasValue)
                {
                    // A temporary owner needs the content taken from the slot above. If that slot
                    // was already empty, nothing is committed and the user is sent to the parent
                    // instead.
                    if (!savedModel.IsTemporaryOwner || (owner != null))
                    {
                        IWinXContent content = null;
                        // The temporary content is used only when its UID matches the posted
                        // OwnerUID; otherwise the owner is loaded fresh from the data provider.
                        if (savedModel.IsTemporaryOwner && (owner != null) && (savedModel.OwnerUID == owner.UID))
                        {
                            content = owner;
                        }
                        else
                        {
                            content = await (SessionDataProvider.GetContentWinX(savedModel.OwnerUID.Value));
                        }

                        // Group at once the propertychanges of the CYVIVEXPropertyList by using a updateProperties action
                        CommitProperties(content, savedModel);

                        // For a query, the posted model replaces any cached entry under the owner
                        // uid, so the cache keeps only the latest posted model.
                        if (savedModel.OwnerIsQuery)
                        {
                            //refresh unsaved content in cache, which is resubmitted every time
                            if (QueryCache.ContainsKey(savedModel.OwnerUID.Value))
                            {
                                QueryCache.Remove(savedModel.OwnerUID.Value);
                            }

                            QueryCache.Add(savedModel.OwnerUID.Value, savedModel);
                        }

                        // Handle Upload of File
                        if (savedModel.OwnerIsFileDocument && (file != null))
                        {
                            //we need to carefully check which properties we set
                            string filename = file.FileName;
                            string extension = Path.GetExtension(filename);

                            byte[] fileBuffer = null;
                            var filenameWithoutPath = Path.GetFileName(filename);

                            // The buffer is filled only when the stream is readable and not empty.
                            // An empty upload leaves fileBuffer null, and no file is written.
                            if ((file.InputStream != null) && (file.InputStream.CanRead) && (file.InputStream.Length > 0))
                            {
                                using (var ms = new System.IO.MemoryStream())
                                {
                                    file.InputStream.CopyTo(ms);
                                    fileBuffer = ms.ToArray();
                                }
                            }

                            if (fileBuffer != null)
                            {
                                // A posted file is stored only when OwnerParentUid is set;
                                // otherwise the buffer is dropped.
                                if (savedModel.OwnerParentUid != null)
                                {
                                    if (savedModel.IsTemporaryOwner)
                                    {
                                        FileInfo fi = new FileInfo(file.FileName);
                                        // For example, "Report.PDF" gives "pdf", so the search
                                        // below looks for "*.pdf".
                                        var ext = fi.Extension.TrimStart('.').ToLower();

                                        IProperty<string> typeObj = content.Properties.FirstOrDefault(p => p.ID == "FILETYPE" && p.MetaProperty.PropertyType == PropertyTypes.type_string) as IProperty<string>;
                                        string type = "";

                                        // FILETYPE is filled only when it is a string property
                                        // whose value is still empty. The first selective item
                                        // whose lowercased value contains the pattern is used; for
                                        // example, an item "*.pdf;*.PDF" matches "*.pdf". If
                                        // nothing matches, the value stays empty.
                                        if (typeObj != null && String.IsNullOrEmpty(typeObj.Value))
                                        {
                                            type = (typeObj.MetaProperty.SelectiveList as ISelectiveList<string>)
                                                .Items.FirstOrDefault(i => i.Value.ToLower().Contains("*." + ext))?.Value;

                                            if (!String.IsNullOrEmpty(type))
                                            {
                                                typeObj.Value = type;
                                            }
                                        }

                                        // A temporary owner is committed here, before its file is
                                        // written and uploaded, and committed again after the
                                        // upload.
                                        await SyncManager.Commit(new List<IWinXContent>() { content }, false);
                                        // The upload reads the file from the session's document storage.
                                        await SessionDataProvider.WriteFile(content.UID, fileBuffer);
                                        await SyncManager.UploadFile(content.UID);
                                    }
                                    else
                                    {
                                        // An existing owner gets its file written and uploaded
                                        // with no extra commit before the final commit.
                                        await SessionDataProvider.WriteFile(content.UID, fileBuffer);
                                        await SyncManager.UploadFile(content.UID);
                                    }
                                }
                            }
                        }

                        // A failed commit is reported in the model state; success stays false, the
                        // content is dropped, and the Edit view is shown again with the posted model.
                        bool success = false;
                        try
                        {
                            await SyncManager.Commit(new List<IWinXContent>() { content }, false);
                            success = true;
                        }
                        catch (Exception ex)
                        {
                            ModelState.AddModelError(string.Empty, ex.Message);
                        }

                        if (success)
                        {
                            // The content is reloaded after a successful commit, so the Version
                            // passed in the redirect comes from the committed state.
                            content = await (SessionDataProvider.GetContentWinX(savedModel.OwnerUID.Value));
                            IUBIKPropertyListViewModel updatedModel = (await GenerateModel(content));

                            // Temporary owners and edited tasks return to the parent. Other owners
                            // return to themselves, or to the back route when that is configured.
                            if (savedModel.IsTemporaryOwner || savedModel.IsEditedTask)
                            {
                                // The redirect waits one second, and file documents wait a second
                                // more, so a file document pauses two seconds in total.
                                await Task.Delay(1000);

                                if (savedModel.OwnerIsFileDocument)
                                {
                                    await Task.Delay(1000);
                                    return RedirectToAction("../CYVIVEXContentList/" + DocumentIndexPath, new { uid = savedModel.OwnerParentUid });
                                }
                                else
                                {
                                    return RedirectToAction("../CYVIVEXContentList/" + IndexPath, new { uid = savedModel.OwnerParentUid, version = updatedModel.Version });
                                }
                            }
                            else
                            {
                                await Task.Delay(1000);

                                if (savedModel.OwnerIsFileDocument)
                                {
                                    await Task.Delay(1000);
                                    return RedirectToAction("../CYVIVEXContentList/" + DocumentIndexPath, new { uid = savedModel.OwnerUID });
                                }
                                else
                                {
                                    // With NavigateBackAfterSave on and a non-query owner, the
                                    // first uid of the owner's back route is used. A null
                                    // NavigationMemory or an empty route falls through to the
                                    // owner redirect below.
                                    if (WebConfigHelper.GetBool("client:NavigateBackAfterSave", false) && !updatedModel.OwnerIsQuery)
                                    {
                                        var backUid = NavigationMemory?.GetBackRoute(savedModel.OwnerUID.Value)?.FirstOrDefault();
                                        if (backUid.HasValue)
                                        {
                                            return RedirectToAction("../CYVIVEXContentList/" + IndexPath, new { uid = backUid, version = updatedModel.Version });
                                        }

                                    }
                                    // fromAction carries whether the owner is a query.
                                    return RedirectToAction("../CYVIVEXContentList/" + IndexPath, new { uid = savedModel.OwnerUID, version = updatedModel.Version, fromAction = updatedModel.OwnerIsQuery });
                                
                                }
                            }
                        }
                        else
                        {
                            content = null;
                        }
                    } 
                    else {
                        return RedirectToAction("../CYVIVEXContentList/" + IndexPath, new { uid = savedModel.OwnerParentUid });
                    }
                }
            }
            else
            {
                // When the model state is invalid, each edit model gets its property object again
                // from freshly loaded content, so the Edit view can render it. The posted values
                // stay in savedModel.
                IWinXContent content = await (SessionDataProvider.GetContentWinX(savedModel.OwnerUID.Value));
                foreach (CYVIVEXPropertyViewModel editModel in savedModel.EditModels)
                {
                    var prop = SessionDataProvider.GetProperty(content, editModel.ID);
                    editModel.Property = prop;
                }
            }
            // Also reached through the content list's Save, whose views folder has no Edit.
            return View("../CYVIVEXPropertyList/Edit", savedModel);
        }

        /// <summary>
        /// Loads the content by uid and passes it to the overload that takes the content itself.
        /// </summary>
        private async Task<IUBIKPropertyListViewModel> GenerateModel(Guid uid)
        {
            IWinXContent mWinXContent = await (SessionDataProvider.GetContentWinX(uid));
            return await GenerateModel(mWinXContent);
        }

        /// <summary>
        /// Used only when the progress reporting classification applies to the content. The
        /// dropdown is then rebuilt from the classification's valid values; in every other case
        /// fullList is returned unchanged. If the classification names no task-relevant property,
        /// the result is an empty list.
        /// </summary>
        public static IList<SelectListItem> GetValueReportingSelectiveList(IWinXContent content, IList<SelectListItem> fullList, Double? currentValue, WebClientDataProvider dataProvider)
        {
            IProgressReportingClassification progressClassification = dataProvider.GetClassificationManager().GetProgressReportingClassification();
            if ((progressClassification != null) && progressClassification.FullfilledBy(content))
            {
                List<SelectListItem> result = new List<SelectListItem>();

                CYVIVEX.Abstract.Content.ISelectiveList<double> valueList = progressClassification.GetValidSelectiveList(content, true);
                bool containsCurrentValue = false;

                IProperty taskRelevantProperty = progressClassification.TaskRelevantProperty(content);

                if (taskRelevantProperty != null)
                {
                    foreach (ISelectiveItem<double> value in valueList.Items)
                    {
                        Object valueObj = null;
                        Boolean isSelected = false;

                        // Values are taken and compared only when the task-relevant property is
                        // double-typed.
                        if (taskRelevantProperty.MetaProperty.PropertyType == PropertyTypes.type_double)
                        {
                            valueObj = value.Value;
                            // For example, with items 0, 50 and 100 and currentValue 50, only the
                            // second item is selected. A null currentValue selects nothing.
                            isSelected = (value.Value == currentValue);
                        }

                        containsCurrentValue = (containsCurrentValue || isSelected);

                        result.Add(new SelectListItem()
                        {
                            Value = valueObj.ToString(),
                            Text = value.DisplayText,
                            Selected = isSelected
                        });
                    }

                    if (!containsCurrentValue)
                    {
                        // When no item matched the current value, a blank entry is put first and
                        // marked selected, so the dropdown shows empty rather than a wrong value.
                        result.Insert(0, new SelectListItem()
                        {
                            Value = null,
                            Text = "",
                            Selected = true
                        });
                    }
                }

                return result;
            }

            return fullList;
        }

        /// <summary>
        /// Convenience overload that uses this session's data provider.
        /// </summary>
        private async Task<string> GetDisplayValue(IProperty property)
        {
            return await GetDisplayValue(property, SessionDataProvider);
        }

        /// <summary>
        /// Returns text that depends on the property type. Selective lists map a stored value to
        /// its DisplayText, and otherwise the value is formatted with FormatString. The unit is
        /// appended without a space even when the text is empty: a double 2.5 with format "0.0" and
        /// unit "kg" gives "2.5kg", and no value gives "kg".
        /// </summary>
        public static async Task<string> GetDisplayValue(IProperty property, WebClientDataProvider dataProvider)
        {
            string displayValue = string.Empty;

            if (property.MetaProperty.PropertyType == PropertyTypes.type_double)
            {
                if (((IProperty<double?>)property).Value.HasValue)
                {
                    if (property.MetaProperty.SelectiveList != null)
                    {
                        // FindLast means that when several items share a value, the last one's
                        // DisplayText wins. An item with empty DisplayText falls back to the
                        // formatted number.
                        ISelectiveItem<double> selectiveValue = (property.MetaProperty.SelectiveList as ISelectiveList<double>).Items.FindLast(x => x.Value == ((IProperty<double?>)property).Value);
                        displayValue = (selectiveValue != null) ? selectiveValue.DisplayText : string.Empty;
                    }

                    if (String.IsNullOrEmpty(displayValue))
                    {
                        displayValue = (((IProperty<double?>)property).Value.Value).ToString(property.MetaProperty.FormatString);
                    }
                }

            }
            else if (property.MetaProperty.PropertyType == PropertyTypes.type_integer)
            {
                if ((((IProperty<int?>)property).Value.HasValue))
                {
                    if (property.MetaProperty.SelectiveList != null)
                    {
                        ISelectiveItem<int> selectiveValue = (property.MetaProperty.SelectiveList as ISelectiveList<int>).Items.FindLast(x => x.Value == (((IProperty<int?>)property).Value));
                        displayValue = (selectiveValue != null) ? selectiveValue.DisplayText : string.Empty;
                    }

                    if (String.IsNullOrEmpty(displayValue))
                    {
                        displayValue = (((IProperty<int?>)property).Value.Value).ToString(property.MetaProperty.FormatString);
                    }
                }
            }
            else if (property.MetaProperty.PropertyType == PropertyTypes.type_boolean)
            {
                if (((IProperty<bool?>)property).Value.HasValue) 
                {
                    // Booleans use bool.ToString, giving "True" or "False" without format or list
                    // lookup.
                    displayValue = (((IProperty<bool?>)property).Value.Value.ToString());
                }
            }
            else if (property.MetaProperty.PropertyType == PropertyTypes.type_dateTime)
            {
                if (((IProperty<DateTime?>)property).Value.HasValue)
                {
                    displayValue = (((IProperty<DateTime?>)property).Value.Value.ToString(property.MetaProperty.FormatString));
                }
            }
            else if (property.MetaProperty.PropertyType == PropertyTypes.type_geoData)
            {
                if (((IProperty<GeoData>)property).Value != null)
                {
                    // The concatenation uses GeoData's own string form.
                    displayValue = ((IProperty<GeoData>)property).Value + "";
                }
            }
            else if (property.MetaProperty.PropertyType == PropertyTypes.type_string)
            {
                if (((IProperty<string>)property).Value != null)
                {
                    if (property.MetaProperty.SelectiveList != null)
                    {
                        ISelectiveItem<string> selectiveValue = (property.MetaProperty.SelectiveList as ISelectiveList<string>).Items.FindLast(x => x.Value == ((IProperty<string>)property).Value);
                        displayValue = (selectiveValue != null) ? selectiveValue.DisplayText : string.Empty;
                    }

                    if (String.IsNullOrEmpty(displayValue))
                    {
                        displayValue = (((IProperty<string>)property).Value);
                    }
                }
            }
            else if (property.MetaProperty.PropertyType == PropertyTypes.type_guid)
            {
                if (((IProperty<Guid?>)property).Value.HasValue)
                {
                    // A guid property shows the referenced content. Its display string is chosen
                    // by the index in client:DisplayStringIndex, which defaults to 0. If the
                    // reference cannot be loaded, the text stays empty.
                    IWinXContent content = await dataProvider.GetContentWinX(((IProperty<Guid?>)property).Value.Value);
                    if (content != null)
                    {
                        int stringIndex = WebConfigHelper.GetInteger("client:DisplayStringIndex", 0);
                        displayValue = (content.DisplayStrings[stringIndex]);
                    }
                }
            }

            // The unit comes from the metadata and is added after any branch, including the
            // empty-text case.
            return displayValue + (!String.IsNullOrEmpty(property.MetaProperty.Unit) ? property.MetaProperty.Unit : "");
        }
    }
}
