// Stand-in for the host: keyboard shortcuts (MenuAccelerator, TemporaryOverride) and the event a
// section raises when one changes, replacing the host's shortcut classes.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// An element that a key combination is assigned to.
    /// </summary>
    public interface IShortcut
    {
        string ShortcutName();
        string ShortcutKey();
    }

    /// <summary>
    /// A key combination that runs a macro; it goes by the macro's name.
    /// </summary>
    [Serializable]
    public class MenuAccelerator : CustomizationReference, IShortcut
    {
        private string mKeys;

        /// <summary>
        /// The keys as text, e.g. "CTRL+SHIFT+S".
        /// </summary>
        public string Keys
        {
            get { return mKeys; }
            set { assignKeys(ref mKeys, value); }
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

    /// <summary>
    /// A key combination that changes a setting while it is held down.
    /// </summary>
    [Serializable]
    public class TemporaryOverride : CustomizationElement, IShortcut
    {
        private string mKeys;

        public override string Name
        {
            get { return base.Name; }
            set
            {
                if (base.Name != value)
                {
                    base.Name = value;
                    CustomizationSection?.raiseShortcutKeyChanged(this, ShortcutKeyChangeAction.KeyboardShortcutNameChange);
                }
            }
        }

        /// <summary>
        /// The keys as text, e.g. "SHIFT+A".
        /// </summary>
        public string Keys
        {
            get { return mKeys; }
            set { assignKeys(ref mKeys, value); }
        }

        public string ShortcutName()
        {
            return Name;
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
        public ShortcutKeyChangedEventArgs(IShortcut shortcut, ShortcutKeyChangeAction action)
        {
            ShortcutKeyChanged = shortcut;
            ShortcutKeyAction = action;
        }

        public IShortcut ShortcutKeyChanged { get; }
        public ShortcutKeyChangeAction ShortcutKeyAction { get; }
    }
}
