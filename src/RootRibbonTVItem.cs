using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The ribbon node of a file: its tabs and panels.
    /// </summary>
    internal class RootRibbonTVItem : CUIContainerTVItem
    {
        internal RootRibbonTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }

        /// <summary>
        /// The file's tabs, then its panels.
        /// </summary>
        internal override void initChildItems()
        {
            RibbonRoot ribbonRoot = (RibbonRoot)Tag;
            foreach (RibbonTabSource tab in ribbonRoot.RibbonTabSources)
            {
                Items.Add(new RibbonTabTVItem(tab, CUIFile));
            }
            foreach (RibbonPanelSource panel in ribbonRoot.RibbonPanelSources)
            {
                Items.Add(new RibbonPanelSourceTVItem(panel, CUIFile));
            }
            foreach (CUITVItem item in Items)
            {
                item.initChildItems();
            }
        }

        internal void EnterCustomizeWorkspaceMode(Workspace workspace)
        {
            throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
        }

        internal void ExitCustomizeWorkspaceMode()
        {
            throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
        }
    }
}
