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
        /// The header shows the workspace check box (collapsed unless a workspace is customized)
        /// and a blank icon slot before the header text; the header itself stays plain text.
        /// </summary>
        private static readonly DataTemplate mHeaderTemplate;

        /// <summary>
        /// The header the node was made with, which UpdateLabel keeps unless a node computes its own.
        /// </summary>
        private readonly string mLabel;

        #region Construction

        /// <summary>
        /// The header template is made here, after the check box properties it binds to are
        /// registered.
        /// </summary>
        static CUITVItem()
        {
            mHeaderTemplate = createHeaderTemplate();
            EventManager.RegisterClassHandler(typeof(CUITVItem), CheckBox.ClickEvent, new RoutedEventHandler(checkBoxClicked));
        }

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
            panel.AppendChild(createCheckBox());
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

        private static readonly DependencyProperty CheckBoxVisibilityProperty = DependencyProperty.Register("CheckBoxVisibility", typeof(Visibility), typeof(CUITVItem), new PropertyMetadata(Visibility.Collapsed));
        private static readonly DependencyProperty CheckBoxCheckedProperty = DependencyProperty.Register("CheckBoxChecked", typeof(bool?), typeof(CUITVItem), new PropertyMetadata(false));
        private static readonly DependencyProperty CheckBoxIsThreeStateProperty = DependencyProperty.Register("CheckBoxIsThreeState", typeof(bool), typeof(CUITVItem), new PropertyMetadata(false));

        /// <summary>
        /// The children taken out of view while a workspace is customized; null outside that mode.
        /// </summary>
        private ArrayList mWorkspaceHiddenItems;

        /// <summary>
        /// While true, the check box handlers of every node do nothing, so states can be set up.
        /// </summary>
        internal static bool InvalidCheckedUnCheckedProcessing { get; set; }

        internal Visibility CheckBoxVisibility
        {
            get { return (Visibility)GetValue(CheckBoxVisibilityProperty); }
            set { SetValue(CheckBoxVisibilityProperty, value); }
        }

        /// <summary>
        /// Null is the third (indeterminate) state.
        /// </summary>
        internal bool? CheckBoxChecked
        {
            get { return (bool?)GetValue(CheckBoxCheckedProperty); }
            set { SetValue(CheckBoxCheckedProperty, value); }
        }

        internal bool CheckBoxIsThreeState
        {
            get { return (bool)GetValue(CheckBoxIsThreeStateProperty); }
            set { SetValue(CheckBoxIsThreeStateProperty, value); }
        }

        /// <summary>
        /// The header's check box, bound to the check box properties of the node that shows the
        /// header.
        /// </summary>
        private static FrameworkElementFactory createCheckBox()
        {
            FrameworkElementFactory checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            checkBox.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 4, 0));
            checkBox.SetBinding(UIElement.VisibilityProperty, nodeBinding(CheckBoxVisibilityProperty));
            checkBox.SetBinding(CheckBox.IsCheckedProperty, nodeBinding(CheckBoxCheckedProperty));
            checkBox.SetBinding(CheckBox.IsThreeStateProperty, nodeBinding(CheckBoxIsThreeStateProperty));
            return checkBox;
        }

        private static Binding nodeBinding(DependencyProperty property)
        {
            return new Binding
            {
                Path = new PropertyPath(property),
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(CUITVItem), 1),
                Mode = BindingMode.TwoWay
            };
        }

        /// <summary>
        /// Derives the parent's check box from the number of its checked children: checked when
        /// all are, the third state when only some are.
        /// </summary>
        protected static void changeParentCheckBoxState(CUITVItem parent, int checkedCount)
        {
            parent.CheckBoxIsThreeState = checkedCount > 0 && checkedCount < parent.Items.Count;
            parent.CheckBoxChecked = parent.CheckBoxIsThreeState ? (bool?)null : checkedCount > 0;
        }

        /// <summary>
        /// Shows the node's check box, checked when the workspace shows the node's element, and
        /// takes the node's children out of view, as a workspace holds the element as a whole.
        /// Returns true when the box is checked.
        /// </summary>
        internal bool enterCustomizeWorkspace(Workspace workspace)
        {
            mWorkspaceHiddenItems = new ArrayList(Items);
            Items.Clear();
            CheckBoxVisibility = Visibility.Visible;
            CheckBoxChecked = isShown(findWorkspaceEntry(workspace, false));
            return true == CheckBoxChecked;
        }

        /// <summary>
        /// Hides the check box and brings back the children that enterCustomizeWorkspace took out.
        /// </summary>
        internal void exitCustomizeWorkspace()
        {
            CheckBoxVisibility = Visibility.Collapsed;
            if (mWorkspaceHiddenItems != null)
            {
                foreach (object item in mWorkspaceHiddenItems)
                {
                    Items.Add(item);
                }
                mWorkspaceHiddenItems = null;
            }
        }

        /// <summary>
        /// A click on the check box in a node's header (Click bubbles to the node) checks or
        /// unchecks the node's element in the workspace; an indeterminate box counts as unchecked.
        /// </summary>
        private static void checkBoxClicked(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is CheckBox)
            {
                e.Handled = true;
                CUITVItem node = (CUITVItem)sender;
                if (!InvalidCheckedUnCheckedProcessing)
                {
                    node.setWorkspaceChecked(true == node.CheckBoxChecked);
                }
            }
        }

        /// <summary>
        /// Makes the workspace being customized hold the node's element (check) or no longer hold
        /// it; for a node whose box stands for its children (Menus, Toolbars) each child with a
        /// box does so. The boxes of the node, those children and the parent follow, and the
        /// workspace pane, whose root is the workspace being customized, is built again with the
        /// added elements selected.
        /// </summary>
        internal void setWorkspaceChecked(bool check)
        {
            WorkspaceTVItem workspaceTVItem = MainWindow.Instance?.workspaceTreeViewControl?.TreeView.FirstItem as WorkspaceTVItem;
            if (workspaceTVItem == null)
            {
                return;
            }
            ArrayList items = new ArrayList(Items.OfType<CUITVItem>().Where(item => Visibility.Visible == item.CheckBoxVisibility).ToList());
            items.Add(this);
            ArrayList entries = new ArrayList();
            foreach (CUITVItem item in items)
            {
                item.CheckBoxIsThreeState = false;
                item.CheckBoxChecked = check;
                CustomizationElement entry = item.setWorkspaceEntry(workspaceTVItem.Workspace, check);
                if (entry != null)
                {
                    entries.Add(entry);
                }
            }
            CUITVItem parent = Parent;
            if (parent != null && Visibility.Visible == parent.CheckBoxVisibility)
            {
                changeParentCheckBoxState(parent, parent.Items.OfType<CUITVItem>().Count(item => true == item.CheckBoxChecked));
            }
            MainWindow.Instance.workspaceTreeViewControl?.reinitWorkspaceTreeView(workspaceTVItem, entries);
        }

        /// <summary>
        /// Makes the workspace show the node's element (show) or removes its entry; returns the
        /// entry that shows it, or null.
        /// </summary>
        private CustomizationElement setWorkspaceEntry(Workspace workspace, bool show)
        {
            CustomizationElement entry = findWorkspaceEntry(workspace, show);
            if (!show)
            {
                workspace.WorkspacePopMenus.Remove(entry as WorkspacePopMenu);
                workspace.WorkspaceToolbars.Remove(entry as WorkspaceToolbar);
                workspace.WorkspaceQuickAccessToolbars.Remove(entry as WorkspaceQuickAccessToolbar);
                workspace.WorkspaceRibbonTabs.Remove(entry as WorkspaceRibbonTab);
                return null;
            }
            if (entry is WorkspacePopMenu)
            {
                ((WorkspacePopMenu)entry).Display = 1;
            }
            if (entry is WorkspaceToolbar)
            {
                ((WorkspaceToolbar)entry).Display = 1;
            }
            return entry;
        }

        /// <summary>
        /// The workspace's entry for the node's element (by menu group and id), added when there
        /// is none and create is set; null for a node whose element is no menu, toolbar, quick
        /// access toolbar or ribbon tab.
        /// </summary>
        private CustomizationElement findWorkspaceEntry(Workspace workspace, bool create)
        {
            string group = CUIFile.MenuGroupName;
            string id = (Tag as CustomizationElement)?.ElementID;
            if (Tag is PopMenu)
            {
                return workspace.WorkspacePopMenus.FirstOrDefault(e => e.MenuGroup == group && e.PopMenuID == id)
                    ?? (create ? addEntry(workspace.WorkspacePopMenus, new WorkspacePopMenu { MenuGroup = group, PopMenuID = id }) : null);
            }
            if (Tag is Toolbar)
            {
                return workspace.WorkspaceToolbars.FirstOrDefault(e => e.MenuGroup == group && e.ToolbarId == id)
                    ?? (create ? addEntry(workspace.WorkspaceToolbars, new WorkspaceToolbar { MenuGroup = group, ToolbarId = id }) : null);
            }
            if (Tag is QuickAccessToolbar)
            {
                return workspace.WorkspaceQuickAccessToolbars.FirstOrDefault(e => e.MenuGroup == group && e.QuickAccessToolbarId == id)
                    ?? (create ? addEntry(workspace.WorkspaceQuickAccessToolbars, new WorkspaceQuickAccessToolbar { MenuGroup = group, QuickAccessToolbarId = id }) : null);
            }
            if (Tag is RibbonTabSource)
            {
                return workspace.WorkspaceRibbonTabs.FirstOrDefault(e => e.MenuGroup == group && e.RibbonTabId == id)
                    ?? (create ? addEntry(workspace.WorkspaceRibbonTabs, new WorkspaceRibbonTab { MenuGroup = group, RibbonTabId = id }) : null);
            }
            return null;
        }

        private static T addEntry<T>(ModelCollection<T> entries, T entry)
        {
            entries.Add(entry);
            return entry;
        }

        /// <summary>
        /// True for an entry that shows its element: a menu's or toolbar's entry shows it when
        /// its Display is 1, any other entry always.
        /// </summary>
        private static bool isShown(CustomizationElement entry)
        {
            return entry != null && 1 == ((entry as WorkspacePopMenu)?.Display ?? (entry as WorkspaceToolbar)?.Display ?? 1);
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
                addContextMenuItem(cm, "IDS_Duplicate", commandDuplicate, IsEditEnable && dropMode(new ArrayList { this }, MultiSelectTreeView.TVItemOverMode.Bottom) != null);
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

        /// <summary>
        /// Removes the selected nodes (this one alone when it is not selected) once the user
        /// confirms, then selects this node's parent.
        /// </summary>
        protected void commandRemove(object sender, EventArgs e)
        {
            ArrayList items = selectionWithThis();
            if (!MainWindow.ConfirmDelete(items.Count > 1))
            {
                return;
            }
            CUITVItem parent = Parent;
            ArrayList parents = new ArrayList();
            foreach (CUITVItem item in items)
            {
                parents.Add(item.Parent);
                item.doRemove();
            }
            renumberClickGroups(parents);
            parent?.BringIntoView(true);
        }

        /// <summary>
        /// Removes the node's element from the model and, when that succeeded, the node; nothing
        /// of a read-only file is removed.
        /// </summary>
        internal void doRemove()
        {
            CUITVItem parent = Parent;
            if (parent != null && IsEditEnable && OnRemoveElement())
            {
                parent.Items.Remove(this);
            }
        }

        /// <summary>
        /// Button numbers follow the positions, so each click group among the nodes that lost
        /// buttons numbers its buttons again, once.
        /// </summary>
        internal static void renumberClickGroups(IEnumerable parents)
        {
            foreach (MouseClickTVItem clickGroup in parents.OfType<MouseClickTVItem>().Distinct().ToList())
            {
                clickGroup.reInitChildItems();
            }
        }

        /// <summary>
        /// Removes the node's element from its parent's model collection; true when removed. A
        /// node that offers no removal removes nothing.
        /// </summary>
        protected virtual bool OnRemoveElement()
        {
            return false;
        }

        /// <summary>
        /// Lets the user edit the name in place of the header: Enter or leaving the box renames,
        /// Escape cancels. A name a sibling has already is refused with a message.
        /// </summary>
        protected void commandRename(object sender, EventArgs e)
        {
            string oldName = getName();
            object header = Header;
            DataTemplate template = HeaderTemplate;
            TextBox textBox = new TextBox { Text = oldName, MinWidth = 100 };
            bool ended = false;
            Action<bool> endRename = commit =>
            {
                if (ended)
                {
                    return;
                }
                ended = true;
                HeaderTemplate = template;
                Header = header;
                string name = textBox.Text.Trim();
                if (commit && name.Length > 0 && name != oldName)
                {
                    if (brotherExist(name))
                    {
                        MainWindow.ShowAlert(string.Format(LocalResources.GetString("IDS_NameInUse"), name));
                    }
                    else
                    {
                        setNewName(name);
                    }
                }
                UpdateLabel();
                MainWindow.Instance?.propertyControl.Refresh();
            };
            textBox.KeyDown += (s, args) =>
            {
                if (Key.Enter == args.Key || Key.Escape == args.Key)
                {
                    args.Handled = true;
                    endRename(Key.Enter == args.Key);
                }
            };
            textBox.LostKeyboardFocus += (s, args) => endRename(true);
            // The header template shows the header as text, so the box is shown without it.
            HeaderTemplate = null;
            Header = textBox;
            // Deferred, so that the closing context menu does not take the focus back.
            Dispatcher.BeginInvoke(new Action(() => { textBox.Focus(); textBox.SelectAll(); }), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// The current editable name of the node's element; by default the header.
        /// </summary>
        protected virtual string getName()
        {
            return Header?.ToString();
        }

        /// <summary>
        /// True when a sibling already has that name, so a rename to it is refused; by default no
        /// name clashes.
        /// </summary>
        protected virtual bool brotherExist(string name)
        {
            return false;
        }

        /// <summary>
        /// Writes an accepted name into the model.
        /// </summary>
        protected virtual void setNewName(string name)
        {
            // A node that offers no rename has no name of its own to write.
        }

        /// <summary>
        /// Pastes the copied nodes into this node, or beside it where they may only go there.
        /// </summary>
        internal virtual void commandPaste(object sender, EventArgs e)
        {
            doPaste(sender, e, false);
        }

        /// <summary>
        /// Puts a copy of each selected node's element right after it.
        /// </summary>
        protected void commandDuplicate(object sender, EventArgs e)
        {
            MultiSelectTreeView treeView = TreeView;
            ArrayList copies = new ArrayList();
            foreach (CUITVItem selected in selectionWithThis())
            {
                // An earlier copy can rebuild the nodes, so each node is looked up again by its
                // element.
                CUITVItem item = treeView.FindTreeViewItemByTag(selected.Tag) ?? selected;
                ArrayList items = new ArrayList { item };
                if (item.IsEditEnable && item.dropMode(items, MultiSelectTreeView.TVItemOverMode.Bottom) != null)
                {
                    copies.AddRange(treeView.dropItems(item, items, MultiSelectTreeView.TVItemOverMode.Bottom, true));
                }
            }
            treeView.selectDroppedItems(copies);
        }

        /// <summary>
        /// Keeps the selected nodes (this one alone when it is not selected) for Paste.
        /// </summary>
        protected void commandCopy(object sender, EventArgs e)
        {
            MainWindow.Instance.CopiedItems = selectionWithThis();
        }

        /// <summary>
        /// The selected nodes in tree order when this node is one of them, otherwise this node.
        /// </summary>
        private ArrayList selectionWithThis()
        {
            ArrayList items = TreeView?.GetOrderedSelection();
            return items != null && items.Contains(this) ? items : new ArrayList { this };
        }

        /// <summary>
        /// Pastes the copied items here; pasteOntoItem is true when pasting onto an item rather
        /// than into a container, so they go right after it. Into a container they go at its end,
        /// or right after it where they may only go beside it.
        /// </summary>
        protected void doPaste(object sender, EventArgs e, bool pasteOntoItem)
        {
            MultiSelectTreeView treeView = TreeView;
            if (treeView != null && IsPasteAllowed())
            {
                ArrayList copied = MainWindow.Instance.CopiedItems;
                MultiSelectTreeView.TVItemOverMode overMode = dropMode(copied, pasteOntoItem ? MultiSelectTreeView.TVItemOverMode.Bottom : MultiSelectTreeView.TVItemOverMode.Middle).Value;
                treeView.selectDroppedItems(treeView.dropItems(this, copied, overMode, true));
            }
        }

        /// <summary>
        /// True when the copied nodes may be pasted here, where a drag could drop them.
        /// </summary>
        protected bool IsPasteAllowed()
        {
            ArrayList copied = MainWindow.Instance?.CopiedItems;
            return copied != null && copied.Count > 0 && dropMode(copied, MultiSelectTreeView.TVItemOverMode.Middle) != null;
        }

        /// <summary>
        /// A new top-level menu at the end of the file's menus, shown in the workspaces, whose name
        /// the user then edits.
        /// </summary>
        protected void commandNewMenu(object sender, EventArgs e)
        {
            CUITVItem menusItem = findAncestor<MenusTVItem>();
            menusItem.loadSubTVItems();
            PopMenu popMenu = CUIFile.CreatePopMenu(true);
            addToWorkspaces(popMenu);
            insertNewItem(menusItem, menusItem.LastItem, new MenuTVItem(popMenu, CUIFile)).afterNew(false, true);
        }

        /// <summary>
        /// A new dashboard panel after the panel of this node (at the end from the panel set node),
        /// with one new empty row.
        /// </summary>
        protected void commandNewPanel(object sender, EventArgs e)
        {
            CUITVItem panelItem = findAncestor<PanelTVItem>();
            CUITVItem panelSetItem = panelItem?.Parent ?? this;
            ModelCollection<Panel> panels = ((PanelSet)panelSetItem.Tag).Panels;
            Panel panel = new Panel { Name = LocalResources.GetString("ID_MENU0010") };
            panel.Rows.Add(newToolPanel(CUIFile, "ID_MENU0011").Aliases[0]);
            panels.Insert(panelItem == null ? panels.Count : panels.IndexOf((Panel)panelItem.Tag) + 1, panel);
            insertNewItem(panelSetItem, panelItem, new PanelTVItem(panel, CUIFile)).afterNew(false, false);
        }

        /// <summary>
        /// A new submenu under parentItem, after referenceItem (at the end without one): a new menu
        /// that is no top-level menu, which the user then names.
        /// </summary>
        protected static void addSubMenu(CUITVItem parentItem, CUITVItem referenceItem)
        {
            parentItem.loadSubTVItems();
            PopMenu parentMenu = popMenuOf(parentItem);
            PopMenuRef menuRef = new PopMenuRef(parentItem.CUIFile.CreatePopMenu(false), parentMenu, insertionIndex(parentMenu.PopMenuItems, referenceItem));
            insertNewItem(parentItem, referenceItem, new SubMenuTVItem(menuRef, parentItem.CUIFile)).afterNew(false, true);
        }

        /// <summary>
        /// A new menu separator under parentItem, after referenceItem (at the end without one).
        /// </summary>
        protected static void addMenuItemSeparator(CUITVItem parentItem, CUITVItem referenceItem)
        {
            parentItem.loadSubTVItems();
            PopMenu parentMenu = popMenuOf(parentItem);
            PopMenuItem separator = new PopMenuItem(null, null, null, parentMenu, insertionIndex(parentMenu.PopMenuItems, referenceItem));
            insertNewItem(parentItem, referenceItem, new MenuItemSeparatorTVItem(separator, parentItem.CUIFile)).afterNew(false, false);
        }

        /// <summary>
        /// A new flyout in the row parentItem, after referenceItem, showing a new empty tool panel;
        /// returns its node, or null when parentItem is no row.
        /// </summary>
        protected static CUITVItem addPanelFlyout(CUITVItem parentItem, CUITVItem referenceItem)
        {
            ToolPanel rowPanel = parentItem.Tag as ToolPanel;
            if (rowPanel == null)
            {
                return null;
            }
            ToolPanel flyoutPanel = newToolPanel(parentItem.CUIFile, "ID_MENU0019");
            ToolbarFlyout flyout = new ToolbarFlyout { FlyoutName = flyoutPanel.Name, ToolbarReference = flyoutPanel.Aliases[0], MenuGroup = parentItem.CUIFile.MenuGroupName };
            rowPanel.ToolbarItems.Insert(insertionIndex(rowPanel.ToolbarItems, referenceItem), flyout);
            return insertNewItem(parentItem, referenceItem, new PanelFlyoutTVItem(flyout, parentItem.CUIFile));
        }

        /// <summary>
        /// A new panel separator in the row or flyout parentItem, after referenceItem.
        /// </summary>
        protected static void addPanelItemSeparator(CUITVItem parentItem, CUITVItem referenceItem)
        {
            ToolPanel toolPanel = (parentItem as PanelFlyoutTVItem)?.ToolPanel ?? (ToolPanel)parentItem.Tag;
            ToolbarButton separator = new ToolbarButton(null, null, toolPanel, insertionIndex(toolPanel.ToolbarItems, referenceItem));
            insertNewItem(parentItem, referenceItem, new PanelItemSeparatorTVItem(separator, parentItem.CUIFile)).afterNew(false, false);
        }

        /// <summary>
        /// The menu whose items a menu or submenu node shows.
        /// </summary>
        private static PopMenu popMenuOf(CUITVItem menuItem)
        {
            return (menuItem as SubMenuTVItem)?.PopMenu ?? (PopMenu)menuItem.Tag;
        }

        /// <summary>
        /// The position in a model collection right after referenceItem's element; the end when
        /// there is no reference (or only a placeholder).
        /// </summary>
        private static int insertionIndex(IList modelCollection, CUITVItem referenceItem)
        {
            return referenceItem?.Tag == null ? modelCollection.Count : modelCollection.IndexOf(referenceItem.Tag) + 1;
        }

        /// <summary>
        /// Puts newItem, the node of a new element, among parentItem's children after
        /// referenceItem (at the end without one) and builds its children; returns newItem.
        /// </summary>
        protected static CUITVItem insertNewItem(CUITVItem parentItem, CUITVItem referenceItem, CUITVItem newItem)
        {
            parentItem.Items.Insert(referenceItem?.Tag == null ? parentItem.Items.Count : referenceItem.Index + 1, newItem);
            newItem.initChildItems();
            return newItem;
        }

        /// <summary>
        /// A new empty tool panel of the file, named with the text of nameId. Its alias is its
        /// element id, which no other tool panel has.
        /// </summary>
        protected static ToolPanel newToolPanel(CustomizationSection custSection, string nameId)
        {
            ToolPanel toolPanel = new ToolPanel { Name = LocalResources.GetString(nameId) };
            toolPanel.Aliases.Add(toolPanel.ElementID);
            custSection.MenuGroup.ToolPanels.Add(toolPanel);
            return toolPanel;
        }

        /// <summary>
        /// The nearest node of type T among this node and its parents, or null.
        /// </summary>
        private T findAncestor<T>() where T : CUITVItem
        {
            CUITVItem item = this;
            while (item != null && !(item is T))
            {
                item = item.Parent;
            }
            return item as T;
        }

        /// <summary>
        /// The handling a node gets right after it was created: it is brought into view and
        /// selected (with addToSelection next to the selected nodes), and with rename the user
        /// edits its name.
        /// </summary>
        internal void afterNew(bool addToSelection, bool rename)
        {
            BringIntoView(true, addToSelection, false);
            if (rename)
            {
                commandRename(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows a new top-level menu in every workspace of the main file; any other element, or
        /// null, adds nothing.
        /// </summary>
        protected void addToWorkspaces(CustomizationElement element)
        {
            PopMenu popMenu = element as PopMenu;
            if (popMenu == null || !popMenu.TopLevelMenu)
            {
                return;
            }
            foreach (Workspace workspace in mainWorkspaces())
            {
                workspace.WorkspacePopMenus.Add(new WorkspacePopMenu { MenuGroup = popMenu.CustomizationSection.MenuGroupName, PopMenuID = popMenu.ElementID, Display = 1 });
            }
        }

        /// <summary>
        /// Takes a menu out of every workspace of the main file.
        /// </summary>
        protected void removeFromWorkspaces(PopMenu popMenu)
        {
            string group = popMenu.CustomizationSection?.MenuGroupName;
            foreach (Workspace workspace in mainWorkspaces())
            {
                foreach (WorkspacePopMenu entry in workspace.WorkspacePopMenus.Where(w => w.MenuGroup == group && w.PopMenuID == popMenu.ElementID).ToList())
                {
                    workspace.WorkspacePopMenus.Remove(entry);
                }
            }
        }

        private static System.Collections.Generic.IEnumerable<Workspace> mainWorkspaces()
        {
            return Document.MainCuiFile?.Workspaces ?? Enumerable.Empty<Workspace>();
        }

        /// <summary>
        /// The macro, in custSection, that a node made from menuMacro refers to: menuMacro itself
        /// when it is custSection's, otherwise a copy there under the same id. Against a macro of
        /// that id the file has already, macroCloneAction decides: UseExist takes it, Replace puts
        /// the copy in its place, Rename makes a copy under an id of its own, and Check takes it
        /// when it has the same name and command, or else makes such a copy. Null aborts the drop.
        /// </summary>
        internal static MenuMacro cloneMenuMacro(CustomizationSection custSection, MenuMacro menuMacro, MacroCloneAction macroCloneAction)
        {
            if (menuMacro == null || custSection == null || menuMacro.CustomizationSection == custSection)
            {
                return menuMacro;
            }
            MenuMacro existing = custSection.getMenuMacro(menuMacro.ElementID);
            if (existing == null)
            {
                return listed(custSection.CloneMenuMacro(menuMacro, false));
            }
            if (MacroCloneAction.Check == macroCloneAction)
            {
                bool same = existing.macro.Name == menuMacro.macro.Name && existing.macro.Command == menuMacro.macro.Command;
                macroCloneAction = same ? MacroCloneAction.UseExist : MacroCloneAction.Rename;
            }
            switch (macroCloneAction)
            {
                case MacroCloneAction.Replace:
                    existing.Parent.MenuMacros.Remove(existing);
                    return listed(custSection.CloneMenuMacro(menuMacro, false));
                case MacroCloneAction.Rename:
                    return listed(custSection.CloneMenuMacro(menuMacro, true));
                default:
                    return existing;
            }
        }

        /// <summary>
        /// Gives a macro cloned into a file its command list row, in place of the row of a macro it
        /// replaced (the same file and id), so the clone has one row.
        /// </summary>
        private static MenuMacro listed(MenuMacro clone)
        {
            CommandListControl commandListControl = MainWindow.Instance?.commandListControl;
            if (commandListControl?.CommandItems != null)
            {
                SelectedUidList replaced = new SelectedUidList();
                replaced.Add(new UidPair(clone.CustomizationSection, clone.ElementID));
                commandListControl.Remove(replaced);
                CommandListInterface.addRow(commandListControl, clone.CustomizationSection, clone);
            }
            return clone;
        }

        /// <summary>
        /// The loaded section of that menu group name (in any case), or null.
        /// </summary>
        protected static CustomizationSection getCustSectionByGroupName(string groupName)
        {
            return Document.Documents.Select(d => d.CUIFile).FirstOrDefault(s => s != null && string.Equals(s.MenuGroupName, groupName, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region Drag and drop

        /// <summary>
        /// The node before which dropped elements go: the node after mouseOverTVItem with
        /// insertAfter, mouseOverTVItem itself without; null at the end or with no node.
        /// </summary>
        protected static CUITVItem getInsertionItem(CUITVItem mouseOverTVItem, bool insertAfter)
        {
            if (mouseOverTVItem == null || !insertAfter)
            {
                return mouseOverTVItem;
            }
            ItemsControl owner = ItemsControlFromItemContainer(mouseOverTVItem);
            int next = mouseOverTVItem.Index + 1;
            return owner != null && next < owner.Items.Count ? owner.Items[next] as CUITVItem : null;
        }

        /// <summary>
        /// The Tag of getInsertionItem.
        /// </summary>
        protected static object getInsertionItemTag(CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return getInsertionItem(mouseOverTVItem, insertAfter)?.Tag;
        }

        protected static object getFirstItemTag(CUITVItem parentItem)
        {
            return parentItem.FirstItem?.Tag;
        }

        /// <summary>
        /// The last child of parentItem, its children built first; null when it has none.
        /// </summary>
        protected static CUITVItem getLastItem(CUITVItem parentItem)
        {
            parentItem.loadSubTVItems();
            return parentItem.LastItem;
        }

        /// <summary>
        /// Copies sourceItem's element into this node's model at the drop position; returns the
        /// new element, or null when nothing was copied (by default nothing is).
        /// </summary>
        internal virtual object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return null;
        }

        internal object parentHandleCloning(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            CUITVItem parent = Parent;
            return parent != null ? parent.OnCloneItem(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction) : null;
        }

        /// <summary>
        /// Moves the dragged model objects within this node's model; returns the children that
        /// were reordered, or null when nothing was (by default nothing is).
        /// </summary>
        internal virtual ItemCollection OnReorderingItems(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return null;
        }

        protected ItemCollection parentHandleReordering(ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return Parent?.OnReorderingItems(draggedElements, mouseOverTVItem, insertAfter);
        }

        /// <summary>
        /// Moves the dragged model objects within the model collection and the child nodes with
        /// them, before getInsertionItem's node (skipping dragged ones), or to the end.
        /// </summary>
        protected ItemCollection reOrderingItems(IList modelCollection, ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            CUITVItem insertionItem = getInsertionItem(mouseOverTVItem, insertAfter);
            while (insertionItem != null && draggedElements.Contains(insertionItem.Tag))
            {
                insertionItem = getInsertionItem(insertionItem, true);
            }
            ArrayList draggedItems = new ArrayList();
            foreach (object element in draggedElements)
            {
                modelCollection.Remove(element);
                CUITVItem item = Items.OfType<CUITVItem>().FirstOrDefault(i => i.Tag == element);
                if (item != null)
                {
                    Items.Remove(item);
                    draggedItems.Add(item);
                }
            }
            int index = insertionItem == null ? -1 : modelCollection.IndexOf(insertionItem.Tag);
            int itemIndex = insertionItem == null ? Items.Count : Items.IndexOf(insertionItem);
            index = index < 0 ? modelCollection.Count : index;
            foreach (object element in draggedElements)
            {
                modelCollection.Insert(index++, element);
            }
            foreach (CUITVItem item in draggedItems)
            {
                Items.Insert(itemIndex++, item);
            }
            return Items;
        }

        /// <summary>
        /// Places a command dropped from the command list; returns the node that now carries it,
        /// or null when refused (by default it is).
        /// </summary>
        internal virtual CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            return null;
        }

        internal CUITVItem parentHandleCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            return Parent?.OnCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        /// <summary>
        /// Drag-over feedback for command list rows; may set effect to None.
        /// </summary>
        internal virtual void OnCommandListDragOver(CommandList commandList, ref DragDropEffects effect)
        {
            // By default the node leaves the effect as it is; its drop decides what it takes.
        }

        /// <summary>
        /// Drag-over feedback for dragged tree nodes, starting from initialEffects: kept where
        /// this node takes them (dropMode), None elsewhere.
        /// </summary>
        internal virtual void TVItemDragOver(DragEventArgs e, DragDropEffects initialEffects)
        {
            ArrayList items = e.Data.GetData(typeof(CUITVItem)) as ArrayList;
            e.Effects = items != null && dropMode(items, getOverMode(e)) != null ? initialEffects : DragDropEffects.None;
        }

        /// <summary>
        /// Which third of the node's header (not its children) the pointer is over.
        /// </summary>
        internal MultiSelectTreeView.TVItemOverMode getOverMode(DragEventArgs e)
        {
            FrameworkElement header = GetTemplateChild("PART_Header") as FrameworkElement ?? this;
            double y = e.GetPosition(header).Y;
            double height = header.ActualHeight;
            return y < height / 3 ? MultiSelectTreeView.TVItemOverMode.Top : y > height * 2 / 3 ? MultiSelectTreeView.TVItemOverMode.Bottom : MultiSelectTreeView.TVItemOverMode.Middle;
        }

        /// <summary>
        /// The over mode a drop of items on this node at overMode gets, from the DropPermissionInfos
        /// of this node's class: Middle puts them inside this node, Top and Bottom beside it. Where
        /// they may only go beside it a Middle drop becomes Bottom, where only inside it a Top or
        /// Bottom drop becomes Middle. Null when the node takes none of them; nothing goes inside
        /// itself or into a node below it.
        /// </summary>
        internal MultiSelectTreeView.TVItemOverMode? dropMode(IList items, MultiSelectTreeView.TVItemOverMode overMode)
        {
            DropPermissionInfo[] infos = GetType().GetProperty("DropPermissionInfos", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy)?.GetValue(null) as DropPermissionInfo[];
            bool child = !items.Contains(this);
            bool brother = Parent != null;
            foreach (CUITVItem item in items)
            {
                AllowedDropLocation location = infos?.FirstOrDefault(info => info.TreeViewItemType == item.GetType())?.Location ?? AllowedDropLocation.NotAllowed;
                child &= AllowedDropLocation.Child == location || AllowedDropLocation.BrotherAndChild == location;
                brother &= AllowedDropLocation.Brother == location || AllowedDropLocation.BrotherAndChild == location;
            }
            for (CUITVItem parent = Parent; parent != null; parent = parent.Parent)
            {
                if (items.Contains(parent))
                {
                    return null;
                }
            }
            if (child && (MultiSelectTreeView.TVItemOverMode.Middle == overMode || !brother))
            {
                return MultiSelectTreeView.TVItemOverMode.Middle;
            }
            if (brother)
            {
                return MultiSelectTreeView.TVItemOverMode.Middle == overMode ? MultiSelectTreeView.TVItemOverMode.Bottom : overMode;
            }
            return null;
        }

        #endregion
    }
}
