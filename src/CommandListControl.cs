using System;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The command list pane: the commands of the loaded files, filtered by the command type combo
    /// box.
    /// </summary>
    public class CommandListControl : UserControl
    {
        /// <summary>
        /// Raised with sender = this control for the list's actions (New, Delete, Rename, Reset,
        /// Find, Replace, Selected, DoubleClick).
        /// </summary>
        public event CommandListChangedHandler EventHandler;

        /// <summary>
        /// Every row loaded, shown or not; null before the list is filled.
        /// </summary>
        internal CommandList CommandItems { get; private set; }

        internal CommandListView ListView
        {
            get { throw new NotImplementedException("The command list, and find and replace"); }
        }

        internal CommandTypeComoBox commandTypeComoBox
        {
            get { throw new NotImplementedException("The command list, and find and replace"); }
        }

        /// <summary>
        /// Shows the list's empty state.
        /// </summary>
        internal void EnterEmptyMode()
        {
            throw new NotImplementedException("The command list, and find and replace");
        }

        /// <summary>
        /// Selects and shows the single row of that pair; false when no row has it.
        /// </summary>
        internal bool ScrollToSingleUid(UidPair uidPair)
        {
            throw new NotImplementedException("The command list, and find and replace");
        }

        /// <summary>
        /// Removes the rows of these pairs.
        /// </summary>
        internal void Remove(SelectedUidList uids)
        {
            throw new NotImplementedException("The command list, and find and replace");
        }

        /// <summary>
        /// The row of that pair, or null.
        /// </summary>
        internal CommandListItem getItemByUid(UidPair uidPair)
        {
            throw new NotImplementedException("The command list, and find and replace");
        }

        /// <summary>
        /// Refreshes the row that shows this macro.
        /// </summary>
        internal void updateItem(Macro macro)
        {
            throw new NotImplementedException("The command list, and find and replace");
        }
    }
}
