using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The customize tree and the workspace tree: CUITVItem nodes with multi-selection and drag and
    /// drop.
    /// </summary>
    public class MultiSelectTreeView : TreeView
    {
        /// <summary>
        /// What the tree shows: a main file with its partial files, one partial file, or a
        /// workspace's content.
        /// </summary>
        public enum TreeViewMode
        {
            MainFile,
            PartialFile,
            Workspace
        }

        /// <summary>
        /// Which third of the node under the pointer a drag is over.
        /// </summary>
        public enum TVItemOverMode
        {
            Top,
            Middle,
            Bottom
        }

        private ArrayList mSelectedItems = new ArrayList();

        /// <summary>
        /// The node a Shift selection extends from: the last node selected without Shift.
        /// </summary>
        private CUITVItem mAnchor;

        /// <summary>
        /// While true, a selection change leaves mSelectedItems as SelectItems set it.
        /// </summary>
        private bool mSelecting;

        #region Content

        internal TreeViewMode Mode { get; private set; }

        /// <summary>
        /// Builds the roots for the mode: from the section for MainFile and PartialFile, from the
        /// workspace for Workspace.
        /// </summary>
        internal void init(CustomizationSection custSection, TreeViewMode mode, Workspace workspace)
        {
            if (TreeViewMode.Workspace == mode)
            {
                throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
            }
            Clear();
            Mode = mode;
            if (custSection == null)
            {
                return;
            }
            CUITVItem root = TreeViewMode.MainFile == mode ? new MainCUIFileTVItem(custSection) : new PartialCUIFileTVItem(custSection);
            Items.Add(root);
            root.initChildItems();
            root.IsExpanded = true;
        }

        /// <summary>
        /// Removes every node.
        /// </summary>
        internal void Clear()
        {
            Items.Clear();
            setSelection(new ArrayList());
            mAnchor = null;
        }

        /// <summary>
        /// Builds every lazily filled node of the whole tree.
        /// </summary>
        internal void LoadItems()
        {
            foreach (CUITVItem item in allItems(Items))
            {
                item.loadSubTVItems();
            }
        }

        /// <summary>
        /// The first root node.
        /// </summary>
        internal CUITVItem FirstItem
        {
            get { return Items.Count > 0 ? Items[0] as CUITVItem : null; }
        }

        /// <summary>
        /// The node whose header is that text, or null. Nearer levels are searched first, so a
        /// part of the file is found before anything inside a part.
        /// </summary>
        internal CUITVItem FindTreeViewItem(string displayText)
        {
            ArrayList level = new ArrayList(Items);
            while (level.Count > 0)
            {
                ArrayList next = new ArrayList();
                foreach (CUITVItem item in level)
                {
                    if (item.Header?.ToString() == displayText)
                    {
                        return item;
                    }
                    next.AddRange(item.Items);
                }
                level = next;
            }
            return null;
        }

        /// <summary>
        /// The node whose Tag is that object, searched under items, or in the whole tree when items
        /// is null; null when there is none.
        /// </summary>
        internal CUITVItem FindTreeViewItemByTag(object tag, ItemCollection items = null)
        {
            if (tag == null)
            {
                return null;
            }
            foreach (CUITVItem item in allItems(items ?? Items))
            {
                if (tag.Equals(item.Tag))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// The nodes under items, each before its children; a node's children are listed when the
        /// node is reached, so nodes built on the way are listed too.
        /// </summary>
        private static IEnumerable<CUITVItem> allItems(ICollection items)
        {
            foreach (CUITVItem item in new ArrayList(items))
            {
                yield return item;
                foreach (CUITVItem child in allItems(item.Items))
                {
                    yield return child;
                }
            }
        }

        #endregion

        #region Selection

        /// <summary>
        /// The selected nodes in selection order.
        /// </summary>
        internal ArrayList SelectedItems
        {
            get { return mSelectedItems; }
        }

        /// <summary>
        /// The selected nodes in tree order.
        /// </summary>
        internal ArrayList GetOrderedSelection()
        {
            return new ArrayList(allItems(Items).Where(item => mSelectedItems.Contains(item)).ToList());
        }

        /// <summary>
        /// Selects the nodes; the first one becomes the tree's selected item.
        /// </summary>
        internal void SelectItems(ArrayList items)
        {
            mSelecting = true;
            try
            {
                // Set before the selected item changes, so the change is reported with the new
                // selection, and again after it, so the colours follow the new selected item.
                setSelection(new ArrayList(items));
                mAnchor = items.Count > 0 ? items[0] as CUITVItem : null;
                if (mAnchor != null)
                {
                    mAnchor.IsSelected = true;
                }
                setSelection(new ArrayList(items));
            }
            finally
            {
                mSelecting = false;
            }
        }

        /// <summary>
        /// While true, a selection selects a single node.
        /// </summary>
        internal bool InvalidMultiSelect { get; set; }

        /// <summary>
        /// Brings the selection in line with the tree's new selected item before the change is
        /// reported: Ctrl adds the node, Shift selects the shown nodes from the anchor to it, and
        /// otherwise the node is selected alone.
        /// </summary>
        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            CUITVItem item = e.NewValue as CUITVItem;
            if (!mSelecting)
            {
                ModifierKeys modifiers = InvalidMultiSelect ? ModifierKeys.None : Keyboard.Modifiers;
                ArrayList selection = new ArrayList();
                ArrayList shown = (modifiers & ModifierKeys.Shift) != 0 ? shownItems(Items) : new ArrayList();
                int from = shown.IndexOf(mAnchor);
                int to = shown.IndexOf(item);
                if (item != null && from >= 0 && to >= 0)
                {
                    for (int i = from; i != to; i += Math.Sign(to - from))
                    {
                        selection.Add(shown[i]);
                    }
                    selection.Add(item);
                }
                else
                {
                    if ((modifiers & ModifierKeys.Control) != 0)
                    {
                        selection.AddRange(mSelectedItems);
                    }
                    if (item != null && !selection.Contains(item))
                    {
                        selection.Add(item);
                    }
                    mAnchor = item;
                }
                setSelection(selection);
            }
            base.OnSelectedItemChanged(e);
        }

        /// <summary>
        /// The nodes a user sees, in tree order: the children of expanded nodes only.
        /// </summary>
        private static ArrayList shownItems(ItemCollection items)
        {
            ArrayList shown = new ArrayList();
            foreach (CUITVItem item in items)
            {
                shown.Add(item);
                if (item.IsExpanded)
                {
                    shown.AddRange(shownItems(item.Items));
                }
            }
            return shown;
        }

        /// <summary>
        /// Makes selection the selected nodes. Those that are not the tree's selected item get the
        /// inactive selection colour.
        /// </summary>
        private void setSelection(ArrayList selection)
        {
            foreach (CUITVItem item in mSelectedItems)
            {
                item.ClearValue(BackgroundProperty);
            }
            mSelectedItems = selection;
            foreach (CUITVItem item in mSelectedItems)
            {
                if (!item.IsSelected)
                {
                    item.Background = SystemColors.InactiveSelectionHighlightBrush;
                }
            }
        }

        #endregion

        #region Drag and drop

        /// <summary>
        /// True while a drag from this tree is in progress.
        /// </summary>
        internal bool IsDragging { get; private set; }

        /// <summary>
        /// The elements moved by drags, keyed by element id: (moved element, from, to).
        /// </summary>
        internal Dictionary<string, Tuple<CustomizationElement, CustomizationElement, CustomizationElement>> MoveData { get; private set; }

        #endregion

        #region Workspace customization

        /// <summary>
        /// True while a workspace is customized; the nodes then use their own foreground.
        /// </summary>
        internal bool OverrideItemForeground { get; set; }

        /// <summary>
        /// True while a workspace is customized; the nodes then get the workspace context menu.
        /// </summary>
        internal bool OverrideContextMenu { get; set; }

        #endregion
    }
}
