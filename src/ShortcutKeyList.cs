/*
 * A typed list of shortcut-key entries built on CollectionBase. It can classify every entry's
 * status by its key string, sort the entries by a column, and dump the entries as text for one
 * status. setItemStatus gives each distinct key string a single Active owner.
 */
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    internal class ShortcutKeyList : CollectionBase
    {
        public ShortcutKeyListItem this[int index]
        {
            get { return ( ShortcutKeyListItem ) List[ index ]; }
            set { List[ index ] = value; }
        }

        public void Add( ShortcutKeyListItem item )
        {
            List.Add( item );
        }

        public void setItemStatus()
        {
            int cnt = List.Count;

            Hashtable activeBindings = new Hashtable(cnt);

            // Walking from the end means the last entry with a given Keys string becomes Active
            // and earlier ones become Inactive; e.g. entries 0 and 2 both "CTRL+K" leave 2 Active
            // and 0 Inactive.
            for (int i=cnt-1; i >= 0; --i)
            {
                var item = this[i];

                if (item == null) { continue; }

                // An entry with null or empty Keys is Unassigned.
                if (string.IsNullOrEmpty(item.Keys))
                {
                    item.setStatus(ShortcutKeyListControl.Status.Unassigned);
                }
                else if (! activeBindings.ContainsKey(item.Keys))
                {
                    item.setStatus(ShortcutKeyListControl.Status.Active);
                    activeBindings.Add(item.Keys, 1);
                }
                else
                {
                    item.setStatus(ShortcutKeyListControl.Status.Inactive);
                }
            }
        }

        internal void Sort(int column, bool ascending)
        {
            // Lists with fewer than two entries are left untouched.
            if (List.Count >= 2)
            {
                ListItemComparer comparer = new ListItemComparer(column, ascending);
                // Sorting InnerList directly reorders the entries without going through
                // CollectionBase's List wrapper and its change hooks.
                InnerList.Sort(comparer);
            }
        }

        /// <summary>
        /// Joins each non-null entry's non-empty line for the given status, each ending in CRLF;
        /// the result is an empty string when no entry produces a line.
        /// </summary>
        public string ToString(ShortcutKeyListControl.Status status)
        {
            string retVal = string.Empty;
            for (int i = 0; i < Count; i++)
            {
                string line = this[i]?.ToString(status);
                if (!string.IsNullOrEmpty(line))
                {
                    retVal += line + "\r\n";
                }
            }
            return retVal;
        }
    }
}
