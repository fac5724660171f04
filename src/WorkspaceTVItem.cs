using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A workspace node; from it the workspace is customized.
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
            get { throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog"); }
        }
    }
}
