// Stand-in for the host: mouse button groups and the other elements that run a macro (button,
// double click action, image menu item), replacing the host's classes of those.
using System;
using System.Collections;
using System.Linq;

namespace EvnoTec.ZaldeLix.Customization
{
    [Serializable]
    public class ButtonGroupCollection : ModelCollection<ButtonGroup>
    {
        internal ButtonGroupCollection(ElementBase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// The click group of that number (1 click, 2 Shift, 3 Ctrl, 4 Ctrl+Shift), or null.
        /// </summary>
        public ButtonGroup GetGroupByNumber(int number)
        {
            return this.FirstOrDefault(g => g.Number == number);
        }

        /// <summary>
        /// The groups that are none of the four click groups.
        /// </summary>
        public ArrayList GetCustomGroups()
        {
            return new ArrayList(this.Where(g => g.Number < 1 || g.Number > 4).ToList());
        }
    }

    [Serializable]
    public class ButtonGroup : CustomizationElement
    {
        private int mNumber;

        public ButtonGroup()
        {
            Aliases = new AliasCollection(this);
            ButtonItems = new ModelCollection<ButtonItem>(this);
        }

        public int Number
        {
            get { return mNumber; }
            set { assign(ref mNumber, value); }
        }

        public AliasCollection Aliases { get; }
        public ModelCollection<ButtonItem> ButtonItems { get; }
    }

    [Serializable]
    public class ButtonItem : CustomizationReference
    {
        /// <summary>
        /// A blank button at the end of group.
        /// </summary>
        public ButtonItem(ButtonGroup group)
        {
            group.ButtonItems.Add(this);
        }

        /// <summary>
        /// A button of group at index (out of range appends) that runs macro.
        /// </summary>
        public ButtonItem(ButtonGroup group, MenuMacro macro, int index)
        {
            mMacroID = macro?.ElementID;
            group.ButtonItems.insertAt(this, index);
        }

        /// <summary>
        /// True when the button runs no macro.
        /// </summary>
        public bool BlankLine
        {
            get { return string.IsNullOrEmpty(MacroID); }
        }
    }

    [Serializable]
    public class DoubleClickCmd : CustomizationReference
    {
    }

    [Serializable]
    public class ImageMenuItem : CustomizationReference
    {
    }
}
