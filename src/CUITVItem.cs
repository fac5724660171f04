using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Base of every node of the customize tree and of the workspace tree. Tag holds the node's
    /// model object (an element, a collection, a LISP path or the section itself); CUIFile is the
    /// customization file the node belongs to.
    /// </summary>
    public class CUITVItem : TreeViewItem
    {
        /// <summary>
        /// The header shows a blank icon slot before the header text; the header itself stays
        /// plain text.
        /// </summary>
        private static readonly DataTemplate mHeaderTemplate = createHeaderTemplate();

        /// <summary>
        /// The header the node was made with, which UpdateLabel keeps unless a node computes its own.
        /// </summary>
        private readonly string mLabel;

        #region Construction

        /// <summary>
        /// With isResourceId the label is a resource id whose text becomes the header; otherwise
        /// the label is the header itself. A null label leaves the header to UpdateLabel.
        /// </summary>
        protected CUITVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
        {
            CUIFile = custSection;
            CUIFileDoc = Document.Documents.FirstOrDefault(d => d.CUIFile == custSection);
            Tag = tag;
            ItemType = type;
            mLabel = isResourceId ? LocalResources.GetString(labelOrResourceId) : labelOrResourceId;
            Header = mLabel;
            HeaderTemplate = mHeaderTemplate;
        }

        private static DataTemplate createHeaderTemplate()
        {
            FrameworkElementFactory icon = new FrameworkElementFactory(typeof(Image));
            icon.SetValue(FrameworkElement.WidthProperty, 16.0);
            icon.SetValue(FrameworkElement.HeightProperty, 16.0);
            icon.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 4, 0));
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding());
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.AppendChild(icon);
            panel.AppendChild(text);
            DataTemplate template = new DataTemplate { VisualTree = panel };
            template.Seal();
            return template;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The customization file the node belongs to.
        /// </summary>
        internal CustomizationSection CUIFile { get; private set; }

        /// <summary>
        /// The document of CUIFile.
        /// </summary>
        protected Document CUIFileDoc { get; private set; }

        internal TreeViewItemType ItemType { get; private set; }

        /// <summary>
        /// The parent node; null for a root node.
        /// </summary>
        internal new CUITVItem Parent
        {
            get { return ItemsControlFromItemContainer(this) as CUITVItem; }
        }

        /// <summary>
        /// The tree that holds the node.
        /// </summary>
        internal MultiSelectTreeView TreeView
        {
            get
            {
                ItemsControl owner = ItemsControlFromItemContainer(this);
                while (owner is CUITVItem)
                {
                    owner = ItemsControlFromItemContainer(owner);
                }
                return owner as MultiSelectTreeView;
            }
        }

        /// <summary>
        /// Position of the node among its parent's children.
        /// </summary>
        internal int Index
        {
            get { return ItemsControlFromItemContainer(this)?.Items.IndexOf(this) ?? -1; }
        }

        /// <summary>
        /// The first child node; null when there is none.
        /// </summary>
        internal CUITVItem FirstItem
        {
            get { return Items.Count > 0 ? Items[0] as CUITVItem : null; }
        }

        /// <summary>
        /// The last child node; null when there is none.
        /// </summary>
        protected CUITVItem LastItem
        {
            get { return Items.Count > 0 ? Items[Items.Count - 1] as CUITVItem : null; }
        }

        /// <summary>
        /// The node's element as (section, element id).
        /// </summary>
        internal UidPair UidPair
        {
            get { return new UidPair(CUIFile, (Tag as CustomizationElement)?.ElementID); }
        }

        /// <summary>
        /// Whether the editing commands of the node are enabled; false in a read-only file.
        /// </summary>
        protected bool IsEditEnable
        {
            get { return CUIFile != null && !CUIFile.ReadOnly; }
        }

        /// <summary>
        /// While set, initChildItems adds only a placeholder child; the real children are built
        /// when needed.
        /// </summary>
        protected bool LazyLoad { get; set; }

        #endregion

        #region Workspace check box

        /// <summary>
        /// While true, the check box handlers of every node do nothing, so states can be set up.
        /// </summary>
        internal static bool InvalidCheckedUnCheckedProcessing { get; set; }

        internal Visibility CheckBoxVisibility
        {
            get { throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog"); }
            set { throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog"); }
        }

        /// <summary>
        /// Null is the third (indeterminate) state.
        /// </summary>
        internal bool? CheckBoxChecked
        {
            get { throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog"); }
            set { throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog"); }
        }

        internal bool CheckBoxIsThreeState
        {
            get { throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog"); }
            set { throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog"); }
        }

        /// <summary>
        /// Derives the parent's check box from the number of its checked children.
        /// </summary>
        protected static void changeParentCheckBoxState(CUITVItem parent, int checkedCount)
        {
            throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
        }

        #endregion

        #region Browsing

        /// <summary>
        /// Recomputes the header from the model object.
        /// </summary>
        internal virtual void UpdateLabel()
        {
            Header = mLabel;
        }

        /// <summary>
        /// Builds the child nodes from the model object (only a placeholder while LazyLoad is set).
        /// </summary>
        internal virtual void initChildItems()
        {
            // A node whose model object has no parts to show builds no children.
        }

        /// <summary>
        /// Replaces the placeholder of a lazily filled node with its real children; nothing for a
        /// node already filled.
        /// </summary>
        internal void loadSubTVItems()
        {
            if (LazyLoad)
            {
                reInitChildItems();
            }
        }

        /// <summary>
        /// Rebuilds the real children from the model object.
        /// </summary>
        internal void reInitChildItems()
        {
            LazyLoad = false;
            Items.Clear();
            initChildItems();
        }

        /// <summary>
        /// Adds the child that stands for children not built yet.
        /// </summary>
        protected void createPlaceholderItem()
        {
            Items.Add(new CUITVItem(CUIFile, null, TreeViewItemType.Unknown, TreeViewItemIconType.NoIcon, null, false));
        }

        protected override void OnExpanded(RoutedEventArgs e)
        {
            loadSubTVItems();
            base.OnExpanded(e);
        }

        /// <summary>
        /// True for the nodes of the keyboard shortcuts part of the tree.
        /// </summary>
        internal bool isShortcutTVItem()
        {
            for (CUITVItem item = this; item != null; item = item.Parent)
            {
                if (item is KeyboardCommonTVItem)
                {
                    return true;
                }
            }
            return false;
        }

        internal void BringIntoView(bool select)
        {
            BringIntoView(select, false, false);
        }

        /// <summary>
        /// Expands the node's parents (and with expand the node itself), selects the node alone or
        /// with addToSelection next to the selected nodes, and scrolls it into view.
        /// </summary>
        internal void BringIntoView(bool select, bool addToSelection, bool expand)
        {
            for (CUITVItem parent = Parent; parent != null; parent = parent.Parent)
            {
                parent.IsExpanded = true;
            }
            if (expand)
            {
                IsExpanded = true;
            }
            MultiSelectTreeView treeView = TreeView;
            if (select && treeView != null)
            {
                ArrayList items = addToSelection ? new ArrayList(treeView.SelectedItems) : new ArrayList();
                if (!items.Contains(this))
                {
                    items.Add(this);
                }
                treeView.SelectItems(items);
            }
            BringIntoView();
        }

        #endregion

        #region Context menu

        /// <summary>
        /// A right click selects the node (unless it is selected already) and opens the context
        /// menu that addContextMenuItems fills.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            if (e.Handled)
            {
                return;
            }
            e.Handled = true;
            if (TreeView == null || !TreeView.SelectedItems.Contains(this))
            {
                IsSelected = true;
            }
            ContextMenu cm = new ContextMenu();
            addContextMenuItems(cm);
            if (cm.Items.Count > 0)
            {
                cm.PlacementTarget = this;
                cm.IsOpen = true;
            }
        }

        /// <summary>
        /// Adds the node's own entries to its context menu.
        /// </summary>
        protected virtual void addContextMenuItems(ContextMenu cm)
        {
            // A node with no commands of its own gets no context menu.
        }

        /// <summary>
        /// An entry with the text of the resource id, enabled when the node can be edited.
        /// </summary>
        protected void addEditContextMenuItem(ContextMenu cm, string resourceId, RoutedEventHandler handler)
        {
            addContextMenuItem(cm, resourceId, handler, IsEditEnable);
        }

        protected void addContextMenuItem(ContextMenu cm, string resourceId, RoutedEventHandler handler, bool isEnabled)
        {
            addContextMenuItemEx(cm, LocalResources.GetString(resourceId), handler, isEnabled);
        }

        /// <summary>
        /// Like addContextMenuItem, with a text that is already localized.
        /// </summary>
        protected void addContextMenuItemEx(ContextMenu cm, string text, RoutedEventHandler handler, bool isEnabled)
        {
            MenuItem item = new MenuItem { Header = text, IsEnabled = isEnabled };
            item.Click += handler;
            cm.Items.Add(item);
        }

        /// <summary>
        /// A separator; none is added at the top of the menu.
        /// </summary>
        protected void addContextMenuItemSeparator(ContextMenu cm)
        {
            if (cm.Items.Count > 0)
            {
                cm.Items.Add(new Separator());
            }
        }

        /// <summary>
        /// The Rename and Remove entries; renameHandler may be null.
        /// </summary>
        protected void addContextMenuRenameRemove(ContextMenu cm, RoutedEventHandler renameHandler, RoutedEventHandler removeHandler, bool skipRename, bool addRemove)
        {
            addContextMenuItemSeparator(cm);
            if (!skipRename)
            {
                addEditContextMenuItem(cm, "ID_CUI3403", renameHandler);
            }
            if (addRemove)
            {
                addEditContextMenuItem(cm, "ID_CUI3404", removeHandler);
            }
        }

        protected void addContextMenuDuplicateCopyPaste(ContextMenu cm, bool duplicate, bool copy, bool paste)
        {
            addContextMenuItemSeparator(cm);
            if (duplicate)
            {
                addEditContextMenuItem(cm, "IDS_Duplicate", commandDuplicate);
            }
            if (copy)
            {
                addContextMenuItem(cm, "IDS_Copy", commandCopy, true);
            }
            if (paste)
            {
                addContextMenuItem(cm, "ID_CUI3173", commandPaste, IsPasteAllowed() && IsEditEnable);
            }
        }

        #endregion

        #region Editing

        protected void commandRemove(object sender, EventArgs e)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// Removes the node's element from the model and, when that succeeded, the node.
        /// </summary>
        internal void doRemove()
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// Removes the node's element from its parent's model collection; true when removed.
        /// </summary>
        protected virtual bool OnRemoveElement()
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        protected void commandRename(object sender, EventArgs e)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// The current editable name of the node's element.
        /// </summary>
        protected virtual string getName()
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// True when a sibling already has that name, so a rename to it is refused.
        /// </summary>
        protected virtual bool brotherExist(string name)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// Writes an accepted name into the model.
        /// </summary>
        protected virtual void setNewName(string name)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        internal virtual void commandPaste(object sender, EventArgs e)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        protected void commandDuplicate(object sender, EventArgs e)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        protected void commandCopy(object sender, EventArgs e)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// Pastes the copied items here; pasteOntoItem is true when pasting onto an item rather
        /// than into a container.
        /// </summary>
        protected void doPaste(object sender, EventArgs e, bool pasteOntoItem)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        protected bool IsPasteAllowed()
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        protected void commandNewMenu(object sender, EventArgs e)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        protected void commandNewPanel(object sender, EventArgs e)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// A new submenu under parentItem, after referenceItem.
        /// </summary>
        protected static void addSubMenu(CUITVItem parentItem, CUITVItem referenceItem)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// A new menu separator under parentItem, after referenceItem.
        /// </summary>
        protected static void addMenuItemSeparator(CUITVItem parentItem, CUITVItem referenceItem)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// A new flyout under parentItem, after referenceItem; returns its node, or null.
        /// </summary>
        protected static CUITVItem addPanelFlyout(CUITVItem parentItem, CUITVItem referenceItem)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// A new panel separator under parentItem, after referenceItem.
        /// </summary>
        protected static void addPanelItemSeparator(CUITVItem parentItem, CUITVItem referenceItem)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// The handling a node gets right after it was created.
        /// </summary>
        internal void afterNew(bool select, bool rename)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// Adds a new menu to the workspaces; a null element adds nothing.
        /// </summary>
        protected void addToWorkspaces(CustomizationElement element)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        protected void removeFromWorkspaces(PopMenu popMenu)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// The macro, in custSection, that a node made from menuMacro refers to; null aborts the
        /// drop.
        /// </summary>
        protected static MenuMacro cloneMenuMacro(CustomizationSection custSection, MenuMacro menuMacro)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// The loaded section of that menu group name, or null.
        /// </summary>
        protected static CustomizationSection getCustSectionByGroupName(string groupName)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        #endregion

        #region Drag and drop

        /// <summary>
        /// The node before which dropped elements go, or null.
        /// </summary>
        protected static CUITVItem getInsertionItem(CUITVItem mouseOverTVItem, bool insertAfter)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// The Tag of getInsertionItem.
        /// </summary>
        protected static object getInsertionItemTag(CUITVItem mouseOverTVItem, bool insertAfter)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        protected static object getFirstItemTag(CUITVItem parentItem)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        protected static CUITVItem getLastItem(CUITVItem parentItem)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// Copies sourceItem's element into this node's model at the drop position; returns the
        /// new element, or null when nothing was copied.
        /// </summary>
        internal virtual object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        internal object parentHandleCloning(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// Moves the dragged model objects within this node's model; returns the children that
        /// were reordered.
        /// </summary>
        internal virtual ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        protected ItemCollection parentHandleReordering(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// Moves the dragged model objects within the model collection and the child nodes with
        /// them.
        /// </summary>
        protected ItemCollection reOrderingItems(IList modelCollection, ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// Places a command dropped from the command list; returns the node that now carries it,
        /// or null when refused.
        /// </summary>
        internal virtual CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        internal CUITVItem parentHandleCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// Drag-over feedback for command list rows; may set effect to None.
        /// </summary>
        internal virtual void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        /// <summary>
        /// Drag-over feedback for dragged tree nodes, starting from initialEffects.
        /// </summary>
        internal virtual void TVItemDragOver(DragEventArgs e, DragDropEffects initialEffects)
        {
            throw new NotImplementedException("Editing in the customize tree: context commands, copy and paste, drag and drop");
        }

        #endregion
    }
}
