using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A ribbon element: an item of a panel, a row or a quick access toolbar, and the base of the
    /// nodes of tabs, panels, quick access toolbars and split buttons. A container shows its items.
    /// </summary>
    internal class RibbonItemTVItem : CUIContainerTVItem
    {
        internal RibbonItemTVItem(RibbonItem ribbonItem, CustomizationSection custSection)
            : this(ribbonItem, custSection, TreeViewItemType.RibbonItem, TreeViewItemIconType.Command)
        {
        }

        protected RibbonItemTVItem(RibbonItem ribbonItem, CustomizationSection custSection, TreeViewItemType type, TreeViewItemIconType iconType)
            : base(custSection, ribbonItem, type, iconType, null, false)
        {
            UpdateLabel();
        }

        /// <summary>
        /// The element's name, else the name of the command it runs, else the text of its kind
        /// (IDS_ and the class name, for example IDS_RibbonRow).
        /// </summary>
        internal override void UpdateLabel()
        {
            RibbonItem ribbonItem = (RibbonItem)Tag;
            string name = ribbonItem.Name ?? ribbonItem.GetMenuMacro()?.macro?.Name;
            Header = Util.ReplaceNewLineWithSpace(name ?? LocalResources.GetString("IDS_" + ribbonItem.GetType().Name));
        }

        internal override void initChildItems()
        {
            RibbonContainer container = Tag as RibbonContainer;
            if (container != null)
            {
                addRibbonItems(this, container.Items);
            }
        }

        /// <summary>
        /// Adds a node with its children under parent for each item: split buttons and panel
        /// references get their own node classes.
        /// </summary>
        internal static void addRibbonItems(CUITVItem parent, IEnumerable<RibbonItem> ribbonItems)
        {
            foreach (RibbonItem ribbonItem in ribbonItems)
            {
                CUITVItem item;
                if (ribbonItem is RibbonSplitButton)
                {
                    item = new RibbonSplitButtonTVItem((RibbonSplitButton)ribbonItem, parent.CUIFile);
                }
                else if (ribbonItem is RibbonPanelSourceReference)
                {
                    item = new RibbonPanelSourceReferenceTVItem((RibbonPanelSourceReference)ribbonItem, parent.CUIFile);
                }
                else
                {
                    item = new RibbonItemTVItem(ribbonItem, parent.CUIFile);
                }
                parent.Items.Add(item);
                item.initChildItems();
            }
        }
    }
}
