using System.Collections;
using System.Globalization;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Orders list rows (IListItem) by the text of one column, ignoring case; descending when not
    /// ascending.
    /// </summary>
    internal class ListItemComparer : IComparer
    {
        private int mColumn;
        private bool mAscending;

        internal ListItemComparer(int column, bool ascending)
        {
            mColumn = column;
            mAscending = ascending;
        }

        /// <summary>
        /// A row that is null or not an IListItem counts as having no text.
        /// </summary>
        public int Compare(object x, object y)
        {
            string textX = (x as IListItem)?[mColumn];
            string textY = (y as IListItem)?[mColumn];
            int result = string.Compare(textX, textY, true, CultureInfo.CurrentCulture);
            return mAscending ? result : -result;
        }
    }
}
