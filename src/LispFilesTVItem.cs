/*
 * Groups a menu group's LISP file paths under one tree node whose Tag is the LspFileCollection,
 * with one LispFileTVItem child per path. The collection is what gets edited: cloning, reordering
 * and loading change it first, and reordering and loading then rebuild the children with
 * reInitChildItems. loadLispFile is shared with the children's load command. It lets the user pick
 * .lsp files, skips paths already listed (ignoring case), and marks the group's LISP files as
 * modified for each one it adds.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using EvnoTec.ZaldeLix.Windows;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// LISP组的节点
    /// </summary>
    class LispFilesTVItem : CUIContainerTVItem
    {
        /// <summary>
        /// LISP file nodes may be dropped into this node as children.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = {
            new DropPermissionInfo(
                typeof(LispFileTVItem),
                AllowedDropLocation.Child  )};

        /// <summary>
        /// Null when Tag is not a LspFileCollection, in which case initChildItems adds no children.
        /// </summary>
        internal LspFileCollection LspFiles
        {
            get
            {
                return Tag as LspFileCollection;
            }
        }

        public LispFilesTVItem(LspFileCollection lispFiles, CustomizationSection custSection)
          : base(custSection, lispFiles, TreeViewItemType.LispFiles, TreeViewItemIconType.LispFiles, "ID_INFO3733", true)
        {
        }

        internal override void initChildItems()
        {
            if (LspFiles == null)
                return;
            // Children follow the order of the collection.
            foreach(string lispFile in LspFiles)
            {
                LispFileTVItem lispFileItem = new LispFileTVItem(lispFile, CUIFile);
                Items.Add(lispFileItem);
            }
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // An insertion tag is looked up only when the drop target is a LISP file: the copy goes
            // before it, or after it unless the pointer is over its top part. A drop on this node
            // itself puts the copy at the front.
            object tag = mouseOverTVItem is LispFileTVItem ?
                    CUITVItem.getInsertionItemTag(mouseOverTVItem, overMode != MultiSelectTreeView.TVItemOverMode.Top) : null;

            // Only LISP file nodes are copied; any other source returns null. The copied path is
            // inserted as is, e.g. with a target tag of "b.lsp" in [a.lsp, b.lsp, c.lsp], index is
            // 1 and the copy lands before b.lsp.
            LispFileTVItem lispFileSource = sourceItem as LispFileTVItem;
            if (lispFileSource != null)
            {
                string sourceLispFile = lispFileSource.Tag as string;
                LspFileCollection lispFileTarget = Tag as LspFileCollection;
                // Below the last file there is no insertion tag, and the copy goes to the end.
                int index = mouseOverTVItem is LispFileTVItem ? lispFileTarget.Count : 0;
                if (tag != null)
                {
                     index = lispFileTarget.IndexOf(tag as string);
                }
                lispFileTarget.Insert(index, sourceLispFile);
                return sourceLispFile;
            }

            return null;
        }

        /// <summary>
        /// If the drop target is itself one of the dragged files, nothing changes and the current
        /// children are returned.
        /// </summary>
        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            CUITVItem insertionItem = CUITVItem.getInsertionItem(mouseOverTVItem, insertAfter);
            if (insertionItem != null && draggedElements.Contains(insertionItem.Tag))
                return Items;
            var lispFiles = Tag as LspFileCollection;
            foreach (string lispFile in draggedElements)
            {
                // The dragged paths are removed first, so the insertion index is taken from the
                // list without them. E.g. [a, b, c, d] with a and b dragged onto d becomes [c, d],
                // d is at 1, and the result is [c, a, b, d] in dragged order.
                lispFiles.Remove(lispFile);
            }
            // With no insertion item (a drop after the last file) the dragged files go to the end.
            int index = insertionItem != null ? lispFiles.IndexOf(insertionItem.Tag as string) : lispFiles.Count;
            lispFiles.InsertRange(index, draggedElements);
            // The children are rebuilt from the list before the group is marked modified.
            reInitChildItems();
            CUIFile.MenuGroup.SetModifiedItems(MenuGroup.ItemsCollection.LispFiles);
            return Items;
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0027", commandLoadLisp);
        }

        void commandLoadLisp(object s, EventArgs e)
        {
            loadLispFile();
        }

        internal void loadLispFile()
        {
            using (var ofd = new System.Windows.Forms.OpenFileDialog())
            {
                ofd.Filter = @"LISP (*.lsp)|*.lsp";
                ofd.DefaultExt = "lsp";
                ofd.AutoUpgradeEnabled = true;
                ofd.Multiselect = true;
                ofd.AddExtension = true;
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Each chosen path is checked against every listed path with an invariant,
                    // case-insensitive compare. A match raises an alert naming the file and skips
                    // only that file.
                    var lspFiles = Tag as LspFileCollection;
                    string[] lispFiles = ofd.FileNames;
                    foreach (string lispFile in lispFiles)
                    {
                        bool alreadyLoaded = false;
                        foreach(string existFile in lspFiles)
                        {
                            if (string.Compare(existFile, lispFile, true, CultureInfo.InvariantCulture) == 0)
                            {
                                string message = string.Format(LocalResources.GetString("ID_MENU0049") + "\"{0}\"", lispFile);
                                MainWindow.ShowAlert(message);
                                alreadyLoaded = true;
                                break;
                            }
                        }
                        if (!alreadyLoaded) 
                        {
                            // The modified flag is set once for each newly added path.
                            CUIFile.MenuGroup.SetModifiedItems(MenuGroup.ItemsCollection.LispFiles);
                            lspFiles.Add(lispFile);
                        }
                    }
                }
            }
            // The children are rebuilt even when the dialog was cancelled. LastItem is the newest
            // file when this call added any, and otherwise the previous last file.
            reInitChildItems();
            LastItem?.afterNew(false, false);
        }
    }
}
