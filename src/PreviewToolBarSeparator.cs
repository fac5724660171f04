using System;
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
    }
}
