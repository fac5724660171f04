using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The list of ShortcutKeyListControl: the rows of AllItems that pass the current filter,
    /// sorted by the column whose header was clicked last (in AllItems order until then).
    /// </summary>
    public class ShortcutKeyListView : ListView
    {
        /// <summary>
        /// Headers of the columns, in the order of ShortcutKeyListItem's column indexer.
        /// </summary>
        private static readonly string[] mColumnHeaderIds = { "IDS_ShortcutName", "IDS_ShortcutKeys", "IDS_ShortcutType", "IDS_ShortcutStatus", "IDS_ShortcutSource" };

        private ShortcutKeyList mAllItems;
        private ShortcutKeyListFilter mFilter = new ShortcutKeyListFilter(ShortcutKeyListControl.Type.All, ShortcutKeyListControl.Status.All);
        private int mSortColumn = -1;
        private bool mSortAscending;

        /// <summary>
        /// Set while the view selects a row itself, which raises no Selected.
        /// </summary>
        private bool mSelectingQuietly;

        public ShortcutKeyListView()
        {
            SelectionMode = SelectionMode.Single;
            GridView gridView = new GridView();
            for (int i = 0; i < mColumnHeaderIds.Length; i++)
            {
                gridView.Columns.Add(new GridViewColumn
                {
                    Header = LocalResources.GetString(mColumnHeaderIds[i]),
                    DisplayMemberBinding = new Binding("[" + i + "]")
                });
            }
            View = gridView;
            AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(columnHeaderClicked));
        }

        /// <summary>
        /// Raised when a row is selected, updated or deleted, with the row's section and uid.
        /// </summary>
        public event ShortcutKeyListEventHandler OnEvent;

        /// <summary>
        /// Every row, unfiltered, in load order (which decides the statuses); setting it shows its
        /// rows with the current filter.
        /// </summary>
        internal ShortcutKeyList AllItems
        {
            get { return mAllItems; }
            set
            {
                mAllItems = value;
                showRows();
            }
        }

        /// <summary>
        /// Keeps the filter and shows the rows of AllItems that pass it.
        /// </summary>
        internal void reinitData(ShortcutKeyListFilter filter)
        {
            mFilter = filter;
            showRows();
        }

        /// <summary>
        /// Shows the rows again with the current filter after a row changed or left, and reports
        /// the selected row, if it is still shown, as updated.
        /// </summary>
        internal void reinitData()
        {
            showRows();
            ShortcutKeyListItem selected = SelectedItem as ShortcutKeyListItem;
            if (selected != null)
            {
                raiseEvent(ShortcutKeyListAction.Update, selected);
            }
        }

        /// <summary>
        /// Selects and shows the row of that pair; false when none has it or the pair is null.
        /// </summary>
        internal bool ScrollToSingleUid(UidPair uidPair)
        {
            foreach (ShortcutKeyListItem item in Items)
            {
                if (item.UidPair == uidPair)
                {
                    mSelectingQuietly = true;
                    SelectedItem = item;
                    mSelectingQuietly = false;
                    ScrollIntoView(item);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Refreshes the statuses, then shows the rows that pass the filter, sorted, keeping the
        /// selected row selected.
        /// </summary>
        private void showRows()
        {
            UidPair selected = (SelectedItem as ShortcutKeyListItem)?.UidPair;
            ShortcutKeyList rows = new ShortcutKeyList();
            if (mAllItems != null)
            {
                mAllItems.setItemStatus();
                foreach (ShortcutKeyListItem item in mAllItems)
                {
                    if (mFilter.matches(item))
                    {
                        rows.Add(item);
                    }
                }
            }
            if (mSortColumn >= 0)
            {
                rows.Sort(mSortColumn, mSortAscending);
            }
            ItemsSource = rows;
            ScrollToSingleUid(selected);
        }

        /// <summary>
        /// Sorts by the clicked column, ascending first, then the other way on each further click.
        /// </summary>
        private void columnHeaderClicked(object sender, RoutedEventArgs e)
        {
            GridViewColumn column = (e.OriginalSource as GridViewColumnHeader)?.Column;
            if (column == null)
            {
                return;
            }
            int index = ((GridView)View).Columns.IndexOf(column);
            mSortAscending = index != mSortColumn || !mSortAscending;
            mSortColumn = index;
            showRows();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ShortcutKeyListItem selected = SelectedItem as ShortcutKeyListItem;
            if (!mSelectingQuietly && selected != null)
            {
                raiseEvent(ShortcutKeyListAction.Selected, selected);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            ShortcutKeyListItem selected = SelectedItem as ShortcutKeyListItem;
            if (e.Key == Key.Delete && selected != null)
            {
                raiseEvent(ShortcutKeyListAction.Delete, selected);
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        private void raiseEvent(ShortcutKeyListAction action, ShortcutKeyListItem item)
        {
            OnEvent?.Invoke(this, new ShortcutKeyListEventArgs(action, item.UidPair));
        }
    }
}
