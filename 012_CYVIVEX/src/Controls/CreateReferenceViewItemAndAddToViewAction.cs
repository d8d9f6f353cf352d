/*
 * Handles dropping one MetaClass onto another by creating a ReferenceViewItem that lists the
 * dragged class as children of the drop target, then adding it to views the user picks. Apply
 * creates and saves the item through CreateReferenceViewItem, which asks
 * CheckSuitableLinkProperties for the reference property. That method offers existing
 * Reference-type properties whose target accepts the drop target, plus one entry that makes
 * CreateNewMetaProperty build a new property. CreateNewMetaProperty in turn gets its Reference
 * from CheckReference, which falls back to CreateNewReference. During one Apply the property
 * dialog opens first and the view dialog second. IsFullfilled reports whether a ReferenceViewItem
 * for the same pair already exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classes.DataObjects.Visualization.MetaPropertyDialog;

namespace CYVIVEX.Controls
{
    public class CreateReferenceViewItemAndAddToViewAction : SystemUIAction
    {
        private const string TITLE_CHOOSE_VIEWS = "Select multiple views";
        private const string TITLE_CHOOSE_PROPERTY = "Select one property";
        private const string TITLE_NO_PROPTERY = "Auto property selection failed";

        /// <summary>
        /// TEXT_CHOOSE_VIEWS takes the new item's name; TEXT_CHOOSE_PROPERTY takes the target and
        /// source class names, in that order.
        /// </summary>
        private const string TEXT_CHOOSE_VIEWS = "Assign to View: {0} \nChoose all views to which you want to add the just created ReferenceViewItem. \nConfirm with 'OK' / Cancel by closing the window (ReferenceViewItem will not be added to a view).";
        private const string TEXT_CHOOSE_PROPERTY = "Create ReferenceViewItem: {0} -> {1} \nChoose one of the following link properties to use as reference for the ReferenceViewItem. \nConfirm with 'OK' / Cancel by closing the window (Reference will be left empty).";
        private const string TEXT_NO_PROPERTY = "No suitable link property was found, you have to create one manually.";

        public override Guid ID
        {
            get
            {
                return new Guid("bf567584-97df-4fc0-8034-8945c6c10ec7");
            }
        }

        /// <summary>
        /// The item is saved inside CreateReferenceViewItem before the view dialog opens, so
        /// closing that dialog leaves a saved item that belongs to no view. Each chosen view gets a
        /// RELATION_VIEW_ITEM relation to the item and is saved separately.
        /// </summary>
        public override void Apply(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            IUIActionParameter dragSource;
            IUIActionParameter dropTarget;
            GetDragDropParameters(parameters, out dragSource, out dropTarget);
            if (dropTarget != null && dragSource != null)
            {
                var targetMetaClass = dropTarget.Parameter as MetaClass;
                var sourceMetaClass = dragSource.Parameter as MetaClass;
                ReferenceViewItem newReferenceViewItem = new ReferenceViewItem();
                CYVIVEXClassList<View> viewList = new CYVIVEXClassList<View>();
                if (targetMetaClass != null && sourceMetaClass != null)
                {
                    // Argument order matters: the drop target becomes DefinedMetaClass and the
                    // dragged class becomes ChildrenMetaClassType, which is the pairing
                    // IsFullfilled compares.
                    newReferenceViewItem = CreateReferenceViewItem(targetMetaClass, sourceMetaClass);
                    // Every View instance in the environment is offered for selection.
                    viewList = targetMetaClass.Environment.GetSystemMetaClass(SystemObjects.VIEW).Instances().ConvertToViews();

                    List<View> chosenViews;
                    targetMetaClass.Environment.UIContext.ChooseMultipleInstances<View>(TITLE_CHOOSE_VIEWS, String.Format(TEXT_CHOOSE_VIEWS, newReferenceViewItem.Name), viewList, out chosenViews, true, false);
                    if (chosenViews != null)
                    {
                        foreach (View choosedView in chosenViews)
                        {
                            choosedView.AddRelation(targetMetaClass.Environment.GetSystemRelation(SystemObjects.RELATION_VIEW_ITEM), newReferenceViewItem);
                            choosedView.Save();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any MetaClass dropped on any MetaClass qualifies, including a class dropped on itself;
        /// whether a matching item already exists is left to IsFullfilled.
        /// </summary>
        public override bool IsApplicable(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (key == UIActionKey.DragAndDrop)
            {
                IUIActionParameter dragSource;
                IUIActionParameter dropTarget;
                GetDragDropParameters(parameters, out dragSource, out dropTarget);
                if (dragSource != null && dropTarget != null && (dragSource.Parameter is MetaClass && dropTarget.Parameter is MetaClass))
                {

                    var sourceMetaClass = dragSource.Parameter as MetaClass;
                    var targetMetaClass = dropTarget.Parameter as MetaClass;

                    if (sourceMetaClass != null && targetMetaClass != null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override bool IsFullfilled(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (key == UIActionKey.DragAndDrop)
            {
                IUIActionParameter dragSource;
                IUIActionParameter dropTarget;
                GetDragDropParameters(parameters, out dragSource, out dropTarget);

                if (dropTarget != null && dragSource != null && dragSource.Parameter is MetaClass && dropTarget.Parameter is MetaClass)
                {
                    var sourceMetaClass = dragSource.Parameter as MetaClass;
                    var targetMetaClass = dropTarget.Parameter as MetaClass;
                    MetaClass ReferenceViewItemMetaClass;
                    if (sourceMetaClass.Environment.TryGetCustomizedSystemObject<MetaClass>(SystemObjects.VIEWITEM_REFERENCE, out ReferenceViewItemMetaClass)
                        && ReferenceViewItemMetaClass != null)
                    {
                        var allReferenceViewItems = ReferenceViewItemMetaClass.Instances();
                        ReferenceViewItem currentViewItem = null;

                        // Each instance is cast with as and then read without a null check, so
                        // every instance of the VIEWITEM_REFERENCE class is expected to be a
                        // ReferenceViewItem.
                        foreach (RelationalObject tempObj in allReferenceViewItems)
                        {
                            currentViewItem = tempObj as ReferenceViewItem;
                            if (currentViewItem.ChildrenMetaClassType == sourceMetaClass
                                && currentViewItem.DefinedMetaClass == targetMetaClass)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        protected override string GetDescription()
        {
            return "Create Reference View Item and add it to a View";
        }

        protected override string GetTitle()
        {
            return "Fully create Reference View Item";
        }

        /// <summary>
        /// Returns null when either class is null or the VIEWITEM_REFERENCE MetaClass cannot be
        /// resolved. Example: metaObject named Order and reverseObject named Item give the name
        /// REFVI_ORDER_ITEM, and the description is the two descriptions joined by " -&gt; ".
        /// </summary>
        protected virtual ReferenceViewItem CreateReferenceViewItem(MetaClass metaObject, MetaClass reverseObject)
        {
            MetaClass refviMetaClass;
            if (metaObject != null
                && reverseObject != null
                && metaObject.Environment.TryGetCustomizedSystemObject<MetaClass>(SystemObjects.VIEWITEM_REFERENCE, out refviMetaClass)
                && refviMetaClass != null
                )
            {
                ReferenceViewItem newVI = (ReferenceViewItem)refviMetaClass.CreateNewInstance(Guid.NewGuid(), true);
                newVI.Name = "REFVI_" + metaObject.Name.ToUpper() + "_" + reverseObject.Name.ToUpper();
                newVI.Description = metaObject.Description + " -> " + reverseObject.Description;
                newVI.EvaluateRelationReverse = true;
                newVI.ChildrenMetaClassType = reverseObject;
                newVI.DefinedMetaClass = metaObject;
                // This opens the property dialog; if the user closes it, ReferencePropertyName is
                // set to null.
                newVI.ReferencePropertyName = CheckSuitableLinkProperties(metaObject, reverseObject);
                newVI.Save();

                return newVI;
            }
            return null;
        }

        /// <summary>
        /// Candidates are custom MetaProperties of type Reference whose reference target
        /// IsAssignableFrom metaObject. They are sorted, and only afterwards is the placeholder
        /// item with a null MetaProperty added at the end of the list. Closing the dialog returns
        /// null, and picking the placeholder creates a new LK_ property. The chosen property is
        /// added to reverseObject, which is then saved, only if its AllMetaProperties does not
        /// contain it yet; the property's name is returned.
        /// </summary>
        protected internal virtual string CheckSuitableLinkProperties(MetaClass metaObject, MetaClass reverseObject)
        {
            if (metaObject != null && reverseObject != null)
            {
                CYVIVEXEnvironment environment = metaObject.Environment;
                List<MetaPropertyDialogItem> allLinkProperties = new List<MetaPropertyDialogItem>();
                MetaClass metaPropertyMetaClass;
                environment.TryGetCustomizedSystemObject<MetaClass>(SystemObjects.CUSTOM_METAPROPERTY, out metaPropertyMetaClass);
                CYVIVEXClassList<MetaProperty> linkPropertyList = new CYVIVEXClassList<MetaProperty>();

                // The TryGetCustomizedSystemObject result is not checked, so CUSTOM_METAPROPERTY
                // must resolve to a MetaClass here.
                foreach (MetaProperty customMP in metaPropertyMetaClass.Instances().ConvertToMetaProperties())
                {
                    if (customMP.PropertyType == PropertyTypes.Reference)
                    {
                        MetaClass refMetaClass = customMP.MetaReference?.TargetMetaClass;
                        if (refMetaClass != null && refMetaClass.IsAssignableFrom(metaObject))
                        {
                            MetaPropertyDialogItem dialogItem = new MetaPropertyDialogItem(customMP);
                            allLinkProperties.Add(dialogItem);
                        }
                    }
                }

                allLinkProperties.Sort();

                MetaPropertyDialogItem addNewLink = new MetaPropertyDialogItem(null);
                allLinkProperties.Add(addNewLink);

                MetaPropertyDialogItem chosenLink;
                environment.UIContext.ChooseSingleInstance<MetaPropertyDialogItem>(TITLE_CHOOSE_PROPERTY, String.Format(TEXT_CHOOSE_PROPERTY, metaObject.Name, reverseObject.Name), allLinkProperties, out chosenLink, true, false);

                if (chosenLink != null)
                {
                    if (chosenLink.MetaProperty == null)
                    {
                        // special property to add new property
                        chosenLink.MetaProperty = CreateNewMetaProperty(metaObject);
                    }

                    if (!reverseObject.AllMetaProperties.Contains(chosenLink.MetaProperty))
                    {
                        reverseObject.AddMetaProperty(chosenLink.MetaProperty);
                        reverseObject.Save();
                    }

                    return chosenLink.MetaProperty.Name;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the name LK_ followed by the class name, adding a two-digit suffix when existing
        /// properties match that prefix. Example: matches LK_ORDER, LK_ORDER_01 and LK_ORDER_03
        /// arrive in that order. "ER" does not parse, so the counter becomes 1; 01 then raises it
        /// to 2, and 03 raises it to 4, giving LK_ORDER_04. With no matches, the name stays
        /// LK_ORDER.
        /// </summary>
        protected internal virtual MetaProperty CreateNewMetaProperty(MetaClass metaObject)
        {
            if (metaObject != null)
            {
                string mpBaseName = "LK_" + metaObject.Name;
                int? mpCounter = null;

                MetaClass metaPropertyMetaClass;
                metaObject.Environment.TryGetCustomizedSystemObject<MetaClass>(SystemObjects.CUSTOM_METAPROPERTY, out metaPropertyMetaClass);
                foreach (RelationalObject tempMetaPropertyObj in metaPropertyMetaClass.AllInstances(mpBaseName + "%"))
                {
                    int parseInt;
                    // The explicit null test is needed because comparing an int with a null int?
                    // yields false in C#; without it, the first parsed number would never be
                    // taken.
                    if (int.TryParse(tempMetaPropertyObj.Name.Substring(tempMetaPropertyObj.Name.Length - 2), out parseInt)
                        && (parseInt >= mpCounter || mpCounter == null))
                    {
                        mpCounter = parseInt + 1;
                    }
                    else if (mpCounter == null)
                    {
                        mpCounter = 1;
                    }
                }

                if (mpCounter != null)
                {
                    mpBaseName = mpBaseName + "_" + ((int)mpCounter).ToString("D2");
                }

                MetaProperty newMetaProperty = (MetaProperty)metaPropertyMetaClass.CreateNewInstance(Guid.NewGuid(), true);
                // Only the final name is upper-cased; the prefix searched above uses the class
                // name as it stands.
                newMetaProperty.Name = mpBaseName.ToUpper();
                newMetaProperty.Description = "Link to " + metaObject.Description;
                newMetaProperty.PropertyType = PropertyTypes.Reference;
                newMetaProperty.MetaReference = CheckReference(metaObject);
                newMetaProperty.Save();

                return newMetaProperty;
            }
            return null;
        }

        /// <summary>
        /// Returns the first Reference instance whose TargetMetaClass equals metaObject, and
        /// creates a new one only when none matches.
        /// </summary>
        protected internal virtual Reference CheckReference(MetaClass metaObject)
        {
            if (metaObject != null)
            {
                MetaClass refMetaClass;
                metaObject.Environment.TryGetCustomizedSystemObject<MetaClass>(SystemObjects.REFERENCE, out refMetaClass);
                foreach (Reference tempRef in refMetaClass.Instances().ConvertToReferences())
                {
                    if (tempRef.TargetMetaClass == metaObject)
                    {
                        return tempRef;
                    }
                }
                return CreateNewReference(metaObject);
            }
            return null;
        }

        /// <summary>
        /// Numbers new references the same way as CreateNewMetaProperty, but it scans all Reference
        /// instances and filters them with StartsWith on REF_ plus the class name. Example: for a
        /// class named ORDER with REF_ORDER_02 as the only match, 02 parses to 2, the counter
        /// becomes 3, and the new reference is REF_ORDER_03.
        /// </summary>
        protected internal virtual Reference CreateNewReference(MetaClass metaObject)
        {
            if (metaObject != null)
            {
                string refBaseName = "REF_" + metaObject.Name;
                int? refCounter = null;

                MetaClass refMetaClass;
                metaObject.Environment.TryGetCustomizedSystemObject<MetaClass>(SystemObjects.REFERENCE, out refMetaClass);
                foreach (Reference tempRef in refMetaClass.Instances().ConvertToReferences())
                {
                    if (tempRef.Name.StartsWith(refBaseName))
                    {
                        int parseInt;
                        if (int.TryParse(tempRef.Name.Substring(tempRef.Name.Length - 2), out parseInt)
                            && (parseInt >= refCounter || refCounter == null))
                        {
                            refCounter = parseInt + 1;
                        }
                        else if (refCounter == null)
                        {
                            refCounter = 1;
                        }

                    }
                }

                if (refCounter != null)
                {
                    refBaseName = refBaseName + "_" + ((int)refCounter).ToString("D2");
                }

                Reference newRef = (Reference)refMetaClass.CreateNewInstance(Guid.NewGuid(), true);
                newRef.Name = refBaseName.ToUpper();
                newRef.Description = "Reference to " + metaObject.Description;
                newRef.TargetMetaClass = metaObject;
                newRef.Save();

                return newRef;
            }
            return null;
        }
    }
    
}
