// Stand-in for the host: the base of the customization model (elements, owned collections, the
// menu group that holds a file's content), replacing the host's customization element classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Base of every model object. Parent links are not saved; they are set again after loading.
    /// Ids are generated and unique in any section.
    /// </summary>
    [Serializable]
    public abstract class ElementBase
    {
        internal string mElementID = newId();
        [NonSerialized]
        internal ElementBase mParent;
        /// <summary>
        /// The collections and single child elements this element owns, for parent links and walks.
        /// </summary>
        internal List<object> mChildren = new List<object>();

        public string ElementID
        {
            get { return mElementID; }
        }

        public CustomizationSection CustomizationSection
        {
            get { return findSection(); }
        }

        internal virtual CustomizationSection findSection()
        {
            return mParent?.findSection();
        }

        public void SetIsModified()
        {
            CustomizationSection?.setModified();
        }

        internal static string newId()
        {
            return "ID_" + Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Assigns a property value; a change marks the section modified. True on a change.
        /// </summary>
        internal bool assign<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            SetIsModified();
            return true;
        }

        /// <summary>
        /// Makes child a single owned child of this element and returns it.
        /// </summary>
        internal T adopt<T>(T child) where T : ElementBase
        {
            child.mParent = this;
            mChildren.Add(child);
            return child;
        }

        /// <summary>
        /// Every element below this one, depth first.
        /// </summary>
        internal IEnumerable<ElementBase> descendants()
        {
            foreach (object child in mChildren)
            {
                IEnumerable items = child is ElementBase ? new object[] { child } : child as IEnumerable;
                foreach (object item in items)
                {
                    ElementBase element = item as ElementBase;
                    if (element != null)
                    {
                        yield return element;
                        foreach (ElementBase below in element.descendants())
                        {
                            yield return below;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A deep copy with new ids, not attached to any owner.
        /// </summary>
        internal T copy<T>() where T : ElementBase
        {
            T result = (T)CustomizationSection.deepCopy(this);
            result.mElementID = newId();
            foreach (ElementBase element in result.descendants())
            {
                element.mElementID = newId();
            }
            return result;
        }

        [OnDeserialized]
        private void relink(StreamingContext context)
        {
            foreach (object child in mChildren)
            {
                if (child is ElementBase)
                {
                    ((ElementBase)child).mParent = this;
                }
                else
                {
                    ((IModelCollection)child).setOwner(this);
                }
            }
        }
    }

    internal interface IModelCollection
    {
        void setOwner(ElementBase owner);
    }

    /// <summary>
    /// A list owned by an element: its elements get the owner as parent, and every change marks
    /// the section modified. It is a non-generic IList as well, for the editor's reordering.
    /// </summary>
    [Serializable]
    public class ModelCollection<T> : Collection<T>, IModelCollection
    {
        [NonSerialized]
        private ElementBase mOwner;

        internal ModelCollection(ElementBase owner)
        {
            mOwner = owner;
            owner.mChildren.Add(this);
        }

        internal ElementBase OwnerElement
        {
            get { return mOwner; }
        }

        void IModelCollection.setOwner(ElementBase owner)
        {
            mOwner = owner;
            foreach (T item in this)
            {
                attach(item);
            }
        }

        public void InsertRange(int index, ICollection items)
        {
            foreach (T item in items)
            {
                Insert(index++, item);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            attach(item);
            base.InsertItem(index, item);
            mOwner.SetIsModified();
        }

        protected override void SetItem(int index, T item)
        {
            attach(item);
            base.SetItem(index, item);
            mOwner.SetIsModified();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            mOwner.SetIsModified();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            mOwner.SetIsModified();
        }

        /// <summary>
        /// Inserts item before target, or at the end when target is not in the list.
        /// </summary>
        internal T insertBefore(T item, T target)
        {
            int index = target == null ? -1 : IndexOf(target);
            Insert(index < 0 ? Count : index, item);
            return item;
        }

        /// <summary>
        /// Inserts item at index; an index out of range appends.
        /// </summary>
        internal T insertAt(T item, int index)
        {
            Insert(index < 0 || index > Count ? Count : index, item);
            return item;
        }

        private void attach(T item)
        {
            ElementBase element = item as ElementBase;
            if (element != null)
            {
                element.mParent = mOwner;
            }
        }
    }

    [Serializable]
    public class CustomizationElement : ElementBase
    {
        /// <summary>
        /// The macro an element that runs one refers to, by its ElementID.
        /// </summary>
        internal string mMacroID;
        private string mName;
        private string mSmallImage;
        private string mLargeImage;

        public virtual string Name
        {
            get { return mName; }
            set { assign(ref mName, value); }
        }

        /// <summary>
        /// Image names, looked up among the images packaged in the file.
        /// </summary>
        public string SmallImage
        {
            get { return mSmallImage; }
            set { assign(ref mSmallImage, value); }
        }

        public string LargeImage
        {
            get { return mLargeImage; }
            set { assign(ref mLargeImage, value); }
        }

        internal MenuMacro ReferencedMacro
        {
            get { return CustomizationSection?.getMenuMacro(mMacroID); }
        }

        /// <summary>
        /// Makes the macro this element refers to available in section, the one the element goes to.
        /// </summary>
        internal void importMacroInto(CustomizationSection section)
        {
            CustomizationSection from = CustomizationSection;
            if (section != null && from != null && from != section && mMacroID != null)
            {
                section.importMacro(from.getMenuMacro(mMacroID));
            }
        }

        /// <summary>
        /// Sets the keys of a shortcut (this is an IShortcut); a change is told to the section's
        /// listeners.
        /// </summary>
        internal void assignKeys(ref string keys, string value)
        {
            if (assign(ref keys, value))
            {
                CustomizationSection?.raiseShortcutKeyChanged((IShortcut)this, ShortcutKeyChangeAction.CommandOrQuantityChange);
            }
        }
    }

    /// <summary>
    /// An element that runs a macro.
    /// </summary>
    [Serializable]
    public class CustomizationReference : CustomizationElement
    {
        public string MacroID
        {
            get { return mMacroID; }
            set
            {
                // A shortcut key goes by its macro's name, so another macro renames it.
                if (assign(ref mMacroID, value) && this is MenuAccelerator)
                {
                    CustomizationSection?.raiseShortcutKeyChanged((MenuAccelerator)this, ShortcutKeyChangeAction.KeyboardShortcutNameChange);
                }
            }
        }

        public MenuMacro MenuMacroReference
        {
            get { return ReferencedMacro; }
        }
    }

    /// <summary>
    /// Names an element goes by (aliases).
    /// </summary>
    [Serializable]
    public class AliasCollection : ModelCollection<string>
    {
        internal AliasCollection(ElementBase owner)
            : base(owner)
        {
        }
    }

    /// <summary>
    /// The LISP files a file loads, by path.
    /// </summary>
    [Serializable]
    public class LspFileCollection : ModelCollection<string>
    {
        internal LspFileCollection(ElementBase owner)
            : base(owner)
        {
        }
    }

    /// <summary>
    /// What a container clone does when the target already holds one of the same name: Rename
    /// gives the copy a free name.
    /// </summary>
    public enum ContainerCloneAction
    {
        Rename
    }

    /// <summary>
    /// An element that names a menu group by its name.
    /// </summary>
    internal interface IMenuGroupReference
    {
        string MenuGroup { get; set; }
    }

    /// <summary>
    /// The content of one customization file.
    /// </summary>
    [Serializable]
    public class MenuGroup : ElementBase
    {
        public enum ItemsCollection
        {
            General,
            MacroGroups,
            LispFiles
        }

        [NonSerialized]
        internal CustomizationSection mSection;
        private string mName;

        internal MenuGroup(CustomizationSection section, string name)
        {
            mSection = section;
            mName = name;
            MacroGroups = new MacroGroupCollection(this);
            PopMenus = new PopMenuCollection(this);
            Toolbars = new ToolbarCollection(this);
            ToolPanels = new ToolPanelCollection(this);
            DashboardPanelSet = adopt(new PanelSet());
            RibbonRoot = adopt(new RibbonRoot());
            MouseButtons = new ButtonGroupCollection(this);
            Accelerators = new ModelCollection<MenuAccelerator>(this);
            TemporaryOverrides = new ModelCollection<TemporaryOverride>(this);
            QuickPropertiesObjectTypes = new ObjectTypeCollection(this);
            RolloverTooltipObjectTypes = new ObjectTypeCollection(this);
            LispFiles = new LspFileCollection(this);
            Workspaces = new WorkspaceCollection(this);
        }

        internal override CustomizationSection findSection()
        {
            return mSection;
        }

        /// <summary>
        /// The group's name; a rename carries to the references of the loaded files that name the
        /// old one.
        /// </summary>
        public string Name
        {
            get { return mName; }
            set
            {
                string old = mName;
                if (assign(ref mName, value))
                {
                    IEnumerable<IMenuGroupReference> references = mSection.loadedFiles().SelectMany(s => s.MenuGroup.descendants()).OfType<IMenuGroupReference>();
                    foreach (IMenuGroupReference reference in references.Where(r => r.MenuGroup == old).ToList())
                    {
                        reference.MenuGroup = value;
                    }
                }
            }
        }

        public MacroGroupCollection MacroGroups { get; }
        public PopMenuCollection PopMenus { get; }
        public ToolbarCollection Toolbars { get; }
        public ToolPanelCollection ToolPanels { get; }
        public PanelSet DashboardPanelSet { get; }
        public RibbonRoot RibbonRoot { get; }
        public ButtonGroupCollection MouseButtons { get; }
        public ModelCollection<MenuAccelerator> Accelerators { get; }
        public ModelCollection<TemporaryOverride> TemporaryOverrides { get; }
        public ObjectTypeCollection QuickPropertiesObjectTypes { get; }
        public ObjectTypeCollection RolloverTooltipObjectTypes { get; }
        public LspFileCollection LispFiles { get; }
        internal WorkspaceCollection Workspaces { get; }

        /// <summary>
        /// Marks the file modified after a change to one part of it.
        /// </summary>
        public void SetModifiedItems(ItemsCollection items)
        {
            SetIsModified();
        }
    }
}
