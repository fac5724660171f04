namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A partial file under the main file's PartialCUIFilesTVItem; it shows its file's parts as the
    /// main file node does.
    /// </summary>
    internal class PartialCUIFileTVItem : MainCUIFileTVItem
    {
        internal PartialCUIFileTVItem(CustomizationSection custSection)
            : base(custSection, TreeViewItemType.PartialCUIFile, TreeViewItemIconType.PartialCUIFile)
        {
        }
    }
}
