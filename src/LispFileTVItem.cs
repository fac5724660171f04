/*
 * Shows one LISP file path as a tree node under a LISP files container. Its Tag holds the path and
 * its header shows only the file name. Reordering is handed to the parent, and its context menu
 * can load files through the parent's dialog, unload every selected file from the parent's list,
 * or remove this one. Load and unload mark the menu group's LISP files as modified, while removal
 * only edits the parent's collection.
 */
using System.Collections;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// LISP
    /// </summary>
    class LispFileTVItem : CUIItemTVItem
    {
        /// <summary>
        /// Only another LISP file may be dropped, and only beside this node, never into it.
        /// </summary>
        public static DropPermissionInfo[] DropPermissionInfos { get; private set; } = {
            new DropPermissionInfo(
                typeof(LispFileTVItem),
                AllowedDropLocation.Brother  )};

        /// <summary>
        /// The full path becomes the Tag and the header is just its file name, e.g.
        /// "lisp\tools.lsp" shows as "tools.lsp".
        /// </summary>
        public LispFileTVItem(string lispFile, CustomizationSection custSection)
          : base(custSection, lispFile, TreeViewItemType.LispFile, TreeViewItemIconType.LispFile, System.IO.Path.GetFileName(lispFile), false)
        {
        }

        internal override ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0027", commandLoadLisp);
            addEditContextMenuItem(cm, "ID_MENU0028", commandUnloadLisp);
            addContextMenuRenameRemove(cm, null, commandRemove, true, true);
        }

        void commandLoadLisp(object sender, System.EventArgs e)
        {
            var parent = Parent as LispFilesTVItem;
            // Does nothing unless the parent is the LISP files container and a menu group exists.
            // The modified flag is set before the dialog opens, whether or not a file is then
            // added.
            if (parent == null || CUIFile?.MenuGroup == null)
                return;
            CUIFile.MenuGroup.SetModifiedItems(MenuGroup.ItemsCollection.LispFiles);
            parent.loadLispFile();
        }

        void commandUnloadLisp(object sender, System.EventArgs e)
        {
            var lispFiles = Parent?.Tag as IList;
            if (lispFiles == null)
                return;
            // Acts on the whole ordered selection, not only this node. If the selection is not an
            // ArrayList, nothing is unloaded.
            var selectedItems = TreeView?.GetOrderedSelection() as ArrayList;
            if (selectedItems == null)
                return;

            foreach (CUITVItem selectedItem in selectedItems)
            {
                // Nodes whose Tag is not a string are skipped. Paths are removed from the parent's
                // list by value.
                var lispFile = selectedItem?.Tag as string;
                if (lispFile != null)
                {
                    lispFiles.Remove(lispFile);
                    CUIFile.MenuGroup.SetModifiedItems(MenuGroup.ItemsCollection.LispFiles);
                }
            }
            // Rebuilds the parent's children from the edited list so the tree matches it.
            Parent.reInitChildItems();
        }

        protected override bool OnRemoveElement()
        {
            // Returns true only when this path was found in the parent's collection and removed.
            LspFileCollection lspFiles = Parent?.Tag as LspFileCollection;
            if (lspFiles != null
                && lspFiles.Contains( this.Tag as string) )
            {
                lspFiles.Remove(this.Tag as string);
                return true;
            }
            return false;
        }

    }
}
