// Stand-in for the host: keyboard shortcuts (MenuAccelerator) and the event a section raises
// when one changes, replacing the host's shortcut classes.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A key combination that runs a macro.
    /// </summary>
    [Serializable]
    public class MenuAccelerator : CustomizationReference
    {
        private string mKeys;

        /// <summary>
        /// The keys as text, e.g. "CTRL+SHIFT+S".
        /// </summary>
        public string Keys
        {
            get { return mKeys; }
            set
            {
                if (mKeys != value)
                {
                    assign(ref mKeys, value);
                    CustomizationSection?.raiseShortcutKeyChanged(this, ShortcutKeyChangeAction.CommandOrQuantityChange);
                }
            }
        }

        public string ShortcutName()
        {
            return MenuMacroReference?.macro.Name;
        }

        public string ShortcutKey()
        {
            return mKeys;
        }
    }

    public enum ShortcutKeyChangeAction
    {
        KeyboardShortcutNameChange,
        CommandOrQuantityChange
    }

    public class ShortcutKeyChangedEventArgs : EventArgs
    {
        public ShortcutKeyChangedEventArgs(MenuAccelerator shortcut, ShortcutKeyChangeAction action)
        {
            ShortcutKeyChanged = shortcut;
            ShortcutKeyAction = action;
        }

        public MenuAccelerator ShortcutKeyChanged { get; }
        public ShortcutKeyChangeAction ShortcutKeyAction { get; }
    }
}
