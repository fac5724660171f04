using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The toolbar preview's control for a toolbar control: an empty combo box named after the
    /// control's kind.
    /// </summary>
    internal class PreviewToolBarComboBox : ComboBox, IPreviewToolBarItem
    {
        internal PreviewToolBarComboBox(ToolbarItemBase item)
        {
            ToolbarItem = item;
            Width = 120;
            ToolTip = LocalResources.GetString("IDS_" + (item as ToolbarControl)?.ControlType);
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
