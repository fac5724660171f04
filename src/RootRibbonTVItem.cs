using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The ribbon node of a file: its tabs and panels.
    /// </summary>
    internal class RootRibbonTVItem : CUIContainerTVItem
    {
        /// <summary>
        /// The panels, taken out of view while a workspace is customized.
        /// </summary>
        private readonly ArrayList mHiddenItems = new ArrayList();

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

        /// <summary>
        /// Each tab gets its check box; the panels, which a workspace does not hold, are hidden.
        /// This node has no check box.
        /// </summary>
        internal void EnterCustomizeWorkspaceMode(Workspace workspace)
        {
            foreach (CUITVItem item in Items)
            {
                if (item is RibbonTabTVItem)
                {
                    item.enterCustomizeWorkspace(workspace);
                }
                else
                {
                    mHiddenItems.Add(item);
                }
            }
            foreach (CUITVItem item in mHiddenItems)
            {
                Items.Remove(item);
            }
        }

        /// <summary>
        /// The panels come back after the tabs, where initChildItems puts them.
        /// </summary>
        internal void ExitCustomizeWorkspaceMode()
        {
            foreach (CUITVItem item in Items)
            {
                item.exitCustomizeWorkspace();
            }
            foreach (CUITVItem item in mHiddenItems)
            {
                Items.Add(item);
            }
            mHiddenItems.Clear();
        }
    }
}
