// Stand-in for the host: toolbars and their items, the dashboard's tool panels and panels,
// replacing the host's toolbar and panel classes.
using System;
using System.Linq;

namespace EvnoTec.ZaldeLix.Customization
{
    [Serializable]
    public class ToolbarCollection : ModelCollection<Toolbar>
    {
        internal ToolbarCollection(ElementBase owner)
            : base(owner)
        {
        }

        public MenuGroup Owner
        {
            get { return OwnerElement as MenuGroup; }
        }

        public Toolbar FindToolbarWithAlias(string alias)
        {
            return this.FirstOrDefault(t => t.Aliases.Contains(alias));
        }

        public Toolbar FindToolbarWithUID(string id)
        {
            return this.FirstOrDefault(t => t.ElementID == id);
        }
    }

    [Serializable]
    public class Toolbar : CustomizationElement
    {
        [field: NonSerialized]
        public event EventHandler<ToolbarNameChangedEventArgs> ToolbarNameChanged;

        public Toolbar()
        {
            Aliases = new AliasCollection(this);
            ToolbarItems = new ToolbarItemCollection(this);
        }

        public AliasCollection Aliases { get; }
        public ToolbarItemCollection ToolbarItems { get; }

        public override string Name
        {
            get { return base.Name; }
            set
            {
                if (base.Name != value)
                {
                    base.Name = value;
                    ToolbarNameChanged?.Invoke(this, new ToolbarNameChangedEventArgs(this));
                }
            }
        }
    }

    public class ToolbarNameChangedEventArgs : EventArgs
    {
        public ToolbarNameChangedEventArgs(Toolbar toolbar)
        {
            ToolbarChanged = toolbar;
        }

        public Toolbar ToolbarChanged { get; }
    }

    /// <summary>
    /// The items of a toolbar or a tool panel.
    /// </summary>
    [Serializable]
    public class ToolbarItemCollection : ModelCollection<ToolbarItemBase>
    {
        internal ToolbarItemCollection(ElementBase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Adds a copy of source (of any file) before target, or at the end.
        /// </summary>
        public CustomizationElement Clone(ToolbarButton source, ToolbarItemBase target)
        {
            source.importMacroInto(OwnerElement.CustomizationSection);
            return insertBefore(source.copy<ToolbarButton>(), target);
        }
    }

    [Serializable]
    public abstract class ToolbarItemBase : CustomizationElement
    {
        /// <summary>
        /// The toolbar that holds the item; null for an item of a tool panel.
        /// </summary>
        public Toolbar Parent
        {
            get { return mParent as Toolbar; }
        }
    }

    [Serializable]
    public class ToolbarButton : ToolbarItemBase
    {
        /// <summary>
        /// A new button of parent at index (out of range appends) that runs the macro of macroId; a
        /// null macroId makes a separator, a null name shows the macro's name.
        /// </summary>
        public ToolbarButton(string macroId, string name, ToolPanel parent, int index)
        {
            mMacroID = macroId;
            Name = name;
            parent.ToolbarItems.insertAt(this, index);
        }

        /// <summary>
        /// The same on a toolbar.
        /// </summary>
        public ToolbarButton(string macroId, string name, Toolbar parent, int index)
        {
            mMacroID = macroId;
            Name = name;
            parent.ToolbarItems.insertAt(this, index);
        }

        public override string Name
        {
            get { return base.Name ?? ReferencedMacro?.macro.Name; }
            set { base.Name = value; }
        }

        public string MacroID
        {
            get { return mMacroID; }
            set { assign(ref mMacroID, value); }
        }

        public MenuMacro MenuMacroReference
        {
            get { return ReferencedMacro; }
        }

        public bool IsSeparator
        {
            get { return mMacroID == null; }
        }
    }

    /// <summary>
    /// A button that opens another toolbar (or tool panel) of a menu group. The stand-in keeps the
    /// target's alias unqualified, so ToolbarReference and UnqualifiedAlias are the same.
    /// </summary>
    [Serializable]
    public class ToolbarFlyout : ToolbarItemBase, IMenuGroupReference
    {
        private string mMenuGroup;
        private string mAlias;
        private bool mUseOwnIcon;

        public string FlyoutName
        {
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// The menu group name of the target.
        /// </summary>
        public string MenuGroup
        {
            get { return mMenuGroup; }
            set { assign(ref mMenuGroup, value); }
        }

        public string ToolbarReference
        {
            get { return mAlias; }
            set { assign(ref mAlias, value); }
        }

        public string UnqualifiedAlias
        {
            get { return mAlias; }
        }

        public bool UseOwnIcon
        {
            get { return mUseOwnIcon; }
            set { assign(ref mUseOwnIcon, value); }
        }
    }

    /// <summary>
    /// A built-in control (a list box of layers, styles, ...) on a toolbar.
    /// </summary>
    [Serializable]
    public class ToolbarControl : ToolbarItemBase
    {
        private ControlType mControlType;

        public ControlType ControlType
        {
            get { return mControlType; }
            set { assign(ref mControlType, value); }
        }
    }

    public enum ControlType
    {
        Layer = 1,
        LineType,
        LineWeight,
        ObjectColor,
        Blank,
        ArrayEdit,
        Viewports,
        View,
        PlotStyle,
        Ucs,
        DimStyle,
        TextStyle,
        TableStyle,
        MLeaderStyle,
        NamedView,
        Undo,
        Redo,
        FindText,
        Custom
    }

    [Serializable]
    public class ToolPanelCollection : ModelCollection<ToolPanel>
    {
        internal ToolPanelCollection(ElementBase owner)
            : base(owner)
        {
        }

        public ToolPanel FindToolPanelWithAlias(string alias)
        {
            return this.FirstOrDefault(t => t.Aliases.Contains(alias));
        }
    }

    /// <summary>
    /// A row of tools that dashboard panels show.
    /// </summary>
    [Serializable]
    public class ToolPanel : CustomizationElement
    {
        public ToolPanel()
        {
            Aliases = new AliasCollection(this);
            ToolbarItems = new ToolbarItemCollection(this);
        }

        public AliasCollection Aliases { get; }
        public ToolbarItemCollection ToolbarItems { get; }
    }

    /// <summary>
    /// The dashboard panels of a file.
    /// </summary>
    [Serializable]
    public class PanelSet : CustomizationElement
    {
        public PanelSet()
        {
            Panels = new ModelCollection<Panel>(this);
        }

        public ModelCollection<Panel> Panels { get; }
    }

    /// <summary>
    /// A dashboard panel: rows that each show a tool panel, by alias.
    /// </summary>
    [Serializable]
    public class Panel : CustomizationElement
    {
        public Panel()
        {
            Rows = new ModelCollection<string>(this);
        }

        public ModelCollection<string> Rows { get; }
    }
}
