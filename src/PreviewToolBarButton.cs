using System.Windows.Controls;
using System.Windows.Media;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The toolbar preview's control for a toolbar button or flyout; an item of unknown kind gets
    /// an empty one. It shows the item's name until it is given an image.
    /// </summary>
    internal class PreviewToolBarButton : Button, IPreviewToolBarItem
    {
        internal PreviewToolBarButton(ToolbarItemBase item)
        {
            ToolbarItem = item;
            Content = item?.Name;
            ToolTip = item?.Name;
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

        /// <summary>
        /// The image the button shows.
        /// </summary>
        internal ImageSource ImageSource
        {
            set { Content = new Image { Source = value, Stretch = Stretch.None }; }
        }
    }
}
