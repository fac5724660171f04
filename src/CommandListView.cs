using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The list inside CommandListControl: the rows of its CommandList (the ItemsSource) that pass
    /// the filter; a click on a column header sorts the rows by that column.
    /// </summary>
    internal class CommandListView : ListView
    {
        private int mSortColumn = -1;
        private bool mAscending;

        public CommandListView()
        {
            AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(columnHeaderClick));
        }

        /// <summary>
        /// The pairs of the selected rows; never null.
        /// </summary>
        internal SelectedUidList SelectedUids
        {
            get
            {
                SelectedUidList uids = new SelectedUidList();
                foreach (CommandListItem item in SelectedItems)
                {
                    uids.Add(item.UidPair);
                }
                return uids;
            }
        }

        /// <summary>
        /// A second click on the same column reverses the order.
        /// </summary>
        private void columnHeaderClick(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
            CommandList commandList = ItemsSource as CommandList;
            if (header?.Column == null || commandList == null)
            {
                return;
            }
            int column = ((GridView)View).Columns.IndexOf(header.Column);
            mAscending = column != mSortColumn || !mAscending;
            mSortColumn = column;
            commandList.Sort(column, mAscending);
            Items.Refresh();
        }
    }
}
