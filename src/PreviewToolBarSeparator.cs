using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The toolbar preview's control for a toolbar separator.
    /// </summary>
    internal class PreviewToolBarSeparator : Separator, IPreviewToolBarItem
    {
        internal PreviewToolBarSeparator(ToolbarItemBase item)
        {
            ToolbarItem = item;
            // A toolbar styles only plain separators; this one asks for the same style.
            SetResourceReference(StyleProperty, ToolBar.SeparatorStyleKey);
        }

        public ToolbarItemBase ToolbarItem { get; private set; }

        /// <summary>
        /// The toolbar that holds ToolbarItem.
        /// </summary>
        public Toolbar Toolbar
        {
            get { return ToolbarItem?.Parent; }
        }

        public bool IsSelected { get; set; }

        public InsertionMarker InsertionMarker { get; set; }
    }
}
