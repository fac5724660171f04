using System;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The list inside CommandListControl.
    /// </summary>
    internal class CommandListView : ListView
    {
        /// <summary>
        /// The pairs of the selected rows; never null.
        /// </summary>
        internal SelectedUidList SelectedUids
        {
            get { throw new NotImplementedException("The command list, and find and replace"); }
        }
    }
}
