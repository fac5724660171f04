namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A partial file under the main file's PartialCUIFilesTVItem; it shows its file's parts as the
    /// main file node does.
    /// </summary>
    internal class PartialCUIFileTVItem : MainCUIFileTVItem
    {
        /// <summary>
        /// The tag is the section, so the node shows the file's properties and its restore and
        /// reset entries name the file.
        /// </summary>
        internal PartialCUIFileTVItem(CustomizationSection custSection)
            : base(custSection, TreeViewItemType.PartialCUIFile, TreeViewItemIconType.PartialCUIFile)
        {
            Tag = custSection;
        }
    }
}
