/*
 * Event argument types for the editor's command list, list view sub-items, property bags, button
 * image control, image selector and shortcut key list. Most of them set their values once in a
 * constructor behind private setters, while PropertySpecEventArgs and ImageSelectorEventArgs keep
 * public setters. Several override ToString to give a short text naming the action and its target.
 */
using System;

using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    public class CommandListEventArgs : EventArgs
    {
        #region Constructors
        public CommandListEventArgs(EventAction action, SelectedUidList selected)
        {
            // Selected is stored as given and may be null.
            Action = action;
            Selected = selected;
        }

        public CommandListEventArgs(EventAction action, UidPair uidPair)
        {
            Action = action;
            // A null pair gives a null Selected rather than an empty list, so SelectedSingle and
            // ToString treat it as no selection.
            if (null == uidPair)
            {
                Selected = null;
            }
            else
            {
                Selected = new SelectedUidList();
                Selected.Add(uidPair);
            }
        }

        public CommandListEventArgs(EventAction action)
        {
            Action = action;
            Selected = null;
        }
        #endregion Constructors
        
        #region Properties
        public EventAction Action { get; private set; }

        public SelectedUidList Selected { get; private set; }

        /// <summary>
        /// Returns the first entry of Selected, or null when Selected is null; a list with several
        /// pairs still yields only the first.
        /// </summary>
        public UidPair SelectedSingle
        {
            get
            {
                if (null != Selected)
                    return Selected[0];

                return null;
            }
        }
        #endregion Properties

        #region Methods
        public override string ToString()
        {
            string selection = ((null == Selected) ? "<none>" : Selected.ToString());
            return "Action '" + Action.ToString() + "', Selection '" + selection + "'.";
        }
        #endregion Methods
    }//class

    public class SubItemEventArgs : EventArgs
    {
        public SubItemEventArgs(ListViewItem item, int subItem)
        {
            SubItem = subItem;
            Item = item;
        }

        #region Properties
        public ListViewItem Item { get; private set; }
        public int SubItem { get; private set; } = -1;

        #endregion Properties
    }

    public class PropertySpecEventArgs : EventArgs
    {
        public PropertySpecEventArgs(PropertySpec property, object value, PropertyBag bag)
        {
            Property = property;
            Value = value;
            Bag = bag;
        }

        public PropertySpec Property { get; private set; }

        public PropertyBag Bag { get; private set; }

        /// <summary>
        /// Value and Invalid keep public setters, so a handler that receives these arguments can
        /// replace the value or flag it after construction; Invalid starts false.
        /// </summary>
        public object Value { get; set; }
        public bool Invalid { get; set; }
    }

    public class PropertyEventArgs : EventArgs
    {
        #region Constructors
        public PropertyEventArgs(PropertyEventAction action, CustomizationSection custSection, string uid)
        {
            Action = action;
            // Each construction wraps the section and uid in a new UidPair.
            UidPair = new UidPair(custSection, uid);
        }
        #endregion Constructors

        #region Properties
        public PropertyEventAction Action { get; private set; }
        public UidPair UidPair { get; private set; }
        #endregion Properties

        #region Methods
        public override string ToString()
        {
            return Action.ToString();
        }
        #endregion Methods
    }

    public class ButtonImageControlEventArgs : EventArgs
    {
        #region Constructors
        public ButtonImageControlEventArgs(ButtonControlAction action, string resourceId, 
               object macro, CustomizationSection custSection, 
               bool smallSelected, bool largeSelected)
        {
            Action = action;
            ResourceId = resourceId;
            CustSection = custSection;
            Macro = macro;
            SmallSelected = smallSelected;
            LargeSelected = largeSelected;
        }
        #endregion Constructors

        #region Properties
        public ButtonControlAction Action { get; private set; }
        public string ResourceId { get; private set; }
        public CustomizationSection CustSection { get; private set; }
        public object Macro { get; private set; }
        public bool SmallSelected { get; private set; }
        public bool LargeSelected { get; private set; }
        #endregion Properties

        #region Methods
        public override string ToString()
        {
            // Gives the action name followed by the resource id in brackets, so action A with id
            // img1 gives A[img1].
            return Action.ToString() + "[" + ResourceId + "]";
        }
        #endregion Methods
    }

    public class ImageSelectorEventArgs : EventArgs
    {
        public ImageSelectorEventArgs(int selectedItem)
        {
            SelectedItem = selectedItem;
        }
        public int SelectedItem { get; set; }
    }

    public class ShortcutKeyListEventArgs : EventArgs
    {
        public ShortcutKeyListEventArgs(ShortcutKeyListAction action)
        {
            Action = action;
            // Without a pair, CustSection and Uid both stay null.
            Uid = null;
        }

        public ShortcutKeyListEventArgs(ShortcutKeyListAction action, UidPair uidPair)
        {
            Action = action;
            // uidPair must not be null; dereferencing it here throws when it is.
            CustSection = uidPair.CustSection;
            Uid = uidPair.Uid;
        }

        public ShortcutKeyListAction Action { get; private set; }

        public CustomizationSection CustSection { get; private set; }
        public string Uid { get; private set; }

        #region Methods
        public override string ToString()
        {
            // Enum.GetName gives the action's name, and the uid is appended in brackets only when
            // it is non-empty: A with uid u1 gives A[u1], and A with no uid gives just A.
            string actionAndResource = Enum.GetName(typeof(ShortcutKeyListAction), Action);
            if (null != Uid && 0 < Uid.Length)
                actionAndResource += "[" + Uid + "]";

            return actionAndResource;
        }
        #endregion Methods
    }
}
