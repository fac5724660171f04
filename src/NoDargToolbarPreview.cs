using System;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A toolbar preview without drag and drop, shown under the workspace tree for the selected
    /// workspace toolbar.
    /// </summary>
    public class NoDargToolbarPreview : UserControl
    {
        /// <summary>
        /// The toolbar to preview; UpdatePreview shows it.
        /// </summary>
        internal Toolbar Toolbar { get; set; }

        /// <summary>
        /// Rebuilds the preview from Toolbar.
        /// </summary>
        internal void UpdatePreview()
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }
    }
}
