// Stand-in for the host: one customization file (CustomizationSection) and its package of
// images, replacing the host's file object. A file is saved in the stand-in's own format: the
// menu group, the partial file list and the package, written with BinaryFormatter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// One customization file. It is an ElementBase only so that it has a CustomizationSection
    /// property (itself), as elements do.
    /// </summary>
    public class CustomizationSection : ElementBase
    {
        public const string EXTENSION_OPC = ".cuix";

        private MenuGroup mMenuGroup;
        private List<string> mPartialFiles = new List<string>();
        private MenuPackage mPackage = new MenuPackage();
        private List<CustomizationSection> mPartials = new List<CustomizationSection>();
        private string mFileName;
        private CustomizationSection mParentCUI;

        /// <summary>
        /// Raised on every change to the file's content; the sender is the section.
        /// </summary>
        public event EventHandler Modified;

        public event EventHandler<ShortcutKeyChangedEventArgs> ShortcutKeyChanged;

        /// <summary>
        /// An empty section that belongs to no file.
        /// </summary>
        public CustomizationSection()
        {
            mMenuGroup = new MenuGroup(this, "");
        }

        /// <summary>
        /// Loads the file and the partial files it lists. A path that does not exist yet gives an
        /// empty section whose menu group is named after the file, with the four click groups
        /// (click, Shift, Ctrl and Ctrl+Shift) that every file has.
        /// </summary>
        public CustomizationSection(string fileName)
            : this(fileName, null)
        {
        }

        private CustomizationSection(string fileName, CustomizationSection parent)
        {
            mFileName = Path.GetFullPath(fileName);
            mParentCUI = parent;
            if (!File.Exists(mFileName))
            {
                mMenuGroup = new MenuGroup(this, groupNameFor(mFileName));
                for (int number = 1; number <= 4; number++)
                {
                    mMenuGroup.MouseButtons.Add(new ButtonGroup { Number = number });
                }
                IsModified = false;
                return;
            }
            ReadOnly = (File.GetAttributes(mFileName) & FileAttributes.ReadOnly) != 0;
            object[] content;
            using (FileStream stream = File.OpenRead(mFileName))
            {
                content = (object[])new BinaryFormatter().Deserialize(stream);
            }
            mMenuGroup = (MenuGroup)content[0];
            mMenuGroup.mSection = this;
            mPartialFiles = (List<string>)content[1];
            mPackage = (MenuPackage)content[2];
            foreach (ObjectType objectType in mMenuGroup.descendants().OfType<ObjectType>().Where(t => !(t is ObjectSubtype)))
            {
                objectType.registerClass();
            }
            if (parent == null)
            {
                foreach (string partialFile in mPartialFiles)
                {
                    string path = Path.Combine(Path.GetDirectoryName(mFileName), partialFile);
                    if (File.Exists(path))
                    {
                        mPartials.Add(new CustomizationSection(path, this));
                    }
                }
            }
        }

        #region File

        /// <summary>
        /// Full path of the file; null for a section that belongs to no file.
        /// </summary>
        public string CUIFileName
        {
            get { return mFileName; }
        }

        public string CUIFileBaseName
        {
            get { return Path.GetFileNameWithoutExtension(mFileName); }
        }

        public bool ReadOnly { get; }

        public bool IsModified { get; private set; }

        /// <summary>
        /// The main file of a partial file; null for a main file.
        /// </summary>
        public CustomizationSection ParentCUI
        {
            get { return mParentCUI; }
        }

        internal override CustomizationSection findSection()
        {
            return this;
        }

        public void Save()
        {
            SaveAs(mFileName);
        }

        public void SaveAs(string fileName)
        {
            string path = Path.GetFullPath(fileName);
            using (FileStream stream = File.Create(path))
            {
                new BinaryFormatter().Serialize(stream, new object[] { mMenuGroup, mPartialFiles, mPackage });
            }
            mFileName = path;
            IsModified = false;
        }

        public ICollection getPartialCUIs()
        {
            return mPartials.AsReadOnly();
        }

        /// <summary>
        /// The main file of this file (itself for a main file) and the partial files it lists.
        /// </summary>
        internal IEnumerable<CustomizationSection> loadedFiles()
        {
            CustomizationSection main = mParentCUI ?? this;
            return new[] { main }.Concat(main.mPartials);
        }

        /// <summary>
        /// The loaded partial file of that menu group name, or null.
        /// </summary>
        public CustomizationSection getPartialCUI(string menuGroupName)
        {
            return mPartials.FirstOrDefault(s => s.MenuGroupName == menuGroupName);
        }

        /// <summary>
        /// Lists a partial file in this main file and loads it (an empty one when the path does not
        /// exist yet); returns the partial section.
        /// </summary>
        public CustomizationSection AddPartialMenuFile(string fileName)
        {
            CustomizationSection partial = new CustomizationSection(fileName, this);
            mPartialFiles.Add(relativePath(partial.CUIFileName));
            mPartials.Add(partial);
            setModified();
            return partial;
        }

        /// <summary>
        /// Loads a listed partial file again from its path, in its place in the list; this main
        /// file is not modified. Returns the partial section loaded.
        /// </summary>
        public CustomizationSection ReloadPartialMenuFile(CustomizationSection partial)
        {
            CustomizationSection reloaded = new CustomizationSection(partial.CUIFileName, this);
            mPartials[mPartials.IndexOf(partial)] = reloaded;
            partial.mParentCUI = null;
            return reloaded;
        }

        private string relativePath(string path)
        {
            string directory = Path.GetDirectoryName(mFileName ?? path) + Path.DirectorySeparatorChar;
            return path.StartsWith(directory, StringComparison.OrdinalIgnoreCase) ? path.Substring(directory.Length) : path;
        }

        private static string groupNameFor(string fileName)
        {
            return Path.GetFileNameWithoutExtension(fileName).Trim().ToUpper().Replace(" ", "_");
        }

        public MenuPackage GetCUI()
        {
            return mPackage;
        }

        #endregion

        #region Content

        public MenuGroup MenuGroup
        {
            get { return mMenuGroup; }
        }

        public virtual string MenuGroupName
        {
            get { return mMenuGroup.Name; }
        }

        public WorkspaceCollection Workspaces
        {
            get { return mMenuGroup.Workspaces; }
        }

        /// <summary>
        /// Any element of the file by its id, or null.
        /// </summary>
        public object getMenuObj(string uid)
        {
            return mMenuGroup.descendants().FirstOrDefault(e => e.ElementID == uid);
        }

        public MenuMacro getMenuMacro(string uid)
        {
            foreach (MacroGroup group in mMenuGroup.MacroGroups)
            {
                foreach (MenuMacro macro in group.MenuMacros)
                {
                    if (macro.ElementID == uid)
                    {
                        return macro;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The elements that run the macro of that id.
        /// </summary>
        public ArrayList getListRefMacro(string elementId)
        {
            return new ArrayList(mMenuGroup.descendants().OfType<CustomizationElement>().Where(e => e.mMacroID == elementId).ToList());
        }

        public Macro getMacroForToolbarButton(ToolbarButton button)
        {
            return button?.MenuMacroReference?.macro;
        }

        /// <summary>
        /// The menu of that id, or null.
        /// </summary>
        public PopMenu getPopMenu(string menuReference)
        {
            return mMenuGroup.PopMenus.FirstOrDefault(m => m.ElementID == menuReference);
        }

        /// <summary>
        /// A new empty menu at the end of the file's menus; topLevel gives it a menu alias.
        /// </summary>
        public PopMenu CreatePopMenu(bool topLevel)
        {
            PopMenu menu = new PopMenu();
            menu.Name = mMenuGroup.PopMenus.nextName("Menu");
            if (topLevel)
            {
                menu.Aliases.Add(mMenuGroup.PopMenus.NextAlias(false));
            }
            mMenuGroup.PopMenus.Add(menu);
            return menu;
        }

        /// <summary>
        /// Clears the macro a mouse button runs.
        /// </summary>
        public void BlankButtonItem(ButtonItem item)
        {
            item.MacroID = null;
        }

        /// <summary>
        /// Copies a macro of another file into this file's first macro group, under the same id,
        /// unless this file has a macro of that id already.
        /// </summary>
        internal void importMacro(MenuMacro macro)
        {
            if (macro != null && getMenuMacro(macro.ElementID) == null)
            {
                CloneMenuMacro(macro, false);
            }
        }

        /// <summary>
        /// Adds a copy of a macro (of any file) to this file's first macro group, made when the file
        /// has none: under the source's id, or with newId under an id of its own.
        /// </summary>
        public MenuMacro CloneMenuMacro(MenuMacro source, bool newId)
        {
            if (mMenuGroup.MacroGroups.Count == 0)
            {
                mMenuGroup.MacroGroups.Add(new MacroGroup { Name = mMenuGroup.Name });
            }
            MenuMacro copy = source.copy<MenuMacro>();
            if (!newId)
            {
                copy.mElementID = source.ElementID;
            }
            mMenuGroup.MacroGroups[0].MenuMacros.Add(copy);
            return copy;
        }

        #endregion

        internal void setModified()
        {
            IsModified = true;
            Modified?.Invoke(this, EventArgs.Empty);
        }

        internal void raiseShortcutKeyChanged(IShortcut shortcut, ShortcutKeyChangeAction action)
        {
            ShortcutKeyChanged?.Invoke(this, new ShortcutKeyChangedEventArgs(shortcut, action));
        }

        internal static object deepCopy(object graph)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, graph);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }
    }

    /// <summary>
    /// The images packaged inside a customization file, by name.
    /// </summary>
    [Serializable]
    public class MenuPackage
    {
        [Serializable]
        public class ImageInfo
        {
            /// <summary>
            /// The image file's bytes (any format the image decoders read).
            /// </summary>
            public byte[] Bitmap { get; set; }
        }

        public Dictionary<string, ImageInfo> PackagedImages { get; } = new Dictionary<string, ImageInfo>();
    }
}
