using System;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The list of ShortcutKeyListControl: the rows of AllItems that pass the current filter.
    /// </summary>
    public class ShortcutKeyListView : ListView
    {
        /// <summary>
        /// Raised when a row is selected, updated or deleted, with the row's section and uid.
        /// </summary>
        public event ShortcutKeyListEventHandler OnEvent;

        /// <summary>
        /// Every row, unfiltered.
        /// </summary>
        internal ShortcutKeyList AllItems
        {
            get { throw new NotImplementedException("The keyboard shortcuts list"); }
            set { throw new NotImplementedException("The keyboard shortcuts list"); }
        }

        /// <summary>
        /// Keeps the filter and shows the rows of AllItems that pass it.
        /// </summary>
        internal void reinitData(ShortcutKeyListFilter filter)
        {
            throw new NotImplementedException("The keyboard shortcuts list");
        }

        /// <summary>
        /// Shows the rows again with the current filter.
        /// </summary>
        internal void reinitData()
        {
            throw new NotImplementedException("The keyboard shortcuts list");
        }

        /// <summary>
        /// Selects and shows the row of that pair; false when none has it or the pair is null.
        /// </summary>
        internal bool ScrollToSingleUid(UidPair uidPair)
        {
            throw new NotImplementedException("The keyboard shortcuts list");
        }
    }
}
