using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A node of the workspace pane below the workspace: a group, or an element the workspace
    /// holds, with the workspace's entry for it as Tag. While the workspace is customized, an
    /// element's context menu removes it from the workspace.
    /// </summary>
    internal class WSElementTVItem : CUIItemTVItem
    {
        /// <summary>
        /// The menu, toolbar, quick access toolbar or ribbon tab the entry refers to; null for a
        /// group.
        /// </summary>
        private readonly CustomizationElement mElement;

        /// <summary>
        /// A group, labelled with the text of the resource id.
        /// </summary>
        internal WSElementTVItem(CustomizationSection custSection, string resourceId, TreeViewItemType type, TreeViewItemIconType iconType)
            : base(custSection, null, type, iconType, resourceId, true)
        {
        }

        /// <summary>
        /// An element, labelled with its name.
        /// </summary>
        internal WSElementTVItem(CustomizationSection custSection, CustomizationElement entry, CustomizationElement element, TreeViewItemType type, TreeViewItemIconType iconType)
            : base(custSection, entry, type, iconType, Util.ReplaceNewLineWithSpace(element.Name), false)
        {
            mElement = element;
        }

        /// <summary>
        /// The entry removes the element through its node in the customize tree, as unchecking
        /// it there does; it is disabled when that tree does not show the element's check box.
        /// </summary>
        protected override void addContextMenuItems(ContextMenu cm)
        {
            if (mElement == null || true != TreeView?.OverrideContextMenu)
            {
                return;
            }
            CUITVItem node = MainWindow.Instance?.customizeTreeViewControl?.TreeView.FindTreeViewItemByTag(mElement);
            addContextMenuItem(cm, "IDS_RemoveFromWorkspace", (sender, e) => node.setWorkspaceChecked(false), Visibility.Visible == node?.CheckBoxVisibility);
        }
    }
}
