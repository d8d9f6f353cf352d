namespace CYVIVEX.WinX.DataProvider
{
  using System;
  using System.Collections.Generic;
  using System.Collections;
  using System.Diagnostics;
  using System.Linq;

  using CYVIVEX.Kernel.Classification;
  using CYVIVEX.WinX.Library.Classes;
  using CYVIVEX.WinX.Library.Enum;
  using CYVIVEX.WinX.Library.Interfaces;
  using CYVIVEX.WinX.Utility;
  using CYVIVEX.Abstract.Content;
  using CYVIVEX.WinX.DataProvider.Classes.RamCache;
  using CYVIVEX.WinX.DataProvider.Interfaces;

  /// <summary>
  /// default data provider
  /// </summary>
  public partial class DataProvider : IDataProvider
  {
    /// <summary>
    /// Get next content level asynchrounusly for the node given with uid 
    /// </summary>
    /// <param name="parentUid">parent uid defines the starting point</param>
    public virtual IDataProviderResult GetNextContentLevel(Guid parentUid, TaskStatusHandler callback = null)
    {
      if (!Connected())
      {
        return null;
      }

      DataProviderContentResult results = new DataProviderContentResult();
      List<Guid> currentlyMissing;
      // Children missing from the RAM cache are loaded in the background. The result returned now
      // holds only what is already cached, plus any external items.
      IList<IWinXContent> contents = m_ramCache.ContentObjects.GetChildContentObjects(parentUid, out currentlyMissing);
      if (currentlyMissing != null && currentlyMissing.Count > 0)
      {
        LoadOnDemandChildrenAsync(currentlyMissing);
      }
      results.ResultList = GetCachedObjects(contents);
      // ResultList is never null here, so external items can be appended.
      if (results.ResultList == null)
      {
        results.ResultList = new List<IWinXContent>();
      }

      LoadOnDemandPropertiesAsync(contents);

      if (m_externalDataStorage != null)
      {
        foreach (IWinXContent o in m_externalDataStorage.GetChildContentObjects(parentUid))
        {
          results.ResultList.Add(o);
        }
      }

      results.ContentType = ContentType.None;
      results.StartingPoint = parentUid;

      // When online, a one-level child load is queued, and its task Id is returned as Sender. This
      // lets the later loaded result be matched in CombineResults.
      if (ReadFromOnlineSource())
      {
        GetContentLevelsTask task = CreateGetContentLevelTask(callback, parentUid, 1, 0);
        SubmitSyncTask(task);
        results.LoadData = true;
        results.Sender = task.Id;
      }
      else
      {
        results.LoadData = false;
      }

      return results;
    }

    /// <summary>
    /// Get next content level asynchrounusly for the node given with uid 
    /// </summary>
    /// <param name="parentUid">parent uid defines the starting point</param>
    public virtual IDataProviderResult GetUncommittedChildren(Guid parentUid)
    {
      return GetUncommittedChildren(parentUid, (IClassification[])null);
    }


    /// <summary>
    /// Get uncommitted content level asynchrounusly for the node given with uid 
    /// </summary>
    /// <param name="parentUid">parent uid defines the starting point</param>
    /// <param name="classification">Classification of the content items to find</param>
    public virtual IDataProviderResult GetUncommittedChildren(Guid parentUid, IClassification classification)
    {
      return GetUncommittedChildren(parentUid, new IClassification[] { classification });
    }
    /// <summary>
    /// Get uncommitted content level asynchrounusly for the node given with uid 
    /// </summary>
    /// <param name="parentUid">parent uid defines the starting point</param>
    /// <param name="classifications">Classifications of the content items to find</param>
    public virtual IDataProviderResult GetUncommittedChildren(Guid parentUid, IClassification[] classifications)
    {
      if (!Connected())
      {
        return null;
      }

      IList<IWinXContent> filtered = new List<IWinXContent>();
      DataProviderContentResult results = new DataProviderContentResult();
      List<Guid> currentlyMissing;
      // GetChildContentObjects reports missing children, but they are not loaded here. Only the
      // children already cached are considered.
      results.ResultList = m_ramCache.ContentObjects.GetChildContentObjects(parentUid, out currentlyMissing);
      if (results.ResultList != null)
      {
        filtered = ClassificationManager.Filter(results.ResultList, classifications);
        if (filtered != null)
        {
          // Without a filtered list, the unfiltered children are returned, including unchanged
          // ones.
          results.ResultList = filtered.Where(c => c.Changed()).ToList();
        }
      }

      return results;
    }

    /// <summary>
    /// combines two results to one
    /// </summary>
    /// <param name="resultImmediate">result 1</param>
    /// <param name="resultLoaded">result 2</param>
    /// <param name="contentToRemove">content will be removed from combined results</param>
    public DataProviderContentResult CombineResults(DataProviderContentResult resultImmediate, DataProviderContentResult resultLoaded, IWinXContent contentToRemove = null)
    {
      // Check for conditions where only one parameter has to be returned
      if (resultImmediate == null || resultImmediate.ResultList == null)
        return resultLoaded;

      if (resultLoaded == null || resultLoaded.ResultList == null)
        return resultImmediate;

      // build the combination result
      DataProviderContentResult combinedResults = null;

      // Results are merged only when content type, sender and starting point all match. Otherwise
      // null is returned, not one of the inputs.
      if (resultImmediate.ContentType.Equals(resultLoaded.ContentType) &&
          resultImmediate.Sender.Equals(resultLoaded.Sender) &&
          resultImmediate.StartingPoint.Equals(resultLoaded.StartingPoint))
      {
        List<Guid> childUIDs = null;
        foreach (IWinXContent content in resultLoaded.ResultList)
        {
          // When the loaded list contains the starting node itself, its ChildUIDs decide which
          // immediate items survive. This drops cached children that the server no longer lists.
          // Without that node, every immediate item not already loaded is kept.
          if (content.UID == resultLoaded.StartingPoint)
          {
            childUIDs = new List<Guid>();
            foreach (IServiceGuid child in content.ChildUIDs)
            {
              childUIDs.Add(child.Guid);
            }
          }
        }

        combinedResults = new DataProviderContentResult();
        combinedResults.ContentType = resultImmediate.ContentType;
        combinedResults.Sender = resultImmediate.Sender;
        combinedResults.StartingPoint = resultImmediate.StartingPoint;
        combinedResults.LoadData = resultImmediate.LoadData || resultLoaded.LoadData;
        var uids = new HashSet<Guid>();
        foreach (IWinXContent content in resultLoaded.ResultList)
        {
          if (content != null)
            uids.Add(content.UID);
        }
        // Loaded items come first and win over immediate items with the same UID. For example,
        // loaded {A,B} and immediate {B,C} give [A,B,C], or [A,B] if the loaded starting node
        // lists only A and B as children.
        combinedResults.ResultList = new List<IWinXContent>(resultLoaded.ResultList);
        foreach (IWinXContent content in resultImmediate.ResultList)
        {
          if (content != null)
          {
            if (!uids.Contains(content.UID)
              && (childUIDs == null || childUIDs.Contains(content.UID)))
            {
              // contentToRemove is matched by UID and only removes it from the immediate side, so
              // a loaded copy stays.
              if (contentToRemove == null || !contentToRemove.UID.Equals(content.UID))
              {
                combinedResults.ResultList.Add(content);
              }
            }
          }
        }
      }

      return combinedResults;
    }

    /// <summary>
    /// Get previous content lenvel asynchrounsly for the node given with uid
    /// </summary>
    /// <param name="childUid">child uid defines the starting point</param>
    public virtual IDataProviderResult GetPreviousContentLevel(Guid childUid)
    {
      if (!Connected())
      {
        return null;
      }

      DataProviderContentResult results = new DataProviderContentResult();
      results.ResultList = m_ramCache.ContentObjects.GetParentContentObjects(childUid);

      results.ContentType = ContentType.None;
      results.StartingPoint = childUid;

      if (ReadFromOnlineSource())
      {

        // The depth arguments are the reverse of GetNextContentLevel: here zero levels down and
        // one level up.
        GetContentLevelsTask task = CreateGetContentLevelTask(null, childUid, 0, 1);
        SubmitSyncTask(task);
        results.LoadData = true;
        results.Sender = task.Id;
      }
      else
      {
        results.LoadData = false;
      }

      return results;
    }

    public IExternalContentStorage ExternalDataStorage
    {
      get { return m_externalDataStorage; }
      set { m_externalDataStorage = value; }
    }

    /// <summary>
    /// gets a content object with given uid
    /// </summary>
    /// <param name="uid">uid of the content object to load</param>
    public virtual IWinXContent GetLocalContentObject(Guid uid)
    {
      if (m_ramCache != null && m_ramCache.ContentObjects != null)
      {
        return m_ramCache.ContentObjects.GetContentObject(uid);
      }

      return null;
    }

    public virtual ICollection<IWinXContent> GetLocalRootObjects()
    {
      List<IWinXContent> rootObjects = new List<IWinXContent>();

      ICollection<Guid> uids = GetRootUids();
      IWinXContent content;
      foreach (var rootUid in uids)
      {
        content = GetLocalContentObject(rootUid);
        if (content != null)
        {
          rootObjects.Add(content);
        }
      }

      return rootObjects;
    }

    /// <summary>
    /// gets a content object with given uid
    /// </summary>
    /// <param name="uid">uid of the content object to load</param>
    public virtual IDataProviderResult GetContentObject(Guid uid, bool forceUpdate = false)
    {
      if (!Connected())
      {
        return null;
      }

      DataProviderContentResult results = new DataProviderContentResult();
      results.ContentType = ContentType.None;

      IWinXContent currentContent = m_ramCache.ContentObjects.GetContentObject(uid);
      // A cached object is returned directly unless forceUpdate is set. Otherwise a load is queued
      // only when online. When offline, LoadData is left at its default and ResultList stays
      // unset.
      if (currentContent == null || forceUpdate)
      {
        if (ReadFromOnlineSource())
        {
          GetContentLevelsTask task = CreateGetContentLevelTask(null, uid, 0, 0);
          SubmitSyncTask(task);
          results.LoadData = true;
          results.Sender = task.Id;
        }
      }
      else
      {
        results.LoadData = false;
        results.ResultList = new IWinXContent[] { currentContent };
      }
      return results;
    }

    /// <summary>
    /// Gets all contentobjects
    /// </summary>
    /// <param name="classification">Classification of the items</param>
    public virtual IDataProviderResult GetContentObjects(ICollectableClassification classification = null)
    {
      DataProviderContentResult results = new DataProviderContentResult();
      results.ContentType = ContentType.None;

      if (classification != null)
      {
        // The null-conditional on classification is redundant, because classification has already
        // been checked for null.
        results.ResultList = m_ramCache.ContentObjects.GetContentObjects(classification?.Instances());
      }
      else
      {
        results.ResultList = m_ramCache.ContentObjects?.AllItems;
      }
      results.LoadData = false;

      return results;
    }

    /// <summary>
    /// event is raised when the content for the ui has changed
    /// eg by received data from server or commit locally
    /// </summary>
    public event ContentChangedHandler ContentChanged;
    protected virtual void OnContentChanged(object sender, IDataProviderResult e)
    {
      // Each item is notified before the event is raised. An exception from a subscriber is only
      // logged and does not stop the commit path.
      DataProviderContentResult result = e as DataProviderContentResult;
      if (result != null && result.ResultList != null)
      {
        foreach (IWinXContent c in result.ResultList)
        {
          if (c != null)
            c.OnContentChanged();
        }
      }

      if (ContentChanged != null)
      {
        try
        {
          ContentChanged(sender, e);
        }
        catch (Exception exc)
        {
          Debug.WriteLine("DataProvider.ContentChanged: " + exc.Message);
        }
      }
    }

    public virtual IDataProviderResult GetChangedContentObjects()
    {
      if (!Connected())
      {
        return null;
      }

      // Created items and, with document storage, items with changed documents are merged into the
      // changed list without duplicates, compared with Contains.
      IList<IWinXContent> changedUIs = m_ramCache.ContentObjects.GetContentObjects(m_ramCache.UidLists.ChangedObjects);
      foreach (IWinXContent content in m_ramCache.ContentObjects.GetContentObjects(m_ramCache.UidLists.CreatedObjects))
      {
        if (!changedUIs.Contains(content))
        {
          changedUIs.Add(content);
        }
      }
      if (UseDocumentStorage)
      {
        foreach (var doc in m_ramCache.ContentObjects.GetContentObjects(DocStorage.GetChangedDocuments()))
        {
          if (!changedUIs.Contains(doc))
          {
            changedUIs.Add(doc);
          }
        }
      }
      DataProviderContentResult results = new DataProviderContentResult();
      results.ResultList = GetCachedObjects(changedUIs);

      LoadOnDemandPropertiesAsync(changedUIs);

      results.ContentType = ContentType.None;
      results.LoadData = false;

      return results;
    }


    /// <summary>
    /// returns all items with our without a new instance as new dispatchable results
    /// </summary>
    /// <param name="changedContent">changed content</param>
    private IList<IWinXContent> ItemsToCreate(IList<IWinXContent> changedContent)
    {
      IList<IWinXContent> changedContentResult = new List<IWinXContent>();
      if (changedContent != null)
      {
        foreach (IWinXContent content in changedContent)
        {
          // Only new instances that have at least one parent are created. The owner is taken from
          // ParentUIDs.First(), so a new item without a parent is skipped.
          if (ItemIsLocalInstance(content) && content.ParentUIDs.Count > 0)
          {
            changedContentResult.Add(content);
          }
        }
      }
      return changedContentResult;
    }
    /// <summary>
    /// returns all items with our without a new instance as new dispatchable results
    /// </summary>
    /// <param name="changedContent">changed content</param>
    private IList<IWinXContent> ItemsToUpdate(IList<IWinXContent> changedContent)
    {
      IList<IWinXContent> changedContentResult = new List<IWinXContent>();
      if (changedContent != null)
      {
        foreach (IWinXContent content in changedContent)
        {
          // New instances are excluded even when changed. They go through the create path instead,
          // so an item is never both created and updated in one commit.
          if (!ItemIsLocalInstance(content) && content.Changed())
          {
            changedContentResult.Add(content);
          }
        }
      }
      return changedContentResult;
    }

    /// <summary>
    /// subset of items to update that contain a document
    /// </summary>
    /// <param name="changedContent">list of changed content items</param>
    /// <returns>subset of items to update that contain a document</returns>
    private IList<IWinXContent> DocumentsToUpload(IList<IWinXContent> changedContent)
    {
      IList<IWinXContent> changedContentResult = new List<IWinXContent>();
      if (changedContent != null && UseDocumentStorage)
      {
        var documentUIDs = DocStorage.GetChangedDocuments();
        foreach (var content in changedContent)
        {
          if (documentUIDs.Contains(content.UID))
          {
            changedContentResult.Add(content);
          }
        }
      }
      return changedContentResult;
    }

    /// <summary>
    /// returns if an item contains a new instance or not
    /// </summary>
    /// <param name="item">item to test if it's a local instance</param>
    /// <returns>true if item is a new instance</returns>
    protected virtual bool ItemIsLocalInstance(IWinXContent item)
    {
      return item != null && item.IsNewInstance;
    }

    /// <summary>
    /// Commit changed content
    /// </summary>
    public virtual bool CommitChangedContent(IList<IWinXContent> changedContent)
    {
      // commit new items locally first
      foreach (var content in ItemsToCreate(changedContent))
      {
        // New items are committed before the changed documents and updates are handled. This way
        // their parents' ChildUIDs and the created list are already in place when updates refer to
        // them. Only the first parent is used as the owner.
        InternalCommitNewContentObject(content, content.ParentUIDs.First().Guid);
      }

      // Document upload runs between create and update. Its result does not affect the return
      // value, which comes only from committing the updated items.
      InternalUploadChangedDocumentFiles(DocumentsToUpload(changedContent));

      return InternalCommitChangedContentObjects(ItemsToUpdate(changedContent));
    }

    public virtual bool ManualCommitContent(IList<IWinXContent> changedContent)
    {
      // Manual commit only uploads and never writes to the local cache. If no online write is
      // possible, nothing is queued and the method returns false.
      if (WriteToOnlineSource(true))
      {
        // upload items to create first
        foreach (var content in ItemsToCreate(changedContent))
        {
          // A fresh list is used for each new item. The UIDs it collects, including ancestors
          // pulled up by the recursion, are merged into m_itemsToCreateInManualMode without
          // duplicates.
          List<Guid> commitedUIDs = new List<Guid>();
          InternalUploadNewContentObject(content, content.ParentUIDs.First().Guid, commitedUIDs);
          lock (m_itemsToCreateInManualMode)
          {
            foreach (Guid uid in commitedUIDs)
            {
              if (!m_itemsToCreateInManualMode.Contains(uid))
              {
                m_itemsToCreateInManualMode.Add(uid);
              }
            }
          }
        }

        // upload data of documents
        InternalUploadChangedDocumentFiles(DocumentsToUpload(changedContent), true);

        return InternalUploadChangedContentObjects(ItemsToUpdate(changedContent));
      }
      return false;
    }


    /// <summary>
    /// upload 
    /// </summary>
    /// <param name="changedContents"></param>
    /// <returns>true if written to server</returns>
    private bool InternalUploadChangedContentObjects(IList<IWinXContent> changedContents)
    {
      List<IWinXContent> commitedContent = new List<IWinXContent>();
      foreach (IWinXContent content in changedContents)
      {
        // Items that do not allow upload are left out silently. The method returns true even when
        // nothing gets submitted.
        if (content.UploadToServiceAllowed)
        {
          commitedContent.Add(content);
        }
      }

      // update to server
      if (commitedContent.Count > 0)
      {
        UpdateTask updateTask = new UpdateTask(null);
        updateTask.Data = ConvertWin8ContentListToContentList(commitedContent);
        SubmitSyncTask(updateTask);
      }
      return true;
    }

    private void InternalUploadChangedDocumentFiles(IList<IWinXContent> changedContents, bool forced = false)
    {
      if (UseDocumentStorage && changedContents != null)
      {
        foreach (var content in changedContents)
        {
          UploadChangedDocument(content.UID, forced);
        }
      }
    }

    /// <summary>
    /// commits the changed content locally
    /// </summary>
    private bool InternalCommitChangedContentObjects(IList<IWinXContent> changedContent)
    {
      if (!Connected())
      {
        return false;
      }

      if ((changedContent != null) && (changedContent.Count > 0))
      {
        // Items are stored in the RAM cache first and then in the local database. They are marked
        // as changed before any upload, so a failed or skipped upload leaves them pending for
        // later sync.
        AddOrReplaceContentObjectsToRamCache(changedContent);
        if (UseLocalContentDatabase)
        {
          m_contentDatabaseService.SaveContentObjects(changedContent);
        }

        // Mark as Changed for Syncronization
        foreach (IWinXContent content in changedContent)
        {
          m_ramCache.UidLists.AddChangedObjects(content.UID);

          UpdateDefaultDisplayStrings(content);
        }

        // try to commit to server
        if (WriteToOnlineSource(false))
        {
          InternalUploadChangedContentObjects(changedContent);
        }

        // update result
        OnContentChanged(this,
                         new DataProviderContentResult()
                         {
                           ContentType = ContentType.None,
                           LoadData = false,
                           ResultList = changedContent,

                         }
                        );

        // send message to all UIs that this new object has been committed
        OnContentSyncStateChanged(changedContent, true);
      }
      // True is also returned for a null or empty list, since there is nothing to commit.
      return true;
    }
    /// <summary>
    /// committing new content object
    /// </summary>
    /// <param name="newContent">new content object</param>
    /// <param name="ownerID">parent object ui</param>
    private bool InternalCommitNewContentObject(IWinXContent newContent, Guid ownerID)
    {
      if (!Connected())
      {
        return false;
      }
      IWinXContent parentContent = m_ramCache.ContentObjects.GetContentObject(ownerID);
      if (parentContent != null)
      {
        // The new child is added to the cached parent before the child itself is cached. Readers
        // of the parent's children can then find the new item. If the owner is not cached, only
        // the new item is stored.
        parentContent.ChildUIDs.Add(new ServiceGuid(newContent.UID));
        AddOrReplaceContentObjectToRamCache(parentContent);
      }
      AddNewContentObjectToRamCache(newContent);
      // Being in CreatedObjects is what makes InternalUploadNewContentObject hold back children of
      // this item until this item reaches the server.
      m_ramCache.UidLists.AddCreatedObjects(newContent.UID);

      if (UseLocalContentDatabase)
      {
        if (parentContent != null)
        {
          m_contentDatabaseService.SaveContentObjects(new IWinXContent[] { parentContent });
        }
        m_contentDatabaseService.SaveContentObjects(new IWinXContent[] { newContent });
      }
      // The UI-new flag is cleared before the display strings are refreshed and listeners are
      // notified. Listeners therefore see the item as committed.
      newContent.IsNewContentUI = false;
      UpdateDefaultDisplayStrings(newContent);

      if (WriteToOnlineSource(false))
      {
        InternalUploadNewContentObject(newContent, ownerID);
      }

      // update result
      var cachedContents = new List<IWinXContent> { newContent };
      if (parentContent != null)
      {
        cachedContents.Add(parentContent);
      }
      // The changed result lists the new item and, when known, its parent, so both refresh.
      // StartingPoint is the owner UID.
      OnContentChanged(this,
                       new DataProviderContentResult()
                       {
                         ContentType = ContentType.None,
                         LoadData = false,
                         ResultList = cachedContents,
                         StartingPoint = ownerID

                       }
                      );

      // send message to all UIs that this new object has been committed
      OnContentSyncStateChanged(new List<IWinXContent>() { newContent }, true);

      return true;
    }

    /// <summary>
    /// committing new content object
    /// </summary>
    /// <param name="newContent">new content object</param>
    /// <param name="ownerID">parent object ui</param>
    /// <param name="commitedUIDs">list of all uids of objects writen to server</param>
    private bool InternalUploadNewContentObject(IWinXContent newContent, Guid ownerID, List<Guid> commitedUIDs = null)
    {
      // put new content into dictionary prevent loop over sync call
      // exlicite taken because parent could be parent from parent or any other
      // wait for success creation
      lock (m_waitingForCreationOnServer)
      {
        if (!m_waitingForCreationOnServer.Contains(newContent.UID))
        {
          // If the owner is itself still only created locally, the child is not sent yet. Instead
          // the walk goes up to the owner, so a parent always reaches the server before any of its
          // children.
          if (m_ramCache.UidLists.CreatedObjects.Contains(ownerID))
          {
            // parent item has not been created on server

            IWinXContent parentContent = m_ramCache.ContentObjects.GetContentObject(ownerID);
            if (parentContent != null)
            {
              // A locally created owner with no parents of its own ends the walk here. The method
              // then returns false and submits nothing.
              if (parentContent.ParentUIDs.Count > 0)
              {
                if (commitedUIDs != null)
                {
                  // The child UID is recorded even though only the ancestor's task is submitted.
                  // In manual mode the whole chain from the child up to the uploaded ancestor
                  // counts as committed.
                  commitedUIDs.Add(newContent.UID);
                }
                // Each recursive step moves one level up the first-parent chain. For example, with
                // child C, local parent P and server-side grandparent G, the call for C recurses
                // to P. P's owner G is not in CreatedObjects, so a create task goes out for P, and
                // commitedUIDs ends as [C, P].
                return InternalUploadNewContentObject(parentContent, parentContent.ParentUIDs.First().Guid,
                                                      commitedUIDs);
              }
            }
          }
          else
          {
            CreateTask createTask = new CreateTask(null);
            createTask.OwnerID = ownerID;
            createTask.Data = newContent;
            // The UID is marked as waiting before the task is submitted. A repeated call for the
            // same item then returns false instead of queuing a second create.
            m_waitingForCreationOnServer.Add(newContent.UID);

            SubmitSyncTask(createTask);

            if (commitedUIDs != null)
            {
              commitedUIDs.Add(newContent.UID);
            }
            return true;
          }
        }

        // This is reached when the item is already waiting for creation, or when its locally
        // created owner cannot be found or has no parent.
        return false;
      }
    }

    /// <summary>
    /// extracts the corrct localized display string for new or updated properties
    /// </summary>
    private string ExtractCorrectDisplayString(string origin, Property<string> primaryProperty, Property<string> secondaryProperty)
    {
      if (primaryProperty != null)
      {
        // if origin has not been set to an non localized string yet
        // set it now from the property with the display string from server
        if (string.IsNullOrEmpty(origin))
        {
          return primaryProperty.Value;
        }
        else
        {
          // if the property has been changed (which means it contains an different value to the originalm)
          // set display string to the local changed value
          if (origin == primaryProperty.OriginalValue)
          {
            return primaryProperty.Value;
          }
          else
          {
            if (secondaryProperty != null && origin == secondaryProperty.OriginalValue)
            {
              return secondaryProperty.Value;
            }
          }
        }
      }
      return origin;
    }

    /// <summary>
    /// method is called after changing an existing content object
    /// forces the so called displaystrings (name and description)
    /// to the actual updated property values
    /// overwrite this method in custom implementations
    /// </summary>
    /// <param name="content"></param>
    protected virtual void UpdateDefaultDisplayStrings(IWinXContent content)
    {
      IProperty<string> nameProperty = null;
      Property<string> name = null;
      Property<string> description = null;
      var namedObjectClassification = GetClassificationManager().GetNamedObjectClassification();
      if (namedObjectClassification != null)
      {
        if (namedObjectClassification.TryGetNameProperty(content, out nameProperty))
        {
          if (nameProperty is Property<string>)
          {
            name = (Property<string>)nameProperty;
          }
        }
        // The same out variable is reused for the description lookup. name has already been
        // captured by then.
        if (namedObjectClassification.TryGetDescriptionProperty(content, out nameProperty))
        {
          if (nameProperty is Property<string>)
          {
            description = (Property<string>)nameProperty;
          }
        }
      }

      if (content.DisplayStrings != null
        && content.DisplayStrings.Length != 0)
      {
        // The properties are swapped for the second slot. Slot 0 prefers name, then description,
        // and slot 1 prefers description, then name.
        content.DisplayStrings[0] = ExtractCorrectDisplayString(content.DisplayStrings[0], name, description);
        if (content.DisplayStrings.Length > 1)
        {
          content.DisplayStrings[1] = ExtractCorrectDisplayString(content.DisplayStrings[1], description, name);
        }
      }
    }

    public virtual IWinXContent CreateNewContentObject(IMetaDefinition metaDefinition, Guid? ownerUID)
    {
      if ((metaDefinition != null) && (m_contentManager != null))
      {
        IWinXContent content = m_contentManager.CreateContent(metaDefinition.UID) as IWinXContent;

        if (content != null)
        {
          if (ownerUID.HasValue)
          {
            content.ParentUIDs.Add(new ServiceGuid(ownerUID.Value));
          }

          string typeName = metaDefinition.DisplayString;



          content.IsNewContentUI = true;


          // Slot 0 holds the placeholder name and slot 1 the type's display string.
          // UpdateDefaultDisplayStrings later replaces slot 0 on commit, because that slot does
          // not match any original value.
          content.DisplayStrings = new string[] { NEW_OBJECT_NAME, typeName };
        }

        return content;
      }

      return null;
    }

    public event ContentCreatedHandler ContentCreated;
    /// <summary>
    /// returns event for new created content object
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnContentCreated(object sender, IDataProviderResult e)
    {
      if (ContentCreated != null)
      {
        try
        {
          ContentCreated(sender, e);
        }
        catch (Exception exc)
        {
          Debug.WriteLine("DataProvider.ContentCreated: " + exc.Message);
        }
      }
    }
  }
}
