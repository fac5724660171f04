/*
 * A WPF user control that shows one workspace as a tree in a MultiSelectTreeView and sends the
 * first selected element's properties to the main window's property control. initWorkspaceTreeView
 * builds the tree and records the item; reinitWorkspaceTreeView rebuilds it, keeping top-level
 * expansion by position and reselecting items by tag. The toggle button's bool Tag holds what its
 * next click does: true enters customize mode through MainWindow, false exits it. Entering
 * attaches a second selection handler that previews a selected workspace toolbar; exiting detaches
 * it and hides the preview, so the two calls must alternate.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
	/// <summary>
	/// Interaction logic for WorkspaceTreeViewControl.xaml
	/// </summary>
	public partial class WorkspaceTreeViewControl : UserControl
	{
		/// <summary>
		/// Set only at the end of initWorkspaceTreeView, so an early return there keeps the
		/// previous item.
		/// </summary>
		public WorkspaceTVItem WorkspaceTVItem { get; private set; }

		/// <summary>
		/// InitializeComponent creates multiSelectTreeView, so this is null until the constructor
		/// has called it.
		/// </summary>
		internal MultiSelectTreeView TreeView {
            get { return multiSelectTreeView; }
        }

		public WorkspaceTreeViewControl()
		{
			InitializeComponent();
			// Attached once for the control's lifetime, so the property control follows the
			// selection in normal and customize mode alike.
			TreeView.SelectedItemChanged += new
				RoutedPropertyChangedEventHandler<object>(this.workspaceTreeViewSelectedItemChanged);
		}

		public void initWorkspaceTreeView(WorkspaceTVItem workspaceTVItem)
		{
			// Returning here leaves the old tree and toggle button untouched.
			if (TreeView == null || workspaceTVItem == null)
				return;
			// Clear the tree
			TreeView.Clear();

			// Update the toggle button
			updateToggleButton(false, workspaceTVItem.CUIFile);
			
			TreeView.init(null, MultiSelectTreeView.TreeViewMode.Workspace, workspaceTVItem.Workspace);
			WorkspaceTVItem = workspaceTVItem;
		}

        public void reinitWorkspaceTreeView(WorkspaceTVItem workspaceTVItem, ArrayList checkedTagItems)
        {
            if (TreeView?.FirstItem?.Items == null || workspaceTVItem == null || checkedTagItems == null)
                return;
            // Expansion is matched by position, not by item: with old flags [true, false, true],
            // the first and third rebuilt children are expanded and a fourth new child keeps its
            // default.
            var states = new bool[TreeView.FirstItem.Items.Count];
            var i = 0;
            foreach (CUITVItem item in TreeView.FirstItem.Items)
                states[i++] = item.IsExpanded;
  
            TreeView.init(null, MultiSelectTreeView.TreeViewMode.Workspace, workspaceTVItem.Workspace);
            i = 0;
            foreach (CUITVItem item in TreeView.FirstItem.Items)
            {
                // The bounds check comes first so the index never passes the saved count; i
                // advances only while in range.
                if (i < states.Length && states[i++])
                    item.IsExpanded = true;
            }

            // The rebuild replaced the old items, so each tag is looked up in the new tree; tags
            // with no match are skipped, and an empty list can reach SelectItems.
            if (checkedTagItems.Count > 0)
            {
                var checkedItems = new ArrayList();
                foreach (var tag in checkedTagItems)
                {
                    var treeViewItem = TreeView.FindTreeViewItemByTag(tag);
                    if (null != treeViewItem) checkedItems.Add(treeViewItem);
                }

                TreeView.SelectItems(checkedItems);
            }
        }

        private void customizeWorkspaceButtonClick(object sender, RoutedEventArgs e)
        {
            // Tag is the bool set by updateToggleButton: true asks to enter customize mode, false
            // to exit.
            if (!(bool)customizeWorkspaceButton.Tag)
                MainWindow.Instance?.ExitCustomizeWorkspaceMode();
            else
                MainWindow.Instance?.EnterCustomizeWorkspaceMode();
            e.Handled = true;
        }

        private void updateToggleButton(bool isCustomizing, CustomizationSection custSection)
        {
            //If the workspace is read only, then customize workspace togglebutton should be disabled. 
            if (customizeWorkspaceButton == null)
                return;
            // A null section counts as writable, since null compared with true is false; this is
            // why ExitCustomizeWorkspaceMode's null re-enables the button.
            if (custSection?.ReadOnly == true)
            {
                customizeWorkspaceButton.IsEnabled = false;
                // Returning here leaves Content, Tag and IsChecked at their previous values.
                return;
            }
            else if (!customizeWorkspaceButton.IsEnabled)
            {
                customizeWorkspaceButton.IsEnabled = true;
            }

            if (isCustomizing)
            {
                customizeWorkspaceButton.Content = LocalResources.GetString("ID_CUI3494");
                // Tag false makes the next click exit customize mode.
                customizeWorkspaceButton.Tag = false;
                customizeWorkspaceButton.IsChecked = true;
            }
            else
            {
                customizeWorkspaceButton.Content = LocalResources.GetString("ID_CUI3407");
                customizeWorkspaceButton.Tag = true;
                customizeWorkspaceButton.IsChecked = false;
            }
        }

        public void EnterCustomizeWorkspaceMode(WorkspaceTVItem workspaceTVItem)
        {
            if (TreeView == null)
                return;
            // Takes the workspace from the item's Tag; a Tag that is not a Workspace gives null
            // here.
            TreeView.init(null, MultiSelectTreeView.TreeViewMode.Workspace, workspaceTVItem.Tag as Workspace);
            TreeView.OverrideItemForeground = true;
            TreeView.OverrideContextMenu = true;
            // Each call adds one more subscription, so calling this twice before exiting makes the
            // preview handler run twice per selection.
            TreeView.SelectedItemChanged += SelectedItemChangedWhenCustomizingWorkspace;
            updateToggleButton(true, workspaceTVItem.CUIFile);
        }

        public void ExitCustomizeWorkspaceMode()
        {
            if (TreeView == null)
                return;
            this.toolbarPreview.Visibility = Visibility.Collapsed;
            updateToggleButton(false, null);
            TreeView.OverrideItemForeground = false;
            TreeView.OverrideContextMenu = false;
            // Removes one subscription only; the tree is not rebuilt, so its content stays as
            // customize mode left it.
            TreeView.SelectedItemChanged -= SelectedItemChangedWhenCustomizingWorkspace;

        }

        internal void handleTreeViewItemSelected()
        {
            // Null arguments are fine because the handler reads only TreeView state.
            this.workspaceTreeViewSelectedItemChanged(null, null);
        }

        private void workspaceTreeViewSelectedItemChanged(object sender,
            RoutedPropertyChangedEventArgs<object> e)
        {
            if (TreeView == null || MainWindow.Instance?.propertyControl == null)
                return;
            // Cleared first, so an empty selection or a tag that is not a CustomizationElement
            // leaves the property control empty.
            MainWindow.Instance.propertyControl.Clear();

            if (TreeView.SelectedItems?.Count>0)
            {

                // Only the first selected item's properties are shown when several are selected.
                var cuiItem = TreeView.SelectedItems[0] as CUITVItem;
                if (cuiItem?.Tag!=null)
                {
                    object tag = cuiItem.Tag;
                    if (tag is CustomizationElement)
                    {
                        var customElem = tag as CustomizationElement;
                        MainWindow.Instance.propertyControl.SetProperties(customElem, cuiItem);
                    }
                }
            }
        }

        private void SelectedItemChangedWhenCustomizingWorkspace(object sender,
           RoutedPropertyChangedEventArgs<object> e)
        {
            if (TreeView == null)
                return;
            if (TreeView.SelectedItems?.Count > 0)
            {
                var treeViewItem = TreeView.SelectedItems[0] as CUITVItem;
                if (treeViewItem == null)
                    return;
                if (treeViewItem is WSToolbarTVItem)
                {
                    string toolbarId = (treeViewItem as WSToolbarTVItem).WorkspaceToolbar?.ToolbarId;
                    string menuGroupName = (treeViewItem as WSToolbarTVItem).WorkspaceToolbar?.MenuGroup;
                    // Returning here leaves the preview as it was.
                    if (string.IsNullOrEmpty(menuGroupName) || string.IsNullOrEmpty(toolbarId))
                        return;
                    ToolbarCollection toolbarCollection = null;
                    // The main CUI file is checked first; in the partial documents loop there is
                    // no break, so the last matching document wins.
                    if (Document.MainCuiFile?.MenuGroupName == menuGroupName)
                    {
                        toolbarCollection = Document.MainCuiFile.MenuGroup.Toolbars;
                    }
                    else
                    {
                        foreach (Document document in Document.PartialDocuments)
                        {
                            if (document?.CUIFile?.MenuGroupName == menuGroupName)
                            {
                                toolbarCollection = document.CUIFile.MenuGroup.Toolbars;
                            }
                        }
                    }

                    // When no toolbar is found the method ends without changing the preview's
                    // visibility.
                    Toolbar toolbar = (null == toolbarCollection) ? null : toolbarCollection.FindToolbarWithUID(toolbarId);
                    if (toolbar != null)
                    {
                        this.toolbarPreview.Visibility = Visibility.Visible;
                        this.toolbarPreview.Toolbar = toolbar;
                        this.toolbarPreview.UpdatePreview();
                        return;
                    }
                }
                else
                {
                    // Any selection that is not a workspace toolbar hides the preview.
                    this.toolbarPreview.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
