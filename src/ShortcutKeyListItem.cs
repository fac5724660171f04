using System.ComponentModel;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// One row of the keyboard shortcut list: a shortcut key (accelerator) or a temporary override.
    /// </summary>
    internal class ShortcutKeyListItem : IListItem
    {
        private ShortcutKeyListControl.Type mType;
        private ShortcutKeyListControl.Status mStatus;

        /// <summary>
        /// element is the accelerator or temporary override the row shows, uid its element id;
        /// keys is empty (never null) when no key is assigned.
        /// </summary>
        internal ShortcutKeyListItem(CustomizationSection custSection, string uid, object element, ShortcutKeyListControl.Type type, string name, string keys)
        {
            CustSection = custSection;
            Uid = uid;
            Object = element;
            mType = type;
            Name = name;
            Keys = keys;
        }

        public CustomizationSection CustSection { get; private set; }

        public string Uid { get; private set; }

        internal ShortcutKeyListControl.Type ItemType
        {
            get { return mType; }
        }

        internal ShortcutKeyListControl.Status Status
        {
            get { return mStatus; }
        }

        public object Object { get; private set; }

        public string Name { get; set; }

        /// <summary>
        /// The key binding text; entries with equal text compete for the same keys.
        /// </summary>
        public string Keys { get; set; }

        public UidPair UidPair
        {
            get { return new UidPair(CustSection, Uid); }
        }

        public void setStatus(ShortcutKeyListControl.Status status)
        {
            mStatus = status;
        }

        /// <summary>
        /// The clipboard line "name TAB keys" when the row has the given status, or the status is
        /// All; null otherwise, also for a status value that is not defined.
        /// </summary>
        public string ToString(ShortcutKeyListControl.Status status)
        {
            if (status != ShortcutKeyListControl.Status.All && status != mStatus)
            {
                return null;
            }
            return Name + "\t" + Keys;
        }

        /// <summary>
        /// Columns: 0 name, 1 keys, 2 type, 3 status, 4 source (the menu group); type and status
        /// give the texts of their descriptions. The list's columns bind to it.
        /// </summary>
        public string this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return Name;
                    case 1:
                        return Keys;
                    case 2:
                        return TypeDescriptor.GetConverter(typeof(ShortcutKeyListControl.Type)).ConvertToString(mType);
                    case 3:
                        return TypeDescriptor.GetConverter(typeof(ShortcutKeyListControl.Status)).ConvertToString(mStatus);
                    case 4:
                        return CustSection?.MenuGroupName;
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
