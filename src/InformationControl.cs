using System;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The information pane: a title and a description of the selected node.
    /// </summary>
    public class InformationControl : UserControl
    {
        internal string Title
        {
            set { throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders"); }
        }

        internal string Description
        {
            set { throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders"); }
        }
    }
}
