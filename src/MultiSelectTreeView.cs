using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;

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

        #region Content

        internal TreeViewMode Mode { get; private set; }

        /// <summary>
        /// Builds the roots for the mode: from the section for MainFile and PartialFile, from the
        /// workspace for Workspace.
        /// </summary>
        internal void init(CustomizationSection custSection, TreeViewMode mode, Workspace workspace)
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        /// <summary>
        /// Removes every node.
        /// </summary>
        internal void Clear()
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        /// <summary>
        /// Builds every lazily filled node of the whole tree.
        /// </summary>
        internal void LoadItems()
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        /// <summary>
        /// The first root node.
        /// </summary>
        internal CUITVItem FirstItem
        {
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        /// <summary>
        /// The node whose header is that text, or null.
        /// </summary>
        internal CUITVItem FindTreeViewItem(string displayText)
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        /// <summary>
        /// The node whose Tag is that object, searched under items, or in the whole tree when items
        /// is null; null when there is none.
        /// </summary>
        internal CUITVItem FindTreeViewItemByTag(object tag, ItemCollection items = null)
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        #endregion

        #region Selection

        /// <summary>
        /// The selected nodes in selection order.
        /// </summary>
        internal ArrayList SelectedItems
        {
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        /// <summary>
        /// The selected nodes in tree order.
        /// </summary>
        internal ArrayList GetOrderedSelection()
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        internal void SelectItems(ArrayList items)
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        /// <summary>
        /// While true, a selection selects a single node.
        /// </summary>
        internal bool InvalidMultiSelect { get; set; }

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
