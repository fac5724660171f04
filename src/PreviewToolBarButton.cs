using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The toolbar preview's control for a toolbar button or flyout; an item of unknown kind gets
    /// an empty one.
    /// </summary>
    internal class PreviewToolBarButton : Button, IPreviewToolBarItem
    {
        internal PreviewToolBarButton(ToolbarItemBase item)
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }

        public ToolbarItemBase ToolbarItem { get; private set; }

        /// <summary>
        /// The toolbar that holds ToolbarItem.
        /// </summary>
        public Toolbar Toolbar
        {
            get { throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders"); }
        }

        public bool IsSelected { get; set; }

        public InsertionMarker InsertionMarker { get; set; }

        /// <summary>
        /// The image the button shows.
        /// </summary>
        internal ImageSource ImageSource
        {
            set { throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders"); }
        }
    }
}
