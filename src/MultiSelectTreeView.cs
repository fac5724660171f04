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
        /// workspace for Workspace (the workspace with its content).
        /// </summary>
        internal void init(CustomizationSection custSection, TreeViewMode mode, Workspace workspace)
        {
            Clear();
            Mode = mode;
            CUITVItem root;
            if (TreeViewMode.Workspace == mode)
            {
                if (workspace == null)
                {
                    return;
                }
                root = new WorkspaceTVItem(workspace.CustomizationSection, workspace, TreeViewItemType.Workspace, TreeViewItemIconType.Workspace, workspace.Name, false);
            }
            else
            {
                if (custSection == null)
                {
                    return;
                }
                root = TreeViewMode.MainFile == mode ? new MainCUIFileTVItem(custSection) : new PartialCUIFileTVItem(custSection);
            }
            Items.Add(root);
            root.initChildItems();
            root.IsExpanded = true;
            if (mOverrideItemForeground)
            {
                applyItemForeground();
            }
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
        internal static IEnumerable<CUITVItem> allItems(ICollection items)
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
        /// Where the left button was pressed, and on which node, for starting a drag.
        /// </summary>
        private Point mDragStart;
        private CUITVItem mDragItem;

        public MultiSelectTreeView()
        {
            AllowDrop = true;
        }

        /// <summary>
        /// True while a drag from this tree is in progress.
        /// </summary>
        internal bool IsDragging { get; private set; }

        /// <summary>
        /// The elements moved by drags, keyed by element id: (moved element, from, to), from and
        /// to being the elements that held it before and after (null for a collection that is no
        /// element).
        /// </summary>
        internal Dictionary<string, Tuple<CustomizationElement, CustomizationElement, CustomizationElement>> MoveData { get; private set; } = new Dictionary<string, Tuple<CustomizationElement, CustomizationElement, CustomizationElement>>();

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            mDragStart = e.GetPosition(this);
            mDragItem = itemAt(e.OriginalSource);
        }

        /// <summary>
        /// Moving the pressed mouse from a node drags the selected nodes (that node alone when it
        /// is not selected); at the drop, Ctrl copies them, otherwise they move.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            Vector moved = e.GetPosition(this) - mDragStart;
            if (mDragItem == null || e.LeftButton != MouseButtonState.Pressed || !isDropEnabled() || mDragItem.Header is TextBox ||
                (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance))
            {
                return;
            }
            ArrayList items = GetOrderedSelection();
            if (!items.Contains(mDragItem))
            {
                items = new ArrayList { mDragItem };
            }
            mDragItem = null;
            IsDragging = true;
            try
            {
                DragDrop.DoDragDrop(this, new DataObject(typeof(CUITVItem), items), DragDropEffects.Move | DragDropEffects.Copy);
            }
            finally
            {
                IsDragging = false;
            }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            e.Effects = dropEffects(e, itemAt(e.OriginalSource));
            e.Handled = true;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effects = dropEffects(e, itemAt(e.OriginalSource));
            e.Handled = true;
        }

        /// <summary>
        /// Places dropped command list rows, or moves or copies dropped nodes, then selects what
        /// was dropped. The effect is None when nothing was placed; the Drop handlers that run
        /// after this one (MainWindow's) read it. The drag ends only before the selection, so the
        /// selection changes on the way are not handled as choices.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            CUITVItem target = itemAt(e.OriginalSource);
            e.Effects = dropEffects(e, target);
            ArrayList tags = new ArrayList();
            if (DragDropEffects.None != e.Effects)
            {
                TVItemOverMode overMode = target.getOverMode(e);
                CommandList commands = e.Data.GetData(typeof(CommandList)) as CommandList;
                ArrayList items = draggedItems(e);
                TVItemOverMode? mode = items == null ? null : target.dropMode(items, overMode);
                if (commands != null)
                {
                    tags = dropCommands(commands, target, overMode);
                }
                else if (mode != null)
                {
                    tags = dropItems(target, items, mode.Value, DragDropEffects.Copy == e.Effects);
                }
            }
            if (0 == tags.Count)
            {
                e.Effects = DragDropEffects.None;
            }
            IsDragging = false;
            selectDroppedItems(tags);
            base.OnDrop(e);
        }

        /// <summary>
        /// Nodes take drops only in the customize tree, and not while a workspace is customized.
        /// </summary>
        private bool isDropEnabled()
        {
            return TreeViewMode.Workspace != Mode && true != MainWindow.Instance?.IsCustomizingWorkspace;
        }

        /// <summary>
        /// What a drop on target does: Copy for command list rows, unless the node's
        /// OnCommandListDragOver refuses them; for nodes of this tree Copy with Ctrl and Move
        /// otherwise, where the node's TVItemDragOver allows it. None in a read-only file, and for
        /// a move out of one.
        /// </summary>
        private DragDropEffects dropEffects(DragEventArgs e, CUITVItem target)
        {
            if (target == null || !isDropEnabled() || target.CUIFile == null || target.CUIFile.ReadOnly)
            {
                return DragDropEffects.None;
            }
            CommandList commands = e.Data.GetData(typeof(CommandList)) as CommandList;
            if (commands != null)
            {
                DragDropEffects effect = DragDropEffects.Copy;
                target.OnCommandListDragOver(commands, ref effect);
                return effect;
            }
            ArrayList items = draggedItems(e);
            bool copy = (e.KeyStates & DragDropKeyStates.ControlKey) != 0;
            if (items == null || (!copy && items.Cast<CUITVItem>().Any(item => item.CUIFile.ReadOnly)))
            {
                return DragDropEffects.None;
            }
            target.TVItemDragOver(e, copy ? DragDropEffects.Copy : DragDropEffects.Move);
            return e.Effects;
        }

        /// <summary>
        /// The nodes of this tree that a drag carries, or null.
        /// </summary>
        private ArrayList draggedItems(DragEventArgs e)
        {
            ArrayList items = e.Data.GetData(typeof(CUITVItem)) as ArrayList;
            return items != null && items.Cast<CUITVItem>().All(item => item.TreeView == this) ? items : null;
        }

        /// <summary>
        /// The node that holds the element an event came from, or null.
        /// </summary>
        private static CUITVItem itemAt(object source)
        {
            DependencyObject element = source as DependencyObject;
            while (element != null && !(element is CUITVItem))
            {
                element = element is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return element as CUITVItem;
        }

        /// <summary>
        /// Places the rows' commands at the drop position, each after the one placed before it;
        /// returns the elements of the nodes that carry them.
        /// </summary>
        private ArrayList dropCommands(CommandList commands, CUITVItem target, TVItemOverMode overMode)
        {
            ArrayList tags = new ArrayList();
            target.loadSubTVItems();
            foreach (CommandListItem command in commands)
            {
                CUITVItem item = target.OnCommandListDrop(command, target, overMode, MacroCloneAction.Check);
                if (item != null)
                {
                    tags.Add(item.Tag);
                    // A drop can rebuild the nodes, so the node is looked up again by its element.
                    target = FindTreeViewItemByTag(item.Tag) ?? item;
                    overMode = TVItemOverMode.Bottom;
                }
            }
            return tags;
        }

        /// <summary>
        /// Drops nodes on target at overMode (Middle: inside target, Top or Bottom: beside it).
        /// Without copy, nodes dropped into the container that holds them are moved within it;
        /// otherwise their elements are copied there (OnCloneItem), and without copy the originals
        /// are removed. Returns the elements the dropped nodes show now.
        /// </summary>
        internal ArrayList dropItems(CUITVItem target, ArrayList items, TVItemOverMode overMode, bool copy)
        {
            CUITVItem container = TVItemOverMode.Middle == overMode ? target : target.Parent;
            ArrayList tags = new ArrayList();
            container.loadSubTVItems();
            if (!copy && items.Cast<CUITVItem>().All(item => item.Parent == container))
            {
                foreach (CUITVItem item in items)
                {
                    tags.Add(item.Tag);
                    recordMove(item.Tag, container, container);
                }
                if (TVItemOverMode.Middle == overMode)
                {
                    target.OnReorderingItems(tags, (CUITVItem)target.Items[target.Items.Count - 1], true);
                }
                else
                {
                    target.OnReorderingItems(tags, target, TVItemOverMode.Bottom == overMode);
                }
            }
            else
            {
                MacroCloneAction macroAction = MacroCloneAction.Check;
                ContainerCloneAction containerAction = ContainerCloneAction.Rename;
                ArrayList sources = new ArrayList(items);
                ArrayList sourceParents = new ArrayList();
                // Each copy goes right at the drop position, so below the target the last one is
                // made first.
                if (TVItemOverMode.Bottom == overMode)
                {
                    sources.Reverse();
                }
                foreach (CUITVItem source in sources)
                {
                    object copied = container.OnCloneItem(source, target, overMode, ref macroAction, ref containerAction);
                    object tag = copied is CUITVItem ? ((CUITVItem)copied).Tag : copied;
                    if (tag == null)
                    {
                        continue;
                    }
                    tags.Insert(TVItemOverMode.Bottom == overMode ? 0 : tags.Count, tag);
                    if (!copy)
                    {
                        CUITVItem from = source.Parent;
                        source.doRemove();
                        recordMove(tag, from, container);
                        sourceParents.Add(from);
                    }
                }
                CUITVItem.renumberClickGroups(sourceParents);
                container.reInitChildItems();
            }
            container.IsExpanded = true;
            return tags;
        }

        /// <summary>
        /// Notes a dragged element in MoveData with the elements that held it before and after.
        /// </summary>
        private void recordMove(object tag, CUITVItem from, CUITVItem to)
        {
            CustomizationElement element = tag as CustomizationElement;
            if (element != null)
            {
                MoveData[element.ElementID] = Tuple.Create(element, from?.Tag as CustomizationElement, to?.Tag as CustomizationElement);
            }
        }

        /// <summary>
        /// Selects the nodes that show the dropped (or pasted) elements, with their parents
        /// expanded; nothing changes when there are none.
        /// </summary>
        internal void selectDroppedItems(ArrayList tags)
        {
            ArrayList items = new ArrayList();
            foreach (object tag in tags)
            {
                CUITVItem item = FindTreeViewItemByTag(tag);
                if (item != null && !items.Contains(item))
                {
                    item.BringIntoView(false);
                    items.Add(item);
                }
            }
            if (items.Count > 0)
            {
                SelectItems(items);
            }
        }

        #endregion

        #region Workspace customization

        /// <summary>
        /// The nodes' style while OverrideItemForeground is set: a style, so that a selected node
        /// keeps the selection colours.
        /// </summary>
        private static readonly Style mOverrideItemStyle = new Style(typeof(TreeViewItem)) { Setters = { new Setter(ForegroundProperty, SystemColors.HotTrackBrush) } };

        private bool mOverrideItemForeground;

        /// <summary>
        /// True while a workspace is customized; the nodes, rebuilt ones included, then show in
        /// the hot-track colour.
        /// </summary>
        internal bool OverrideItemForeground
        {
            get { return mOverrideItemForeground; }
            set
            {
                mOverrideItemForeground = value;
                applyItemForeground();
            }
        }

        private void applyItemForeground()
        {
            foreach (CUITVItem item in allItems(Items))
            {
                if (mOverrideItemForeground)
                {
                    item.Style = mOverrideItemStyle;
                }
                else
                {
                    item.ClearValue(StyleProperty);
                }
            }
        }

        /// <summary>
        /// True while a workspace is customized; the nodes then get the workspace context menu.
        /// </summary>
        internal bool OverrideContextMenu { get; set; }

        #endregion
    }
}
