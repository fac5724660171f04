using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A toolbar preview without drag and drop, shown under the workspace tree for the selected
    /// workspace toolbar. It holds a ToolbarPreviewControl, whose clicks then only highlight.
    /// </summary>
    public class NoDargToolbarPreview : UserControl
    {
        private readonly ToolbarPreviewControl mPreview = new ToolbarPreviewControl();

        public NoDargToolbarPreview()
        {
            Content = mPreview;
        }

        /// <summary>
        /// The toolbar to preview; UpdatePreview shows it.
        /// </summary>
        internal Toolbar Toolbar { get; set; }

        /// <summary>
        /// Rebuilds the preview from Toolbar; the previous toolbar's title handler is removed first.
        /// </summary>
        internal void UpdatePreview()
        {
            mPreview.PreviewExit();
            mPreview.PreviewInit(Toolbar);
        }
    }
}
