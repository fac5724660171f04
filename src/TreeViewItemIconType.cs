/*
 * Lists the icons a customization tree view item can show, grouped by the tree sections they
 * belong to, from the root and ribbon entries through workspaces, toolbars, menus, shortcuts,
 * double click actions, mouse buttons, Lisp and legacy entries, partial CUI files and the ESW
 * dockable window entries.
 */
namespace EvnoTec.ZaldeLix.Customization
{
	/// <summary>
	/// Indicates the icon which should be shown for a tree view item.
	/// </summary>
	public enum TreeViewItemIconType
	{
		/// <summary>
		/// No member has an explicit value, so each takes its position: ZaldeLix is 0, Workspaces
		/// 1, and so on; inserting a member shifts the number of every member after it.
		/// </summary>
		ZaldeLix,
		Workspaces,
		Workspace,
		QuickAccessToolbars,
		QuickAccessToolbar,
		RibbonRoot,
		RibbonTabs,
		RibbonTab,
		RibbonContextualTabStates,
		RibbonTabSelector,
		RibbonPanel,
		RibbonSubPanel,
		RibbonRow,
		RibbonPanelSlideOut,
		RibbonSplitButton,
		RibbonControl,

		RibbonDialogBoxLauncher,
		ToolBars,
		ToolBarOrFlyout,
		Menus,
		MenuOrSubMenu,
		QuickProperties,
		RolloverTooltips,
		ShortcutMenus,
		ShortcutMenu,
		KeyboardShortCuts,
		ShortcutKeys,
		ShortcutKey,
		TemporaryOverrides,
		TemporaryOverride,
		DoubleClickActions,
		DoubleClickAction,
        /// <summary>
        /// DoubleClickActionInvalid sits between DoubleClickAction and MouseButtons, so every
        /// member from MouseButtons onward is numbered one higher than it would be without it.
        /// </summary>
        DoubleClickActionInvalid,
		MouseButtons,
		MouseButtonClick,
		LispFiles,
		LispFile,
		Legacy,
		TabletMenus,
		TabletButtons,
		ScreenMenus,
		ImageMenus,
		PartialCUIFiles,
		PartialCUIFile,
		Command,
		NoIcon,
		/// <summary>
		/// DockableWindows heads the run of ESW members that closes the list.
		/// </summary>
		DockableWindows,
		ESWRibbon,
		ESWCommandLine,
		ESWProperties,
		ESWQuickCalc,
		ESWToolPalettes,
		ESWDCCenter,
		ESWLayerPropManager,
		ESWExternalReferences,
		ESWVoiceManager,
		ESWSheetSetManager,
		ESWPointCloudManager,
		ESWMapCatalogueManager,
		ESWMapContentManager,
		ESWInfoPalette,
		ESWDbConnect,
		ESWMarkUp,
		ESWVisualStyleManager,
		ESWDashboard,
		ESWRenderSettings,
		ESWMaterials,
		ESWMaterialEditor,
		ESWDesignFeed,
		ESWLightList,
		ESWSunProperties,
		ESWBlocksPalette
	};
}
