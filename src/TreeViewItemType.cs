namespace EvnoTec.ZaldeLix.Customization
{ 
	/// <summary>
	/// Indicates the type of a custom TreeViewItem
	/// </summary>
	public enum TreeViewItemType
	{
		/// <summary>
		/// The user has clicked 'Workspaces' in the treeview
		/// </summary>
		Workspaces,
		/// <summary>
		/// The user has clicked 'Workspace' in the treeview
		/// </summary>
		Workspace,

		/// <summary>
		/// The user has clicked 'Toolbars' in the treeview
		/// </summary>
		ToolBars,
		/// <summary>
		/// The user has clicked 'ToolBar' in the treeview
		/// </summary>
		ToolBar,
		/// <summary>
		/// The user has clicked a button inside the toolbar in the treeview
		/// </summary>
		ToolBarItem,
		/// <summary>
		/// The user has clicked a separator inside the toolbar in the treeview
		/// </summary>
		ToolBarItemSeparator,
        /// <summary>
        /// The user has clicked a control item  inside the toolbar in the treeview
        /// </summary>
        ToolBarControlItem,
		/// <summary>
		/// The user has clicked a 'Flyout' in the treeview
		/// </summary>
		Flyout,

		/// <summary>
		/// The user has clicked 'Menus' in the treeview
		/// </summary>
		Menus,
		/// <summary>
		/// The user has clicked a 'menu' in the treeview
		/// </summary>
		Menu,
		/// <summary>
		/// The user has clicked a menu item in the treeview
		/// </summary>
		MenuItem,
		/// <summary>
		/// The user has clicked a separator in a menu in the treeview
		/// </summary>
		MenuItemSeparator,
		/// <summary>
		/// The user has clicked a submenu in the treeview
		/// </summary>
		SubMenu,

		/// <summary>
		/// The user has clicked the 'Partial CUI files' entry in the treeview
		/// </summary>
		PartialCUIFiles,
		/// <summary>
		/// The user has clicked a partial CUI file in the treeview
		/// </summary>
		PartialCUIFile,
		/// <summary>
		/// The user has clicked a unresolved partial CUI file in the treeview.
		/// </summary>
		UnresolvedCUIFile,
		/// <summary>
		/// The user has clicked the 'Shortcut menus' in the treeview
		/// </summary>
		ShortcutMenus,
		/// <summary>
		/// The user has clicked a shortcut menu in the treeview
		/// </summary>
		ShortcutMenu,
		/// <summary>
		/// The user has clicked 'MouseButtons' in the treeview
		/// </summary>
		MouseButtons,
		/// <summary>
		/// The user has clicked 'MouseClick' in the treevie
		/// </summary>
		MouseClick,
		/// <summary>
		/// The user has clicked a mouse button action
		/// </summary>
		MouseButton,
		/// <summary>
		/// The user has clicked 'Keyboardshortcuts' in the treeview
		/// </summary>
		KeyboardShortCuts,
		/// <summary>
		/// The user has clicked a 'CUIShortcuts' in the treeview
		/// </summary>
		ShortcutKeys,
		/// <summary>
		/// The user has clicked a 'Shortcut' in the treeview
		/// </summary>
		ShortcutKey,
		/// <summary>
		/// The user has clicked a 'Temporary Overrides' in the treeview
		/// </summary>
		TemporaryOverrides,
		/// <summary>
		/// The user has clicked a 'Temporary Override' in the treeview
		/// </summary>
		TemporaryOverride,
		/// <summary>
		/// The user has clicked the 'LispFiles' in the treeview
		/// </summary>
		LispFiles,
		/// <summary>
		/// The user has clicked a Lisp file in the treeview
		/// </summary>
		LispFile,
		/// <summary>
		/// The user has clicked 'Legacy' in the treeview
		/// </summary>
		Legacy,
		/// <summary>
		/// The user has clicked 'TabletMenus' in the treeview
		/// </summary>
		TabletMenus,
		/// <summary>
		/// The user has clicked 'TabletMenu' in the treeview
		/// </summary>
		TabletMenu,
		/// <summary>
		/// The user has clicked 'TabletMenuRow' in the treeview
		/// </summary>
		TabletMenuRow,
		/// <summary>
		/// The user has clicked 'TabletMenuColumn' in the treeview
		/// </summary>
		TabletMenuColumn,
		/// <summary>
		/// The user has clicked 'Enter'(old name 'TabletButtons') in the treeview
		/// </summary>
		TabletButtons,
		/// <summary>
		/// The user has clicked 'TabletClick' in the treeview
		/// </summary>
		TabletClick,
		/// <summary>
		/// The user has clicked a tablet button action
		/// </summary>
		TabletButton,
		/// <summary>
		/// The user has clicked the 'ScreenMenus' in the treeview
		/// </summary>
		ScreenMenus,
		/// <summary>
		/// The user has clicked a screen menu in the treeview
		/// </summary>
		ScreenMenu,
		/// <summary>
		/// The user has clicked a to be displayed line in a screen menu in the treeview
		/// </summary>
		ScreenMenuLine,
		/// <summary>
		/// The user has clicked 'Image menus' in the treeview
		/// </summary>
		ImageMenus,
		/// <summary>
		/// The user has clicked an image menu in the treeview
		/// </summary>
		ImageMenu,
		/// <summary>
		/// The user has clicked an image slide item in the treeview
		/// </summary>
		ImageSlide,

		/// <summary>
		/// The user has clicked the 'Double click actions' in the treeview
		/// </summary>
		DoubleClickActions,
		/// <summary>
		/// The user has clicked a double click action in the treeview
		/// </summary>
		DoubleClickAction,
		/// <summary>
		/// The user has clicked a default action in the treeview
		/// </summary>
		DoubleClickCmd,

		/// <summary>
		/// The user has clicked 'Panels' in the treeview
		/// </summary>
		Panels,
		/// <summary>
		/// The user has clicked the 'panel' in the dialog bar
		/// </summary>
		Panel,
		/// <summary>
		/// The user has clicked 'row of panel' in the dialog bar
		/// </summary>
		PanelRow,
		/// <summary>
		/// The user has clicked 'slideout' in the dialog bar
		/// </summary>
		PanelFlyout,
		/// <summary>
		/// The user has clicked the 'separator' in the dialog bar
		/// </summary>
		PanelSeparator,
		/// <summary>
		/// The user has clicked the 'control item' in the dialog bar
		/// </summary>
		PanelControlItem,
		/// <summary>
		/// The user has clicked 'galleryitem' in the dialog bar
		/// </summary>
		PanelItem,
		/// <summary>
		/// The user has clicked the 'item separator' in the dialog bar
		/// </summary>
		PanelItemSeparator,
		/// <summary>
		/// The user has clicked a quick property entry in the treeview
		/// </summary>
		QuickProperty,
		/// <summary>
		/// The user has clicked a rollover tooltip entry in the treeview
		/// </summary>
		RolloverTooltip,

		/// <summary>
		/// The user has clicked on the 'Ribbon' in the treeview
		/// </summary>
		Ribbon,
		/// <summary>
		/// The user has clicked on the ribbon 'Panels' in the treeview
		/// </summary>
		RibbonPanels,
		/// <summary>
		/// The user has clicked on a ribbon panel source in the treeview
		/// </summary>
		RibbonPanelSource,
		/// <summary>
		/// The user has clicked on a panel in the treeview
		/// </summary>
		RibbonPanel,
		/// <summary>
		/// The user has clicked on a ribbon tab set in the treeview
		/// </summary>
		RibbonTabSet,
		/// <summary>
		/// The user has clicked on a ribbon row in the treeview
		/// </summary>
		RibbonRow,
		/// <summary>
		/// The user has clicked on a ribbon row panel in the treeview
		/// </summary>
		RibbonRowPanel,
		/// <summary>
		/// The user has clicked on a ribbon fold panel in the treeview
		/// </summary>
		RibbonFoldPanel,
		/// <summary>
		/// The user has clicked on a tab in the treeview
		/// </summary>
		RibbonTab,
		/// <summary>
		/// The user has clicked on an item in the treeview
		/// </summary>
		RibbonItem,
		/// <summary>
		/// The user has clicked on a ribbon split button in the treeview
		/// </summary>
		RibbonSplitButton,
		/// <summary>
		/// The user has clicked on a separator in the treeview
		/// </summary>
		RibbonItemSeparator,
		/// <summary>
		/// The user has clicked on a command button in the treeview
		/// </summary>
		RibbonCommandButton,
		/// <summary>
		/// The user has clicked on the ribbon root in the treeview
		/// </summary>
		RibbonRoot,
		/// <summary>
		/// The user has clicked on the 'Contextual Tab States' in the treeview
		/// </summary>
		RibbonContextualTabStates,
		/// <summary>
		/// The user has clicked on a ribbon tab selector source in the treeview
		/// </summary>
		RibbonTabSelectorSource,

		/// <summary>
		/// The user has clicked the 'quick access toolbar' entry in the treeview
		/// </summary>
		QuickAccessToolbars,

		/// <summary>
		/// The user has clicked on an item that is not familiar to a toolbar
		/// </summary>
		Unknown
	};
}
