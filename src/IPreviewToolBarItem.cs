namespace EvnoTec.ZaldeLix.Customization
{   //Interface for the preview toolbar items
    /// <summary>
    /// Item shown in the toolbar preview, exposing its source toolbar and drag state.
    /// </summary>
    internal interface IPreviewToolBarItem
    {
        ToolbarItemBase ToolbarItem { get; }
        Toolbar Toolbar { get; }
        bool IsSelected { get; set; }
        InsertionMarker InsertionMarker { get; set; }
    }
	
	//Insertion markers set when while dragging
    internal enum InsertionMarker
    {
        /// <summary>
        /// Side of the item where a dragged item will be inserted.
        /// </summary>
        None, Left, Right
    }
}
