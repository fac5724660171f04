// Stand-in for the host: pull-down menus (PopMenu, its items and submenu references), replacing
// the host's menu classes.
using System;
using System.Linq;

namespace EvnoTec.ZaldeLix.Customization
{
    [Serializable]
    public class PopMenuCollection : ModelCollection<PopMenu>
    {
        internal PopMenuCollection(ElementBase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Adds a copy of source (of any file) before target, or at the end; a name or menu alias
        /// the file has already is renamed. The macros and submenus it uses come along.
        /// </summary>
        public PopMenu Clone(PopMenu source, PopMenu target, ref ContainerCloneAction action)
        {
            CustomizationSection section = OwnerElement.CustomizationSection;
            source.importInto(section);
            PopMenu copy = source.copy<PopMenu>();
            copy.Name = nextName(copy.Name);
            if (copy.PopAlias != null && this.Any(m => m.Aliases.Contains(copy.PopAlias)))
            {
                copy.Aliases.Remove(copy.PopAlias);
                copy.Aliases.Insert(0, NextAlias(false));
            }
            return insertBefore(copy, target);
        }

        /// <summary>
        /// A menu alias no menu of the file has: POP and the next number (the editor asks for it
        /// unqualified, without the menu group name).
        /// </summary>
        public string NextAlias(bool qualified)
        {
            int last = 0;
            foreach (PopMenu menu in this)
            {
                foreach (string alias in menu.Aliases)
                {
                    int number;
                    if (alias.StartsWith("POP", StringComparison.OrdinalIgnoreCase) && int.TryParse(alias.Substring(3), out number))
                    {
                        last = Math.Max(last, number);
                    }
                }
            }
            return "POP" + (last + 1);
        }

        /// <summary>
        /// name, or name with the next free number, so no menu of the file has it.
        /// </summary>
        internal string nextName(string name)
        {
            string result = name;
            for (int i = 2; this.Any(m => m.Name == result); i++)
            {
                result = name + " (" + i + ")";
            }
            return result;
        }
    }

    [Serializable]
    public class PopMenu : CustomizationElement
    {
        public PopMenu()
        {
            Aliases = new AliasCollection(this);
            PopMenuItems = new PopMenuItemCollection(this);
        }

        public AliasCollection Aliases { get; }
        public PopMenuItemCollection PopMenuItems { get; }

        public string DisplayName
        {
            get { return Name; }
        }

        /// <summary>
        /// The menu alias (POPn) that puts the menu on the menu bar, or null for a menu that is only
        /// a submenu.
        /// </summary>
        public string PopAlias
        {
            get { return Aliases.FirstOrDefault(a => a.StartsWith("POP", StringComparison.OrdinalIgnoreCase)); }
        }

        public bool TopLevelMenu
        {
            get { return PopAlias != null; }
        }

        /// <summary>
        /// Makes the macros and submenus of this menu available in section.
        /// </summary>
        internal void importInto(CustomizationSection section)
        {
            foreach (PopMenuItemBase item in PopMenuItems)
            {
                item.importInto(section);
            }
        }
    }

    [Serializable]
    public abstract class PopMenuItemBase : CustomizationElement
    {
        internal virtual void importInto(CustomizationSection section)
        {
            importMacroInto(section);
        }
    }

    [Serializable]
    public class PopMenuItem : PopMenuItemBase
    {
        /// <summary>
        /// A new item of parent at index (before insertionElement when index is out of range); a null
        /// macro makes a separator.
        /// </summary>
        public PopMenuItem(MenuMacro macro, string name, PopMenuItemBase insertionElement, PopMenu parent, int index)
        {
            mMacroID = macro?.ElementID;
            Name = macro == null ? "--" : name;
            if (index < 0 || index > parent.PopMenuItems.Count)
            {
                parent.PopMenuItems.insertBefore(this, insertionElement);
            }
            else
            {
                parent.PopMenuItems.Insert(index, this);
            }
        }

        public string MacroID
        {
            get { return mMacroID; }
            set { assign(ref mMacroID, value); }
        }

        public bool IsSeparator
        {
            get { return mMacroID == null; }
        }

        public string DisplayName
        {
            get { return Name; }
        }
    }

    /// <summary>
    /// A submenu: an item that shows another menu of the file.
    /// </summary>
    [Serializable]
    public class PopMenuRef : PopMenuItemBase
    {
        private string mMenuReference;

        public PopMenuRef(PopMenu menu, PopMenu parent, int index)
        {
            mMenuReference = menu.ElementID;
            parent.PopMenuItems.insertAt(this, index);
        }

        /// <summary>
        /// The ElementID of the menu shown.
        /// </summary>
        public string MenuReference
        {
            get { return mMenuReference; }
        }

        internal override void importInto(CustomizationSection section)
        {
            CustomizationSection from = CustomizationSection;
            PopMenu menu = from?.getPopMenu(mMenuReference);
            if (section == null || from == section || menu == null || section.getPopMenu(mMenuReference) != null)
            {
                return;
            }
            menu.importInto(section);
            PopMenu copy = menu.copy<PopMenu>();
            copy.mElementID = menu.ElementID;
            copy.Aliases.Clear();
            section.MenuGroup.PopMenus.Add(copy);
        }
    }

    [Serializable]
    public class PopMenuItemCollection : ModelCollection<PopMenuItemBase>
    {
        internal PopMenuItemCollection(ElementBase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Adds a copy of source (of any file) before target, or at the end.
        /// </summary>
        public CustomizationElement Clone(PopMenuRef source, PopMenuItemBase target)
        {
            return clone(source, target);
        }

        public CustomizationElement Clone(PopMenuItem source, PopMenuItemBase target)
        {
            return clone(source, target);
        }

        private CustomizationElement clone(PopMenuItemBase source, PopMenuItemBase target)
        {
            source.importInto(OwnerElement.CustomizationSection);
            return insertBefore(source.copy<PopMenuItemBase>(), target);
        }
    }
}
