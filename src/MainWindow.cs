/*
 * Runs the modeless dialog for customizing CUI files. LoadCUI builds the single static Instance,
 * and CUICommand picks a start node and shows the window. Each selection in the customize tree
 * goes through handleCustomizeTreeViewItemSelected, which picks an ExpandersState; the nested
 * ExpandersMgr then uses static tables indexed by state to decide which right-hand expanders are
 * shown, expanded and how tall. Modified events from opened documents enable Apply. OK and Apply
 * first check quick-property object types, then save modified documents and reload the current
 * workspace. Closing can ask about unsaved edits, then closes every document and clears the static
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using EvnoTec.ZaldeLix.DatabaseServices;
using EvnoTec.ZaldeLix.Internal.Windows;
using EvnoTec.ZaldeLix.ApplicationServices;
using EvnoTec.ZaldeLix.Runtime;
using EvnoTec.ZaldeLix.Customization;
using EvnoTec.ZaldeLix.Windows.Data;
using EvnoTec.Windows;
using EvnoTec.ZaldeLix.Internal.PropertyInspector;


namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 
    public partial class MainWindow : Window, IDisposable
    {
        /// <summary>
        /// Current workspace, held statically. initWSCURRENT writes this field directly, so it
        /// neither enables Apply nor sets ForceMenuReload. The WSCURRENT setter does both through
        /// Instance. Dispose resets it to null.
        /// </summary>
        private static Workspace mWSCURRENT = null;
        
        /// <summary>
        /// Created in the constructor; its constructor reloads the static expander tables and sets
        /// the static CurrentState back to Property, so every new window starts from the Property
        /// layout.
        /// </summary>
        private ExpandersMgr mExpandersMgr = null;

        public static bool ShowEmptyRibbonTabSelector { get; set; }
        /// <summary>
        /// The window that all static helpers work on. LoadCUI replaces it and Dispose sets it to
        /// null, so most static members either check for null first or assume a window is open.
        /// </summary>
        public static MainWindow Instance { get; private set; }

        /// <summary>
        /// Set by LoadCUI to MainCUI. TransferMode and initWindow compare it with CUIMode.Transfer
        /// to choose the starting tab.
        /// </summary>
        internal CUIMode CUIMode { get; private set; } 

        /// <summary>
        /// Tree node last handled by handleCustomizeTreeViewItemSelected. It is used to ignore
        /// reselection, to find which quick property collection to check when leaving, on OK and
        /// Apply, and to block command list events. ExpandersMgr can set it to null.
        /// </summary>
        internal object LastSelectedItem { get; private set; }
        /// <summary>
        /// True between EnterCustomizeWorkspaceMode and ExitCustomizeWorkspaceMode; while it is
        /// set, mouse-up on the command list does not select a command.
        /// </summary>
        internal bool IsCustomizingWorkspace { get; set; }
        /// <summary>
        /// Set only by the OK handler, just before Close, so OnClosing skips the unsaved-changes
        /// question.
        /// </summary>
        internal bool CloseFromOkButton { get; private set; }
        /// <summary>
        /// Raised when OK or Apply meets a modified document or reloads the workspace; OnClosing
        /// then calls OnQuitCUI(1).
        /// </summary>
        internal bool NeedUpdateUI { get; private set; }
        /// <summary>
        /// Set by forceMenuReload, for example after a workspace assignment or a save of a main or
        /// partial file. OK and Apply reload the workspace when it is set, and a successful Apply
        /// clears it.
        /// </summary>
        internal bool ForceMenuReload { get; set; }
        /// <summary>
        /// Guards InitializeImageListViewImages so images are gathered once per window, even if
        /// gathering threw partway.
        /// </summary>
        internal bool ImageListIntialized { get; set; }
        /// <summary>
        /// Set by DataModified and consumed by tabControlSelectionChanged, which repopulates the
        /// tree on the next switch to the customize tab and then clears it.
        /// </summary>
        internal bool NeedReInit { get; private set; }
        /// <summary>
        /// Set when the user declines to remove quick property object types that have no
        /// properties. While it is true, the check on leaving a quick property node is skipped;
        /// only an accepted dialog in that check clears it.
        /// </summary>
        internal bool HasObjectTypeWithNoProperty { get; set; }
        /// <summary>
        /// ExpandersMgr raises this while it shows, hides or expands expanders itself, so
        /// expanderCollapsed and expanderExpanded ignore those changes and do not store them as
        /// user choices.
        /// </summary>
        internal bool InvalidExpandedAndCollapsedProcessing { get; set; }

        /// <summary>
        /// New macros of this session, keyed by ElementID, with menu group name and command as
        /// values. ReportCreatedMacros adds to it, ReportEditedMacros updates the command, and OK
        /// or Apply clears it.
        /// </summary>
        private Dictionary<string, Tuple<string, string>> NewMacros { get; set; }
        /// <summary>
        /// Edits to macros that are not in NewMacros, keyed by ElementID, holding menu group,
        /// command and a state text that is always empty here.
        /// </summary>
        private Dictionary<string, Tuple<string, string, string>> EditedMacros { get; set; }

        /// <summary>
        /// True when the dialog opens to configure quick properties for an object. CUICommand then
        /// keeps the quick property selection instead of selecting the first tree node; OnClosed
        /// resets it.
        /// </summary>
        private static bool QPConfig { get; set; }
        /// <summary>
        /// Stop flag for the recursive quick property search. It is set when a node or object type
        /// has been selected, and cleared before and after each full search.
        /// </summary>
        private bool QPObjectTVItemFound { get; set; }
        /// <summary>
        /// Object type or subtype waiting to be selected in the entity tree;
        /// FindTreeViewItemAfterLoaded reads it and then sets it to null.
        /// </summary>
        private ObjectType SelectedObjectType { get; set; }
        /// <summary>
        /// The four QP inputs are static: InitForCustomizeQuickProperties fills them,
        /// SelectQPTVItemForTheObjectType reads them, and OnClosed clears them. An empty class name
        /// means only the quick property node is selected.
        /// </summary>
        private static string QPObjectTypeClassName { get; set; }
        private static string QPObjectTypeDisplayName { get; set; }
        private static string QPSubtypeDisplayName { get; set; }
        private static string QPSubtypeGUID { get; set; }

        /// <summary>
        /// Read from DataBindings on every access, not cached; LoadCUI shows an alert when it is
        /// null or empty.
        /// </summary>
        public static string MainCUIPath
        {
            get { return DataBindings.getMainCuixPath(); }
        }

        /// <summary>
        /// Caption for message boxes; null when no current host services object exists.
        /// </summary>
        internal static string ApplicationCaption
        {
            get { return HostApplicationServices.Current?.Product; }
        }

        public static string UserDataCacheLangPath
        {
            get { return DataBindings.getUserDataCacheLangPath(); }
        }

        public bool TransferMode
        {
            get { return CUIMode == CUIMode.Transfer; }
        }

        public ShortcutKeyListControl ShortcutKeyListControl
        {
            get { return shortcutKeyListControl; }
        }

        public CustomizationSection CustomizeMainCUIFile
        {
            get { return customizeTreeViewControl?.MainCUIFile; }
        }

        public CustomizeTreeViewControl CustomizeTreeView
        {
            get { return customizeTreeViewControl; }
        }

        public RibbonPanelPreviewControl RibbonPanelPreview
        {
            get { return ribbonPanelPreviewControl; }
        }

        public PropertyControl CustPagePropertyControl
        {
            get { return propertyControl; }
        }

        public ButtonImageControl ButtonImageControl
        {
            get { return buttonImageControl; }
        }

        /// <summary>
        /// Reads through the static Instance rather than this window; it is null when the last item
        /// is not a CUITVItem or was cleared.
        /// </summary>
        public CUITVItem LastSelectedTVItem
        {
            get { return Instance.LastSelectedItem as CUITVItem; }
        }

        public CUITabIndex SelectedTab
        {
            // In transfer mode the transfer tab is reported whatever the tab control shows;
            // otherwise the tab control's index is cast to the enum.
            get
            {
                if (TransferMode)
                    return CUITabIndex.TransferTab;
                return (CUITabIndex)tabControl.SelectedIndex;
            }
            // Only CustomizeTab and TransferTab move the tab control; any other value is ignored.
            set
            {
                if (CUITabIndex.CustomizeTab != value)
                {
                    if (CUITabIndex.TransferTab == value)
                        tabControl.SelectedIndex = (int)CUITabIndex.TransferTab;
                }
                else
                {
                    tabControl.SelectedIndex = (int)CUITabIndex.CustomizeTab;
                }
            }
        }

        internal static Workspace WSCURRENT
        {
            get { return mWSCURRENT; }
            // Assigning a workspace also enables Apply and sets ForceMenuReload through Instance,
            // so a window must exist when this runs.
            set
            {
                mWSCURRENT = value;
                Instance.forceMenuReload();
            }
        }

        internal static string WSCURRENTName
        {
            // Null when no workspace is current; OK and Apply pass this name to SetWSCurrent
            // before re-reading the workspace.
            get
            {
                if (null == mWSCURRENT)
                    return null;
                return mWSCURRENT.Name;
            }
        }

        internal ArrayList CopiedItems { get; set; } = new ArrayList();

        /// <summary>
        /// The order of steps matters. The expanders manager must exist before any selection
        /// handler runs, and LoadCUI must set CUIMode and call initWindow after construction,
        /// because the tab choice and document loading happen there.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            mExpandersMgr = new ExpandersMgr();

            // Note: We can't preset the expander heights in XAML because
            // the expanders may be shown and hidden at run-time, changing 
            // the size of objects.
            this.customizeTreeExpander.IsExpanded  = true;
            this.commandListExpander.IsExpanded    = true;
            this.workspaceTreeExpander.IsExpanded  = true;
            this.ribbonPanelPreviewExpander.IsExpanded = true;
            this.toolbarPreviewExpander.IsExpanded = true;
            this.shortcutKeyExpander.IsExpanded    = true;
            this.buttonImageExpander.IsExpanded    = true;
            this.propertyExpander.IsExpanded       = true;
            this.informationExpander.IsExpanded    = true;
            this.quickPropertyExpander.IsExpanded = true;

            // Closed is raised from inside base.OnClosed, so mainWindowClosed runs before the QP
            // statics are cleared and Dispose runs.
            Closed += mainWindowClosed;
            commandListControl.EventHandler += handleCommandListEvent;
            // 本地化字符串
            this.Title = LocalResources.GetString("ID_CUI3552");
            this.customizePage.Header = LocalResources.GetString("ID_CUI3001");
            
            okButton.Content = LocalResources.GetString("ID_CUI3555");
            cancelButton.Content = LocalResources.GetString("ID_CUI3556");
            applyButton.Content = LocalResources.GetString("ID_CUI3557");
            helpButton.Content = LocalResources.GetString("ID_CUI3736");

            customizeTreeExpander.Header = LocalResources.GetString("ID_CUI3002");
            commandListExpander.Header = LocalResources.GetString("ID_CUI3444");
            workspaceTreeExpander.Header = LocalResources.GetString("ID_CUI3493");
            ribbonPanelPreviewExpander.Header = LocalResources.GetString("ID_CUI3003");
            toolbarPreviewExpander.Header = LocalResources.GetString("ID_CUI_TOOLBAR_PREVIEW");
            shortcutKeyExpander.Header = LocalResources.GetString("ID_CUI3639");
            buttonImageExpander.Header = LocalResources.GetString("ID_CUI3496");
            informationExpander.Header = LocalResources.GetString("ID_CUI3498");
            quickPropertyExpander.Header = LocalResources.GetString("ID_MENU0034");
            propertyExpander.Header    = LocalResources.GetString("ID_CUI3460");

            // Both flags start false for each new window; OK and Apply set them later.
            CloseFromOkButton = false;
            NeedUpdateUI = false;

            // Shortcut list and button image events are hooked once here. The tree and command
            // list hooks are made in initWindow because workspace mode removes them and adds them
            // back.
            shortcutKeyListControl.ListView.OnEvent += shortcutKeyListEventHandler;
            buttonImageControl.OnEvent += buttonImageControlEventHandler;

            // The minimize button is disabled on SourceInitialized, when the window first has its
            // native source.
            SourceInitialized += mainWindowSourceInitialized;
        }

        private void mainWindowClosed(object sender, EventArgs e)
        {
            // Runs on every close; OnClosing may already have called OnQuitCUI(1) for the same
            // close when NeedUpdateUI was set.
            RibbonUpdataEngine.Instance().OnQuitCUI(0);
        }
        private void mainWindowSourceInitialized(object sender, EventArgs e)
        {
            // Uses Instance, which LoadCUI has pointed at this window by the time the source is
            // initialized.
            ZcCustomizeUtil.DisableMinimizeButton(Instance);
        }

        ///
        /// Bring up the custimization dialog.
        /// 
        public static void LoadCUI()
        {
            // The alert does not stop loading: the window is still created. ShowAlert shows
            // nothing unless a CUI command is running.
            if (null == MainCUIPath || string.IsNullOrEmpty(MainCUIPath))
            {
                string alertString = LocalResources.GetString("IDS_DefineMainCustomizationFile");
                ShowAlert(alertString);
            }
            // The previous Instance, if any, is replaced here. CUIMode must be set before
            // initWindow, because initWindow picks the tab from it.
            Instance = new MainWindow();
            Instance.CUIMode = CUIMode.MainCUI;
            Instance.initWindow();
        }

        protected void initWindow()
        {
            // Documents from an earlier session are closed before the DocumentOpened hook is
            // added, so only documents opened from now on get their Modified event wired to
            // DataModified.
            Document.CloseAll();
            Document.DocumentOpened += cuiDocumentOpened;

            // The index is reset to -1 first, so the assignment that follows is always a real
            // change and the tab control raises SelectionChanged. tabControlSelectionChanged then
            // opens all CUIX files for the customize tab.
            tabControl.SelectedIndex = -1;
            if (CUIMode.Transfer == CUIMode)
                tabControl.SelectedIndex = (int)CUITabIndex.TransferTab;
            else
                tabControl.SelectedIndex = (int)CUITabIndex.CustomizeTab;

            // A null or empty command list is put into empty mode before any document fills it.
            if (null == commandListControl.CommandItems || 0 == commandListControl.CommandItems.Count)
                this.commandListControl.EnterEmptyMode();

            // Lets the property grid ask for a macro reset, which resetMenuMacroToDefaults carries
            // out.
            propertyControl.EventHandler += propertyControlEventHandler;

            // This flag controls whether the ribbon tab selector
            // is empty the first time the preview is populated.
            // We need this to be true at this point in time.
            MainWindow.ShowEmptyRibbonTabSelector = true;
            // These three hooks are removed by EnterCustomizeWorkspaceMode and added back by
            // ExitCustomizeWorkspaceMode, so any new hook here needs the same treatment there.
            commandListControl.ListView.MouseUp += new MouseButtonEventHandler(commandListControlMouseUp);
            this.customizeTreeViewControl.TreeView.SelectedItemChanged += customizeTreeViewSelectedItemChanged;
            this.customizeTreeViewControl.TreeView.Drop += customizeTreeViewDrop;

            // Initialize based on the entity picked on load if any
            string quickPropertyEntity = ObjectPropertyManagerPropertyUtility.GetQuickPropertyEntity();
            // The entity is read once and reset at once; only a non-empty value turns on quick
            // property configuration for this opening.
            ObjectPropertyManagerPropertyUtility.ResetQuickPropertyEntity();
            if (!string.IsNullOrEmpty(quickPropertyEntity))
            {
                QPConfig = true;
                // Object information is gathered first; the search then walks the tree, selects
                // the matching quick property node and, when a class name is known, selects or
                // creates its object type.
                QuickPropertyUtil.GetSelectedObjectInfo(quickPropertyEntity);
                SelectQPTVItemForTheObjectType();
            }
        }
        private void cuiDocumentOpened(object sender, EventArgs e)
        {
            // Documents without a CUI file are ignored; every other opened document reports
            // changes to DataModified.
            Document doc = sender as Document;
            if (null != doc && null != doc.CUIFile)
            {
                doc.CUIFile.Modified += DataModified;
            }
        }

        private void customizeTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A normal selection change keeps existing previews unless ExpandersMgr finds the
            // state or item has changed.
            handleCustomizeTreeViewItemSelected(false);
        }
        private void customizeTreeViewDrop(object sender, DragEventArgs e)
        {
            // A drop with no event data, or with any effect other than None, handles the selection
            // again and forces the toolbar preview to be rebuilt.
            if (null == e || DragDropEffects.None != e.Effects)
                handleCustomizeTreeViewItemSelected(true);
        }

        /// <summary>
        /// 由cui文件对象发出的Modified事件的句柄。
        /// </summary>
        /// <param name="sender">受影响的cui数据文件对象。</param>
        /// <param name="e"></param>
        private void DataModified(object sender, EventArgs e)
        {
                      
            // Senders that are not a CustomizationSection are ignored.
            CustomizationSection iCUI = sender as CustomizationSection;
            if (null == iCUI)
            {
                return;
            }

            // Only an editable file that is the main file or has a parent CUI enables Apply and
            // marks the tree for repopulation; read-only files and files without a parent change
            // nothing here.
            if (!iCUI.ReadOnly)
            {
                
                if (iCUI == Document.MainCuiFile || null != iCUI.ParentCUI)
                {
                    this.applyButton.IsEnabled = true;
                    NeedReInit = true;
                }
            }
        }
        private void commandListControlMouseUp(object sender, MouseEventArgs e)
        {
            // The comparison with false is false both when the flag is true and when Instance is
            // null, so a click is handled only while a window exists, is not in workspace mode,
            // and the mouse is inside the command list.
            if((false == Instance?.IsCustomizingWorkspace)
                && ZcCustomizeUtil.IsMouseInFrameworkElement(e, commandListControl))
                handleCommandListItemSelected();
        }
        

        #region Public Methods
        // Called on opening the dialog if the input value is available
        internal static void InitForCustomizeQuickProperties(string objectClassName, string objectDisplayName, string subtypeDisplayName, string subtypeGUID)
        {
            // The values stay in statics until OnClosed, so they apply to the next window that
            // LoadCUI creates. QPConfig keeps CUICommand from overriding the quick property
            // selection.
            QPObjectTypeClassName = objectClassName;
            QPObjectTypeDisplayName = objectDisplayName;
            QPSubtypeDisplayName = subtypeDisplayName;
            QPSubtypeGUID = subtypeGUID;
            QPConfig = true;
        }
        /// <summary>
        /// Order: LoadCUI creates and initializes the window, a start node is selected for the
        /// mode, and only then is the window shown modeless, owned by the host main window.
        /// </summary>
        public static void CUICommand(CUIMode mode = CUIMode.MainCUI)//CUI启动的命令
        {
            LoadCUI();
            // Returns when no window was created, so nothing is shown.
            if (null == Instance)
                return;
            
            switch (mode)
            {
                case CUIMode.Shortcuts:
                    Instance.setSelectedTreeViewItem(CUIMode.Shortcuts);
                    break;
                case CUIMode.Toolbars:
                    Instance.setSelectedTreeViewItem(CUIMode.Toolbars);
                    break;
                case CUIMode.MainCUI:
                // Unknown modes fall back to MainCUI.
                default:
                    // In quick property configuration initWindow has already selected a node, so
                    // the first root node is not selected over it.
                    if (!QPConfig)
                        Instance.setSelectedTreeViewItem(CUIMode.MainCUI);
                    break;
            }
            
            EvnoTec.ZaldeLix.ApplicationServices.Core.Application.ShowModelessWindow(
            EvnoTec.ZaldeLix.ApplicationServices.Core.Application.MainWindow.Handle, Instance);
        }
        #endregion
        
        #region Selection changed handlers
        /// <summary>
        /// Finds the start node by its localized header text for shortcuts and toolbars; MainCUI
        /// uses the first root item. When nothing is found, nothing is selected.
        /// </summary>
        internal void setSelectedTreeViewItem(CUIMode mode = CUIMode.MainCUI)
        {
            if (null == Instance)
                return;

            CUITVItem tviSelect = null;
            switch (mode)
            {
                case CUIMode.Shortcuts:
                    tviSelect = Instance.customizeTreeViewControl?.TreeView?.FindTreeViewItem(LocalResources.GetString("ID_INFO3663"));
                    if (null != tviSelect)
                        tviSelect.BringIntoView(true);
                    break;
                case CUIMode.Toolbars:  
                    tviSelect = Instance.customizeTreeViewControl?.TreeView?.FindTreeViewItem(LocalResources.GetString("ID_INFO3729"));
                    // Toolbars use the three-argument BringIntoView overload, the same one used
                    // when navigating from a preview item.
                    if (null != tviSelect)
                        tviSelect.BringIntoView(true, false, true);
                    break;
                case CUIMode.MainCUI:
                default:
                    if (Instance.customizeTreeViewControl?.TreeView?.Items?.Count > 0)
                    {
                        tviSelect = Instance.customizeTreeViewControl.TreeView.Items[0] as CUITVItem;
                        tviSelect?.BringIntoView(true);
                    }
                    break;
            }
        }
        
        //查找快速特性对象类型项
        private void SelectQPTVItemForTheObjectType()
        {
            // The root items are copied into an ArrayList before searching, and the stop flag is
            // cleared so this search is not cut short by an earlier one.
            ArrayList array = new ArrayList();
            array.AddRange(customizeTreeViewControl?.TreeView?.Items);

            QPObjectTVItemFound = false;
            // Each root is searched in turn. Once a match sets the flag, the recursion in later
            // roots returns at its first child.
            for (int i = 0; i < array.Count; i++)
            {
                CUITVItem node = array[i] as CUITVItem;
                if (null != node)
                    FindAndSelectQPObjectTVItemRecursive(node);
            }
            // Cleared again so that a later search starts fresh.
            QPObjectTVItemFound = false;
        }

        /// <summary>
        /// Depth-first search of the children of one node. Each quick property node found is
        /// selected and its object type collection is loaded into the quick property control. Then
        /// one of three paths runs: no class name shows the general properties; an undefined class
        /// creates a new object type, and a subtype when a GUID is given; a defined class finds the
        /// existing type and subtype. Other nodes are searched recursively.
        /// </summary>
        private void FindAndSelectQPObjectTVItemRecursive(CUITVItem treeViewItem)
        {
            // Without a quick property control nothing can be shown, so the search stops.
            if (null == Instance?.quickPropertyControl)
                return;
            
            
            foreach(CUITVItem current in treeViewItem.Items)
            {
                // Checked before each child, so a match in a deeper call also stops the loops of
                // its callers.
                if (QPObjectTVItemFound)
                    return;

                if (null != current)
                {
                    if (TreeViewItemType.QuickProperty == current.ItemType)
                    {
                        QuickPropertyTVItem quickPropertyItem = current as QuickPropertyTVItem;
                        // The node is marked selected before its collection is known; when that
                        // collection is null, the loop moves to the next sibling and the node
                        // stays selected.
                        quickPropertyItem.IsSelected = true;

                        //此对象上的QPOTC
                        ObjectTypeCollection objTypeColl_ForSelectedNode = null;
                        
                        // Each step in the chain may be null, and a null collection skips this
                        // node.
                        objTypeColl_ForSelectedNode = quickPropertyItem?.CUIFile?.CustomizationSection?.MenuGroup?.QuickPropertiesObjectTypes;
                        if (null == objTypeColl_ForSelectedNode)
                            continue;

                        //处理QPControl上有不同对象分类（菜单组或者下拉菜单）的情况
                        if (Instance.quickPropertyControl.CurrentObjects != objTypeColl_ForSelectedNode)
                        {
                            // Reassigned only when it differs by reference, so an unchanged
                            // collection is not reset.
                            Instance.quickPropertyControl.CurrentObjects = objTypeColl_ForSelectedNode;
                        }
                        //所选节点的对象类型树数据
                        Instance.quickPropertyControl.CurrentObjectTree = quickPropertyItem.ObjectTypes;

                        //从加载的CUIX对象中获取对象
                        Instance.quickPropertyControl.populateFromAllCuiFiles(false);
                        //确保显示覆盖
                        Instance.quickPropertyControl.updateObjectTypeCollectionTreeForOverrides(objTypeColl_ForSelectedNode);

                        // A null or empty class name means the user only asked for the quick
                        // property node; general properties are shown and the search stops.
                        if (null == QPObjectTypeClassName || QPObjectTypeClassName == "")
                        {
                            // 没有指定对象类型，只选择节点
                            current.IsSelected = true;
                            Instance.quickPropertyControl.DisplayGeneralProperties();
                            QPObjectTVItemFound = true;
                            return;
                        }

                        // 在这一点上，我们要么从输入中找到项
                        // 或者我们需要解释它
                        ObjectType objectType = null;
                        ObjectSubtype objectSubtype = null;
                        // The type is not defined yet, so it is built with the collection's owner
                        // and is not overridden, and is enabled so it appears.
                        if (false == Instance.quickPropertyControl.isObjectTypeDefined(QPObjectTypeClassName))
                        {
                            // 如果节点还没有，选择节点
                            current.IsSelected = true;
                            // 请求设置新的对象属性
                            objectType = new ObjectType(Instance.quickPropertyControl.CurrentObjects.Owner, QPObjectTypeClassName, QPObjectTypeDisplayName, false/*isOverridden*/);
                            // 确保对象类型已启用
                            objectType.isEnabled = true;
                            // A non-empty GUID adds a subtype under the new type, and properties
                            // and defaults go to the subtype. Otherwise they go to the type
                            // itself.
                            if (null != QPSubtypeGUID && QPSubtypeGUID != "")
                            {
                                objectSubtype = new ObjectSubtype(Instance.quickPropertyControl.CurrentObjects.Owner, QPObjectTypeClassName, 
                                    QPSubtypeDisplayName, QPSubtypeGUID, objectType);
                                objectSubtype.state = 1;
                                objectSubtype.isEnabled = true;

                                objectType.SubtypeList.Add(objectSubtype);
                                // 从属性管理器获取属性
                                QuickPropertyUtil.GetAllProperties(objectSubtype);
                                // 初始化为常规设置
                                QuickPropertyUtil.InitializeObjectTypeToGeneralSettings(objectSubtype, Instance.quickPropertyControl.CurrentObjects);
                            }
                            else
                            {
                                // 从属性管理器获取属性
                                QuickPropertyUtil.GetAllProperties(objectType);
                                // 初始化为常规设置
                                QuickPropertyUtil.InitializeObjectTypeToGeneralSettings(objectType, Instance.quickPropertyControl.CurrentObjects);
                            }

                            // 按显示名称排序
                            QuickPropertyUtil.SortByDisplayName(Instance.quickPropertyControl.CurrentObjects);

                            // 重建对象树以显示新的输入
                            Instance.UpdateObjectTypesView();

                            // The subtype is chosen when one was created; otherwise the type
                            // itself is selected.
                            SelectedObjectType = objectSubtype == null ? objectType : (ObjectType)objectSubtype;

                            //检查对象类型树视图是否仍在加载过程中
                            if (false == Instance.quickPropertyControl.entityInfoTreeView.IsLoaded)
                            {
                                // Containers in the entity tree exist only after it has loaded, so
                                // selection waits for Loaded, and the handler unhooks itself. An
                                // already loaded tree is searched at once.
                                Instance.quickPropertyControl.entityInfoTreeView.Loaded += FindTreeViewItemAfterLoaded;
                            }
                            else
                            {
                                FindTreeViewItemAfterLoaded(null, null);
                            }
                            return;
                        }
                        else
                        {
                            // 对象类型存在，查找它
                            objectType = quickPropertyItem.ObjectTypes.GetObjectType(QPObjectTypeClassName);
                            // A missing or overridden type leaves this node and tries the next
                            // sibling.
                            if (null == objectType || objectType.isOverridden)
                                continue;

                            if (null != QPSubtypeGUID && QPSubtypeGUID != "")
                            {
                                // A subtype already defined is looked up by exact GUID; when no
                                // entry matches, objectSubtype stays null and the type itself is
                                // selected below.
                                if (Instance.quickPropertyControl.isObjectSubtypeDefined(QPObjectTypeClassName, QPSubtypeGUID))
                                {
                                    // 存在对象子类型，查找它
                                    foreach (ObjectSubtype objSType in objectType.SubtypeList)
                                    {
                                        if (objSType.GUID == QPSubtypeGUID)
                                        {
                                            objectSubtype = objSType;
                                            break;
                                        }
                                    }
                                }
                                else
                                {

                                    // 请求设置新的对象属性
                                    objectSubtype = new ObjectSubtype(Instance.quickPropertyControl.CurrentObjects.Owner, QPObjectTypeClassName, 
                                        QPSubtypeDisplayName, QPSubtypeGUID, objectType);
                                    objectSubtype.state = 1;
                                    objectSubtype.isEnabled = true;

                                    objectType.SubtypeList.Add(objectSubtype);
                                    // 从属性管理器获取属性
                                    QuickPropertyUtil.GetAllProperties(objectSubtype);
                                    // 初始化为常规设置
                                    QuickPropertyUtil.InitializeObjectTypeToGeneralSettings(objectSubtype, Instance.quickPropertyControl.CurrentObjects);
                                    // 按显示名称排序
                                    QuickPropertyUtil.SortByDisplayName(Instance.quickPropertyControl.CurrentObjects);
                                }
                            }

                            // An overridden subtype is not selected, and the loop goes on to the
                            // next sibling.
                            if (null == objectSubtype || !objectSubtype.isOverridden)
                            {
                                // 重建对象树以显示新的输入
                                Instance.UpdateObjectTypesView();

                                SelectedObjectType = objectSubtype == null ? objectType : (ObjectType)objectSubtype;

                                //检查对象类型树视图是否仍在加载过程中
                                if (false == Instance.quickPropertyControl.entityInfoTreeView.IsLoaded)
                                {
                                    Instance.quickPropertyControl.entityInfoTreeView.Loaded += FindTreeViewItemAfterLoaded;
                                }
                                else
                                {
                                    FindTreeViewItemAfterLoaded(null, null);
                                }
                                return;
                            }

                        }
                    }
                    else
                    {
                        // A node that is not a quick property node is searched in turn; its result
                        // is reported only through QPObjectTVItemFound.
                        FindAndSelectQPObjectTVItemRecursive(current);
                    }
                }
            }
        }

        #endregion

        #region  Statics - Private
        /// <summary>
        /// Shows an exception's message through ShowAlert, so nothing appears outside a CUI
        /// command.
        /// </summary>
        internal static void ShowException(System.Exception e)
        {
            string msg = e.Message;
            if (e is ArgumentOutOfRangeException)
            {
                // With no line break in the message, IndexOf gives -1 and the cut point becomes 0,
                // so the whole message is kept.
                int iCutAt = msg.IndexOf(Environment.NewLine) +1;
                if (iCutAt > 0)
                    msg = msg.Substring(0, iCutAt);
            }
            ShowAlert(msg);
        }
        internal static void ShowAlert(string message)
        {
            // Outside a CUI command every alert is dropped; OnClosing clears that flag.
            if (false == Commands.IsInCUICommand)
                return;
            // A visible window owns a WPF warning box titled with ApplicationCaption; otherwise
            // the host's alert dialog is used.
            if (null != Instance && Visibility.Visible == Instance.Visibility)
                MessageBox.Show(Instance, message, ApplicationCaption, MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            else
                EvnoTec.ZaldeLix.ApplicationServices.Core.Application.ShowAlertDialog(message);
        }

        #endregion

        #region Selection changed handlers
        /// <summary>
        /// Handles a change of tree selection: it checks that quick property edits may be left,
        /// records the node, binds the property grid and picks the ExpandersState for the node.
        /// recreatePreview is true only after a drop, so the toolbar or panel preview is rebuilt
        /// then.
        /// </summary>
        internal void handleCustomizeTreeViewItemSelected(bool recreateToolbarPreview)
        {
            // The whole selection is copied; only the first item is handled, but the count is used
            // again for toolbar items.
            ArrayList arrayList = new ArrayList();
            arrayList.AddRange(customizeTreeViewControl.TreeView.SelectedItems);
            int selectedCount = arrayList.Count;
            if (0 == selectedCount)
            {
                return;
            }
            // 目前仅支持单一选择模式，第一个被选择的项被处理
            CUITVItem node = arrayList[0] as CUITVItem;
            // Reselecting the focused node that was handled last, or any selection during a drag,
            // is ignored.
            if ((LastSelectedItem == node && customizeTreeViewControl.IsFocused)
                || (null != node && null != node.TreeView && node.TreeView.IsDragging))
            {
                return;
            }

            // Runs when leaving a quick property node for another node, unless the user has
            // already declined. When the collection holds object types with no properties, the
            // user chooses to remove them or to stay on the old node.
            if (false == HasObjectTypeWithNoProperty && null != LastSelectedItem && LastSelectedItem is QuickPropertyTVItem
               && (!(node is QuickPropertyTVItem) || (node is QuickPropertyTVItem && node != LastSelectedItem)))
            {
                //active tree node
                QuickPropertyTVItem quickPropertyItem = LastSelectedItem as QuickPropertyTVItem;
                ObjectTypeCollection objTypeColl_ForSelectedNode = null;
                if (TreeViewItemType.QuickProperty == quickPropertyItem.ItemType)
                    objTypeColl_ForSelectedNode = quickPropertyItem.CUIFile.CustomizationSection.MenuGroup.QuickPropertiesObjectTypes;
                else if (TreeViewItemType.RolloverTooltip == quickPropertyItem.ItemType)
                    objTypeColl_ForSelectedNode = quickPropertyItem.CUIFile.CustomizationSection.MenuGroup.RolloverTooltipObjectTypes;

                ArrayList objectTypesWithNoProps = new ArrayList();
                // ObjectTypesWithNoProperties fills the list and reports whether it found any.
                if (objTypeColl_ForSelectedNode.ObjectTypesWithNoProperties(objectTypesWithNoProps))
                {
                    Nullable<bool> bDlgResult;
                    bDlgResult = ShowObjectTypesWithNoPropertiesDialog();
                    // True also comes back when the dialog is turned off by its system variable,
                    // so the removal goes ahead without asking.
                    if (true == bDlgResult)
                    {
                        HasObjectTypeWithNoProperty = false;
                        for (int i = 0, iCount = objectTypesWithNoProps.Count; i < iCount; i++)
                        {
                            ObjectSubtype objSubtypeWithNoProps = objectTypesWithNoProps[i] as ObjectSubtype;
                            if (null != objSubtypeWithNoProps)
                            {
                                ObjectType objTypeOfSubtypeWithNoProps = objSubtypeWithNoProps.ParentObjectType;
                                // A subtype is removed from its parent type, and the parent type
                                // is removed from the collection once its last subtype has gone.
                                objTypeOfSubtypeWithNoProps.SubtypeList.Remove(objSubtypeWithNoProps);
                                if (objTypeOfSubtypeWithNoProps.SubtypeList.Count == 0)
                                    objTypeColl_ForSelectedNode.Remove(objTypeOfSubtypeWithNoProps);
                            }
                            else
                            {
                                ObjectType objTypeWithNoProps = objectTypesWithNoProps[i] as ObjectType;
                                if (null != objTypeWithNoProps)
                                    objTypeColl_ForSelectedNode.Remove(objTypeWithNoProps);
                            }
                        }
                    }
                    else
                    {
                        // Declined: the new node is unselected, the previous quick property node
                        // is selected again, and the flag skips this check from then on.
                        node.IsSelected = false;
                        node = LastSelectedItem as CUITVItem;
                        node.IsSelected = true;
                        HasObjectTypeWithNoProperty = true;
                        LastSelectedItem = node;
                        return;
                    }

                }
            }

            // Recorded even when the first selected item is not a CUITVItem, in which case node is
            // null and nothing else happens.
            LastSelectedItem = node;
            // 如果节点为空，则返回
            if (null == node)
            {
                return;
            }

            // 为标记为：shortcut node 的节点而做的工作
            object target = node.Tag;
            // Keyboard common nodes show the shortcut list with information; other shortcut nodes
            // show it with properties.
            if (node.isShortcutTVItem())
            {
                //键盘快捷键tab页节点
                if (node is KeyboardCommonTVItem)
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.ShortCuts_Information, node,
                        recreateToolbarPreview);
                else
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.ShortCuts_Property, node,
                        recreateToolbarPreview);
            }
            else if (node is QuickPropertyTVItem)
            {
                // Rollover tooltip nodes use the rollover collection and pass true to
                // populateFromAllCuiFiles; quick property nodes use the quick property collection.
                QuickPropertyTVItem quickPropertyItem = node as QuickPropertyTVItem;
                ObjectTypeCollection objTypeColl_ForSelectedNode = null;
                bool bIsForRolloverTooltips = false;
                if (TreeViewItemType.QuickProperty == quickPropertyItem.ItemType)
                {
                    objTypeColl_ForSelectedNode = quickPropertyItem?.CUIFile?.CustomizationSection?.MenuGroup?.QuickPropertiesObjectTypes;
                }
                else if (TreeViewItemType.RolloverTooltip == quickPropertyItem.ItemType)
                {
                    bIsForRolloverTooltips = true;
                    objTypeColl_ForSelectedNode = quickPropertyItem?.CUIFile?.CustomizationSection?.MenuGroup?.RolloverTooltipObjectTypes;
                }

                //如果有等待的光标，会给用户反馈
                System.Windows.Input.Mouse.SetCursor(Cursors.Wait);
                // A null collection skips loading but still shows the general properties and
                // switches to the QuickProperty state.
                if (null != objTypeColl_ForSelectedNode)
                {
                    //处理QPControl上有不同对象分类（菜单组或者下拉菜单）的情况
                    if (Instance.quickPropertyControl.CurrentObjects != objTypeColl_ForSelectedNode)
                    {
                        Instance.quickPropertyControl.CurrentObjects = objTypeColl_ForSelectedNode;
                    }
                    //所选节点的对象类型树数据
                    quickPropertyControl.CurrentObjectTree = quickPropertyItem.ObjectTypes;

                    //从加载的CUIX对象中获取对象
                    quickPropertyControl.populateFromAllCuiFiles(bIsForRolloverTooltips);
                    //确保显示覆盖
                    quickPropertyControl.updateObjectTypeCollectionTreeForOverrides();

                    UpdateObjectTypesView();
                }

                quickPropertyControl.DisplayGeneralProperties();
                System.Windows.Input.Mouse.SetCursor(Cursors.Arrow);

                mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.QuickProperty, node, recreateToolbarPreview);                
            }
            else
            {
                // Handle Information
                InformationResource info = new InformationResource(node);
                // Nodes with information text show the Information state. All except partial CUI
                // file nodes stop here; partial file nodes go on to show their properties as well.
                if (info.HasInformation)
                {
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.Information, node,
                        recreateToolbarPreview);
                    if (!(node is PartialCUIFileTVItem))
                        return; 
                }

                // && binds tighter than ||, so this returns when the tag is null, or when it is
                // neither an element nor a section.
                if (null == node.Tag || false == (target is CustomizationElement) && false == (target is CustomizationSection))
                    return;
                
                // 当其他不是标记为：shortcutNode的节点
                // 设置属性以反映当前所选的项
                CustomizationElement element = target as CustomizationElement;
                CustomizationSection section = target as CustomizationSection;
                // Elements and sections use different property grid methods.
                if (null != element)
                {
                    propertyControl.SetProperties(element, node);                    
                }
                else  if(null != section)
                {
                    propertyControl.SetCustomizationSectionProperties(section, node);
                }

                // The first matching branch wins, so workspaces and pop menu items are decided
                // before any ribbon or toolbar test, and ribbon items on the quick access toolbar
                // are decided before their own type is tested.
                if (target is Workspace)
                {
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.Workspace_Property,
                        node, recreateToolbarPreview);
                }
                else if (target is PopMenuItem)
                {
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.ButtonImage_Property,
                        node, recreateToolbarPreview);
                }
                else if (node is RibbonTabTVItem)
                {
                    // Ribbon tab nodes show only properties and never force a preview rebuild.
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.Property, node, false);
                }
                else if (true == (element as RibbonItem)?.IsInQuickAccessToolBar())
                {
                    // A ribbon item on the quick access toolbar gets the plain Property state,
                    // with no panel preview or button image.
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.Property, node, false);
                }
                else if (element is Toolbar)
                {
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.ToolbarPreview_Property,
                        node, recreateToolbarPreview);
                }
                else if (element is RibbonTabSource)
                {
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.Property,
                        node, false);
                }
                else if (element is RibbonPanelSource)
                {
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.PanelPreview_Property,
                        node, false);
                }
                else if (element is RibbonTabSelector)
                {
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.Property,
                        node, false);
                }
                else if (element is RibbonRow ||
                         element is RibbonDialogBoxLauncher ||
                         element is RibbonSeparator ||
                         element is RibbonPanelBreak ||
                         element is RibbonRowPanel ||
                         element is RibbonFoldPanel ||
                         element is RibbonPanelSourceReference)
                {
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.PanelPreview_Property,
                        node, false);
                }
                else if (element is RibbonControl)
                {
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.PanelPreview_Property,
                        node, recreateToolbarPreview);
                }
                else if (element is RibbonControlBase)
                {
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.Property,
                        node, false);
                }
                else if (element is RibbonItem)
                {
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.PanelPreview_ButtonImage_Property,
                        node, recreateToolbarPreview);
                }
                else if (element is ToolbarItemBase)
                {
                    // Toolbar items shown under panel, row or flyout nodes keep the current
                    // layout. Other toolbar items show the toolbar preview, button image and
                    // properties, and the grid is cleared when several nodes are selected.
                    if (!(node is PanelItemTVItem || node is PanelRowTVItem || node is PanelFlyoutTVItem))
                    {
                        mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.ToolbarPreview_ButtonImage_Property,
                        node, recreateToolbarPreview);
                        if (selectedCount > 1)
                            propertyControl.Clear();
                    }
                }
                else
                {
                    // 在Command List中搜索对应项
                    if (element is ButtonItem || element is DoubleClickCmd || element is ImageMenuItem || element is MenuAccelerator)
                    {
                        // Elements that reference a macro scroll the command list to that macro in
                        // the node's own file before the Property state is set.
                        CustomizationReference reference = element as CustomizationReference;
                        if (!String.IsNullOrEmpty(reference?.MacroID))
                        {
                            commandListControl?.ScrollToSingleUid(new UidPair(node?.CUIFile, reference.MacroID));
                        }
                    }
                    mExpandersMgr.SetInitialExpandersState(ExpandersMgr.ExpandersState.Property,
                        node, false);
                }
            }
        }

        /// <summary>
        /// Loads or refreshes the customize tree when that tab becomes current.
        /// </summary>
        private void tabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event, so selections inside controls on a tab bubble up
            // here as well; only the tab control's own changes go on.
            if (SelectedTab < CUITabIndex.CustomizeTab || e.OriginalSource != tabControl)
                return;

            // The first switch opens every CUIX file; a later one repopulates only when
            // DataModified has set NeedReInit.
            if (CUITabIndex.CustomizeTab == SelectedTab)
            {
                if (null == this.customizeTreeViewControl.MainCUIFile)
                    this.customizeTreeViewControl.OnOpenAllCUIXs(true);
                else if (NeedReInit)
                    this.customizeTreeViewControl.OnRepopulate();
            }
            // Cleared whichever tab was chosen.
            NeedReInit = false;
        }

        /// <summary>
        /// Shows a command-list entry: toolbar and ribbon control entries get the Property state;
        /// ordinary commands also get the button image.
        /// </summary>
        private void highlightCommandListItem(CommandListEventArgs e)
        {
            if (null == e)
                return;

            // Cleared first, so an empty selection leaves an empty grid.
            propertyControl.Clear();

            // Only the first selected entry is shown.
            if (1 <= e.Selected.Count)
            {
                UidPair uidPair = e.Selected[0];

                ExpandersMgr.ExpandersState state = ExpandersMgr.ExpandersState.ButtonImage_Property;

                if (uidPair.UidType == UidPair.ControlInterfaceType.Toolbar ||
                             uidPair.UidType == UidPair.ControlInterfaceType.Ribbon)
                {
                    state = ExpandersMgr.ExpandersState.Property; 
                }

                // The UidPair is passed instead of a tree node, so UpdateControlData takes its
                // command-list path.
                mExpandersMgr.SetInitialExpandersState(state, uidPair, false);
                
            }
        }
        
        #endregion

        #region Misc Support
        
        /// <summary>
        /// Finds the workspace named by the WSCURRENT system variable in the main CUI file and
        /// caches it.
        /// </summary>
        internal static void initWSCURRENT()
        {
            
            string strWSCurrent = (string)EvnoTec.ZaldeLix.ApplicationServices.Core.Application.GetSystemVariable("WSCURRENT");
            
            // An empty variable leaves the cached workspace as it was.
            if (String.IsNullOrEmpty(strWSCurrent))
                return;

            Workspace ws = null;
            int iWSIndex = -1;
            // Without a main file or its workspaces the index stays -1, and no workspace is set.
            if(null!=Document.MainCuiFile?.Workspaces)
            iWSIndex = Document.MainCuiFile.Workspaces.IndexOfWorkspaceName(strWSCurrent);
            if (-1 < iWSIndex)
            {
                ws = Document.MainCuiFile.Workspaces[iWSIndex];
            }

            if (null != ws)
            {
                // The field is written directly rather than through the WSCURRENT property, so
                // Apply and ForceMenuReload are not touched.
                mWSCURRENT = ws;
                // The modified event of the workspace is raised right after it becomes current.
                ws.FireModifiedEvent();
            }
        }
        /// <summary>
        /// Enables Apply and sets ForceMenuReload, so the next OK or Apply reloads the current
        /// workspace.
        /// </summary>
        internal void forceMenuReload()
        {
            applyButton.IsEnabled = true;
            ForceMenuReload = true;
        }

        /// <summary>
        /// The main section comes first, followed by each partial document that has a CUI file.
        /// </summary>
        internal static Collection<CustomizationSection> GetCustomizationSections()
        {
            Collection<CustomizationSection> list = new Collection<CustomizationSection>();

            // Added without a null check, so callers may get null as the first entry.
            list.Add(Document.MainCuiFile);

            foreach (Document doc in Document.PartialDocuments)
            {
                if (null != doc?.CUIFile)
                {
                    list.Add(doc.CUIFile);
                }
            }

            return list;
        }
        /// <summary>
        /// Fills the command list from the main file and all partial files.
        /// </summary>
        public void initCommandListByAllCUIXs()
        {
            CommandListInterface.initFromMainAndPartialCUIXs(commandListControl);
        }

        /// <summary>
        /// The all-files row and the main row share the same path, so the last match is kept, which
        /// is the main row.
        /// </summary>
        public static void SelectMainFile(System.Windows.Controls.ComboBox fileSelector, string fileName)
        {
            SelectFile(fileSelector, fileName, false);
        }

        /// <summary>
        /// Stops at the first match; for the main path that is the all-files row.
        /// </summary>
        public static void SelectFile(System.Windows.Controls.ComboBox fileSelector, string fileName)
        {
            SelectFile(fileSelector, fileName, true);
        }

        /// <summary>
        /// Selects by row position. An index outside the list keeps the current selection, but the
        /// title is still updated and tree reactions are switched back on.
        /// </summary>
        public static void SelectFile(System.Windows.Controls.ComboBox fileSelector, int index)
        {
            if(null==Instance?.customizeTreeViewControl)
                return;

            // Tree reactions are off while the selection is set in code;
            // updateCustomizeTreeExpanderTitle switches them back on, so every disable here is
            // matched there.
            Instance.customizeTreeViewControl.SelectionChangedEnable(false);

            if (index >= 0 && index < fileSelector.Items.Count)
            {
                fileSelector.SelectedIndex = index;
            }
            updateCustomizeTreeExpanderTitle(fileSelector);
        }

        private static void SelectFile(System.Windows.Controls.ComboBox fileSelector, string fileName, bool firstMatch)
        {
            if (null == Instance?.customizeTreeViewControl)
                return;

            // Matched with the enable call at the end of updateCustomizeTreeExpanderTitle.
            Instance.customizeTreeViewControl.SelectionChangedEnable(false);

            // A null name becomes empty. String.Compare puts null before any string, so the Add
            // row, whose path is null, never matches.
            string fileKey = ((null == fileName) ? string.Empty : fileName);

            foreach (System.Data.DataRowView item in fileSelector.Items.SourceCollection)
            {
                // Compares the Path column without regard to case under the invariant culture;
                // with firstMatch false, each later match replaces the earlier one.
                if (0 == string.Compare((item.Row.ItemArray[1] as string), fileKey, true, System.Globalization.CultureInfo.InvariantCulture))
                {
                    fileSelector.SelectedItem = item;
                    if (firstMatch)
                        break;
                }
            }
            updateCustomizeTreeExpanderTitle(fileSelector);
        }

        private static void updateCustomizeTreeExpanderTitle(System.Windows.Controls.ComboBox fileSelector)
        {
            // Reads the Display column of the selected row, or empty when nothing is selected.
            string selected = (fileSelector.SelectedItem == null ? "" : ((fileSelector.SelectedItem as System.Data.DataRowView).Row.ItemArray[0] as string));
            // A display text equal to the all-files resource gets the all-files label; otherwise
            // the tree view's mode chooses main or partial, and any other mode keeps the display
            // text.
            if (0 == string.Compare(selected, LocalResources.GetString("ID_CUI3597")))
                selected = LocalResources.GetString("IDS_AllFiles");
            else
            {
                // Depends on the layout: the combo box must sit in a DockPanel inside a DockPanel
                // whose parent is the CustomizeTreeViewControl.
                CustomizeTreeViewControl treeView = (((fileSelector.Parent as System.Windows.Controls.DockPanel).Parent as System.Windows.Controls.DockPanel).Parent) as CustomizeTreeViewControl;
                if (null != treeView.TreeView)
                {
                    if (MultiSelectTreeView.TreeViewMode.MainFile == treeView.TreeView.Mode)
                        selected = LocalResources.GetString("IDS_MainFile");
                    else if (MultiSelectTreeView.TreeViewMode.PartialFile == treeView.TreeView.Mode)
                        selected = LocalResources.GetString("IDS_PartialFile");
                }
            }
            // The label chosen above is formatted into the customization settings header.
            Instance.customizeTreeExpander.Header = String.Format(LocalResources.GetString("IDS_CustomizationSettings"), selected);

            // Tree reactions switched off by SelectFile are switched back on here.
            Instance.customizeTreeViewControl.SelectionChangedEnable(true);
        }
        /// <summary>
        /// Adds a document's path, with the OPC extension and in lower case, to the front of the
        /// list, skipping duplicates and the main file.
        /// </summary>
        public static void AddFile(ArrayList fileList, Document document)
        {
            if (null == document)
                return;

            // Lower-cased before comparison, so duplicates and the main path are found regardless
            // of case.
            string file = Path.ChangeExtension(document.Filename.ToLower(), CustomizationSection.EXTENSION_OPC);
            if (fileList.Contains(file) ||
               (null != MainCUIPath && file == MainCUIPath.ToLower()))
                return;

            // Inserted at the front, so adding a then b gives the list [b, a].
            fileList.Insert(0, file);
        }

        /// <summary>
        /// Builds the file selector rows in a fixed order: all files, the main file, each partial
        /// file, and Add. Code elsewhere depends on that order; the first two rows share the root
        /// path.
        /// </summary>
        public static void InitFileSelector(System.Windows.Controls.ComboBox fileSelector, ArrayList partialFileList)
        {
            System.Data.DataTable dtLoc = new System.Data.DataTable();
            dtLoc.Columns.Add(new System.Data.DataColumn("Display", Type.GetType("System.String")));
            dtLoc.Columns.Add(new System.Data.DataColumn("Path", Type.GetType("System.String")));
            int iRow = 0;

            // Falls back to the open main file's name when MainCUIPath is empty.
            string rootPath = string.IsNullOrEmpty(MainCUIPath) ? Document.MainCuiFile?.CUIFileName : MainCUIPath;

            // 第1项：所有文件
            dtLoc.Rows.Add(dtLoc.NewRow());
            // The all-files label is a format string given the root file name.
            string displayFormat = LocalResources.GetString("ID_CUI3597");
            string displayText = Path.GetFileName(rootPath);
            displayText = String.Format(displayFormat, displayText);
            dtLoc.Rows[iRow][0] = displayText;
            dtLoc.Rows[iRow][1] = rootPath;
            iRow++;

            // 第2项：主CUI
            dtLoc.Rows.Add(dtLoc.NewRow());
            // The main-file label adds the file name in parentheses, so a root of main.cuix shows
            // the resource text followed by (main.cuix).
            displayFormat = LocalResources.GetString("ID_CUI3583") + "({0})";
            displayText = Path.GetFileName(rootPath);
            displayText = String.Format(displayFormat, displayText);
            dtLoc.Rows[iRow][0] = displayText;
            dtLoc.Rows[iRow][1] = rootPath;
            iRow++;

            // 第3~n项：局部CUIX们
            if (null != partialFileList && 0 < partialFileList.Count)
            {
                // Partial rows show the file name only and store the full path.
                foreach (string partialCUI in partialFileList)
                {
                    dtLoc.Rows.Add(dtLoc.NewRow());
                    displayText = Path.GetFileName(partialCUI);
                    dtLoc.Rows[iRow][0] = displayText;
                    dtLoc.Rows[iRow][1] = partialCUI;
                    iRow++;
                }
            }

            // 最后一项：添加
            dtLoc.Rows.Add(dtLoc.NewRow());
            dtLoc.Rows[iRow][0] = LocalResources.GetString("ID_CUI3008");
            // The Add row has no path; SelectFile never matches it, and the New command falls back
            // to the main file for it.
            dtLoc.Rows[iRow][1] = null;
            iRow++;

            // Bound to the table's default view; each item is then a DataRowView, which SelectFile
            // and the New command read by column index.
            fileSelector.ItemsSource = dtLoc.DefaultView;
            fileSelector.DisplayMemberPath = "Display";

            return;
        }
        /// <summary>
        /// Gives an image name its full form for a CUI file: names already decorated come back
        /// unchanged, bare resource names get a file prefix, and names with an extension get a
        /// path.
        /// </summary>
        public static string decoratedName(string imageName, CustomizationSection cui)
        {
            // Null or empty names come back as they are.
            if (String.IsNullOrEmpty(imageName))
                return imageName;

            // A name holding a bar or the OPC extension counts as already decorated.
            if (imageName.Contains('|') ||
                imageName.Contains(CustomizationSection.EXTENSION_OPC))
                return imageName;

            if (-1 == imageName.IndexOf('.'))
            {
                // A name with no dot is treated as a resource. For base name Main, file
                // m\Main.cuix and image ICON1 the result is main|m\main.dll|ICON1: the prefix is
                // lower-cased, the image name is not.
                string strRetVal = cui.CUIFileBaseName + "|";
                strRetVal += Path.ChangeExtension(cui.CUIFileName, "dll");
                strRetVal = strRetVal.ToLower();
                return strRetVal + "|" + imageName;
            }

            // A name with an extension is joined under the CUI file name as if that file were a
            // folder.
            return Path.Combine(cui.CUIFileName, imageName);
        }

        /// <summary>
        /// New files go through the Save As dialog. Otherwise only modified files are saved, and
        /// the result is false only when that save fails. A saved main or partial file flags a
        /// menu reload.
        /// </summary>
        public static bool SaveDocument(Document document, bool confirm = false)
        {
            if(null == document)
                return false;

            if (document.IsNewFile)          { return SaveDocumentAs(document); }
            else if (document.IsModified )
            {
                if (document.Save())
                {
                    // forceMenuReload goes through the static Instance, so a window must be open
                    // when a main or partial file is saved.
                    if (document == Document.MainCuiDoc || Document.IsPartialDoc(document))
                        Instance.forceMenuReload();
                }
                else
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Fills the command list from a single document's section.
        /// </summary>
        public void PopulateCustomizeTabCommandList(Document doc)
        {
            CommandListInterface.initFromCustSection(commandListControl, doc.CUIFile);
        }
        /// <summary>
        /// Acts on command-list actions: delete, new, find, replace, select, double-click, rename
        /// and reset.
        /// </summary>
        public void handleCommandListEvent(object sender, CommandListEventArgs e)
        {
            // Nothing runs without a window or event data.
            if ((null == Instance) || (null == e))
                return;

            // While the last quick property node still holds object types with no properties,
            // every command-list action is ignored.
            if (LastSelectedItem is QuickPropertyTVItem)
            {
                QuickPropertyTVItem quickPropertyItem = LastSelectedItem as QuickPropertyTVItem;
                ObjectTypeCollection objTypeColl_ForSelectedNode = null;
                if (TreeViewItemType.QuickProperty == quickPropertyItem.ItemType)
                    objTypeColl_ForSelectedNode = quickPropertyItem?.CUIFile?.CustomizationSection?.MenuGroup?.QuickPropertiesObjectTypes;
                else if (TreeViewItemType.RolloverTooltip == quickPropertyItem.ItemType)
                    objTypeColl_ForSelectedNode = quickPropertyItem?.CUIFile?.CustomizationSection?.MenuGroup?.RolloverTooltipObjectTypes;
                ArrayList objectTypesWithNoProps = new ArrayList();
                if (objTypeColl_ForSelectedNode.ObjectTypesWithNoProperties(objectTypesWithNoProps))
                {
                    return;
                }
            }

            // This local hides the field of the same name, so below it is the sender cast to
            // CommandListControl, and the Selected and DoubleClick checks test only that the
            // sender is of that type.
            CommandListControl commandListControl = sender as CommandListControl;
            switch (e.Action)
            {
                // A macro that is still referenced by an element found in the tree is kept; that
                // referencing node is selected and the user is told. Other macros are removed from
                // their groups and from the list.
                case EventAction.Delete:
                    MultiSelectTreeView treeView = customizeTreeViewControl?.TreeView;
                    if ((null != treeView) && (null != e.Selected))
                    {
                        StringCollection undeletableMacros = new StringCollection();
                        ArrayList macroParents = new ArrayList();
                        SelectedUidList newSelection = new SelectedUidList();

                        // Tree items are loaded before searching by tag.
                        treeView.LoadItems();
                        ItemCollection root = treeView.Items;

                        foreach (UidPair pair in e.Selected)
                        {
                            TreeViewItem item = null;
                            CustomizationSection section = pair?.CustSection;
                            if (null != section)
                            {
                                // getListRefMacro gives every element that references the macro.
                                MenuMacro macro = section.getMenuMacro(pair.Uid);
                                ArrayList parents = section.getListRefMacro(macro.ElementID);
                                // 如果PARENTS为空，被删除
                                if ((null != parents) && (0 < parents.Count))
                                {
                                    foreach (object parent in parents)
                                    {
                                        TreeViewItem parentItem = treeView.FindTreeViewItemByTag(parent, root);
                                        if (null != parentItem)
                                        {
                                            item = parentItem;
                                            item.IsSelected = true;
                                            // Each referencing node and each macro name is
                                            // recorded once, for the selection and the message.
                                            if (!macroParents.Contains(item))
                                                macroParents.Add(item);
                                            if (!undeletableMacros.Contains(macro.macro.Name))
                                                undeletableMacros.Add(macro.macro.Name);
                                        }
                                    }
                                }
                                // item holds a referencing node found in the tree; null means
                                // none was found.
                                if (null == item)
                                {
                                    // Removed by index from its own group, which is then marked
                                    // modified so the change is saved.
                                    MacroGroup macroGroup = macro.Parent;
                                    int iMacroIndex = -1;
                                    if (-1 != (iMacroIndex = macroGroup.MenuMacros.IndexOf(macro)))
                                    {
                                        macroGroup.MenuMacros.Remove(iMacroIndex);
                                    }
                                    // Only removed macros are taken off the command list.
                                    newSelection.Add(pair);
                                    macroGroup.SetIsModified(); // 修改菜单组
                                }
                            }
                        }

                        if (0 != undeletableMacros.Count)
                        {
                            treeView.SelectItems(macroParents);
                            // The message is chosen by how many commands were selected, not by how
                            // many could not be deleted.
                            string msg = LocalResources.GetString(1 < e.Selected.Count ? "IDS_CannotDeleteAllSelectedCommands" : "IDS_CannotDeleteSelectedCommand");
                            MessageBox.Show(msg, ApplicationCaption, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
                        }

                        if ((0 < newSelection.Count) && (null != commandListControl))
                        {
                            commandListControl.Remove(newSelection);
                        }
                    }
                    break;

                // The new macro goes to the file chosen in the selector: the all-files row and the
                // main row use the main file, a partial path uses that partial document, and
                // anything else, such as the Add row, falls back to the main file.
                case EventAction.New:
                    if (null != commandListControl)
                    {
                        // With no row selected, no macro is created.
                        DataRowView selectedRow = (customizeTreeViewControl?.FileSelector?.SelectedItem as DataRowView);
                        if (null == selectedRow)
                            break;
                        string selectedRowChildName = selectedRow.Row?.ItemArray[0] as string;
                        string selectedRowChildPath = selectedRow.Row?.ItemArray[1] as string;
                        CustomizationSection section = null;

                        // Compared with the all-files resource string as it stands.
                        if (selectedRowChildName == LocalResources.GetString("ID_CUI3597"))  // 所有文件
                            section = CustomizeMainCUIFile;
                        else if (0 == string.Compare(selectedRowChildPath, CustomizeMainCUIFile?.CUIFileName, true, System.Globalization.CultureInfo.InvariantCulture)) // 主CUIX文件
                            section = CustomizeMainCUIFile;
                        else
                        {
                            // An unknown path gives null here, and the fallback below picks the
                            // main file.
                            Document doc = Document.GetPartialDocument(selectedRowChildPath);
                            if (null != doc)
                                section = doc.CUIFile;
                        }
                        if (null == section)
                        {
                            section = CustomizeMainCUIFile;
                        }
                        // After creating the macro, the macro groups are marked modified and the
                        // macro is recorded in NewMacros.
                        MenuMacro macro = CommandListInterface.AddNew(commandListControl, section);
                        section?.MenuGroup?.SetModifiedItems(MenuGroup.ItemsCollection.MacroGroups);
                        ReportCreatedMacros(macro);
                        // The new row is selected without a Selected event: its command is shown as
                        // a click on the row shows it.
                        if (null != macro)
                            handleCommandListItemSelected();

                    }
                    break;
                case EventAction.Find:
                    doFindReplace(commandListControl, e.SelectedSingle, false);
                    break;
                case EventAction.Replace:
                    doFindReplace(commandListControl, e.SelectedSingle, true);
                    break;
                case EventAction.Selected:
                    // Always true when the sender is a CommandListControl, because the local is
                    // the sender's own cast.
                    if (sender == commandListControl)
                    {
                        handleCommandListItemSelected();
                    }
                    break;
                case EventAction.DoubleClick:
                    // Double-clicks from anything other than a CommandListControl are ignored.
                    if (sender != commandListControl)
                    {
                        break;
                    }
                    highlightCommandListItem(e);
                    break;
                // Rename copies the command name the list now shows into the macro and marks it
                // modified; the property grid is refreshed even when the macro is missing.
                case EventAction.Rename:
                    if ((null != e.Selected) && (e.Selected.Count > 0))
                    {
                        UidPair uidPair = e.Selected[0];
                        if (null != uidPair)
                        {
                            CustomizationSection custSection = uidPair.CustSection;
                            MenuMacro macro = custSection?.getMenuMacro(uidPair.Uid);
                            if (null != macro?.macro) 
                            { 
                                macro.macro.Name = commandListControl.getItemByUid(uidPair)?.CommandName;
                                macro.SetIsModified();//编辑菜单组
                                
                            }
                            propertyControl?.Refresh();
                        }
                    }
                    break;
                // Only the first selected entry is reset.
                case EventAction.Reset:
                    if ((null != e.Selected) && (e.Selected.Count > 0))
                    {
                        UidPair uidPair = e.Selected[0];
                        resetMenuMacroToDefaults(uidPair);
                    }
                    break;
                // Edit and Dropped need no action here.
                case EventAction.Edit:
                    break;
                case EventAction.Dropped:
                    break;
            }
        }
        /// <summary>
        /// Builds a Selected event from the field's current list selection, so it works when no
        /// event is at hand, such as after a mouse-up or a new macro.
        /// </summary>
        private void handleCommandListItemSelected()
        {
            CommandListEventArgs e = new CommandListEventArgs(EventAction.Selected,
                commandListControl?.ListView?.SelectedUids);
            highlightCommandListItem(e);
        }

        #region Find And Replace

        /// <summary>
        /// Records a macro created in this session. A repeated ElementID replaces the earlier
        /// entry; null is ignored.
        /// </summary>
        internal void ReportCreatedMacros(MenuMacro macro)
        {
            if (null != macro)
            {
                if (null == NewMacros)
                {
                    NewMacros = new Dictionary<string, Tuple<string, string>>();
                }

                string command = "";
                string menuGroup = "";
                getMacroValues(macro, ref menuGroup, ref command);

                // The menu group and command are read at the time of this call; later edits reach
                // this entry through ReportEditedMacros.
                if (NewMacros.ContainsKey(macro.ElementID))
                    NewMacros[macro.ElementID] = new Tuple<string, string>(menuGroup, command);
                else
                    NewMacros.Add(macro.ElementID, new Tuple<string, string>(menuGroup, command));
            }
        }

        /// <summary>
        /// The menu group name is taken from the macro's grandparent, that is, the parent of its
        /// macro group; missing links leave the caller's values as they were.
        /// </summary>
        private void getMacroValues(MenuMacro macro, ref string menuGroupName, ref string command)
        {
            if (null == macro)
            {
                return;
            }
            if (null != macro.Parent && null != macro.Parent.Parent)
                menuGroupName = macro.Parent.Parent.Name;
            if (null != macro.macro)
                command = macro.macro.Command;
        }

        /// <summary>
        /// Opens a modal find or replace dialog for a command-list entry; a null pair or section
        /// counts as writable.
        /// </summary>
        private void doFindReplace(CommandListControl commandListControl, UidPair uidPair, bool replace)
        {
            // The dialog starts with the command's name; a read-only file allows no replacing.
            new FindReplace(replace, commandListControl?.getItemByUid(uidPair)?.CommandName, true == uidPair?.CustSection?.ReadOnly) { Owner = this }.ShowDialog();
        }
        /// <summary>
        /// Uses the selected tree node's header, which is null when the header is not a string.
        /// </summary>
        public void doFindReplace(System.Windows.Controls.TreeView treeview, bool replace)
        {
            CUITVItem item = treeview?.SelectedItem as CUITVItem;
            new FindReplace(replace, item?.Header as string, true == item?.CUIFile?.ReadOnly) { Owner = this }.ShowDialog();
        }

        #endregion
        #endregion

        #region Statics
        /// <summary>
        /// The box has no owner and uses ApplicationCaption as its title.
        /// </summary>
        internal static MessageBoxResult ShowMessageBox(String text, MessageBoxButton button,
            MessageBoxImage icon, MessageBoxResult defaultButton)
        {
            return MessageBox.Show(text, ApplicationCaption, button, icon, defaultButton);
        }

        internal static MessageBoxResult ShowMessageBox(String text, MessageBoxButton button)
        {
            return MessageBox.Show(text, ApplicationCaption, button);
        }

        /// <summary>
        /// Yes is the default button, and only Yes confirms.
        /// </summary>
        public static bool ConfirmDelete(bool multiSelected)
        {
            string text = LocalResources.GetString(multiSelected ? "IDS_DeleteElements" : "ID_DLG0021");
            MessageBoxResult result =
                ShowMessageBox(text, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
            return (MessageBoxResult.Yes == result);
        }
        #endregion

        #region Customize Workspace Mode Support
        /// <summary>
        /// Prefers a workspace node selected in the customize tree and falls back to the workspace
        /// tree control's item; when neither exists, nothing happens.
        /// </summary>
        public void EnterCustomizeWorkspaceMode()
        {
            // 如果选择了WorkspaceTvItem，请确保在左侧窗格中链接GridSplitter
            WorkspaceTVItem selectedTVItem = null;
            MultiSelectTreeView treeView = customizeTreeViewControl.TreeView;
            if (treeView?.SelectedItems?.Count > 0)
            {
                selectedTVItem = treeView.SelectedItem as WorkspaceTVItem;
            }

            if (null == selectedTVItem)
            {
                selectedTVItem = workspaceTreeViewControl.WorkspaceTVItem;
            }

            if (null != selectedTVItem)
            {
                EnterCustomizeWorkspaceMode(selectedTVItem);
            }
        }

        /// <summary>
        /// Puts both tree controls into workspace mode and removes the normal tree and command-list
        /// handlers, so picks made to build the workspace are not handled as ordinary selections.
        /// </summary>
        public void EnterCustomizeWorkspaceMode(WorkspaceTVItem workspaceTVItem)
        {
            // Every control involved must exist; otherwise the mode is not entered.
            if (null == workspaceTVItem || (null == customizeTreeViewControl?.TreeView) || (null == commandListControl) ||
                (null == workspaceTreeViewControl))
                return;

            IsCustomizingWorkspace = true;
            
            customizeTreeViewControl.EnterCustomizeWorkspaceMode(workspaceTVItem);
            workspaceTreeViewControl.EnterCustomizeWorkspaceMode(workspaceTVItem);

            customizeTreeViewControl.TreeView.SelectedItemChanged -= customizeTreeViewSelectedItemChanged;
            customizeTreeViewControl.TreeView.Drop -= customizeTreeViewDrop;
            commandListControl.EventHandler -= handleCommandListEvent;
            // Delegates compare equal by target and method, so a new delegate for the same handler
            // removes the one added earlier.
            commandListControl.ListView.MouseUp -= new MouseButtonEventHandler(commandListControlMouseUp);
        }

        /// <summary>
        /// Restores the normal handlers. The IsCustomizingWorkspace check stops them from being
        /// added twice when the mode was not entered.
        /// </summary>
        public void ExitCustomizeWorkspaceMode()
        {
            if (null == customizeTreeViewControl?.TreeView || (null == commandListControl) || (null == workspaceTreeViewControl))
                return;

            if (IsCustomizingWorkspace)
            {
                commandListControl.EventHandler += handleCommandListEvent;
                commandListControl.ListView.MouseUp += new MouseButtonEventHandler(commandListControlMouseUp);
                customizeTreeViewControl.TreeView.SelectedItemChanged += customizeTreeViewSelectedItemChanged;
                customizeTreeViewControl.TreeView.Drop += customizeTreeViewDrop;

                customizeTreeViewControl.ExitCustomizeWorkspaceMode();
                workspaceTreeViewControl.ExitCustomizeWorkspaceMode();

                IsCustomizingWorkspace = false;
            }
        }
        #endregion


        #region Navigation support

        /// <summary>
        /// The preview item's Tag holds the customization RibbonItem behind it, and the whole
        /// customize tree is searched for the node with that tag.
        /// </summary>
        internal void SelectRibbonPanelItemInTree(EvnoTec.Windows.RibbonItem ribbonItem)
        {
            if (ribbonItem != null)
            {
                CUITVItem tvItemToSelect = FindRibbonItemTVItem(ribbonItem.Tag as EvnoTec.ZaldeLix.Customization.RibbonItem, customizeTreeViewControl.TreeView.Items);
                tvItemToSelect?.BringIntoView(true, false, true);
            }
        }

        /// <summary>
        /// Depth-first search by reference. Each node loads its children before it is checked, so
        /// the search fills in the tree as it goes. Inside this namespace an unqualified RibbonItem
        /// means the customization type.
        /// </summary>
        public CUITVItem FindRibbonItemTVItem(EvnoTec.ZaldeLix.Customization.RibbonItem ribbonItem, ItemCollection treeViewItems)
        {
            foreach (CUITVItem node in treeViewItems)
            {
                if (null != node)
                {
                    node.loadSubTVItems();
                    RibbonItem loadedRibbonItem = node.Tag as RibbonItem;
                    if ((loadedRibbonItem != null) && (loadedRibbonItem == ribbonItem))
                    {
                        return node;
                    }

                    CUITVItem childNodeToSelect = FindRibbonItemTVItem(ribbonItem, node.Items);
                    if (childNodeToSelect != null)
                    {
                        return childNodeToSelect;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only the toolbar's own children are searched, after they have been loaded.
        /// </summary>
        internal void SelectToolbarItemInTree(Toolbar toolbar, ToolbarItemBase toolbarItemBase)
        {
            CUITVItem tvItem = customizeTreeViewControl?.TreeView?.FindTreeViewItemByTag(toolbar);
            if (null != tvItem)
            {
                tvItem.loadSubTVItems();
                // Multi-select is suspended while the item is brought into view and selected, then
                // restored.
                CustomizeTreeView.TreeView.InvalidMultiSelect = true;
                CUITVItem itemToSelect = customizeTreeViewControl.TreeView.FindTreeViewItemByTag(toolbarItemBase, tvItem.Items);
                itemToSelect?.BringIntoView(true, false, true);
                CustomizeTreeView.TreeView.InvalidMultiSelect = false;
            }
        }

        /// <summary>
        /// The preview is rebuilt only when asked, when the panel is another object, or when the
        /// preview is dirty.
        /// </summary>
        private void populateRibbonPanelPreview(EvnoTec.Windows.RibbonPanel panel, bool recreatePreview)
        {
            if (null != panel)
            {
                if (true == recreatePreview ||
                    ribbonPanelPreviewControl.PreviewPanel != panel ||
                    ribbonPanelPreviewControl.IsDirty == true)
                {
                    ribbonPanelPreviewControl.InitPreviewPanel(panel, this);
                }
            }
        }

        /// <summary>
        /// Same rebuild rule as the panel preview, but the selected button is always set, even when
        /// no rebuild happens.
        /// </summary>
        private void populateToolbarPreview(Toolbar toolbar, ToolbarItemBase selectedButton, bool recreatePreview)
        {
            if (null != toolbar)
            {
                if (true == recreatePreview ||
                    toolbarPreviewControl.Toolbar != toolbar ||
                    toolbarPreviewControl.IsDirty == true)
                {
                    toolbarPreviewControl.PreviewInit(toolbar);
                }
                toolbarPreviewControl.SelectToolBarItem(selectedButton);
            }
        }

        /// <summary>
        /// Refreshes both previews. A Macro argument also reloads its images into the button image
        /// control; other objects only refresh the previews.
        /// </summary>
        public void UpdatePreviews(object macro)
        {
            Macro itemMacro = macro as Macro;            

            toolbarPreviewControl.UpdatePreview();
            ribbonPanelPreviewControl.UpdatePreview();

            if (null != itemMacro)
            {
                this.ButtonImageControl.SetCurrent(itemMacro.CustomizationSection, itemMacro, itemMacro.SmallImage, itemMacro.LargeImage);
            }
        }

        /// <summary>
        /// The main file when the group name matches its menu group; otherwise the partial file
        /// with that group name. Null when no main file is open.
        /// </summary>
        internal static CustomizationSection GetCUIFileFromGroup(string groupName)
        {
            CustomizationSection cuiFile = null;


            CustomizationSection mainCUI = Document.MainCuiFile;
            if ((null != mainCUI) && groupName == mainCUI.MenuGroupName)
            {
                cuiFile = mainCUI;
            }
            else if (null != mainCUI)
            {
                cuiFile = mainCUI.getPartialCUI(groupName) as CustomizationSection;
                return cuiFile;
            }

            return cuiFile;

        }

        /// <summary>
        /// Records a macro edit. A macro created in this session only has its command updated in
        /// NewMacros; any other macro is stored in EditedMacros with an empty state.
        /// </summary>
        internal void ReportEditedMacros(MenuMacro macro)
        {
            if (null != macro)
            {
                if ((null != NewMacros) && (NewMacros.ContainsKey(macro.ElementID)))
                {
                    NewMacros[macro.ElementID] = new Tuple<string, string>(NewMacros[macro.ElementID].Item1, macro.macro.Command);
                    return;
                }

                if (null == EditedMacros)
                {
                    EditedMacros = new Dictionary<string, Tuple<string, string, string>>();
                }

                string command = "";
                string menuGroup = "";
                getMacroValues(macro, ref menuGroup, ref command);
                string state = "";

                if (EditedMacros.ContainsKey(macro.ElementID))
                    EditedMacros[macro.ElementID] = new Tuple<string, string, string>(menuGroup, command, state);
                else
                    EditedMacros.Add(macro.ElementID, new Tuple<string, string, string>(menuGroup, command, state));
            }
        }
        #endregion

        #region Button Image support
        /// <summary>
        /// Gathers every image used by macros, flyouts and panels, plus the packaged images of the
        /// main and partial files, then hands the image list to the button image control once per
        /// window.
        /// </summary>
        internal void InitializeImageListViewImages()
        {
            // Already gathered for this window.
            if (true == ImageListIntialized)
                return;

            try
            {
                requestImagesFromAllMacros(true);
                requestImagesFromAllFlyouts(true);
                requestImagesFromAllPanels(true);

                ArrayList openCUIs = new ArrayList();
                openCUIs.Add(Document.MainCuiFile);
                // A null main file throws here and ends the gathering, which is caught below.
                foreach (CustomizationSection cui in Document.MainCuiFile.getPartialCUIs())
                {
                    openCUIs.Add(cui);
                }
                foreach (CustomizationSection cui in openCUIs)
                {
                    if (null != cui)
                    {
                        foreach (string key in cui.GetCUI().PackagedImages.Keys)
                        {
                            // Packaged images already known for this menu group, or without a
                            // bitmap, are not added again.
                            if (false == ImageManager.ContainsImage(key, cui.MenuGroupName))
                            {
                                MenuPackage.ImageInfo img = cui.GetCUI().PackagedImages[key] as MenuPackage.ImageInfo;
                                if (null != img?.Bitmap)
                                    ImageManager.AddImage(key, cui.MenuGroupName);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // 这里并不重要，显示方式可能会更长一点
            }
            // Runs even after a failure, so the control always gets whatever list was built and
            // the gathering is not repeated.
            buttonImageControl.SetImageList(ImageManager.ImageList);
            ImageListIntialized = true;
        }
        /// <summary>
        /// Visits the main file and its partial files, registering every macro image.
        /// </summary>
        private void requestImagesFromAllMacros(bool useSmallImage)
        {
            CustomizationSection[] sections = 
            { 
                Document.MainCuiFile
            };
            foreach (CustomizationSection cui in sections)
            {
                if (null != cui)
                {
                    MacroGroupCollection macroGroups = cui.MenuGroup?.MacroGroups;
                    requestImagesFromGroups(macroGroups, useSmallImage);
                    
                    // Partial files are reached through the main file rather than listed in the
                    // array.
                    ICollection partialCuis = cui.getPartialCUIs();
                    foreach (CustomizationSection partialCui in partialCuis)
                    {
                        if (null != partialCui)
                        {
                            MacroGroupCollection partialMacroGroups = partialCui.MenuGroup?.MacroGroups;
                            requestImagesFromGroups(partialMacroGroups, useSmallImage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers each macro's small and large image under the menu group of the macro group's
        /// own file; empty names are skipped.
        /// </summary>
        private void requestImagesFromGroups(MacroGroupCollection macroGroups, bool useSmallImage)
        {
            if (null == macroGroups)
                return;

            foreach (MacroGroup mg in macroGroups)
            {
                CustomizationSection custSect = mg?.CustomizationSection;
                if (null != custSect && null != mg.MenuMacros)
                {
                    foreach (MenuMacro mm in mg.MenuMacros)
                    {
                        if (null != mm?.macro)
                        {
                            if (!String.IsNullOrEmpty(mm.macro.SmallImage))
                            {
                                ImageManager.AddImage(mm.macro.SmallImage, custSect.MenuGroupName);
                            }
                            if (!String.IsNullOrEmpty(mm.macro.LargeImage))
                            {
                                ImageManager.AddImage(mm.macro.LargeImage, custSect.MenuGroupName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Visits the toolbars of the main file and of each partial file.
        /// </summary>
        private void requestImagesFromAllFlyouts(bool useSmallImage)
        {
            CustomizationSection[] sections =
            { 
                Document.MainCuiFile
            };
            foreach (CustomizationSection cui in sections)
            {
                if (null != cui)
                {
                    ToolbarCollection toolbars = cui.MenuGroup.Toolbars;
                    requestImagesFromAllFlyouts(toolbars, useSmallImage);
                    
                    // 局部CUIX工具栏自定义
                    ICollection partialCuis = cui.getPartialCUIs();
                    foreach (CustomizationSection partialCui in partialCuis)
                    {
                        toolbars = partialCui.MenuGroup.Toolbars;
                        requestImagesFromAllFlyouts(toolbars, useSmallImage);
                    }
                }
            }
        }
        /// <summary>
        /// Only flyouts that use their own icon add images; the others show the icon of a command.
        /// </summary>
        private void requestImagesFromAllFlyouts(ToolbarCollection toolbars, bool useSmallImage)
        {
            CustomizationSection cui = toolbars?.Owner?.CustomizationSection;
            if (null == cui)
                return;

            foreach (Toolbar t in toolbars)
            {
                if ((null != t) && (null != t.ToolbarItems))
                {
                    foreach (ToolbarItemBase item in t.ToolbarItems)
                    {
                        ToolbarFlyout flyout = item as ToolbarFlyout;
                        if ((null != flyout) && flyout.UseOwnIcon)
                        {
                            if (!String.IsNullOrEmpty(flyout.SmallImage))
                            {
                                ImageManager.AddImage(flyout.SmallImage, cui.MenuGroupName);
                            }
                            if (!String.IsNullOrEmpty(flyout.LargeImage))
                            {
                                ImageManager.AddImage(flyout.LargeImage, cui.MenuGroupName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Visits the dashboard panel set of the main file and of each partial file; a missing set
        /// is skipped.
        /// </summary>
        private void requestImagesFromAllPanels(bool useSmallImage)
        {
            CustomizationSection[] sections =
            { 
                Document.MainCuiFile
            };
            foreach (CustomizationSection cui in sections)
            {
                if (null != cui)
                {
                    PanelSet main = cui.MenuGroup?.DashboardPanelSet;
                    requestImagesFromAllPanels(main, useSmallImage);

                    // 局部CUIX面板自定义
                    ICollection partialCuis = cui.getPartialCUIs();
                    foreach (CustomizationSection partialCui in partialCuis)
                    {
                        PanelSet part = partialCui.MenuGroup?.DashboardPanelSet;
                        requestImagesFromAllPanels(part, useSmallImage);
                    }
                }
            }
        }
        /// <summary>
        /// Registers each panel's small and large image under the panel set's menu group.
        /// </summary>
        private void requestImagesFromAllPanels(PanelSet panelSet, bool useSmallImage)
        {
            CustomizationSection cui = panelSet?.CustomizationSection;
            if (null == cui)
                return;

            foreach (Panel p in panelSet.Panels)
            {
                if (null != p)
                {
                    if (!String.IsNullOrEmpty(p.SmallImage))
                    {
                        ImageManager.AddImage(p.SmallImage, cui.MenuGroupName);
                    }
                    if (!String.IsNullOrEmpty(p.LargeImage))
                    {
                        ImageManager.AddImage(p.LargeImage, cui.MenuGroupName);
                    }
                }
            }
        }
        
        private void showButtonForMacro(CustomizationSection cui, Macro macro)
        {
            showButtonFor(cui, macro, macro.SmallImage, macro.LargeImage);
        }


        /// <summary>
        /// Every button image display ends up here; null resource ids show no images.
        /// </summary>
        private void showButtonFor(CustomizationSection cui, object macroOrFlyout, string resourceIdSmall, string resourceIdLarge)
        {
            this.buttonImageControl.SetCurrent(cui, macroOrFlyout, resourceIdSmall, resourceIdLarge);
        }
        /// <summary>
        /// A flyout without its own icon is shown with null images.
        /// </summary>
        private void showButtonForFlyout(CustomizationSection cui, ToolbarFlyout flyout)
        {
            if (flyout.UseOwnIcon)
            {
                showButtonFor(cui, flyout, flyout.SmallImage, flyout.LargeImage);
            }
            else
            {
                showButtonFor(cui, flyout, null, null);
            }
        }
        /// <summary>
        /// The macro's images are used when the item has a macro; a ribbon control without one
        /// shows its own images with no target object; any other item shows nothing.
        /// </summary>
        private void showButtonForRibbonItem(CustomizationSection cui, RibbonItem item)
        {
            if (item != null)
            {
                MenuMacro macro = item.GetMenuMacro();
                if (null != macro)
                {
                    showButtonFor(cui, macro.macro, macro.macro.SmallImage, macro.macro.LargeImage);
                }
                else if (item is RibbonControl)
                {
                    RibbonControl rc = item as RibbonControl;
                    showButtonFor(cui, null, rc.SmallImage, rc.LargeImage);
                }
            }
        }
        #endregion

        #region Button handlers
        /// <summary>
        /// returnToDialog set to true means the user chose to stay in the dialog, so it is not closed.
        /// </summary>
        private void okButtonClicked(object sender, RoutedEventArgs e)
        {
            //Bool value use to trace the fail to save.
            bool returnToDialog = false;
            // The quick property check and the saves run first; a declined dialog or a failed Save
            // As keeps the window open.
            OkOrApplyButtonProcessing(false, ref returnToDialog);
            if (returnToDialog)
                return;
            // Set just before Close, so OnClosing does not ask about unsaved edits.
            CloseFromOkButton = true;
            Close();
        }

        /// <summary>
        /// OnClosing asks about unsaved edits when any document is modified.
        /// </summary>
        private void cancelButtonClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void applyButtonClicked(object sender, RoutedEventArgs e)
        {
            //Bool value use to trace the fail to save.
            bool returnToDialog = false;
            OkOrApplyButtonProcessing(true, ref returnToDialog);
            // On success Apply is disabled and the reload flag cleared; after a failure both stay
            // as they were, so the user can try again.
            if (!returnToDialog)
            {
                applyButton.IsEnabled = false;
                ForceMenuReload = false;
            }
        }

        /// <summary>
        /// Opens help on its CUI topic; F1 reaches it through OnPreviewKeyDown.
        /// </summary>
        private void helpButtonClicked(object sender, RoutedEventArgs e)
        {
            EvnoTec.ZaldeLix.ApplicationServices.Application.InvokeHelp(null, "CUI");
        }

        /// <summary>
        /// Order matters: quick property object types are checked first and can stop everything.
        /// Then each modified document is saved, the workspace is reloaded when needed, tree moves
        /// are summed up, and the macro records are cleared.
        /// </summary>
        private void OkOrApplyButtonProcessing(bool bCalledFromApply, ref bool returnToDialog)
        {
            ApplyQuickPropertyEdits(bCalledFromApply, ref returnToDialog);
            if (returnToDialog)
                return;
            bool needReload = false;
            // Every open document is visited, including those that are not the main file or a
            // partial file.
            foreach (Document document in Document.Documents)
            {
                if (document.IsModified)
                {
                    NeedUpdateUI = true;
                    //Add quick check if the file is read only
                    if (document.CUIFile.ReadOnly)
                    {
                        // A read-only file is reported and skipped, so it stays modified.
                        string str = LocalResources.GetString("IDS_FileWriteProtected");
                        str = string.Format(str, Path.GetFileName(document.Filename));
                        ShowAlert(str);
                        continue;
                    }
                    // Set before the save is tried, so a main or partial file that fails to save
                    // still causes a reload.
                    if (document == Document.MainCuiDoc || Document.IsPartialDoc(document))
                        needReload = true;
                    // After a failed save the user is offered Save As; only a cancelled or failed
                    // Save As keeps the dialog open. The loop still goes on to the other
                    // documents.
                    if (!document.Save())
                    {
                        string msg = LocalResources.GetString("IDS_SelectNewFileNameOrLocation");
                        ShowAlert(msg);
                        // A file saved nowhere keeps the dialog open, so its changes are not lost.
                        if (!SaveDocumentAs(document))
                            returnToDialog = true;
                    }
                }
            }
            // A reload is needed when a main or partial file was saved or when ForceMenuReload is
            // set, and only when host services exist.
            if (needReload || ForceMenuReload)
            {
                if (null != HostApplicationServices.Current)
                {
                    // The host gets the current workspace name before the cached workspace is
                    // re-read.
                    RibbonUpdataEngine.Instance().SetWSCurrent(WSCURRENTName);
                    NeedUpdateUI = true;
                    reinitWSCURRENT();
                }
            }
            MultiSelectTreeView treeView = customizeTreeViewControl.TreeView;
            if (treeView.MoveData != null && treeView.MoveData.Count > 0)
            {
                string macros = "";
                string state = "";
                // Move entries are joined into two strings. For moves of A from P1 to P2 and of B
                // from nothing to P2, macros becomes A,B and state becomes P1>P2,null>P2.
                foreach (KeyValuePair<string, Tuple<CustomizationElement, CustomizationElement, CustomizationElement>> pair in treeView.MoveData)
                {
                    macros += pair.Value.Item1.ElementID + ",";
                    state += string.Format("{0}>{1},", pair.Value.Item2?.ElementID ?? "null",
                        pair.Value.Item3?.ElementID ?? "null");
                }
                // Each loop leaves one comma at the end, which is trimmed.
                macros = macros.TrimEnd(',');
                state = state.TrimEnd(',');
                CIPLogMove(macros, state);
                treeView.MoveData.Clear();
            }
            // Both records are cleared, so the next OK or Apply starts empty.
            CIPLogCreatedMacros(NewMacros);
            CIPLogEditedMacros(EditedMacros);
        }

        /// <summary>
        /// Checks the last quick property node before a save. When it holds object types with no
        /// properties, the user either allows their removal or returns to the dialog.
        /// </summary>
        private void ApplyQuickPropertyEdits(bool bCalledFromApply, ref bool returnToDialog)
        {
            if (LastSelectedItem is QuickPropertyTVItem)
            {
                QuickPropertyTVItem quickPropertyItem = LastSelectedItem as QuickPropertyTVItem;
                ObjectTypeCollection objTypeColl_ForSelectedNode = null;
                if (TreeViewItemType.QuickProperty == quickPropertyItem.ItemType)
                    objTypeColl_ForSelectedNode = quickPropertyItem.CUIFile.CustomizationSection.MenuGroup.QuickPropertiesObjectTypes;
                else if (TreeViewItemType.RolloverTooltip == quickPropertyItem.ItemType)
                    objTypeColl_ForSelectedNode = quickPropertyItem.CUIFile.CustomizationSection.MenuGroup.RolloverTooltipObjectTypes;
                ArrayList objectTypesWithNoProps = new ArrayList();
                // Nothing happens unless the collection reports such types.
                if (objTypeColl_ForSelectedNode.ObjectTypesWithNoProperties(objectTypesWithNoProps))
                {
                    Nullable<bool> bDlgResult;
                    //==================================================================================
                    // 在旧的CUI模式下，显示消息框可以（含糊其辞）停止CUI。
                    // 切换到ShowObjectTypesWithNoPropertiesDialog处理内部
                    // 主要事件情况
                    //==================================================================================
                    bDlgResult = ShowObjectTypesWithNoPropertiesDialog();

                    // Accepted, or the dialog is turned off: each subtype is removed, taking its
                    // parent type with it once that type has no subtypes left; bare types are
                    // removed directly.
                    if (true == bDlgResult)
                    {
                        for (int i = 0, iCount = objectTypesWithNoProps.Count; i < iCount; i++)
                        {
                            ObjectSubtype objSubtypeWithNoProps = objectTypesWithNoProps[i] as ObjectSubtype;
                            if (null != objSubtypeWithNoProps)
                            {
                                ObjectType objTypeOfSubtypeWithNoProps = objSubtypeWithNoProps.ParentObjectType;
                                objTypeOfSubtypeWithNoProps.SubtypeList.Remove(objSubtypeWithNoProps);
                                if (objTypeOfSubtypeWithNoProps.SubtypeList.Count == 0)
                                    objTypeColl_ForSelectedNode.Remove(objTypeOfSubtypeWithNoProps);
                            }
                            else
                            {
                                ObjectType objTypeWithNoProps = objectTypesWithNoProps[i] as ObjectType;
                                if (null != objTypeWithNoProps)
                                    objTypeColl_ForSelectedNode.Remove(objTypeWithNoProps);
                            }
                        }
                        // Only Apply refreshes the view, because OK closes the window afterward.
                        if (true == bCalledFromApply)
                            UpdateObjectTypesView();
                    }
                    else
                    {
                        // Declined: the caller stops before saving anything.
                        returnToDialog = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Asks whether object types with no properties may be removed; true means yes.
        /// </summary>
        internal Nullable<bool> ShowObjectTypesWithNoPropertiesDialog()
        {
            // When the system variable is off, no dialog is shown and the answer is true.
            bool bDontShowDlg = !ZcCustomizeUtil.getSysVar("_ZW_SHOWQPDELETEDLG");
            Nullable<bool> bDlgResult = true;

            if (!bDontShowDlg)
            {
                // The dialog's check box starts from bDontShowDlg, which is always false in this
                // branch.
                TaskWindow task = new TaskWindow(500, 300, bDontShowDlg, true);
                task.setLocalResources(
                    LocalResources.GetString("ID_CUI4106"),
                    LocalResources.GetString("ID_CUI4107"),
                    LocalResources.GetString("ID_CUI4108"),
                    LocalResources.GetString("ID_CUI4109"),
                    LocalResources.GetString("ID_CUI4110")
                    );
                bDlgResult = task.ShowDialog();

                // Written only when the check box changed. Here that means it was ticked, which
                // stores 0, so later checks skip the dialog and remove such types without asking.
                bool bDontShowDlgAgain = task.CheckState;
                if (bDontShowDlg != bDontShowDlgAgain)
                    ZcCustomizeUtil.setSysVar("_ZW_SHOWQPDELETEDLG", (bDontShowDlgAgain ? 0 : 1));
            }
            return bDlgResult;
        }

        /// <summary>
        /// Does nothing when the quick property control is missing.
        /// </summary>
        public void UpdateObjectTypesView()
        {
            quickPropertyControl?.UpdateObjectTypesView();
        }

        /// <summary>
        /// Re-reads the WSCURRENT system variable after a reload.
        /// </summary>
        internal static void reinitWSCURRENT()
        {
            initWSCURRENT();
        }

        private static void CIPLogMove(string name, string state)
        {
        }

        /// <summary>
        /// Clears the created-macro record; null is ignored.
        /// </summary>
        private static void CIPLogCreatedMacros(Dictionary<string, Tuple<string, string>> newMacros)
        {
            if (null == newMacros)
                return;
            newMacros.Clear();
        }

        /// <summary>
        /// Clears the edited-macro record; null is ignored.
        /// </summary>
        private static void CIPLogEditedMacros(Dictionary<string, Tuple<string, string, string>> editedMacros)
        {
            if (null == editedMacros)
                return;
            editedMacros.Clear();
        }
        #endregion

        #region Base Class overrides
        
        /// <summary>
        /// If this is called without the use of the OK button,
        /// then we need to check to see if changes
        /// have been applied and ask if we need to survive the
        /// changes before closing.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Only a close that did not come from OK, with at least one modified document, asks
            // the question.
            if ((false == CloseFromOkButton) && somethingIsDirty())
            {
                MessageBoxResult result = MessageBox.Show(Instance, LocalResources.GetString("ID_CUI3512"), LocalResources.GetString("ID_CUI3511"),
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (MessageBoxResult.No == result)
                {
                    // No cancels the close, and nothing below runs.
                    e.Cancel = true;
                    base.OnClosing(e);
                    return;
                }
            }
            // After quitting, just set focus to the mainframe
            RibbonUpdataEngine.Instance().SetFocusToMainframe();

            // Any other answer goes on. Documents are closed without saving here, and the
            // DocumentOpened hook added by initWindow is removed.
            Document.CloseAll();
            Document.DocumentOpened -= cuiDocumentOpened;

            // From here on ShowAlert shows nothing.
            Commands.IsInCUICommand = false;

            // Fire UI update events after quitting the CUI
            if (NeedUpdateUI)
            {
                RibbonUpdataEngine.Instance().OnQuitCUI(1);
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Clears the static quick property inputs, disposes the window and forces garbage
        /// collection.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // base.OnClosed raises Closed, so mainWindowClosed runs before the cleanup below.
            base.OnClosed(e);
            QPObjectTypeClassName = null;
            QPObjectTypeDisplayName = null;
            QPSubtypeDisplayName = null;
            QPSubtypeGUID = null;
            QPConfig = false;           
            // Dispose sets Instance to null, so static members that need a window must not be used
            // after this.
            Dispose();
            GC.Collect();   //加快垃圾回收
            // Waiting for finalizers between two collections lets objects freed by finalizers be
            // collected by the second pass.
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        ///
        /// 一个心理检查
        /// <returns>如果被编辑，则为真</returns>
        /// 
        private static bool somethingIsDirty()
        {
            // True as soon as any open document is modified.
            foreach (Document document in Document.Documents)
            {
                if (document.IsModified)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the static workspace and drops the window's main control references and Instance,
        /// then forces collection.
        /// </summary>
        public void Dispose()
        {
            mWSCURRENT = null;
            // Works on Instance rather than this, so it affects whichever window is current.
            if (null != Instance)
            {
                Instance.customizeTreeViewControl = null;
                Instance.commandListControl = null;
                Instance.workspaceTreeViewControl = null;
                Instance.custPageLeftGrid = null;
                Instance.custPageRightGrid = null;
                Instance.customizePage = null;
                Instance = null;
            }
            // Runs again right after OnClosed has already collected twice.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
        #endregion

        #region Save Dialog - Private
        /// <summary>
        /// 使用另存为对话框来查询文件位置和名称。
        /// </summary>
        /// <returns>True, 如果保存文档并且对话框返回OK，成功。</returns>
        public static bool SaveDocumentAs(Document doc)
        {
            // Offers only .cuix files; a cancelled dialog returns false without saving.
            string filter = LocalResources.GetString("ID_CUI4006") + "|*.cuix";
            System.Windows.Forms.SaveFileDialog fileDlg = new System.Windows.Forms.SaveFileDialog();
            fileDlg.Filter = filter;
            if (fileDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return false;
            try
            {
                // 如果是新文件，将菜单组名称改为
                // 用户选择的文件名。
                if (doc.IsNewFile)
                {
                    // A new file's menu group is renamed after the chosen file: my tools.cuix
                    // becomes MY_TOOLS, upper case with spaces turned into underscores.
                    string strNewMenuGroup = Path.GetFileNameWithoutExtension(fileDlg.FileName).ToUpper();
                    strNewMenuGroup = strNewMenuGroup.Trim();
                    strNewMenuGroup = strNewMenuGroup.Replace(" ", "_");
                    doc.CUIFile.CustomizationSection.MenuGroup.Name = strNewMenuGroup;
                }

                // Saves under the chosen name.
                doc.SaveAs(fileDlg.FileName);
                return true;
            }
            catch (FileSaveException e)
            {
                // Only FileSaveException is reported and turned into false; any other exception
                // reaches the caller.
                ShowAlert(e.Message);
            }
            return false;
        }
        #endregion

        #region Events (Shortcut 支持)
        /// <summary>
        /// Handles shortcut list actions: Selected shows the element's properties, Update refreshes
        /// the grid, and Delete removes the matching tree node.
        /// </summary>
        private void shortcutKeyListEventHandler(object sender, ShortcutKeyListEventArgs e)
        {
            if (ShortcutKeyListAction.Selected == e.Action)
            {
                // Switches to shortcuts with properties only when another state is current,
                // passing the tree selection and forcing a rebuild.
                if (MainWindow.ExpandersMgr.CurrentState != MainWindow.ExpandersMgr.ExpandersState.ShortCuts_Property)
                {
                    mExpandersMgr.SetInitialExpandersState(MainWindow.ExpandersMgr.ExpandersState.ShortCuts_Property, customizeTreeViewControl?.TreeView?.SelectedItem, true);
                }
                // Cleared first, so an empty uid leaves an empty grid.
                propertyControl.Clear();
                string uid = e.Uid;

                if ((null == uid) || (0 == uid.Length))
                {
                    return;
                }

                CustomizationSection section = e.CustSection;
                if (null != section)
                {
                    CustomizationElement element = getShortcutObject(e);
                    if (null != element)
                    {
                        propertyControl.SetProperties(element, null);
                    }
                }
            }
            else if (ShortcutKeyListAction.Update == e.Action)
            {
                // Refreshes the grid after a shortcut changes.
                propertyControl.Refresh();
            }
            else if (ShortcutKeyListAction.Delete == e.Action)
            {
                // Deletion goes through the tree node, so the element is removed the same way as
                // from the tree.
                CustomizationElement element = getShortcutObject(e);
                if (null != element)
                {
                    CUITVItem item = customizeTreeViewControl?.TreeView?.FindTreeViewItemByTag(element);
                    item?.doRemove();
                }
            }
        }

        /// <summary>
        /// Looks up the uid in the event's section; null when there is no section or the object is
        /// not a CustomizationElement.
        /// </summary>
        private CustomizationElement getShortcutObject(ShortcutKeyListEventArgs e)
        {
            CustomizationElement element = null;
            CustomizationSection section = e.CustSection;
            if (null != section)
            {
                String uid = e.Uid;
                object value = section.getMenuObj(uid);
                element = value as CustomizationElement;
            }
            return element;
        }

        ///
        /// 检查loaded事件的数据树视图
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void FindTreeViewItemAfterLoaded(object sender, EventArgs e)
        {
            //快速特性对象类型树
            TreeViewItem tvitem = FindTreeViewItem(SelectedObjectType);
            // When the object type is found its node is selected and scrolled into view, and the
            // quick property search is marked as done.
            if (null != tvitem)
            {
                tvitem.IsSelected = true;
                tvitem.BringIntoView();
                QPObjectTVItemFound = true;
            }

            // Cleared whether or not the node was found.
            SelectedObjectType = null;
            // Removing a handler that was never added does nothing, so this is harmless when
            // called directly rather than from Loaded.
            Instance.quickPropertyControl.entityInfoTreeView.Loaded -= FindTreeViewItemAfterLoaded;
        }

        /// <summary>
        /// Searches the entity tree for the node whose Header is this object type, compared by
        /// reference.
        /// </summary>
        internal TreeViewItem FindTreeViewItem(ObjectType objectType)
        {
            //快速特性对象类型树
            System.Windows.Controls.TreeView treeView = Instance?.quickPropertyControl?.entityInfoTreeView;
            if (null == treeView)
                return null;

            // Without a container generator there are no nodes to search.
            if (null == treeView.ItemContainerGenerator)
            {
                return null;
            }
            // ContainerFromIndex gives null for items without a container, and those are skipped.
            for (int index = 0; index < treeView.Items.Count; index++)
            {
                TreeViewItem tvi = treeView.ItemContainerGenerator.ContainerFromIndex(index) as System.Windows.Controls.TreeViewItem;
                if (null == tvi)
                    continue;


                if (tvi.Header == objectType)
                    return tvi;
                // Goes deeper only after the top-level Header did not match.
                TreeViewItem subTvItem = FindTreeViewItem(objectType, tvi);
                if (null != subTvItem)
                    return subTvItem;

            }
            return null;
        }

        /// <summary>
        /// Recursive part of the search; it expands nodes on the way to their children.
        /// </summary>
        private TreeViewItem FindTreeViewItem(ObjectType objectType, TreeViewItem parentTreeViewItem)
        {
            if (null == parentTreeViewItem)
                return null;

            if (parentTreeViewItem.Header == objectType)
                return parentTreeViewItem;

            if (null == parentTreeViewItem.ItemContainerGenerator)
            {
                return null;
            }
            // A collapsed node has no child containers yet, so it is expanded and laid out to
            // create them. The search therefore leaves the branches it visited expanded.
            if (parentTreeViewItem.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                parentTreeViewItem.IsExpanded = true;
                parentTreeViewItem.UpdateLayout();
            }
            // When containers still do not exist, this branch is abandoned.
            if (parentTreeViewItem.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return null; //没有容器生成！
            }


            for (int index = 0; index < parentTreeViewItem.Items.Count; index++)
            {
                TreeViewItem tvi = parentTreeViewItem.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
                if (null == tvi)
                    continue;

                TreeViewItem subTvItem = FindTreeViewItem(objectType, tvi);
                if (null != subTvItem)
                    return subTvItem;
            }
            return null;
        }
        #endregion


        #region QP
        /// <summary>
        /// Passes the call to the quick property control.
        /// </summary>
        public void resetAllLoadedCUIsObjectTypeList(bool bRolloverTooltips)
        {
            quickPropertyControl.resetAllLoadedCUIsObjectTypeList(bRolloverTooltips);
        }
        public void updateObjectTypeCollectionTreeForOverrides(ObjectTypeCollection objectTypeCollection)
        {
            quickPropertyControl.updateObjectTypeCollectionTreeForOverrides(objectTypeCollection);
        }

        /// <summary>
        /// Like FindTreeViewItemAfterLoaded, but without the search flags; it expects the entity
        /// tree to be loaded already.
        /// </summary>
        public void SetObjectTypeAsCurrentSelection(ObjectType objectType)
        {
            //快速特性对象类型树
            TreeViewItem tvitem = FindTreeViewItem(objectType);
            if (null != tvitem)
            {
                tvitem.IsSelected = true;
                tvitem.BringIntoView();
            }

        }
        #endregion


        #region Button Image Support

        /// <summary>
        /// Applies an icon picked in the button image control to the small image, the large image,
        /// or both, of a macro, flyout or split button.
        /// </summary>
        private void buttonImageControlEventHandler(object sender, ButtonImageControlEventArgs e)
        {
            string resourceId = e.ResourceId;

            // Only IconSelected changes anything.
            if (ButtonControlAction.IconSelected == e.Action)
            {
                Macro macro = e.Macro as Macro;
                ToolbarFlyout flyout = e.Macro as ToolbarFlyout;
                RibbonSplitButton rsb = e.Macro as RibbonSplitButton;
                if (null != macro)
                {
                    // A macro is prepared before its images change, and its command-list row is
                    // updated afterward.
                    macro.prepForUpdate();
                    if (e.SmallSelected)
                    {
                        macro.SmallImage = resourceId;
                    }
                    if (e.LargeSelected)
                    {
                        macro.LargeImage = resourceId;
                    }
                    commandListControl.updateItem(macro);
                }
                else if (null != flyout)
                {
                    if (e.SmallSelected)
                    {
                        flyout.SmallImage = resourceId;
                    }
                    if (e.LargeSelected)
                    {
                        flyout.LargeImage = resourceId;
                    }
                }
                else if (null != rsb)
                {
                    if (e.SmallSelected)
                    {
                        rsb.SmallImage = resourceId;
                    }
                    if (e.LargeSelected)
                    {
                        rsb.LargeImage = resourceId;
                    }
                }
                // The grid and previews are refreshed for every target, even when none of the
                // three types matched.
                propertyControl.Refresh();
                UpdatePreviews(e.Macro);
            }
        }
        #endregion

        #region Property Control Support

        /// <summary>
        /// The property grid's reset request is handled the same way as Reset in the command list.
        /// </summary>
        private void propertyControlEventHandler(object sender, PropertyEventArgs e)
        {
            if (PropertyEventAction.ResetDefaults == e.Action)
            {
                resetMenuMacroToDefaults(e.UidPair);
            }
        }

        /// <summary>
        /// Restores a macro's defaults, then shows its images and properties again. The uid pair
        /// must resolve to a macro.
        /// </summary>
        private void resetMenuMacroToDefaults(UidPair uidPair)
        {
            CustomizationSection cui = uidPair.CustSection;
            MenuMacro menuMacro = cui.getMenuMacro(uidPair.Uid);
            menuMacro.ResetToDefault();
            if (null != CustPagePropertyControl)
            {
                showButtonForMacro(cui, menuMacro.macro);
                CustPagePropertyControl.SetProperties(menuMacro, null);
            }
        }
        #endregion

        #region Help support (F1)
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // PreviewKeyDown tunnels down from the window, so F1 is caught before any child
            // control and marked handled.
            if(Key.F1 == e.Key)
            {
                helpButtonClicked(null, e);
                e.Handled = true;
            }
            // The base handler still runs after F1.
            base.OnPreviewKeyDown(e);
        }
        #endregion


        #region Expanders and min/max height support

        /// <summary>
        /// Keeps at least one expander open on each side when the user collapses one, and records
        /// right-hand collapses for the current state.
        /// </summary>
        private void expanderCollapsed(object sender, RoutedEventArgs e)
        {
            // Skipped while ExpandersMgr changes expanders itself.
            if (null == Instance || InvalidExpandedAndCollapsedProcessing)
                return;

            // 左侧两个展开器至少保持一个展开
            if (Instance.customizeTreeExpander == e.OriginalSource || Instance.commandListExpander == e.OriginalSource)
            {
                // On the left, collapsing one expander opens the other. This is not stored per
                // state; only the left layout is recomputed.
                if (Instance.customizeTreeExpander == e.OriginalSource && !Instance.commandListExpander.IsExpanded)
                    Instance.commandListExpander.IsExpanded = true;
                else if (Instance.commandListExpander == e.OriginalSource && !Instance.customizeTreeExpander.IsExpanded)
                    Instance.customizeTreeExpander.IsExpanded = true;

                ExpandersMgr.setCustPageLeftExpandersState();
                return;
            }

            // The collapse is stored in the current state's row, so ShowExpander keeps it the next
            // time this state is shown.
            ExpandersMgr.storeExpanderExpandedState(e.OriginalSource, false);

            // 右侧展开器至少保持一个展开
            ExpandersMgr.ExpandersState state = ExpandersMgr.CurrentState;
            // The partner expander is opened according to the current state. With
            // PanelPreview_Property, collapsing the panel preview while properties are collapsed
            // opens the properties.
            if (Instance.workspaceTreeExpander == e.OriginalSource)
            {
                if (!Instance.propertyExpander.IsExpanded)
                    Instance.propertyExpander.IsExpanded = true;
            }
            else if (Instance.ribbonPanelPreviewExpander == e.OriginalSource)
            {
                // In the three-expander state, the button image is opened only when both the
                // button image and the properties are collapsed.
                if (ExpandersMgr.ExpandersState.PanelPreview_Property == state && !Instance.propertyExpander.IsExpanded)
                    Instance.propertyExpander.IsExpanded = true;
                else if (ExpandersMgr.ExpandersState.PanelPreview_ButtonImage_Property == state
                    && !Instance.buttonImageExpander.IsExpanded && !Instance.propertyExpander.IsExpanded)
                    Instance.buttonImageExpander.IsExpanded = true;
            }
            else if (Instance.toolbarPreviewExpander == e.OriginalSource)
            {
                if (ExpandersMgr.ExpandersState.ToolbarPreview_Property == state && !Instance.propertyExpander.IsExpanded)
                    Instance.propertyExpander.IsExpanded = true;
                else if (ExpandersMgr.ExpandersState.ToolbarPreview_ButtonImage_Property == state
                    && !Instance.buttonImageExpander.IsExpanded && !Instance.propertyExpander.IsExpanded)
                    Instance.buttonImageExpander.IsExpanded = true;
            }
            else if (Instance.shortcutKeyExpander == e.OriginalSource)
            {
                if (ExpandersMgr.ExpandersState.ShortCuts_Information == state && !Instance.informationExpander.IsExpanded)
                    Instance.informationExpander.IsExpanded = true;
                else if (ExpandersMgr.ExpandersState.ShortCuts_Property == state && !Instance.propertyExpander.IsExpanded)
                    Instance.propertyExpander.IsExpanded = true;
            }
            else if (Instance.buttonImageExpander == e.OriginalSource)
            {
                if (ExpandersMgr.ExpandersState.ButtonImage_Property == state && !Instance.propertyExpander.IsExpanded)
                    Instance.propertyExpander.IsExpanded = true;
                else if (ExpandersMgr.ExpandersState.PanelPreview_ButtonImage_Property == state
                    && !Instance.ribbonPanelPreviewExpander.IsExpanded && !Instance.propertyExpander.IsExpanded)
                    Instance.propertyExpander.IsExpanded = true;
                else if (ExpandersMgr.ExpandersState.ToolbarPreview_ButtonImage_Property == state
                    && !Instance.toolbarPreviewExpander.IsExpanded && !Instance.propertyExpander.IsExpanded)
                    Instance.propertyExpander.IsExpanded = true;
            }
            else if (Instance.propertyExpander == e.OriginalSource)
            {
                // Collapsing properties opens the expander that shares the pane in the current
                // state, or the button image in three-expander states when the other two are
                // closed.
                if (ExpandersMgr.ExpandersState.Workspace_Property == state && !Instance.workspaceTreeExpander.IsExpanded)
                    Instance.workspaceTreeExpander.IsExpanded = true;
                else if (ExpandersMgr.ExpandersState.ButtonImage_Property == state && !Instance.buttonImageExpander.IsExpanded)
                    Instance.buttonImageExpander.IsExpanded = true;
                else if (ExpandersMgr.ExpandersState.PanelPreview_Property == state && !Instance.ribbonPanelPreviewExpander.IsExpanded)
                    Instance.ribbonPanelPreviewExpander.IsExpanded = true;
                else if (ExpandersMgr.ExpandersState.ToolbarPreview_Property == state && !Instance.toolbarPreviewExpander.IsExpanded)
                    Instance.toolbarPreviewExpander.IsExpanded = true;
                else if (ExpandersMgr.ExpandersState.ShortCuts_Property == state && !Instance.shortcutKeyExpander.IsExpanded)
                    Instance.shortcutKeyExpander.IsExpanded = true;
                else if (ExpandersMgr.ExpandersState.PanelPreview_ButtonImage_Property == state
                    && !Instance.ribbonPanelPreviewExpander.IsExpanded && !Instance.buttonImageExpander.IsExpanded)
                    Instance.buttonImageExpander.IsExpanded = true;
                else if (ExpandersMgr.ExpandersState.ToolbarPreview_ButtonImage_Property == state
                    && !Instance.toolbarPreviewExpander.IsExpanded && !Instance.buttonImageExpander.IsExpanded)
                    Instance.buttonImageExpander.IsExpanded = true;
            }
            else if (Instance.informationExpander == e.OriginalSource)
            {
                if (ExpandersMgr.ExpandersState.ShortCuts_Information == state && !Instance.shortcutKeyExpander.IsExpanded)
                    Instance.shortcutKeyExpander.IsExpanded = true;
            }

            // The right layout is recomputed from the current state after any change.
            ExpandersMgr.setCustPageRightExpandersState();
        }

        private void expanderExpanded(object sender, RoutedEventArgs e)
        {
            if (null == Instance || InvalidExpandedAndCollapsedProcessing)
                return;

            // Left expanders only recompute the left layout.
            if (Instance.customizeTreeExpander == e.OriginalSource || Instance.commandListExpander == e.OriginalSource)
            {
                ExpandersMgr.setCustPageLeftExpandersState();
                return;
            }

            // Right-hand expansions are stored for the current state before the layout is
            // recomputed.
            ExpandersMgr.storeExpanderExpandedState(e.OriginalSource, true);
            ExpandersMgr.setCustPageRightExpandersState();
        }

        private void windowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Width changes leave the expander heights alone.
            if (e.HeightChanged)
            {
                ExpandersMgr.setCustPageLeftExpandersState();
                ExpandersMgr.setCustPageRightExpandersState();
            }
        }

        private void custPageGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        private void custPageLeftGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        private void custPageRightGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// After a splitter drag the new left proportions are stored.
        /// </summary>
        private void custPageLeftExpandersSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.HeightChanged)
                ExpandersMgr.storeCustPageLeftExpandersHeight();
        }

        /// <summary>
        /// After a splitter drag the new right proportions are stored for the current state.
        /// </summary>
        private void custPageRightExpandersSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.HeightChanged)
                ExpandersMgr.storeCustPageRightExpandersHeight();
        }
        
        #region ExpandersMgr class - responsable of the visible & expanded state assigned to each expander.
        /// <summary>
        /// Decides which expanders are shown, which are expanded and how tall they are.
        /// expandersVisibleStateList and expandersExpandedStateList are indexed [state][expander
        /// type]; heights use MainWindow.mSplitterRatios, indexed by state. CurrentState and the
        /// tables are static, while the last item and the visible flags belong to the instance.
        /// </summary>
        internal class ExpandersMgr
        {
            #region Window and Expanders member variables
            //TreeView expander keeps the same position and visible state, so doesn't relevant mExpanderVisibleStateList.
            //TreeView expander is at row[0][2]
            //CommandList expander keeps the same position and visible state, so doesn't relevant mExpanderVisibleStateList either.
            //CommandList expander is at row[0][3]
            //The remaining 8 expanders come in 4 combinations at two locations:  right part 1 and part 2
            //                               Combination 1               Combination 2               Combination 3               Combination 4
            //right part 1                  Workspace                   ribbon panel preview        toolbar preview             Shortcut keys
            //right part 2                  property                    property                    property                    property or Information

            internal enum ExpandersState { Property=0, Information, QuickProperty, 
                                           /// <summary>
                                           /// The order must match the rows of both tables and of
                                           /// mSplitterRatios, since all are indexed by (int)state.
                                           /// </summary>
                                           ButtonImage_Property, Workspace_Property, PanelPreview_Property, ToolbarPreview_Property, ShortCuts_Information, ShortCuts_Property, PanelPreview_ButtonImage_Property, ToolbarPreview_ButtonImage_Property };

            enum ExpanderType
            {
                /// <summary>
                /// The order must match the table columns; currentVisibleExpanders holds one flag
                /// for each of these values.
                /// </summary>
                TreeView, CommandList, Workspace, PanelPreview, ToolbarPreview, ShortCuts, ButtonImage, Property, Information, QuickProperty
            }

            /// <summary>
            /// Shared by every instance and by the static layout methods, which fall back to it
            /// when no state is given.
            /// </summary>
            internal static ExpandersState CurrentState;
            /// <summary>
            /// The item shown last; with an unchanged state and no rebuild, the same item is a
            /// no-op.
            /// </summary>
            object currentItem;

            /// <summary>
            /// Visibility per state; only InitExpandersMgrData writes it.
            /// </summary>
            static bool[][] expandersVisibleStateList;
            /// <summary>
            /// Expanded flags per state; storeExpanderExpandedState updates them when the user
            /// toggles a right-hand expander.
            /// </summary>
            internal static bool[][] expandersExpandedStateList;

            /// <summary>
            /// Row of the visibility table for the state being entered.
            /// </summary>
            private bool[] newExpandersState;
            /// <summary>
            /// Which expanders are shown now, per ExpanderType, so a change that keeps the same
            /// state refreshes only those.
            /// </summary>
            private bool[] currentVisibleExpanders;
            #endregion

            internal ExpandersMgr()
            {
                InitExpandersMgrData();
            }

            /// <summary>
            /// Switches the right pane to a state for the given tree node or command-list UidPair,
            /// refreshes each visible control's data, and recomputes the layout.
            /// </summary>
            internal void SetInitialExpandersState(ExpandersState state, object selectedItem, bool recreatePreview)
            {
                // No change
                if ((false == recreatePreview) && (state == CurrentState) && (selectedItem == currentItem))
                    return;
                // Leaving a quick property node for anything else while it still holds object
                // types with no properties forces the Information state on that node, selects it
                // again and clears LastSelectedItem.
                if ((null == (selectedItem as QuickPropertyTVItem)) && (MainWindow.Instance.LastSelectedItem is QuickPropertyTVItem))
                {
                    QuickPropertyTVItem quickPropertyItem = MainWindow.Instance.LastSelectedItem as QuickPropertyTVItem;
                    ObjectTypeCollection objTypeColl_ForSelectedNode = null;
                    if (TreeViewItemType.QuickProperty == quickPropertyItem.ItemType)
                        objTypeColl_ForSelectedNode = quickPropertyItem?.CUIFile?.CustomizationSection?.MenuGroup?.QuickPropertiesObjectTypes;
                    else if (TreeViewItemType.RolloverTooltip == quickPropertyItem.ItemType)
                        objTypeColl_ForSelectedNode = quickPropertyItem?.CUIFile?.CustomizationSection?.MenuGroup?.RolloverTooltipObjectTypes;
                    ArrayList objectTypesWithNoProps = new ArrayList();
                    // ObjectTypesWithNoProperties fills the list and reports whether any exist.
                    if (objTypeColl_ForSelectedNode.ObjectTypesWithNoProperties(objectTypesWithNoProps))
                    {
                        selectedItem = MainWindow.Instance.LastSelectedItem;
                        state = ExpandersState.Information;

                        // 用所选节点刷新用户的选择
                        (MainWindow.Instance.LastSelectedItem as CUITVItem).IsSelected = true;
                        // Cleared so the next selection is not blocked by the same check.
                        MainWindow.Instance.LastSelectedItem = null;
                    }
                }

                // In single-expander states the property, information and quick property expanders
                // cannot be collapsed; other states let the property and information expanders
                // collapse.
                if (ExpandersState.Property == state
                    || ExpandersState.Information == state
                    || ExpandersState.QuickProperty == state)
                {
                    MainWindow.Instance.propertyExpander.Collapsable = false;
                    MainWindow.Instance.informationExpander.Collapsable = false;
                    MainWindow.Instance.quickPropertyExpander.Collapsable = false;
                }
                else
                {
                    MainWindow.Instance.propertyExpander.Collapsable = true;
                    MainWindow.Instance.informationExpander.Collapsable = true;
                }
                // 快速访问工具栏相关的项不显示面板预览。
                bool isQuickAccessToolbarRelated = isQuickAccessToolbarRelatedTVItem(selectedItem as CUITVItem);
                
                // Stored before updating, so the no-change check above compares with this item
                // next time.
                currentItem = selectedItem;

                // Same state: only the data of visible expanders is refreshed and their stored
                // expanded state applied; visibility stays as it is.
                if (state == CurrentState)
                {
                    // Raised so the expander event handlers ignore the changes made below.
                    MainWindow.Instance.InvalidExpandedAndCollapsedProcessing = true;
                    foreach (ExpanderType expanderType in Enum.GetValues(typeof(ExpanderType)))
                    {
                        if (true == currentVisibleExpanders[(int)expanderType])
                        {
                            // The setvisibility functions don't check whether the new state is different from
                            // the current state.  So we need this check to ensure we don't inadvertently clear the toolbar preview every time
                            // somebody sets a property.
                            // We only clear the toolbar preview when we really need to:
                            // When switching from non-qat to qat.  Then, update the expanders visibility as needed, but restore the expanded state.
                            if ((ExpanderType.PanelPreview != expanderType) || (false == isQuickAccessToolbarRelated))
                            {
                                // For an item on the quick access toolbar the panel preview is
                                // neither refreshed nor shown again.
                                UpdateControlData(expanderType, selectedItem, recreatePreview);
                                ShowExpander(expanderType, expandersExpandedStateList[(int)state][(int)expanderType]);
                            }
                        }
                    }
                    MainWindow.Instance.InvalidExpandedAndCollapsedProcessing = false;
                    // Layout for the unchanged state.
                    setCustPageRightExpandersState(state);
                }
                else
                {
                    // New state: the static state changes first, so the layout methods and any
                    // stored expand choices use it.
                    CurrentState = state;
                    newExpandersState = expandersVisibleStateList[(int)state];

                    MainWindow.Instance.InvalidExpandedAndCollapsedProcessing = true;
                    foreach (ExpanderType expanderType in Enum.GetValues(typeof(ExpanderType)))
                    {
                        int iType = (int)expanderType;

                        // An expander is shown when the new row says so, except the panel preview
                        // for items on the quick access toolbar; all others are hidden.
                        if (newExpandersState[iType] &&
                            ((ExpanderType.PanelPreview != expanderType) || (false == isQuickAccessToolbarRelated)))
                        {
                            UpdateControlData(expanderType, selectedItem, recreatePreview);
                            ShowExpander(expanderType, expandersExpandedStateList[(int)state][(int)expanderType]);
                        }
                        else
                        {
                            HideExpander(expanderType);
                        }
                            // Stores the table value even when the panel preview was hidden for
                            // the quick access toolbar.
                            currentVisibleExpanders[iType] = newExpandersState[iType];
                    }
                    MainWindow.Instance.InvalidExpandedAndCollapsedProcessing = false;
                    setCustPageRightExpandersState(state);
                }
            }
        
            /// <summary>
            /// Walks up the parents; true when this node or any ancestor is a toolbar item node.
            /// </summary>
            private bool isToolbarRelatedNode(CUITVItem treeViewItem)//判断工具栏节点
            {
                while (null != treeViewItem)
                {
                    if (treeViewItem is ToolbarItemTVItem)
                        return true;

                    treeViewItem = treeViewItem.Parent;
                }

                return false;
            }

            /// <summary>
            /// True when this node or any ancestor is a ribbon panel source node.
            /// </summary>
            private bool isRibbonPanelRelatedTVItem(CUITVItem treeViewItem)//判断功能区面板上项
            {
                while (null != treeViewItem)
                {
                    if (treeViewItem is RibbonPanelSourceTVItem)
                        return true;

                    treeViewItem = treeViewItem.Parent;
                }

                return false;
            }

            /// <summary>
            /// True only when the quick access toolbar node is reached through parents that are
            /// each a quick access toolbar node or a split button node. A button under a split
            /// button under that toolbar gives true; a button under a panel gives false at the
            /// first step.
            /// </summary>
            public bool isQuickAccessToolbarRelatedTVItem(CUITVItem treeViewItem)//判断快速访问工具栏上的项
            {
                while (null != treeViewItem)
                {
                    if (treeViewItem is QATToolbarTVItem)
                        return true;

                    if (!((treeViewItem.Parent is QATToolbarTVItem) || (treeViewItem.Parent is RibbonSplitButtonTVItem)))
                        return false;

                    treeViewItem = treeViewItem.Parent;
                }

                return false;
            }

            /// <summary>
            /// Returns the Tag of the nearest panel source node, this node included; null when
            /// there is none.
            /// </summary>
            private RibbonPanelSource getRibbonPanelSource(CUITVItem treeViewItem)//获取功能区面板资源
            {
                if (null == treeViewItem)
                {
                    return null;
                }

                while (null != treeViewItem)
                {
                    if (treeViewItem is RibbonPanelSourceTVItem)
                    {
                        return treeViewItem.Tag as RibbonPanelSource;
                    }

                    treeViewItem = treeViewItem.Parent;
                }

                return null;
            }

            /// <summary>
            /// Builds a runtime ribbon panel from the customization panel source for the preview;
            /// while the tree is dragging, the preview is left as it is.
            /// </summary>
            private void PopulatePanelPreview(RibbonPanelSource panelSource, CUITVItem treeViewItem, bool recreatePreview)
            {
                // Converted each time, so the preview shows the source's current contents.
                EvnoTec.Windows.RibbonPanelSource newPanelSource = GetRibbonPanelSource(panelSource);
                EvnoTec.Windows.RibbonPanel newPanel = new EvnoTec.Windows.RibbonPanel();

                // The runtime source keeps its customization source in Tag, and
                // SelectRibbonPanelItemInTree reads it back from there.
                newPanelSource.Tag = panelSource;
                
                newPanel.Source = newPanelSource;

                if (false == treeViewItem.TreeView.IsDragging)
                {
                    MainWindow.Instance.populateRibbonPanelPreview(newPanel, recreatePreview);
                }
            }
            //获取功能区面板资源
            internal static EvnoTec.Windows.RibbonPanelSource GetRibbonPanelSource(RibbonPanelSource panelSource)
            {
                // Null in, null out.
                if (null == panelSource)
                {
                    return null;
                }

                // Macros are keyed by ElementID; when a macro appears twice, the first one kept is
                // used.
                Dictionary<string, MenuMacro> menuMacroDictionary = new Dictionary<string, MenuMacro>();

                Collection<MenuMacro> itemMacroCollection = panelSource.GetMenuMacros();
                foreach (MenuMacro menuMacro in itemMacroCollection)
                {
                    if (false == menuMacroDictionary.ContainsKey(menuMacro.ElementID))
                    {
                        menuMacroDictionary.Add(menuMacro.ElementID, menuMacro);
                    }
                }

                // The panel is built with its menu group name and its file name, so command
                // lookups resolve in that file.
                return EvnoTec.ZaldeLix.Internal.Windows.RibbonContent.CreateRibbonPanelSource(
                    panelSource, panelSource.MenuGroup.Name,
                    panelSource.CustomizationSection.CUIFileName, menuMacroDictionary, null);
            }

            //处理性能区预览数据
            private void UpdateControlData(ExpanderType view, object selectedTVItemOrUidPair, bool recreatePreview)
            {
                // The selection is either a command-list UidPair or a tree node; only a tree node
                // yields an element and a section.
                UidPair selectedUidPair = selectedTVItemOrUidPair as UidPair;
                CUITVItem selectedTreeViewItem = selectedTVItemOrUidPair as CUITVItem;
                CustomizationElement selectedTreeViewElement = (null != selectedTreeViewItem ? selectedTreeViewItem.Tag as CustomizationElement : null);

                // 已选择项的CustomizationSection
                CustomizationSection cuiValSelect = selectedTreeViewElement?.CustomizationSection;

                // Each case refreshes one expander's control from the selection.
                switch (view)
                {
                    case ExpanderType.Workspace:
                        // Only a workspace node with a workspace fills the workspace tree.
                        if (selectedTVItemOrUidPair is WorkspaceTVItem wtvi && null != wtvi.Workspace)
                        {
                            MainWindow.Instance.workspaceTreeViewControl.initWorkspaceTreeView(wtvi);
                            foreach (WorkspaceToolbar wsToolbar in wtvi.Workspace.WorkspaceToolbars)
                            {
                                wsToolbar.WSToolbarChanged -= MainWindow.Instance.CustPagePropertyControl.wSToolbarChangedRefresh;
                                // The handler is removed before it is added, so selecting the same
                                // workspace again does not add it twice.
                                wsToolbar.WSToolbarChanged += MainWindow.Instance.CustPagePropertyControl.wSToolbarChangedRefresh;
                            }
                        }
                        break;
                    case ExpanderType.ToolbarPreview:
                        if (selectedTreeViewElement is Toolbar toolbar)
                        {
                            // A toolbar with no item collection gets no preview.
                            if (null == toolbar.ToolbarItems)
                            {
                                break;
                            }
                            {
                                // The comparison is false when the tree is unknown as well as
                                // while dragging, so no preview is built in either case.
                                if (false == selectedTreeViewItem?.TreeView?.IsDragging)
                                {
                                    MainWindow.Instance.populateToolbarPreview(toolbar, null, recreatePreview);
                                }
                            }
                        }
                        // 勾选（选择工具栏项）
                        else if (selectedTreeViewElement is ToolbarItemBase selectedButton)
                        {
                            // A selected button previews its parent toolbar with itself selected,
                            // but only when that toolbar has items.
                            Toolbar parentToolbar = selectedButton.Parent;

                            // 预览控件
                            if (parentToolbar.ToolbarItems.Count > 0)
                            {
                                if (false == selectedTreeViewItem?.TreeView?.IsDragging)
                                    MainWindow.Instance.populateToolbarPreview(parentToolbar, selectedButton, recreatePreview);
                            }
                        }
                        break;
                    case ExpanderType.PanelPreview:
                        // Panel items use the nearest panel source above them; references resolve
                        // their panel by PanelId in the ribbon root of their own file.
                        if (isRibbonPanelRelatedTVItem(selectedTreeViewItem))
                        {
                            RibbonPanelSource panelSource = getRibbonPanelSource(selectedTreeViewItem);
                            if (null == panelSource)
                                break;

                            PopulatePanelPreview(panelSource, selectedTreeViewItem, recreatePreview);
                        }
                        else if (selectedTreeViewItem is RibbonPanelSourceReferenceTVItem)
                        {
                            RibbonPanelSourceReference panelSourceRef = selectedTreeViewElement as RibbonPanelSourceReference;
                            if (null == panelSourceRef)
                                break;

                            RibbonPanelSource panelSource = panelSourceRef.CustomizationSection.MenuGroup.RibbonRoot.FindPanel(panelSourceRef.PanelId);
                            if (null == panelSource)
                                break;

                            PopulatePanelPreview(panelSource, selectedTreeViewItem, recreatePreview);
                        }
                        break;
                    // Updated only when the node has information text.
                    case ExpanderType.Information:
                        if (null == selectedTreeViewItem)
                            break;

                        InformationResource resource = new InformationResource(selectedTreeViewItem);
                        if (null != resource && resource.HasInformation)
                        {
                            MainWindow.Instance.informationControl.Title = resource.Title;
                            MainWindow.Instance.informationControl.Description = resource.Description;
                        }
                        break;
                    // Cleared first; a UidPair shows its macro, a tree node shows its element or,
                    // failing that, its section.
                    case ExpanderType.Property:
                        MainWindow.Instance.propertyControl.Clear();
                        if (null != selectedUidPair)
                        {
                            CustomizationSection cui = selectedUidPair.CustSection;
                            if (null == cui)
                                break;

                            MenuMacro menuMacro = cui.getMenuMacro(selectedUidPair.Uid);
                            if (null != menuMacro)
                            {
                                MainWindow.Instance.propertyControl.SetProperties(menuMacro, null);
                            }
                        }
                        else if (null != selectedTreeViewItem)
                        {
                            CustomizationSection objectSection = selectedTreeViewItem.Tag as CustomizationSection;
                            if (null != selectedTreeViewElement)
                            {
                                MainWindow.Instance.propertyControl.SetProperties(selectedTreeViewElement, selectedTreeViewItem);
                            }
                            else if (null != objectSection)
                            {
                                MainWindow.Instance.propertyControl.SetCustomizationSectionProperties(objectSection, selectedTreeViewItem);
                            }
                        }
                        break;
                    case ExpanderType.ShortCuts:

                        // The list is rebuilt from the node each time; shortcut and temporary
                        // override nodes also scroll to their own entry.
                        ShortcutKeyListInterface.initKeyboardShorcuts(MainWindow.Instance.shortcutKeyListControl, selectedTreeViewItem);
                        // 快捷树选中列表定位
                        if ((selectedTreeViewItem is ShortcutKeyTVItem) || (selectedTreeViewItem is TemporaryOverrideTVItem))
                        {
                            MainWindow.Instance.shortcutKeyListControl.ScrollToSingleUid(selectedTreeViewItem.UidPair);
                        }
                        break;
                    case ExpanderType.ButtonImage:
                        
                        // Gathers images on first use, so they are loaded only when the button
                        // image expander is first needed.
                        MainWindow.Instance.InitializeImageListViewImages();
                        // A UidPair shows its macro. Otherwise the tree node's element decides:
                        // pop menu items and toolbar buttons show their macro unless they are
                        // separators, flyouts their own images, command buttons their referenced
                        // macro, split buttons their own images, and other ribbon items go through
                        // showButtonForRibbonItem.
                        if (null != selectedUidPair)
                        {
                            MenuMacro menuMacro = selectedUidPair.CustSection.getMenuMacro(selectedUidPair.Uid);
                            if (null != menuMacro)
                            {
                                MainWindow.Instance.showButtonForMacro(selectedUidPair.CustSection, menuMacro.macro);
                            }
                        }
                        else if (selectedTreeViewItem.Tag is PopMenuItem)
                        {
                            PopMenuItem pm = selectedTreeViewItem.Tag as PopMenuItem;
                            CustomizationSection cui = selectedTreeViewItem.CUIFile;
                            Macro macro = null;
                            // Separators have no macro to show.
                            if ((null != pm) && (!pm.IsSeparator))
                            {
                                macro = cui.getMenuMacro(pm.MacroID).macro;
                            }
                            if (null != macro)
                            {
                                MainWindow.Instance.showButtonForMacro(cui, macro);
                            }
                        }
                        else if (selectedTreeViewElement is ToolbarButton)
                        {
                            ToolbarButton button = selectedTreeViewItem.Tag as ToolbarButton;
                            // The macro is found through the button's own file.
                            if (!button.IsSeparator)
                            {
                                Macro macro = cuiValSelect.getMacroForToolbarButton(button);
                                if (null != macro)
                                {
                                    MainWindow.Instance.showButtonForMacro(cuiValSelect, macro);
                                }
                            }
                        }
                        else if (selectedTreeViewElement is ToolbarFlyout)
                        {
                            MainWindow.Instance.showButtonForFlyout(cuiValSelect, selectedTreeViewElement as ToolbarFlyout);
                        }
                        else if (selectedTreeViewElement is RibbonCommandButton)
                        {
                            RibbonCommandButton button = selectedTreeViewElement as RibbonCommandButton;
                            if (null == button)
                                break;

                            // A command button with no referenced macro shows nothing.
                            MenuMacro menuMacro = button.MenuMacroReference;
                            if (null == menuMacro)
                                break;

                            MainWindow.Instance.showButtonForMacro(cuiValSelect, menuMacro.macro);
                        }
                        else if (selectedTreeViewElement is RibbonSplitButton)
                        {
                            RibbonSplitButton button = selectedTreeViewElement as RibbonSplitButton;
                            if (null == button)
                                break;

                            MainWindow.Instance.showButtonFor(cuiValSelect, button, button.SmallImage, button.LargeImage);
                        }
                        else if (selectedTreeViewElement is RibbonItem)
                        {
                            // The general ribbon item case comes last, after the command and split
                            // button types.
                            MainWindow.Instance.showButtonForRibbonItem(cuiValSelect, selectedTreeViewElement as RibbonItem);
                        }
                        break;

                    // Scrolls the command list to the entry behind the selected node.
                    case ExpanderType.CommandList:
                        String uid = null;

                        if (selectedTreeViewElement is ToolbarControl)
                        {
                            ToolbarControl toolbarControl = selectedTreeViewElement as ToolbarControl;
                            // Toolbar controls are found in a separate list under a dummy section,
                            // keyed by the name of the control type.
                            MainWindow.Instance.commandListControl.ScrollToSingleUid(new UidPair(new DummyCustomizationSection(CommandList.ToolBarControl), toolbarControl.ControlType.ToString(), UidPair.ControlInterfaceType.Toolbar));
                        }
                        else
                        {
                            uid = null;
                            if (selectedTreeViewElement is PopMenuItem)
                            {
                                PopMenuItem popMenuItem = selectedTreeViewElement as PopMenuItem;
                                uid = popMenuItem.MacroID;
                            }
                            else if (selectedTreeViewElement is ToolbarButton)
                            {
                                ToolbarButton toolbarButton = selectedTreeViewElement as ToolbarButton;
                                uid = toolbarButton.MacroID;
                            }
                            else if (selectedTreeViewElement is RibbonCommandButton)
                            {
                                RibbonCommandButton ribbonCommandButton = selectedTreeViewElement as RibbonCommandButton;
                                if (null != ribbonCommandButton)
                                {
                                    uid = ribbonCommandButton.MacroID;
                                }
                            }

                            // Elements without a macro id leave the list where it was.
                            if ((null != uid) && (0 < uid.Length))
                            {
                                MainWindow.Instance.commandListControl.ScrollToSingleUid(new UidPair(selectedTreeViewItem.CUIFile, uid));
                            }
                        }
                        break;
                }
            }

            #region Expander Ops
            /// <summary>
            /// Shows an expander with the given expanded state. Tree and command-list expanders
            /// only change their expanded state, because they are never hidden.
            /// </summary>
            private void ShowExpander(ExpanderType view, bool isExpanded)
            {
                //Does real visibility of an expander object.
                switch (view)
                {
                    // The workspace tree control is enabled and made visible together with its
                    // expander.
                    case ExpanderType.Workspace:
                        MainWindow.Instance.workspaceTreeViewControl.IsEnabled = true;
                        MainWindow.Instance.workspaceTreeViewControl.Visibility = Visibility.Visible;
                        MainWindow.Instance.workspaceTreeExpander.IsExpanded = isExpanded;
                        MainWindow.Instance.workspaceTreeExpander.Visibility = Visibility.Visible;
                        break;
                    // The panel preview control shows its preview before its expander is shown.
                    case ExpanderType.PanelPreview:
                        MainWindow.Instance.ribbonPanelPreviewControl.ShowPreview();
                        MainWindow.Instance.ribbonPanelPreviewExpander.IsExpanded = isExpanded;

                        MainWindow.Instance.ribbonPanelPreviewExpander.Visibility = Visibility.Visible;
                        break;
                    case ExpanderType.ToolbarPreview:
                        MainWindow.Instance.toolbarPreviewExpander.IsExpanded = isExpanded;
                        MainWindow.Instance.toolbarPreviewExpander.Visibility = Visibility.Visible;
                        break;
                    case ExpanderType.ShortCuts:
                        MainWindow.Instance.shortcutKeyExpander.IsExpanded = isExpanded;

                        MainWindow.Instance.shortcutKeyExpander.Visibility = Visibility.Visible;
                        break;
                    case ExpanderType.ButtonImage:
                        MainWindow.Instance.buttonImageExpander.IsExpanded = isExpanded;

                        MainWindow.Instance.buttonImageExpander.Visibility = Visibility.Visible; 
                        break;
                    case ExpanderType.Property:
                        MainWindow.Instance.propertyExpander.IsExpanded = isExpanded;

                        MainWindow.Instance.propertyExpander.Visibility = Visibility.Visible;
                        break;
                    case ExpanderType.Information:
                        MainWindow.Instance.informationExpander.IsExpanded = isExpanded;

                        MainWindow.Instance.informationExpander.Visibility = Visibility.Visible;
                        break;
                    case ExpanderType.QuickProperty:
                        MainWindow.Instance.quickPropertyExpander.IsExpanded = isExpanded;

                        MainWindow.Instance.quickPropertyExpander.Visibility = Visibility.Visible;
                        break;
                    case ExpanderType.TreeView:
                        MainWindow.Instance.customizeTreeExpander.IsExpanded = isExpanded;

                        break;
                    case ExpanderType.CommandList:
                        MainWindow.Instance.commandListExpander.IsExpanded = isExpanded;
                        break;
                }
            }

            /// <summary>
            /// Hides an expander. Tree and command-list expanders have no case here and so stay
            /// visible.
            /// </summary>
            private void HideExpander(ExpanderType view)
            {
                switch (view)
                {
                    // Hiding the toolbar preview also leaves preview mode.
                    case ExpanderType.ToolbarPreview:
                        MainWindow.Instance.toolbarPreviewExpander.Visibility = Visibility.Collapsed;
                        MainWindow.Instance.toolbarPreviewControl.PreviewExit();
                        break;
                    case ExpanderType.PanelPreview:
                        MainWindow.Instance.ribbonPanelPreviewExpander.Visibility = Visibility.Collapsed;
                        break;
                    case ExpanderType.ButtonImage:
                        MainWindow.Instance.buttonImageExpander.Visibility = Visibility.Collapsed;
                        break;
                    case ExpanderType.Information:
                        MainWindow.Instance.informationExpander.Visibility = Visibility.Collapsed;
                        break;
                    // Hiding the properties also clears the grid.
                    case ExpanderType.Property:
                        MainWindow.Instance.propertyControl.Clear();
                        MainWindow.Instance.propertyExpander.Visibility = Visibility.Collapsed;
                        break;
                    case ExpanderType.ShortCuts:
                        MainWindow.Instance.shortcutKeyExpander.Visibility = Visibility.Collapsed;
                        break;
                    case ExpanderType.Workspace:
                        MainWindow.Instance.workspaceTreeExpander.Visibility = Visibility.Collapsed;
                        break;
                    case ExpanderType.QuickProperty:
                        MainWindow.Instance.quickPropertyExpander.Visibility = Visibility.Collapsed;
                        break;
                }
            }
            #endregion

            /// <summary>
            /// Maps a state to the expanders in its right pane, top to bottom; unused positions are
            /// null. Single-expander states fill only expander1.
            /// </summary>
            private static void getCustPageRightExpanders(ExpandersState state,
                out ExpanderControl expander1, out ExpanderControl expander2, out ExpanderControl expander3)
            {
                expander1 = null;
                expander2 = null;
                expander3 = null;

                if (ExpandersState.Property == state)
                {
                    expander1 = MainWindow.Instance.propertyExpander;
                }
                else if (ExpandersState.Information == state)
                {
                    expander1 = MainWindow.Instance.informationExpander;
                }
                else if (ExpandersState.QuickProperty == state)
                {
                    expander1 = MainWindow.Instance.quickPropertyExpander;
                }
                else if (ExpandersState.ButtonImage_Property == state)
                {
                    expander1 = MainWindow.Instance.buttonImageExpander;
                    expander2 = MainWindow.Instance.propertyExpander;
                }
                else if (ExpandersState.Workspace_Property == state)
                {
                    expander1 = MainWindow.Instance.workspaceTreeExpander;
                    expander2 = MainWindow.Instance.propertyExpander;
                }
                else if (ExpandersState.PanelPreview_Property == state)
                {
                    expander1 = MainWindow.Instance.ribbonPanelPreviewExpander;
                    expander2 = MainWindow.Instance.propertyExpander;
                }
                else if (ExpandersState.ToolbarPreview_Property == state)
                {
                    expander1 = MainWindow.Instance.toolbarPreviewExpander;
                    expander2 = MainWindow.Instance.propertyExpander;
                }
                else if (ExpandersState.ShortCuts_Information == state)
                {
                    expander1 = MainWindow.Instance.shortcutKeyExpander;
                    expander2 = MainWindow.Instance.informationExpander;
                }
                else if (ExpandersState.ShortCuts_Property == state)
                {
                    expander1 = MainWindow.Instance.shortcutKeyExpander;
                    expander2 = MainWindow.Instance.propertyExpander;
                }
                else if (ExpandersState.PanelPreview_ButtonImage_Property == state)
                {
                    expander1 = MainWindow.Instance.ribbonPanelPreviewExpander;
                    expander2 = MainWindow.Instance.buttonImageExpander;
                    expander3 = MainWindow.Instance.propertyExpander;
                }
                else if (ExpandersState.ToolbarPreview_ButtonImage_Property == state)
                {
                    expander1 = MainWindow.Instance.toolbarPreviewExpander;
                    expander2 = MainWindow.Instance.buttonImageExpander;
                    expander3 = MainWindow.Instance.propertyExpander;
                }
            }

            /// <summary>
            /// Sets the splitter first, then the heights.
            /// </summary>
            internal static void setCustPageLeftExpandersState()
            {
                setCustPageLeftSplitterState();

                setCustPageLeftExpandersHeight();
            }

            /// <summary>
            /// The left splitter works only when both left expanders are open.
            /// </summary>
            private static void setCustPageLeftSplitterState()
            {
                if (MainWindow.Instance.customizeTreeExpander.IsExpanded
                    && MainWindow.Instance.commandListExpander.IsExpanded)
                {
                    MainWindow.Instance.custPageLeftSplitter.IsEnabled = true;
                }
                else
                {
                    MainWindow.Instance.custPageLeftSplitter.IsEnabled = false;
                }
            }

            /// <summary>
            /// Splits the left pane. When both expanders are open they share it by row 2 of
            /// mSplitterRatios, which storeCustPageLeftExpandersHeight writes; otherwise the closed
            /// one gets only the header height.
            /// </summary>
            private static void setCustPageLeftExpandersHeight()
            {
                double expander1Height = 0;
                double expander2Height = 0;
                double containerHeight = 0;

                // With a 600 grid and a 5 splitter the space is 595, so a 0.5 ratio gives 297.5 to
                // each expander.
                containerHeight = MainWindow.Instance.custPageGrid.ActualHeight - MainWindow.Instance.custPageLeftSplitter.Height;

                if (MainWindow.Instance.customizeTreeExpander.IsExpanded
                    && MainWindow.Instance.commandListExpander.IsExpanded)
                {
                    expander2Height = containerHeight * mSplitterRatios[2][1];
                    expander1Height = containerHeight - expander2Height;
                }
                else if (MainWindow.Instance.customizeTreeExpander.IsExpanded)
                {
                    expander2Height = MainWindow.mCollapsedExpanderHeight;
                    expander1Height = containerHeight - expander2Height;
                }
                else if (MainWindow.Instance.commandListExpander.IsExpanded)
                {
                    expander1Height = MainWindow.mCollapsedExpanderHeight;
                    expander2Height = containerHeight - expander1Height;
                }

                // The pixel heights are used as star weights, so the rows keep these proportions
                // as the grid resizes.
                MainWindow.Instance.custPageLeftPart1.Height = new GridLength(expander1Height, GridUnitType.Star);
                MainWindow.Instance.custPageLeftPart2.Height = new GridLength(expander2Height, GridUnitType.Star);
            }

            /// <summary>
            /// Uses the static CurrentState.
            /// </summary>
            internal static void setCustPageRightExpandersState()
            {
                setCustPageRightExpandersState(CurrentState);
            }

            internal static void setCustPageRightExpandersState(ExpandersState state)
            {
                ExpanderControl expander1, expander2, expander3;

                // A missing expander counts as collapsed.
                getCustPageRightExpanders(state, out expander1, out expander2, out expander3);

                setCustPageRightSplitterState(state,
                    (null == expander1 ? false : expander1.IsExpanded),
                    (null == expander2 ? false : expander2.IsExpanded),
                    (null == expander3 ? false : expander3.IsExpanded)
                    );
                setCustPageRightExpandersHeight(state,
                    (null == expander1 ? false : expander1.IsExpanded),
                    (null == expander2 ? false : expander2.IsExpanded),
                    (null == expander3 ? false : expander3.IsExpanded)
                    );
            }

            /// <summary>
            /// Shows and enables the right splitters for the state. Single-expander states hide
            /// both, three-expander states show both, and two-expander states show only the second.
            /// </summary>
            private static void setCustPageRightSplitterState(ExpandersState state,
                bool expander1IsExpanded, bool expander2IsExpanded, bool expander3IsExpanded)
            {
                if (ExpandersState.Property == state
                    || ExpandersState.Information == state
                    || ExpandersState.QuickProperty == state)
                {
                    MainWindow.Instance.custPageRightSplitter1.Visibility = Visibility.Collapsed;
                    MainWindow.Instance.custPageRightSplitter2.Visibility = Visibility.Collapsed;
                    MainWindow.Instance.custPageRightSplitter1Placeholder.Visibility = Visibility.Collapsed;
                    MainWindow.Instance.custPageRightSplitter2Placeholder.Visibility = Visibility.Collapsed;
                }
                else if (ExpandersState.PanelPreview_ButtonImage_Property == state
                    || ExpandersState.ToolbarPreview_ButtonImage_Property == state)
                {
                    // In three-expander states the first splitter works when the top expander is
                    // open, and the second when the middle and bottom ones are open.
                    MainWindow.Instance.custPageRightSplitter1.Visibility = Visibility.Visible;
                    MainWindow.Instance.custPageRightSplitter2.Visibility = Visibility.Visible;
                    MainWindow.Instance.custPageRightSplitter1Placeholder.Visibility = Visibility.Visible;
                    MainWindow.Instance.custPageRightSplitter2Placeholder.Visibility = Visibility.Visible;

                    if(expander1IsExpanded)
                        MainWindow.Instance.custPageRightSplitter1.IsEnabled = true;
                    else
                        MainWindow.Instance.custPageRightSplitter1.IsEnabled = false;

                    if (expander2IsExpanded && expander3IsExpanded)
                        MainWindow.Instance.custPageRightSplitter2.IsEnabled = true;
                    else
                        MainWindow.Instance.custPageRightSplitter2.IsEnabled = false;
                    // When the middle expander is closed, the first splitter resizes the rows on
                    // both sides of it instead.
                    if (expander2IsExpanded)
                        MainWindow.Instance.custPageRightSplitter1.ResizeBehavior = GridResizeBehavior.PreviousAndCurrent;
                     else
                        MainWindow.Instance.custPageRightSplitter1.ResizeBehavior = GridResizeBehavior.PreviousAndNext;
                    MainWindow.Instance.custPageRightSplitter2.ResizeBehavior = GridResizeBehavior.CurrentAndNext;
                }
                else
                {
                    MainWindow.Instance.custPageRightSplitter1.Visibility = Visibility.Collapsed;
                    MainWindow.Instance.custPageRightSplitter2.Visibility = Visibility.Visible;
                    MainWindow.Instance.custPageRightSplitter1Placeholder.Visibility = Visibility.Collapsed;
                    MainWindow.Instance.custPageRightSplitter2Placeholder.Visibility = Visibility.Visible;


                    // In two-expander states the splitter works only when both are open.
                    if (expander1IsExpanded && expander2IsExpanded)
                        MainWindow.Instance.custPageRightSplitter2.IsEnabled = true;
                    else
                        MainWindow.Instance.custPageRightSplitter2.IsEnabled = false;

                    // ButtonImage_Property keeps its top expander in the second row, so its
                    // splitter resizes that row and the next one.
                    if (ExpandersState.ButtonImage_Property == state)
                    {
                        MainWindow.Instance.custPageRightSplitter2.ResizeBehavior = GridResizeBehavior.CurrentAndNext;
                    }
                    else
                    {
                        MainWindow.Instance.custPageRightSplitter2.ResizeBehavior = GridResizeBehavior.PreviousAndNext;
                    }
                }
            }

            private static void setCustPageRightExpandersHeight(ExpandersState state,
                bool expander1IsExpanded, bool expander2IsExpanded, bool expander3IsExpanded)
            {
                // Before the first layout the grid has no height, so nothing is set.
                if (0.0 == MainWindow.Instance.custPageGrid.ActualHeight)
                {
                    return;
                }
                // Single-expander states give all the height to the third row and zero to the
                // first two.
                if (ExpandersState.Property == state
                    || ExpandersState.Information == state
                    || ExpandersState.QuickProperty == state)
                {
                    MainWindow.Instance.custPageRightPart1.MinHeight = 0;
                    MainWindow.Instance.custPageRightPart2.MinHeight = 0;
                    MainWindow.Instance.custPageRightPart3.MinHeight = MainWindow.mCollapsedExpanderHeight;
                    MainWindow.Instance.custPageRightPart1.Height = new GridLength(0, GridUnitType.Star);
                    MainWindow.Instance.custPageRightPart2.Height = new GridLength(0, GridUnitType.Star);
                    MainWindow.Instance.custPageRightPart3.Height = new GridLength(MainWindow.Instance.custPageGrid.ActualHeight, GridUnitType.Star);
                }
                else if (ExpandersState.ButtonImage_Property == state
                    || ExpandersState.Workspace_Property == state
                    || ExpandersState.PanelPreview_Property == state
                    || ExpandersState.ToolbarPreview_Property == state
                    || ExpandersState.ShortCuts_Information == state
                    || ExpandersState.ShortCuts_Property == state)
                {
                    // Two-expander states: the bottom expander's share comes from ratio [1]. With
                    // a 600 grid and a 4 splitter each expander gets 298 at 0.5; a closed expander
                    // gets only its header height.
                    double expander1Height = 0;
                    double expander2Height = 0;
                    double containerHeight = 0;
                    double splitter2Height = 0;

                    splitter2Height = MainWindow.Instance.custPageRightSplitter2.Height;
                    containerHeight = MainWindow.Instance.custPageGrid.ActualHeight - splitter2Height;

                    if (expander1IsExpanded && expander2IsExpanded)
                    {
                        expander2Height = containerHeight * mSplitterRatios[(int)state][1];
                        expander1Height = containerHeight - expander2Height;
                    }
                    else if (expander1IsExpanded)
                    {
                        expander2Height = MainWindow.mCollapsedExpanderHeight;
                        expander1Height = containerHeight - expander2Height;
                    }
                    else if (expander2IsExpanded)
                    {
                        expander1Height = MainWindow.mCollapsedExpanderHeight;
                        expander2Height = containerHeight - expander1Height;
                    }

                    // ButtonImage_Property puts its top expander in the second row together with
                    // the splitter and leaves the first row empty; other states use the first row
                    // and size the second to its content.
                    if (ExpandersState.ButtonImage_Property == state)
                    {
                        MainWindow.Instance.custPageRightPart1.MinHeight = 0;
                        MainWindow.Instance.custPageRightPart2.MinHeight = MainWindow.mCollapsedExpanderHeight + splitter2Height;
                        MainWindow.Instance.custPageRightPart1.Height = new GridLength(0, GridUnitType.Star);
                        MainWindow.Instance.custPageRightPart2.Height = new GridLength(expander1Height + splitter2Height, GridUnitType.Star);
                    }
                    else
                    {
                        MainWindow.Instance.custPageRightPart1.MinHeight = MainWindow.mCollapsedExpanderHeight;
                        MainWindow.Instance.custPageRightPart2.MinHeight = 0;
                        MainWindow.Instance.custPageRightPart1.Height = new GridLength(expander1Height, GridUnitType.Star);
                        MainWindow.Instance.custPageRightPart2.Height = GridLength.Auto;
                    }

                    MainWindow.Instance.custPageRightPart3.MinHeight = MainWindow.mCollapsedExpanderHeight;
                    MainWindow.Instance.custPageRightPart3.Height = new GridLength(expander2Height, GridUnitType.Star);
                }
                else if (ExpandersState.PanelPreview_ButtonImage_Property == state
                    || ExpandersState.ToolbarPreview_ButtonImage_Property == state)
                {
                    double expander1Height = 0;
                    double expander2Height = 0;
                    double expander3Height = 0;
                    double containerHeight = 0;
                    double splitterHeight = 0;

                    splitterHeight = MainWindow.Instance.custPageRightSplitter1.Height + MainWindow.Instance.custPageRightSplitter2.Height;
                    containerHeight = MainWindow.Instance.custPageGrid.ActualHeight - splitterHeight;

                    // All three open: the bottom share is taken from the height minus the second
                    // splitter, then the middle ratio is rescaled over what is left. With 600, 4
                    // px splitters and 0.25, 0.25, 0.5: 596, bottom 298, remainder 294, and top
                    // and middle get 147 each.
                    if (expander1IsExpanded && expander2IsExpanded && expander3IsExpanded)
                    {
                        containerHeight = MainWindow.Instance.custPageGrid.ActualHeight - MainWindow.Instance.custPageRightSplitter2.Height;
                        expander3Height = containerHeight * mSplitterRatios[(int)state][2];
                        containerHeight = containerHeight - expander3Height - MainWindow.Instance.custPageRightSplitter1.Height;

                        double ratio = mSplitterRatios[(int)state][1] / (1 - mSplitterRatios[(int)state][2]);
                        expander2Height = containerHeight * ratio;
                        expander1Height = containerHeight - expander2Height;
                    }
                    else if (expander1IsExpanded && expander2IsExpanded)
                    {
                        // Two of three open: the closed one gets the header height and the other
                        // two share the rest by their ratios normalized to sum 1; a sum of zero or
                        // less leaves the layout unchanged.
                        double ratioSum = mSplitterRatios[(int)state][0] + mSplitterRatios[(int)state][1];
                        if (0 >= ratioSum)
                            return;

                        expander3Height = MainWindow.mCollapsedExpanderHeight;
                        containerHeight = containerHeight - expander3Height;
                        expander1Height = containerHeight * mSplitterRatios[(int)state][0] / ratioSum;
                        expander2Height = containerHeight * mSplitterRatios[(int)state][1] / ratioSum;
                    }
                    else if (expander1IsExpanded && expander3IsExpanded)
                    {
                        double ratioSum = mSplitterRatios[(int)state][0] + mSplitterRatios[(int)state][2];
                        if (0 >= ratioSum)
                            return;

                        expander2Height = MainWindow.mCollapsedExpanderHeight;
                        containerHeight = containerHeight - expander2Height;
                        expander1Height = containerHeight * mSplitterRatios[(int)state][0] / ratioSum;
                        expander3Height = containerHeight * mSplitterRatios[(int)state][2] / ratioSum;
                    }
                    else if (expander2IsExpanded && expander3IsExpanded)
                    {
                        double ratioSum = mSplitterRatios[(int)state][1] + mSplitterRatios[(int)state][2];
                        if (0 >= ratioSum)
                            return;

                        expander1Height = MainWindow.mCollapsedExpanderHeight;
                        containerHeight = containerHeight - expander1Height;
                        expander2Height = containerHeight * mSplitterRatios[(int)state][1] / ratioSum;
                        expander3Height = containerHeight * mSplitterRatios[(int)state][2] / ratioSum;
                    }
                    else if (expander1IsExpanded)
                    {
                        // One open: the two closed ones get header height and the open one takes
                        // the rest.
                        expander2Height = MainWindow.mCollapsedExpanderHeight;
                        expander3Height = MainWindow.mCollapsedExpanderHeight;
                        expander1Height = containerHeight - expander2Height - expander3Height;
                    }
                    else if (expander2IsExpanded)
                    {
                        expander1Height = MainWindow.mCollapsedExpanderHeight;
                        expander3Height = MainWindow.mCollapsedExpanderHeight;
                        expander2Height = containerHeight - expander1Height - expander3Height;
                    }
                    else if (expander3IsExpanded)
                    {
                        expander1Height = MainWindow.mCollapsedExpanderHeight;
                        expander2Height = MainWindow.mCollapsedExpanderHeight;
                        expander3Height = containerHeight - expander1Height - expander2Height;
                    }

                    // The second row also holds both splitters, so its minimum and height include
                    // them.
                    MainWindow.Instance.custPageRightPart1.MinHeight = MainWindow.mCollapsedExpanderHeight;
                    MainWindow.Instance.custPageRightPart2.MinHeight = MainWindow.mCollapsedExpanderHeight + splitterHeight;
                    MainWindow.Instance.custPageRightPart3.MinHeight = MainWindow.mCollapsedExpanderHeight;
                    MainWindow.Instance.custPageRightPart1.Height = new GridLength(expander1Height, GridUnitType.Star);
                    MainWindow.Instance.custPageRightPart2.Height = new GridLength(expander2Height + splitterHeight, GridUnitType.Star);
                    MainWindow.Instance.custPageRightPart3.Height = new GridLength(expander3Height, GridUnitType.Star);
                }
            }

            /// <summary>
            /// Stores the left pane proportions, but only when both expanders are open, since those
            /// are the only heights worth keeping.
            /// </summary>
            internal static void storeCustPageLeftExpandersHeight()
            {
                // No space, for example before layout, means nothing is stored.
                double containerHeight = MainWindow.Instance.custPageGrid.ActualHeight - MainWindow.Instance.custPageLeftSplitter.ActualHeight;
                if (0 >= containerHeight)
                    return;

                if (MainWindow.Instance.customizeTreeExpander.IsExpanded
                    && MainWindow.Instance.commandListExpander.IsExpanded)
                {
                    mSplitterRatios[2][0] = MainWindow.Instance.custPageLeftPart1.ActualHeight / containerHeight;
                    mSplitterRatios[2][1] = MainWindow.Instance.custPageLeftPart2.ActualHeight / containerHeight;
                }
            }

            /// <summary>
            /// Uses the static CurrentState.
            /// </summary>
            internal static void storeCustPageRightExpandersHeight()
            {
                storeCustPageRightExpandersHeight(CurrentState);
            }

            /// <summary>
            /// Stores the right pane proportions for a state from the current row heights;
            /// single-expander states store nothing.
            /// </summary>
            private static void storeCustPageRightExpandersHeight(ExpandersState state)
            {
                ExpanderControl expander1, expander2, expander3;

                getCustPageRightExpanders(state, out expander1, out expander2, out expander3);

                if (ExpandersState.Workspace_Property == state
                    || ExpandersState.PanelPreview_Property == state
                    || ExpandersState.ToolbarPreview_Property == state
                    || ExpandersState.ShortCuts_Information == state
                    || ExpandersState.ShortCuts_Property == state)
                {
                    // In these states the second row holds only the splitter, so it is left out of
                    // the container.
                    double containerHeight = MainWindow.Instance.custPageGrid.ActualHeight - MainWindow.Instance.custPageRightPart2.ActualHeight;
                    if (0 >= containerHeight)
                        return;

                    if (expander1.IsExpanded && expander2.IsExpanded)
                    {
                        mSplitterRatios[(int)state][0] = MainWindow.Instance.custPageRightPart1.ActualHeight / containerHeight;
                        mSplitterRatios[(int)state][1] = MainWindow.Instance.custPageRightPart3.ActualHeight / containerHeight;
                    }
                }
                else if (ExpandersState.ButtonImage_Property == state)
                {
                    // ButtonImage_Property keeps its top expander in the second row, so the
                    // splitter height is taken off that row.
                    double splitter2Height = MainWindow.Instance.custPageRightSplitter2.Height;
                    double containerHeight = MainWindow.Instance.custPageGrid.ActualHeight - splitter2Height;
                    if (0 >= containerHeight)
                        return;

                    if (expander1.IsExpanded && expander2.IsExpanded)
                    {
                        mSplitterRatios[(int)state][0] = (MainWindow.Instance.custPageRightPart2.ActualHeight - splitter2Height) / containerHeight;
                        mSplitterRatios[(int)state][1] = MainWindow.Instance.custPageRightPart3.ActualHeight / containerHeight;
                    }
                }
                else if(ExpandersState.PanelPreview_ButtonImage_Property == state
                    || ExpandersState.ToolbarPreview_ButtonImage_Property == state)
                {
                    // part2Height is the middle expander's height without the splitters that share
                    // its row.
                    double splitterHeight = MainWindow.Instance.custPageRightSplitter1.Height + MainWindow.Instance.custPageRightSplitter2.Height;
                    double containerHeight = MainWindow.Instance.custPageGrid.ActualHeight - splitterHeight;
                    double part2Height = MainWindow.Instance.custPageRightPart2.ActualHeight - splitterHeight;
                    if (0 >= containerHeight)
                        return;

                    // All three open: the bottom share is stored first, the middle share is
                    // rescaled to the remainder, and the top takes whatever is left, so the three
                    // always sum to 1.
                    if (expander1.IsExpanded && expander2.IsExpanded && expander3.IsExpanded)
                    {
                        containerHeight = MainWindow.Instance.custPageGrid.ActualHeight - MainWindow.Instance.custPageRightSplitter2.Height;
                        mSplitterRatios[(int)state][2] = MainWindow.Instance.custPageRightPart3.ActualHeight / containerHeight;
                     
                        containerHeight = containerHeight - MainWindow.Instance.custPageRightPart3.ActualHeight - MainWindow.Instance.custPageRightSplitter1.Height;
                        mSplitterRatios[(int)state][1] = (part2Height / containerHeight) * (1 - mSplitterRatios[(int)state][2]);
                        mSplitterRatios[(int)state][0] = 1 - mSplitterRatios[(int)state][2] - mSplitterRatios[(int)state][1];
                    }
                    else if (expander1.IsExpanded && expander2.IsExpanded)
                    {
                        // One of three closed: the open ones are measured against the height
                        // without the closed header, then scaled by one minus the closed one's
                        // stored ratio, which is left untouched. Starting from 0.25, 0.25, 0.5
                        // with the bottom closed, measured shares 0.6 and 0.4 become 0.3 and 0.2,
                        // and the 0.5 is kept.
                        containerHeight = containerHeight - MainWindow.mCollapsedExpanderHeight;
                        mSplitterRatios[(int)state][0] = MainWindow.Instance.custPageRightPart1.ActualHeight / containerHeight;
                        mSplitterRatios[(int)state][1] = part2Height / containerHeight;

                        mSplitterRatios[(int)state][0] = mSplitterRatios[(int)state][0] * (1 - mSplitterRatios[(int)state][2]);
                        mSplitterRatios[(int)state][1] = mSplitterRatios[(int)state][1] * (1 - mSplitterRatios[(int)state][2]);
                    }
                    else if (expander2.IsExpanded && expander3.IsExpanded)
                    {
                        containerHeight = containerHeight - MainWindow.mCollapsedExpanderHeight;
                        mSplitterRatios[(int)state][1] = part2Height / containerHeight;
                        mSplitterRatios[(int)state][2] = MainWindow.Instance.custPageRightPart3.ActualHeight / containerHeight;

                        mSplitterRatios[(int)state][1] = mSplitterRatios[(int)state][1] * (1 - mSplitterRatios[(int)state][0]);
                        mSplitterRatios[(int)state][2] = mSplitterRatios[(int)state][2] * (1 - mSplitterRatios[(int)state][0]);
                    }
                    else if (expander1.IsExpanded && expander3.IsExpanded)
                    {
                        containerHeight = containerHeight - MainWindow.mCollapsedExpanderHeight;
                        mSplitterRatios[(int)state][0] = MainWindow.Instance.custPageRightPart1.ActualHeight / containerHeight;
                        mSplitterRatios[(int)state][2] = MainWindow.Instance.custPageRightPart3.ActualHeight / containerHeight;

                        mSplitterRatios[(int)state][0] = mSplitterRatios[(int)state][0] * (1 - mSplitterRatios[(int)state][1]);
                        mSplitterRatios[(int)state][2] = mSplitterRatios[(int)state][2] * (1 - mSplitterRatios[(int)state][1]);
                    }
                }
            }

            /// <summary>
            /// Records a user's expand or collapse in the current state's row, so ShowExpander
            /// applies it next time this state is shown.
            /// </summary>
            internal static void storeExpanderExpandedState(object expander, bool isExpanded)
            {
                if (null == expander)
                {
                    return;
                }

                ExpanderType expanderType = ExpanderType.TreeView;
                if (expander == MainWindow.Instance.customizeTreeExpander)
                {
                    expanderType = ExpanderType.TreeView;
                }
                else if (expander == MainWindow.Instance.commandListExpander)
                {
                    expanderType = ExpanderType.CommandList;
                }
                else if (expander == MainWindow.Instance.workspaceTreeExpander)
                {
                    expanderType = ExpanderType.Workspace;
                }
                else if (expander == MainWindow.Instance.ribbonPanelPreviewExpander)
                {
                    expanderType = ExpanderType.PanelPreview;
                }
                else if (expander == MainWindow.Instance.toolbarPreviewExpander)
                {
                    expanderType = ExpanderType.ToolbarPreview;
                }
                else if (expander == MainWindow.Instance.shortcutKeyExpander)
                {
                    expanderType = ExpanderType.ShortCuts;
                }
                else if (expander == MainWindow.Instance.buttonImageExpander)
                {
                    expanderType = ExpanderType.ButtonImage;
                }
                else if (expander == MainWindow.Instance.propertyExpander)
                {
                    expanderType = ExpanderType.Property;
                }
                else if (expander == MainWindow.Instance.informationExpander)
                {
                    expanderType = ExpanderType.Information;
                }
                else if (expander == MainWindow.Instance.quickPropertyExpander)
                {
                    expanderType = ExpanderType.QuickProperty;
                }
                else
                {
                    // Unknown sources are ignored.
                    return;
                }

                expandersExpandedStateList[(int)CurrentState][(int) expanderType] = isExpanded;
            }
            
            /// <summary>
            /// Both tables are rebuilt for each new manager, so stored expand choices last only as
            /// long as the window; the split ratios are separate statics and are not reset here.
            /// </summary>
            private void InitExpandersMgrData()
            {
                // Rows follow ExpandersState and columns follow ExpanderType. The tree and
                // command-list columns are always true.
                expandersVisibleStateList = new bool[][]
                {
                    // TreeView      CommandList    Workspace      PanelPreview   ToolbarPreview    ShortCuts    ButtonImage   Property    Information   QuickProperty
                    new bool[] {      true,           true,           false,         false,          false,          false,        false,        true,       false,          false  },   // Property
                    new bool[] {      true,           true,           false,         false,          false,          false,        false,        false,      true,           false  },   // Information
                    new bool[] {      true,           true,           false,         false,          false,          false,        false,        false,      false,          true   },   // QuickProperty
                    new bool[] {      true,           true,           false,         false,          false,          false,        true,         true,       false,          false  },   // ButtonImage_Property
                    new bool[] {      true,           true,           true,          false,          false,          false,        false,        true,       false,          false  },   // Workspace_Property
                    new bool[] {      true,           true,           false,         true,           false,          false,        false,        true,       false,          false  },   // PanelPreview_Property
                    new bool[] {      true,           true,           false,         false,          true,           false,        false,        true,       false,          false  },   // ToolbarPreview_Property
                    new bool[] {      true,           true,           false,         false,          false,          true,         false,        false,      true,           false  },   // ShortCuts_Information
                    new bool[] {      true,           true,           false,         false,          false,          true,         false,        true,       false,          false  },   // ShortCuts_Property
                    new bool[] {      true,           true,           false,         true,           false,          false,        true,         true,       false,          false  },   // PanelPreview_ButtonImage_Property
                    new bool[] {      true,           true,           false,         false,          true,           false,        true,         true,       false,          false  }    // ToolbarPreview_ButtonImage_Property
                };

                // Starts with the same values as the visibility table, so each visible expander
                // starts open; only this table changes afterward.
                expandersExpandedStateList = new bool[][]
                {
                    // TreeView    CommandList    Workspace    PanelPreview   ToolbarPreview    ShortCuts   ButtonImage         Property     Information   QuickProperty
                    new bool[] {      true,          true,        false,         false,          false,          false,       false,         true,         false,      false  },   // Property
                    new bool[] {      true,          true,        false,         false,          false,          false,       false,         false,        true,       false  },   // Information
                    new bool[] {      true,          true,        false,         false,          false,          false,       false,         false,        false,      true   },   // QuickProperty
                    new bool[] {      true,          true,        false,         false,          false,          false,       true,          true,         false,      false  },   // ButtonImage_Property
                    new bool[] {      true,          true,        true,          false,          false,          false,       false,         true,         false,      false  },   // Workspace_Property
                    new bool[] {      true,          true,        false,         true,           false,          false,       false,         true,         false,      false  },   // PanelPreview_Property
                    new bool[] {      true,          true,        false,         false,          true,           false,       false,         true,         false,      false  },   // ToolbarPreview_Property
                    new bool[] {      true,          true,        false,         false,          false,          true,        false,         false,        true,       false  },   // ShortCuts_Information
                    new bool[] {      true,          true,        false,         false,          false,          true,        false,         true,         false,      false  },   // ShortCuts_Property
                    new bool[] {      true,          true,        false,         true,           false,          false,       true,          true,         false,      false  },   // PanelPreview_ButtonImage_Property
                    new bool[] {      true,          true,        false,         false,          true,           false,       true,          true,         false,      false  }    // ToolbarPreview_ButtonImage_Property
                };
                // One flag per ExpanderType, ten in all.
                var nLength = Enum.GetValues(typeof(ExpanderType)).GetLength(0);
                currentVisibleExpanders = new bool[nLength];
                CurrentState = ExpandersState.Property;
                currentItem = null;
                // The window starts in the Property state, with the visible flags copied from that
                // row.
                Array.Copy(expandersVisibleStateList[(int)CurrentState], currentVisibleExpanders, nLength);
                

            }
        }
        #endregion

        #endregion
        
        enum DlgMode { CUI = 0, MiniCUI, Import, Export, TransferOnly, CUIHighlight };

        #region Navigation support
        public static Collection<MenuMacro> CommandDragData { get; set; } = null;
        #endregion

        #region Statics

        /// <summary>
        /// Height given to a closed expander, equal to the minimum header height; it also serves as
        /// a minimum row height.
        /// </summary>
        private static double mCollapsedExpanderHeight = StaticResources.ExpanderHeaderMinHeight;
        /// <summary>
        /// One row per ExpandersState in enum order, and static, so stored proportions outlive a
        /// window. Two-expander rows hold top and bottom shares; three-expander rows hold three
        /// shares that sum to 1. Row 2 also holds the left pane's tree and command-list shares.
        /// </summary>
        private static double[][] mSplitterRatios = new double[][]
        {
            new double[] {0.5,  0.5},
            new double[] {0.5,  0.5},
            new double[] {0.5,  0.5},
            new double[] {0.5,  0.5},
            new double[] {0.5,  0.5},
            new double[] {0.5,  0.5},
            new double[] {0.5,  0.5},
            new double[] {0.5,  0.5},
            new double[] {0.5,  0.5},
            new double[] {0.25, 0.25, 0.5},
            new double[] {0.25, 0.25, 0.5}
        };

        #endregion
    }
}
