using System;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The property pane: the editable properties of the selected element or file.
    /// </summary>
    public class PropertyControl : UserControl
    {
        /// <summary>
        /// Raised for the pane's actions, for example ResetDefaults with the macro's uid.
        /// </summary>
        public event PropertyEventHandler EventHandler;

        /// <summary>
        /// Shows the element's properties; node, when given, is the tree node that shows it.
        /// </summary>
        internal void SetProperties(CustomizationElement element, CUITVItem node)
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }

        /// <summary>
        /// Shows the properties of a whole customization file.
        /// </summary>
        internal void SetCustomizationSectionProperties(CustomizationSection custSection, CUITVItem node)
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }

        internal void Clear()
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }

        /// <summary>
        /// Reads the shown values again.
        /// </summary>
        internal void Refresh()
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }

        /// <summary>
        /// Marks the element whose property an editor changed as modified and shows the new value.
        /// </summary>
        internal static void MarkDirtyAndUpdate()
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }

        /// <summary>
        /// Handler of a workspace toolbar's change event: shows the changed values.
        /// </summary>
        internal void wSToolbarChangedRefresh(object sender, EventArgs e)
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }
    }
}
