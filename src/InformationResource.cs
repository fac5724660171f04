using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The information text of a tree node, by the node's kind.
    /// </summary>
    internal class InformationResource
    {
        internal InformationResource(CUITVItem node)
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }

        /// <summary>
        /// True when the node has information text; such nodes show the information pane.
        /// </summary>
        internal bool HasInformation { get; private set; }

        internal string Title { get; private set; }

        internal string Description { get; private set; }
    }
}
