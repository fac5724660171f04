/*
 * A WPF user control that shows shortcut-key entries in a list view, filtered by a type combo box
 * and a status combo box. SetItems hands a ShortcutKeyList to the view, sets the type filter and
 * refreshes. From then on, any change in either combo rebuilds a ShortcutKeyListFilter and calls
 * reinitData. updateItem reacts to shortcut change events by renaming or rekeying the matching
 * entries and scrolling back to them. removeItem deletes a single entry, and the copy button puts
 * the entries for the current status on the clipboard. Combo indices are cast straight to the
 * Status and Type enums, so the combo item order must follow the enum values.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;


namespace EvnoTec.ZaldeLix.Customization {
    public partial class ShortcutKeyListControl : UserControl {

        /// <summary>
        /// The numeric values double as statusComboBox indices: updateShortcutKeyListItems and
        /// copyButtonClick cast SelectedIndex straight to Status, so the combo items must stay in
        /// this order.
        /// </summary>
        [TypeConverter(typeof(EnumDescConverter))]
        public enum Status { 
           [Description("IDS_All")]
           All = 0,
           [Description("IDS_Active")]
           Active = 1,
           [Description("IDS_Noactive")]
           Inactive = 2,
           [Description("IDS_NotAssigned")]
           Unassigned =3
        };
        /// <summary>
        /// The numeric values double as typeComboBox indices, so EndAdding and the filter code rely
        /// on the combo items staying in this order.
        /// </summary>
        [TypeConverter(typeof(EnumDescConverter))]
        public enum Type { 
           [Description("IDS_AllKeys")]
           All = 0,
           [Description("IDS_AcceleratorKey")]
           Accelerator = 1, 
           [Description("IDS_TemporaryOverride")]
           TemporaryOverride=2
          };

        public ShortcutKeyListControl () {
            InitializeComponent ();
            typeLabel.Content = LocalResources.GetString ("ID_CUI3627");
            statusLabel.Content = LocalResources.GetString ("ID_CUI3632");
            statusComboBoxItem1.Content = LocalResources.GetString ("IDS_All");
            statusComboBoxItem2.Content = LocalResources.GetString ("IDS_Active");
            statusComboBoxItem3.Content = LocalResources.GetString ("IDS_Noactive");
            statusComboBoxItem4.Content = LocalResources.GetString ("IDS_NotAssigned");
            typeComboBoxItem1.Content = LocalResources.GetString ("IDS_AllKeys");
            typeComboBoxItem2.Content = LocalResources.GetString ("IDS_AcceleratorKey");
            typeComboBoxItem3.Content = "TemporaryOverride";
            copyButton.Content = LocalResources.GetString ("ID_CUI3637");
            // Giving the status combo a real selection (All, index 0) keeps
            // updateShortcutKeyListItems from bailing out on -1 once items arrive.
            statusComboBox.SelectedIndex = (int)Status.All;
        }

        internal ShortcutKeyListView ListView {
            get {
                return shortcutKeyListView;
            }
        }

        /// <summary>
        /// Null when the list view is absent; every caller below checks for null before use.
        /// </summary>
        private ShortcutKeyList Items {
            get {
                return shortcutKeyListView?.AllItems;
            }
        }

        public bool IsEmpty {
            get {
                return Items == null || Items.Count == 0;
            }
        }

        /// <summary>
        /// Does nothing when the list view is absent; showType both picks the type filter and
        /// decides whether the user may change it.
        /// </summary>
        internal void SetItems (ShortcutKeyList items, Type showType) {
            if (shortcutKeyListView != null) {
                shortcutKeyListView.AllItems = items;
                EndAdding (showType);
            }
        }

        private void EndAdding (Type showType) {
            // Setting SelectedIndex raises SelectionChanged only when the index changes, so the
            // refresh below applies the filter to the new items.
            typeComboBox.SelectedIndex = (int)showType;
            updateShortcutKeyListItems ();

            // Only Type.All leaves the type combo usable; a fixed type locks it so the filter
            // cannot be widened.
            if (showType == Type.All) {
                typeComboBox.IsEnabled = true;
            } else {
                typeComboBox.IsEnabled = false;
            }
        }

        internal void updateShortcutKeyListItems () {
            // Returns early on no items or on a combo without a selection (-1), so no filter is
            // built from an out-of-range enum cast.
            if (Items == null || Items.Count <= 0 || -1 == typeComboBox.SelectedIndex || -1 == statusComboBox.SelectedIndex) {
                return;
            }

            if (shortcutKeyListView != null) {
                ShortcutKeyListFilter newFilter = new ShortcutKeyListFilter ((Type)typeComboBox.SelectedIndex, (Status)statusComboBox.SelectedIndex);
                shortcutKeyListView.reinitData (newFilter);
            }
        }

        public bool ScrollToSingleUid (UidPair uidPair) {
            return shortcutKeyListView.ScrollToSingleUid (uidPair);
        }

        /// <summary>
        /// Checks every entry against the changed element; an entry is updated when it shares the
        /// element's customization section and matches by macro reference (name changes) or by uid
        /// (command or quantity changes).
        /// </summary>
        public void updateItem (object sender, ShortcutKeyChangedEventArgs e) {
            int nCount = Items != null ? Items.Count : 0;

            for (int index = 0; index < nCount; ++index) {
                // If the changed object is not a CustomizationElement the loop ends on its first
                // pass and nothing is updated.
                var shortcutKeyChangedOwner = e.ShortcutKeyChanged as CustomizationElement;

                if (shortcutKeyChangedOwner == null) {
                    break;
                }

                var item = Items[index];

                if (item == null) {
                    continue;
                }

                bool ownerMatch = false;

                // Name changes match on the shared macro reference, so every accelerator that runs
                // the same macro is renamed; a temporary override matches itself.
                if (e.ShortcutKeyAction == ShortcutKeyChangeAction.KeyboardShortcutNameChange) {
                    var itemAccelerator = item.Object as MenuAccelerator;
                    var changedAccelerator = shortcutKeyChangedOwner as MenuAccelerator;

                    // && binds tighter than ||, so this reads as (both are accelerators with the
                    // same macro reference) or (the changed element is no accelerator and the
                    // entry's uid equals its ElementID).
                    if (itemAccelerator != null && changedAccelerator != null &&
                        ((CustomizationReference)itemAccelerator).MenuMacroReference == ((CustomizationReference)changedAccelerator).MenuMacroReference
                        || changedAccelerator == null && item.Uid == ((ElementBase)shortcutKeyChangedOwner).ElementID) {
                        ownerMatch = true;
                    }
                } else if (ShortcutKeyChangeAction.CommandOrQuantityChange == e.ShortcutKeyAction && item.Uid == ((ElementBase)shortcutKeyChangedOwner).ElementID) {
                    ownerMatch = true;
                }

                if (item.CustSection == ((ElementBase)shortcutKeyChangedOwner).CustomizationSection &&
                    ownerMatch) {
                    bool reinitializeData = false;

                    if (e.ShortcutKeyAction == ShortcutKeyChangeAction.KeyboardShortcutNameChange) {
                        reinitializeData = true;
                        item.Name = e.ShortcutKeyChanged.ShortcutName ();
                    } else if (ShortcutKeyChangeAction.CommandOrQuantityChange == e.ShortcutKeyAction) {
                        reinitializeData = true;
                        // A null key from the changed element leaves the entry's existing Keys in
                        // place.
                        if (e.ShortcutKeyChanged.ShortcutKey () != null) {
                            item.Keys = e.ShortcutKeyChanged.ShortcutKey ();
                        }
                    }

                    // Find new location of item and scroll to it
                    if (reinitializeData) {
                        // The current selection is captured before reinitData so it can be
                        // restored when the edited entry cannot be scrolled to.
                        UidPair savedSelection = (shortcutKeyListView.SelectedItem as ShortcutKeyListItem)?.UidPair;
                        shortcutKeyListView.reinitData ();

                        if (ScrollToSingleUid (item.UidPair) == false) {
                            ScrollToSingleUid (savedSelection);
                        }
                    }
                }
            }
        }

        public bool removeItem (CustomizationSection custSection, string uid) {
            bool result = false;
            int nCount = Items != null ? Items.Count : 0;
            // The !result test stops the loop after the first match, so at most one entry is
            // removed; false means no entry had this section and uid.
            for (int i = 0; !result && i < nCount; ++i) {
                ShortcutKeyListItem item = Items [i];
                if (item.CustSection == custSection && item.Uid == uid) {
                    Items.RemoveAt (i);
                    ListView.reinitData ();                    
                    result = true;
                }
            }
            return result;
        }

        private void copyButtonClick (object sender, RoutedEventArgs e) {
            if (Items != null) {
                
                // The selected status is passed to ShortcutKeyList.ToString, which collects each
                // entry's non-empty line for that status.
                int? statusIndex = statusComboBox?.SelectedIndex;
                System.Windows.Clipboard.SetDataObject (Items.ToString ((Status)statusIndex));
            }
        }

        private void statusComboBoxSelectionChanged (object sender, SelectionChangedEventArgs e) {
            // Both combo handlers rebuild the filter from the current selections of both combos,
            // not just the one that changed.
            updateShortcutKeyListItems ();
        }

        private void typeComboBoxSelectionChanged (object sender, SelectionChangedEventArgs e) {
            updateShortcutKeyListItems ();
        }
    }
}
