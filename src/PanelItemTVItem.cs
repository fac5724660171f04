/*
 * Tree view leaf for a button in a tool panel or flyout, labelled with the button's name with
 * newlines turned into spaces. Drag-over, command-list drops and reordering are all passed to the
 * parent node. The context menu offers new panels, rows, flyouts and separators placed relative to
 * this item.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    internal class PanelItemTVItem : CUIItemTVItem
    {
        internal ToolbarButton ToolbarButton
        {
            get
            {
                return Tag as ToolbarButton;
            }
        }

        /// <summary>
        /// Walks up through every ancestor, so a button inside a flyout still finds the row around
        /// it; returns null when no row encloses it.
        /// </summary>
        internal PanelRowTVItem ParentRowItem
        {
            get
            {
                for (var parent = Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is PanelRowTVItem)
                        return (PanelRowTVItem)parent;
                }
                return null;
            }
        }

        /// <summary>
        /// Lets subclasses choose their own type, icon and label; unlike the public constructor, it
        /// does not call UpdateLabel.
        /// </summary>
        protected PanelItemTVItem(CustomizationSection custSection, object tag, TreeViewItemType treeViewItemType, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
                : base(custSection, tag, treeViewItemType, iconType, labelOrResourceId, isResourceId)
        {

        }

        public PanelItemTVItem(ToolbarButton toolbarButton, CustomizationSection custSection)
            : base(custSection, toolbarButton, TreeViewItemType.PanelItem, TreeViewItemIconType.Command, null, false)
        {
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            this.Header = Util.ReplaceNewLineWithSpace(ToolbarButton?.Name);
        }

        internal override void TVItemDragOver(System.Windows.DragEventArgs e, System.Windows.DragDropEffects initialEffects)
        {
            Parent.TVItemDragOver(e, initialEffects);
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            return parentHandleCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        internal override System.Windows.Controls.ItemCollection OnReorderingItems(System.Collections.ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(System.Windows.Controls.ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0010", new System.Windows.RoutedEventHandler(commandNewPanel));
            addEditContextMenuItem(cm, "ID_MENU0011", new System.Windows.RoutedEventHandler(commandNewRow));
            // A new flyout is offered only when this item sits directly in a row and editing is
            // enabled.
            addContextMenuItem(cm, "ID_MENU0019", new System.Windows.RoutedEventHandler(commandNewFlyout), Parent is PanelRowTVItem && IsEditEnable);
            addEditContextMenuItem(cm, "ID_MENU0002", new System.Windows.RoutedEventHandler(commandNewPanelItemSeparator));
            addContextMenuRenameRemove(cm, null, new System.Windows.RoutedEventHandler(commandRemove), true, true);
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        protected virtual void commandNewRow(object sender, System.EventArgs e)
        {
            ParentRowItem.insertNewRow(sender, e);
        }

        protected virtual void commandNewFlyout(object sender, System.EventArgs e)
        {
            // The flyout is added relative to this item in the parent, and afterNew runs only when
            // one was created.
            addPanelFlyout(Parent, this)?.afterNew(false, true);
        }

        protected virtual void commandNewPanelItemSeparator(object sender, System.EventArgs e)
        {
            addPanelItemSeparator(Parent, this);
        }

        protected override bool OnRemoveElement()
        {
            // A flyout node's Tag is its ToolbarFlyout, so for a button inside a flyout the owning
            // panel is the one the flyout references.
            ToolPanel toolPanel = Parent.Tag as ToolPanel; 
            PanelFlyoutTVItem parentFlyout = Parent as PanelFlyoutTVItem;
            if(parentFlyout != null)
            {
                toolPanel = parentFlyout.ToolPanel;
            }
            // Returns false without change when no panel is found, the tag is null or the button
            // is not in the panel.
            if (toolPanel != null && Tag != null)
            {
                if (toolPanel.ToolbarItems.Contains(ToolbarButton))
                {
                    toolPanel.ToolbarItems.Remove(ToolbarButton);
                    return true;
                }
                return false;
            }
            return false;
        }
    }
}
