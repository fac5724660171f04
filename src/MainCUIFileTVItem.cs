/*
 * Forms the top node of one customization file in the tree. With the public constructor its Tag is
 * the CustomizationSection, and its header is the menu group name plus a read-only marker.
 * initChildItems adds one container per part of the menu group and builds each one's children at
 * once; a file without a parent file also gets a partial files node at the end. Restore and reset
 * reload the file from its backup, then rename the command type filter entry if the group name
 * changed, repopulate the tree and reinitialise the current workspace. Entering workspace
 * customization mode moves the parts that do not take part into mHiddenItems and switches the rest
 * into the mode. Exiting puts the hidden parts back, reinserts the partial files node at its
 * recorded index, and switches the parts out.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    //Level00
    //the CUI File itself
    //The top most node
    class MainCUIFileTVItem : CUIContainerTVItem
    {
        /// <summary>
        /// Null when Tag is not a CustomizationSection. The protected constructor passes a null tag
        /// and does not set one.
        /// </summary>
        private CustomizationSection CustomizationSection { get { return this.Tag as CustomizationSection; } }

        /// <summary>
        /// 工作空间中被隐藏的子节点
        /// </summary>
        protected ArrayList mHiddenItems = new ArrayList();

        /// <summary>
        /// Index the partial files node had when workspace mode was entered; -1 until such a node
        /// is met.
        /// </summary>
        int mPartialCuiFilesIndex = -1;

        protected MainCUIFileTVItem(CustomizationSection custSection, TreeViewItemType treeViewItemType, TreeViewItemIconType iconType  ) 
            : base(custSection, null, treeViewItemType, iconType, null, false)
        {
            UpdateLabel();
        }

        public MainCUIFileTVItem(CustomizationSection custSection)
            : base(custSection, null, TreeViewItemType.Unknown, TreeViewItemIconType.ZaldeLix, null, false)
        {
            this.Tag = custSection;
            UpdateLabel();
        }

        /// <summary>
        /// E.g. a read-only group "CUSTOM" shows as "CUSTOM (" + the localized read-only text +
        /// ")". Without a CUIFile the header is left as it is.
        /// </summary>
        internal override void UpdateLabel()
        {
            if (CUIFile == null)
                return;
            this.Header = CUIFile.MenuGroupName;
            if(CUIFile.ReadOnly)
            {
                this.Header += " (" + LocalResources.GetString("IDS_ReadOnly") + ")";
            }
        }

        /// <summary>
        /// One node per part of the file; a main file ends with its partial files.
        /// </summary>
        internal override void initChildItems()
        {
            MenuGroup menuGroup = CUIFile.MenuGroup;
            addPart(new WorkspacesTVItem(CUIFile, CUIFile.Workspaces, TreeViewItemType.Workspaces, TreeViewItemIconType.Workspaces, "IDS_Workspaces", true));
            addPart(new QATToolbarsTVItem(CUIFile, menuGroup.RibbonRoot.QuickAccessToolbars, TreeViewItemType.QuickAccessToolbars, TreeViewItemIconType.QuickAccessToolbars, "IDS_QuickAccessToolbars", true));
            addPart(new RootRibbonTVItem(CUIFile, menuGroup.RibbonRoot, TreeViewItemType.RibbonRoot, TreeViewItemIconType.RibbonRoot, "IDS_Ribbon", true));
            addPart(new ToolbarsTVItem(CUIFile, menuGroup.Toolbars, TreeViewItemType.ToolBars, TreeViewItemIconType.ToolBars, "ID_INFO3729", true));
            addPart(new MenusTVItem(menuGroup.PopMenus, CUIFile));
            addPart(new QuickPropertyTVItem(CUIFile, menuGroup.QuickPropertiesObjectTypes, TreeViewItemType.QuickProperty, TreeViewItemIconType.QuickProperties, "ID_MENU0034", true));
            addPart(new QuickPropertyTVItem(CUIFile, menuGroup.RolloverTooltipObjectTypes, TreeViewItemType.RolloverTooltip, TreeViewItemIconType.RolloverTooltips, "IDS_RolloverTooltips", true));
            addPart(new KeyboardCommonTVItem(CUIFile, menuGroup.Accelerators, TreeViewItemType.KeyboardShortCuts, TreeViewItemIconType.KeyboardShortCuts, "ID_INFO3663", true));
            addPart(new MouseButtonsTVItem(menuGroup.MouseButtons, CUIFile));
            addPart(new LispFilesTVItem(menuGroup.LispFiles, CUIFile));
            addPart(new PanelSetTVItem(menuGroup.DashboardPanelSet, CUIFile));
            if (CUIFile.ParentCUI == null)
            {
                addPart(new PartialCUIFilesTVItem(CUIFile, null, TreeViewItemType.PartialCUIFiles, TreeViewItemIconType.PartialCUIFiles, "IDS_PartialCustomizationFiles", true));
            }
        }

        /// <summary>
        /// The part is attached to Items first and then builds its own children.
        /// </summary>
        private void addPart(CUITVItem part)
        {
            Items.Add(part);
            part.initChildItems();
        }

        protected override void addContextMenuItems(ContextMenu cm)
        {
            addContextMenuItemSeparator(cm);
            addContextMenuItem(cm, "ID_CUI3403", commandRename, IsEditEnable);

            // The upper-cased file name is formatted into both the restore and the reset menu
            // texts. Each entry is enabled by the matching CanBeRestored or CanBeReset flag.
            string cuiName = System.IO.Path.GetFileName(CUIFile.CUIFileName).ToUpper();
            string restoreText = string.Format(LocalResources.GetString("ID_CUI3525"), cuiName);
            string resetText = string.Format(LocalResources.GetString("ID_CUI3526"), cuiName);
            addContextMenuItemEx(cm, restoreText, commandRestore, CUIFileDoc.CanBeRestored);
            addContextMenuItemEx(cm, resetText, commandReset, CUIFileDoc.CanBeReset);
        }

        void commandRestore(object sender, System.EventArgs e)
        {
            // The prompt joins three localized texts and the file path, defaulting to Yes.
            string message = LocalResources.GetString("ID_CUI_RESTORE_4003") + "\n\n" + LocalResources.GetString("ID_CUI_RESTORE_4004") + "\n\n" + LocalResources.GetString("ID_CUI4004") + "\n\n" + this.CustomizationSection.CUIFileName;
            MessageBoxResult result = MessageBox.Show(message, LocalResources.GetString("ID_CUI4002"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Yes);
            if (result == MessageBoxResult.Yes)
            {
                // The old group name is read before RestoreBackup replaces CUIFileDoc.CUIFile, so
                // the two names can be compared afterwards. A null new name also differs from the
                // old one, which is never null here.
                string oldMenuGroup = CUIFile.MenuGroupName ?? "";
                CUIFileDoc?.RestoreBackup(false);
                string newMenuGroup = CUIFileDoc.CUIFile?.MenuGroupName;
                if (string.Compare(oldMenuGroup, newMenuGroup) != 0)
                {
                    MainWindow.Instance.commandListControl.commandTypeComoBox?.modifyCommandType(oldMenuGroup, newMenuGroup);
                }
                MainWindow.Instance?.customizeTreeViewControl?.OnRepopulateKeepCurrent();
                MainWindow.initWSCURRENT();
            }
        }

        void commandReset(object sender, System.EventArgs e)
        {
            string message = LocalResources.GetString("ID_CUI_RESET_4003") + "\n\n" + LocalResources.GetString("ID_CUI_RESET_4004") + "\n\n" + LocalResources.GetString("ID_CUI4004") + "\n\n" + this.CustomizationSection.CUIFileName;
            MessageBoxResult result = MessageBox.Show(message, LocalResources.GetString("ID_CUI4005"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Yes);
            if (result == MessageBoxResult.Yes)
            {
                string oldMenuGroup = CUIFile.MenuGroupName ?? "";
                // Reset follows the same steps as restore but calls RestoreBackup with true.
                CUIFileDoc?.RestoreBackup(true);
                string newMenuGroup = CUIFileDoc.CUIFile?.MenuGroupName;
                if (string.Compare(oldMenuGroup, newMenuGroup) != 0)
                {
                    MainWindow.Instance.commandListControl.commandTypeComoBox?.modifyCommandType(oldMenuGroup, newMenuGroup);
                }
                MainWindow.Instance?.customizeTreeViewControl?.OnRepopulateKeepCurrent();
                MainWindow.initWSCURRENT();
            }
        }

        /// <summary>
        /// A name counts as taken only when it differs from the current header, ignoring case, and
        /// another customization section has that group name. E.g. renaming "CUSTOM" to "custom" is
        /// never refused.
        /// </summary>
        protected override bool brotherExist(string name)
        {
            string upperName = name?.ToUpper();
            return upperName != Header.ToString().ToUpper() && getCustSectionByGroupName(upperName) != null;
        }

        /// <summary>
        /// Renames the menu group, marks its general items modified, and renames the command type
        /// filter entry from the old group name to the new one.
        /// </summary>
        protected override void setNewName(string name)
        {
            if (CustomizationSection != null)
            {
                string oldMenuGroup = CUIFile.MenuGroupName;
                CustomizationSection.MenuGroup.Name = name;
                CUIFile.MenuGroup.SetModifiedItems(MenuGroup.ItemsCollection.General);
                // As after a restore, the command type filter follows the group name.
                MainWindow.Instance.commandListControl.commandTypeComoBox?.modifyCommandType(oldMenuGroup, name);
            }
        }

        /// <summary>
        /// The static flag on CUITVItem stays raised while the parts switch mode and is lowered at
        /// the end.
        /// </summary>
        public void EnterCustomizeWorkspaceMode(Workspace workspace)
        {
            CUITVItem.InvalidCheckedUnCheckedProcessing = true;
            // Menus and toolbars show their check boxes. Quick access toolbars, the ribbon and
            // each partial file switch without a check box change here, and every other part is
            // hidden.
            foreach (CUITVItem item in Items)
            {
                if (item is MenusTVItem)
                {
                    MenusTVItem menusItem = item as MenusTVItem;
                    menusItem.CheckBoxVisibility = Visibility.Visible;
                    menusItem.EnterCustomizeWorkspaceMode(workspace);
                }
                else if (item is ToolbarsTVItem)
                {
                    ToolbarsTVItem toolBarsItem = item as ToolbarsTVItem;
                    toolBarsItem.CheckBoxVisibility = Visibility.Visible;
                    toolBarsItem.EnterCustomizeWorkspaceMode(workspace);
                }
                else if (item is QATToolbarsTVItem)
                {
                    QATToolbarsTVItem qatItem = item as QATToolbarsTVItem;
                    qatItem.EnterCustomizeWorkspaceMode(workspace);
                }
                else if (item is PartialCUIFilesTVItem)
                {
                    //部分CUI文件
                    mPartialCuiFilesIndex = item.Index;
                    foreach (CUITVItem child in item.Items)
                    {
                        PartialCUIFileTVItem partialItem = child as PartialCUIFileTVItem;
                        partialItem?.EnterCustomizeWorkspaceMode(workspace);
                    }
                }
                else if (item is RootRibbonTVItem)
                {
                    //处理菜单栏
                    RootRibbonTVItem ribbonRootItem = item as RootRibbonTVItem;
                    ribbonRootItem.EnterCustomizeWorkspaceMode(workspace);
                }
                else
                {
                    //只有工作空间节点的当前cui文件可用
                    if (!(item is WorkspacesTVItem) || item.CUIFile != Document.MainCuiDoc.CUIFile)
                    {
                        mHiddenItems.Add(item);
                    }
                }
            }
            // Removal happens after the loop because Items cannot change while it is being
            // enumerated.
            foreach (CUITVItem item in mHiddenItems)
            {
                Items.Remove(item);
            }
            CUITVItem.InvalidCheckedUnCheckedProcessing = false;
        }

        public void ExitCustomizeWorkspaceMode()
        {
            CUITVItem lastItem = null;
            // The last child is taken out here so the hidden parts, appended next, do not end up
            // after it; it is then inserted at its recorded index.
            if (mPartialCuiFilesIndex != -1)
            {
                lastItem = LastItem;
                Items.Remove(lastItem);
            }

            foreach (CUITVItem item in mHiddenItems)
            {
                Items.Add(item);
            }

            if (mPartialCuiFilesIndex != -1 && lastItem != null)
            {
                Items.Insert(mPartialCuiFilesIndex, lastItem);
            }
            // Emptied so a later entry into workspace mode starts from a clean list.
            mHiddenItems.Clear();

            // Menus and toolbars lose their check boxes and three-state mode before their children
            // leave the mode.
            foreach (CUITVItem item in Items)
            {
                if (item is MenusTVItem)
                {
                    item.CheckBoxVisibility = Visibility.Collapsed;
                    item.CheckBoxIsThreeState = false;
                    MenusTVItem menusItem = item as MenusTVItem;
                    menusItem.ExitCustomizeWorkspaceMode();
                }
                else if (item is ToolbarsTVItem)
                {
                    item.CheckBoxVisibility = Visibility.Collapsed;
                    item.CheckBoxIsThreeState = false;
                    ToolbarsTVItem toolBarsItem = item as ToolbarsTVItem;
                    toolBarsItem.ExitCustomizeWorkspaceMode();
                }
                else if (item is QATToolbarsTVItem)
                {
                    QATToolbarsTVItem qatItem = item as QATToolbarsTVItem;
                    qatItem.ExitCustomizeWorkspaceMode();
                }
                else if (item is PartialCUIFilesTVItem)
                {
                    //部分菜单
                    foreach (CUITVItem child in item.Items)
                    {
                        PartialCUIFileTVItem partialItem = child as PartialCUIFileTVItem;
                        partialItem?.ExitCustomizeWorkspaceMode();
                    }
                }
                else if (item is RootRibbonTVItem)
                {
                    //处理菜单栏
                    RootRibbonTVItem ribbonRootItem = item as RootRibbonTVItem;
                    ribbonRootItem.ExitCustomizeWorkspaceMode();
                }
            }
        }
    }

}
