namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The node of the main file that holds its partial files.
    /// </summary>
    internal class PartialCUIFilesTVItem : CUIContainerTVItem
    {
        internal PartialCUIFilesTVItem(CustomizationSection custSection, object tag, TreeViewItemType type, TreeViewItemIconType iconType, string labelOrResourceId, bool isResourceId)
            : base(custSection, tag, type, iconType, labelOrResourceId, isResourceId)
        {
        }

        /// <summary>
        /// One node per partial file the main file lists, with the file's parts.
        /// </summary>
        internal override void initChildItems()
        {
            foreach (CustomizationSection partial in CUIFile.getPartialCUIs())
            {
                PartialCUIFileTVItem item = new PartialCUIFileTVItem(partial);
                Items.Add(item);
                item.initChildItems();
            }
        }
    }
}
