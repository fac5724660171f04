namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// One entry of a node class's DropPermissionInfos table: where a dragged node of the given
    /// class may be dropped relative to a node of the declaring class.
    /// </summary>
    public class DropPermissionInfo
    {
        public DropPermissionInfo(System.Type treeViewItemType, AllowedDropLocation location)
        {
            TreeViewItemType = treeViewItemType;
            Location = location;
        }

        /// <summary>
        /// Class of the dragged node.
        /// </summary>
        internal System.Type TreeViewItemType { get; private set; }

        internal AllowedDropLocation Location { get; private set; }
    }
}
