using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A toolbar entry of a workspace in the workspace tree.
    /// </summary>
    internal class WSToolbarTVItem : CUIItemTVItem
    {
        internal WSToolbarTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }

        /// <summary>
        /// The workspace's entry for the toolbar (its Tag).
        /// </summary>
        internal WorkspaceToolbar WorkspaceToolbar
        {
            get { throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog"); }
        }
    }
}
