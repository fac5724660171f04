using System;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The ribbon panel preview pane.
    /// </summary>
    public class RibbonPanelPreviewControl : UserControl
    {
        /// <summary>
        /// The panel shown.
        /// </summary>
        internal EvnoTec.Windows.RibbonPanel PreviewPanel { get; private set; }

        /// <summary>
        /// True when the preview no longer matches its panel.
        /// </summary>
        internal bool IsDirty
        {
            get { throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders"); }
        }

        /// <summary>
        /// Builds the preview of the panel.
        /// </summary>
        internal void InitPreviewPanel(EvnoTec.Windows.RibbonPanel panel, MainWindow owner)
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }

        /// <summary>
        /// Rebuilds the current preview, for example after an image changed.
        /// </summary>
        internal void UpdatePreview()
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }

        /// <summary>
        /// Shows the preview already built.
        /// </summary>
        internal void ShowPreview()
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }
    }
}
