namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A workspace node; from it the workspace is customized. As the root of the workspace pane it
    /// also shows the workspace's content.
    /// </summary>
    public class WorkspaceTVItem : CUIContainerTVItem
    {
        internal WorkspaceTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }

        /// <summary>
        /// The workspace the node shows (its Tag).
        /// </summary>
        internal Workspace Workspace
        {
            get { return Tag as Workspace; }
        }

        internal override void UpdateLabel()
        {
            Header = Workspace.Name;
        }

        /// <summary>
        /// The workspace's content, built for the root of the workspace pane only: a group each for
        /// its quick access toolbars, ribbon tabs, toolbars and menus, always all four in that
        /// order, with a node per element the workspace holds. Elements of files that are not
        /// open are left out.
        /// </summary>
        internal override void initChildItems()
        {
            Workspace workspace = Workspace;
            CUITVItem group = addGroup("IDS_QuickAccessToolbars", TreeViewItemType.QuickAccessToolbars, TreeViewItemIconType.QuickAccessToolbars);
            foreach (WorkspaceQuickAccessToolbar entry in workspace.WorkspaceQuickAccessToolbars)
            {
                addElement(group, entry, entry.MenuGroup, entry.QuickAccessToolbarId, TreeViewItemType.QuickAccessToolbars, TreeViewItemIconType.QuickAccessToolbar);
            }
            group = addGroup("IDS_RibbonTabs", TreeViewItemType.RibbonTabSet, TreeViewItemIconType.RibbonTabs);
            foreach (WorkspaceRibbonTab entry in workspace.WorkspaceRibbonTabs)
            {
                addElement(group, entry, entry.MenuGroup, entry.RibbonTabId, TreeViewItemType.RibbonTab, TreeViewItemIconType.RibbonTab);
            }
            group = addGroup("ID_INFO3729", TreeViewItemType.ToolBars, TreeViewItemIconType.ToolBars);
            foreach (WorkspaceToolbar entry in workspace.WorkspaceToolbars)
            {
                addElement(group, entry, entry.MenuGroup, entry.ToolbarId, TreeViewItemType.ToolBar, TreeViewItemIconType.ToolBarOrFlyout);
            }
            group = addGroup("ID_INFO3540", TreeViewItemType.Menus, TreeViewItemIconType.Menus);
            foreach (WorkspacePopMenu entry in workspace.WorkspacePopMenus)
            {
                addElement(group, entry, entry.MenuGroup, entry.PopMenuID, TreeViewItemType.Menu, TreeViewItemIconType.MenuOrSubMenu);
            }
        }

        private CUITVItem addGroup(string resourceId, TreeViewItemType type, TreeViewItemIconType iconType)
        {
            CUITVItem group = new WSElementTVItem(CUIFile, resourceId, type, iconType);
            Items.Add(group);
            return group;
        }

        /// <summary>
        /// Adds the node of the element that a workspace entry refers to by menu group and id; a
        /// toolbar gets a WSToolbarTVItem.
        /// </summary>
        private void addElement(CUITVItem group, CustomizationElement entry, string menuGroup, string elementId, TreeViewItemType type, TreeViewItemIconType iconType)
        {
            CustomizationElement element = MainWindow.GetCUIFileFromGroup(menuGroup)?.getMenuObj(elementId) as CustomizationElement;
            if (element != null)
            {
                group.Items.Add(entry is WorkspaceToolbar ? new WSToolbarTVItem(CUIFile, entry, element, type, iconType) : new WSElementTVItem(CUIFile, entry, element, type, iconType));
            }
        }
    }
}
