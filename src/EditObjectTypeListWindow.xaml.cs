/*
 * Lets the user tick which object types, and which subtypes under them, belong in an
 * ObjectTypeCollection, and applies those ticks to the collection when OK is pressed. The
 * constructor fills the tree view from EditObjectTypeCollectionTree.open and keeps the collection
 * in ObjectTypes. The OK handler reads the tick states back from
 * EditObjectTypeCollectionTree.CUIObjectTypeTree and removes unticked entries from the collection.
 * It marks the ticked entries it already holds and builds new ones from sample entities, then
 * sorts the collection and has MainWindow refresh its lists. Check all and Uncheck all only change
 * the State of the top-level entries, so nothing reaches the collection until OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

using ZD = EvnoTec.ZaldeLix.DatabaseServices;
using ZR = EvnoTec.ZaldeLix.Runtime;
using ZU = EvnoTec.ZaldeLix.Internal.PropertyInspector;

namespace EvnoTec.ZaldeLix.Customization
{
    public partial class EditObjectTypeListWindow : Window
    {
        #region Constructor
        public EditObjectTypeListWindow(ObjectTypeCollection objectTypes)
        {
            InitializeComponent();

            Owner = MainWindow.Instance;

            Title = LocalResources.GetString("ID_CUI4020");

            checkAllMenuItem.Header = LocalResources.GetString("ID_CUI4018");
            uncheckAllMenuItem.Header = LocalResources.GetString("ID_CUI4019");

            okButton.Content = LocalResources.GetString("ID_DLG0002");
            cancelButton.Content = LocalResources.GetString("ID_DLG0003");

            ObjectTypes = objectTypes;
            // The tree binds to the list returned by open; the OK handler later reads the states
            // through the static CUIObjectTypeTree rather than through this return value.
            ObjectTypeTreeView.ItemsSource = EditObjectTypeCollectionTree.open(objectTypes).ObjectTypeList;

            // The buttons are hidden in SourceInitialized rather than here, because WPF raises
            // that event only once the native window behind this window exists.
            SourceInitialized += new EventHandler(this.EditObjectTypeListWindowSourceInitialized);
        }

        private void EditObjectTypeListWindowSourceInitialized(object sender, EventArgs e)
        {
            ZcCustomizeUtil.HideMinimizeMaximizeButtons(this);
        }
        #endregion Constructor

        #region Event Handlers
        private void cancelButtonClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        private void oKButtonClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // On any exception its message is shown and the window stays open; a failure part way
            // through leaves the edits already made to ObjectTypes in place.
            try
            {
                // Holds the first ObjectType or ObjectSubtype created in this pass, so that it can
                // be selected in the main window after the refresh.
                ObjectType firstObjectType = null;
                // One new database, local to this handler, receives every sample entity created
                // below; the ids of those entities are passed on to read property lists and
                // display names.
                ZD.Database db = new ZD.Database();

                foreach (CUIObjectType objectType in EditObjectTypeCollectionTree.CUIObjectTypeTree.ObjectTypeList)
                {
                    // A null collection, a null entry and an entry without a class name are
                    // skipped rather than treated as errors; with a null ObjectTypes every entry
                    // is skipped.
                    if(ObjectTypes == null || objectType == null || string.IsNullOrEmpty(objectType.ClassName))
                    {
                        continue;
                    }
                    // State 0 means unticked; any other value counts as ticked, here and for the
                    // subtypes below.
                    if (objectType.State == 0)
                    {
                        //uncheck
                        foreach(ObjectType ot in ObjectTypes)
                        {
                            if(objectType.ClassName == ot.ClassName)
                            {
                                // Only the first entry with a matching class name is removed, and
                                // the break leaves the foreach at once, before the changed
                                // collection is enumerated any further.
                                ObjectTypes.Remove(ot);
                                break;
                            }
                        }
                    }
                    else if (objectType.SubTypes != null && objectType.SubTypes.Count > 0)
                    {
                        //check one item with subtypes
                        ObjectType parentObjectType = ObjectTypes.FindWithName(objectType.ClassName);
                        if(parentObjectType == null)
                        {
                            // A missing parent is created; its last argument is true only when
                            // this collection is its owner's RolloverTooltipObjectTypes, and false
                            // when Owner is null.
                            parentObjectType = ObjectTypes.Owner?.RolloverTooltipObjectTypes != ObjectTypes ? new ObjectType(ObjectTypes.Owner, objectType.ClassName, objectType.DisplayName, false) : new ObjectType(ObjectTypes.Owner, objectType.ClassName, objectType.DisplayName, true);
                        }
                        
                        for (int subindex = 0; subindex < objectType.SubTypes.Count; subindex++ )
                        {
                            // Subtypes are matched to existing ones by Guid, not by name; subindex
                            // is also handed to Create3DSolid below.
                            CUIObjectSubType chindObjectType = objectType.SubTypes[subindex];
                            if(chindObjectType.State == 0)
                            {
                                //uncheck
                                foreach(ObjectSubtype st in parentObjectType.SubtypeList)
                                {
                                    if(chindObjectType.Guid == st.GUID)
                                    {
                                        // Removing and then breaking at once stops the enumeration
                                        // of SubtypeList over a changed list; a Guid that is
                                        // absent from the list is left alone.
                                        parentObjectType.SubtypeList.Remove(st);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                //check condidtion: In this condidtion, subtypes is exist, udate state                                
                                bool existCondidtion = false;
                                foreach (ObjectSubtype st in parentObjectType.SubtypeList)
                                {
                                    if (chindObjectType.Guid == st.GUID)
                                    {
                                        existCondidtion = true;
                                        // A subtype that is already present is only marked ticked;
                                        // its other settings are kept.
                                        st.state = 1;
                                        break;
                                    }
                                }

                                //No exist, create a new subsitem
                                if(!existCondidtion)
                                {
                                    ZD.Entity entity = null;
                                    // When the sample solid cannot be made, objectId is not valid
                                    // and the subtype is skipped without any message.
                                    ZD.ObjectId objectId = QuickPropertyUtil.Create3DSolid(subindex, db, ref entity);
                                    if (objectId.IsValid)
                                    {
                                        ObjectSubtype newSubtype = null;
                                        ZU.QuickPropertyObjectInfo objInfo = new ZU.QuickPropertyObjectInfo();
                                        // When properties cannot be read, newSubtype stays null and the
                                        // subtype is silently left out.
                                        if(ZU.ObjectPropertyManagerProperties.GetProperties(objectId, objInfo))
                                        {
                                            newSubtype = new ObjectSubtype(ObjectTypes.Owner, chindObjectType.ClassName, chindObjectType.DisplayName, chindObjectType.Guid, parentObjectType);
                                            QuickPropertyUtil.SetObjectType(newSubtype, ObjectTypes, objInfo);
                                        }

                                        if (newSubtype != null)
                                        {
                                            // The reset runs only after SetObjectType has filled
                                            // the subtype from objInfo, and state is set last,
                                            // after both calls.
                                            QuickPropertyUtil.ResetToGeneralSettings(newSubtype, ObjectTypes);

                                            newSubtype.state = 1;

                                            parentObjectType.SubtypeList.Add(newSubtype);
                                            if (firstObjectType == null)
                                            {
                                                // Only the first new item of the whole pass is kept,
                                                // whether it is a subtype or a top-level type.
                                                firstObjectType = newSubtype;
                                            }
                                        }
                                    }
                                } // End No exist
                            } //End else                           
                        } //End for
                    }
                    else
                    {
                        //check one item, no subtypes
                        bool existCondidtion = false;
                        // Matching is by exact, case-sensitive class name, and only the first
                        // match is marked.
                        foreach (ObjectType ot in ObjectTypes)
                        {
                            if (objectType.ClassName == ot.ClassName)
                            {
                                //exist condidtion, update state
                                ot.state = 1;
                                existCondidtion = true;
                                break;
                            }
                        }

                        if(!existCondidtion)
                        {
                            // For AcDbExternalReference the AcDbBlockReference class is looked up
                            // instead, and the block reference created from it is converted by
                            // SetBlkRefToXref just after. Any other name is looked up as given,
                            // and a name with no class gives null, so the entry is skipped.
                            ZR.RXClass rxClass = string.Compare(objectType.ClassName, "AcDbExternalReference") == 0 ? ZR.SystemObjects.ClassDictionary.At("AcDbBlockReference") as ZR.RXClass : ZR.SystemObjects.ClassDictionary.At(objectType.ClassName) as ZR.RXClass;
                            if (null != rxClass)
                            {
                                ZD.Entity entity = null;
                                ZD.ObjectId objectId = QuickPropertyUtil.CreateEntity(rxClass, db, ref entity);
                                if(string.Compare(objectType.ClassName, "AcDbExternalReference") == 0)
                                {
                                    ZU.ObjectPropertyManagerPropertyUtility.SetBlkRefToXref(objectId);
                                }

                                ZU.QuickPropertyObjectInfo objInfo = new ZU.QuickPropertyObjectInfo();
                                ObjectType newObjectType = null;
                                if (ZU.ObjectPropertyManagerProperties.GetProperties(objectId, objInfo))
                                {
                                    // The display name comes from the sample entity, whereas the
                                    // subtype branch uses the DisplayName from the tree entry.
                                    objInfo.LocalName = QuickPropertyUtil.GetDisplayName(rxClass, objectId, entity);
                                    // The final argument follows the same rollover test used for a
                                    // new parent type above.
                                    newObjectType = ObjectTypes.Owner?.RolloverTooltipObjectTypes != ObjectTypes ? new ObjectType(ObjectTypes.Owner, objectType.ClassName, objInfo.LocalName, false) : new ObjectType(ObjectTypes.Owner, objectType.ClassName, objInfo.LocalName, true);
                                    QuickPropertyUtil.SetObjectType(newObjectType, ObjectTypes, objInfo);
                                }

                                if (newObjectType != null)
                                {
                                    // The ObjectType constructor has already added this entry to
                                    // ObjectTypes; subtypes are added to SubtypeList above.
                                    QuickPropertyUtil.ResetToGeneralSettings(newObjectType, ObjectTypes);

                                    newObjectType.state = 1;

                                    if (firstObjectType == null)
                                    {
                                        firstObjectType = newObjectType;
                                    }
                                }
                            }
                        }                        
                    }
                }

                //ObjectTypes is not sorted, so sort it
                QuickPropertyUtil.SortByDisplayName(ObjectTypes);

                // Refresh the display
                bool isRollover = false;
                // isRollover is true when the collection is its owner's
                // RolloverTooltipObjectTypes. When Owner is null the left side is null and the
                // flag stays false, but a null ObjectTypes makes both sides null and sets it true.
                if(ObjectTypes?.Owner?.RolloverTooltipObjectTypes == ObjectTypes)
                {
                    isRollover = true;
                }

                if (MainWindow.Instance != null)
                {
                    // The main window is updated in this order: all loaded lists are reset for the
                    // rollover or non-rollover kind, then the override tree is updated for this
                    // collection, then the view, and only after that is the new item selected.
                    MainWindow.Instance.resetAllLoadedCUIsObjectTypeList(isRollover);
                    MainWindow.Instance.updateObjectTypeCollectionTreeForOverrides(ObjectTypes);
                    MainWindow.Instance.UpdateObjectTypesView();

                    if (firstObjectType != null)
                    {
                        MainWindow.Instance.SetObjectTypeAsCurrentSelection(firstObjectType);
                    }
                }

                this.Close();
            }
            catch (Exception ex)
            {
                MainWindow.ShowAlert(ex.Message);
            }            
        } //oKButtonClicked

        void commandCheckAll(object sender, RoutedEventArgs e)
        {
            // When there is no tree, or the tree has no list, the command does nothing.
            if(EditObjectTypeCollectionTree.CUIObjectTypeTree?.ObjectTypeList == null)
            {
                return;
            }

            foreach (CUIObjectType objType in EditObjectTypeCollectionTree.CUIObjectTypeTree.ObjectTypeList)
            {
                if(objType != null)
                {
                    // Only the State of the top-level entry is set here; the OK handler reads
                    // these values when it runs.
                    objType.State = 1;
                }
            }
        }

        void commandUncheckAll(object sender, RoutedEventArgs e)
        {
            if (EditObjectTypeCollectionTree.CUIObjectTypeTree?.ObjectTypeList == null)
            {
                return;
            }

            foreach (CUIObjectType objType in EditObjectTypeCollectionTree.CUIObjectTypeTree.ObjectTypeList)
            {
                if (objType != null)
                {
                    objType.State = 0;
                }
            }
        }
        #endregion Event Handlers

        #region Properties
        /// <summary>
        /// The collection passed in; the OK handler edits it in place, and the private setter keeps
        /// other classes from swapping it.
        /// </summary>
        internal ObjectTypeCollection ObjectTypes { get; private set; }
        #endregion Properties
    }//class

}//namespace
