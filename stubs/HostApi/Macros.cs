// Stand-in for the host: macro groups and macros (the commands of a customization file),
// replacing the host's MacroGroup, MenuMacro and Macro classes.
using System;
using System.Collections.Specialized;
using System.Windows.Media;

namespace EvnoTec.ZaldeLix.Customization
{
    [Serializable]
    public class MacroGroupCollection : ModelCollection<MacroGroup>
    {
        internal MacroGroupCollection(ElementBase owner)
            : base(owner)
        {
        }
    }

    [Serializable]
    public class MacroGroup : CustomizationElement
    {
        public MacroGroup()
        {
            MenuMacros = new MenuMacroCollection(this);
        }

        public MenuMacroCollection MenuMacros { get; }

        public MenuGroup Parent
        {
            get { return mParent as MenuGroup; }
        }
    }

    [Serializable]
    public class MenuMacroCollection : ModelCollection<MenuMacro>
    {
        internal MenuMacroCollection(ElementBase owner)
            : base(owner)
        {
        }

        public void Remove(int index)
        {
            RemoveAt(index);
        }
    }

    /// <summary>
    /// A command: an element of a macro group that holds the macro's data.
    /// </summary>
    [Serializable]
    public class MenuMacro : CustomizationElement
    {
        internal string mCommand;
        internal StringCollection mTags = new StringCollection();
        [NonSerialized]
        private Macro mMacro;
        [NonSerialized]
        internal string[] mDefaults;

        /// <summary>
        /// The macro's data (name, command, images).
        /// </summary>
        public Macro macro
        {
            get { return mMacro ?? (mMacro = new Macro(this)); }
        }

        public MacroGroup Parent
        {
            get { return mParent as MacroGroup; }
        }

        /// <summary>
        /// Puts the macro back to its values before the first change since the file was loaded.
        /// </summary>
        public void ResetToDefault()
        {
            macro.reset();
        }
    }

    /// <summary>
    /// The data of a menu macro. It is kept by the macro itself; this is a view of it, with no
    /// state of its own, so that it can offer WPF images while the model stays free of WPF.
    /// </summary>
    public class Macro
    {
        private readonly MenuMacro mOwner;

        internal Macro(MenuMacro owner)
        {
            mOwner = owner;
        }

        public CustomizationSection CustomizationSection
        {
            get { return mOwner.CustomizationSection; }
        }

        public string Name
        {
            get { return mOwner.Name; }
            set
            {
                if (mOwner.Name != value)
                {
                    prepForUpdate();
                    mOwner.Name = value;
                    raiseNameChanged();
                }
            }
        }

        public string Command
        {
            get { return mOwner.mCommand; }
            set { prepForUpdate(); mOwner.assign(ref mOwner.mCommand, value); }
        }

        public string SmallImage
        {
            get { return mOwner.SmallImage; }
            set { prepForUpdate(); mOwner.SmallImage = value; }
        }

        public string LargeImage
        {
            get { return mOwner.LargeImage; }
            set { prepForUpdate(); mOwner.LargeImage = value; }
        }

        /// <summary>
        /// Words the macro can be found by.
        /// </summary>
        public StringCollection Tags
        {
            get { return mOwner.mTags; }
            set { mOwner.assign(ref mOwner.mTags, value); }
        }

        public ImageSource SmallImageSource
        {
            get { return PackagedImageSource.Find(CustomizationSection, SmallImage); }
        }

        public ImageSource LargeImageSource
        {
            get { return PackagedImageSource.Find(CustomizationSection, LargeImage); }
        }

        /// <summary>
        /// Keeps the current values as the ones ResetToDefault goes back to, unless values were kept
        /// already.
        /// </summary>
        public void prepForUpdate()
        {
            if (mOwner.mDefaults == null)
            {
                mOwner.mDefaults = new[] { Name, Command, SmallImage, LargeImage };
            }
        }

        internal void reset()
        {
            string[] values = mOwner.mDefaults;
            if (values == null)
            {
                return;
            }
            Name = values[0];
            Command = values[1];
            SmallImage = values[2];
            LargeImage = values[3];
            mOwner.mDefaults = null;
        }

        private void raiseNameChanged()
        {
            CustomizationSection section = CustomizationSection;
            if (section == null)
            {
                return;
            }
            foreach (MenuAccelerator accelerator in section.MenuGroup.Accelerators)
            {
                if (accelerator.MacroID == mOwner.ElementID)
                {
                    section.raiseShortcutKeyChanged(accelerator, ShortcutKeyChangeAction.KeyboardShortcutNameChange);
                }
            }
        }
    }
}
