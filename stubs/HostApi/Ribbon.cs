// Stand-in for the host: the ribbon part of a customization file (tabs, panels, rows, their
// items, the quick access toolbars), replacing the host's ribbon customization classes.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace EvnoTec.ZaldeLix.Customization
{
    [Serializable]
    public class RibbonRoot : CustomizationElement
    {
        public RibbonRoot()
        {
            RibbonTabSources = new ModelCollection<RibbonTabSource>(this);
            RibbonPanelSources = new ModelCollection<RibbonPanelSource>(this);
            QuickAccessToolbars = new ModelCollection<QuickAccessToolbar>(this);
        }

        public ModelCollection<RibbonTabSource> RibbonTabSources { get; }
        public ModelCollection<RibbonPanelSource> RibbonPanelSources { get; }
        public ModelCollection<QuickAccessToolbar> QuickAccessToolbars { get; }

        /// <summary>
        /// The panel of that id, or null.
        /// </summary>
        public RibbonPanelSource FindPanel(string panelId)
        {
            return RibbonPanelSources.FirstOrDefault(p => p.ElementID == panelId);
        }
    }

    [Serializable]
    public class RibbonItem : CustomizationElement
    {
        /// <summary>
        /// True for a quick access toolbar and the items inside one.
        /// </summary>
        public bool IsInQuickAccessToolBar()
        {
            for (ElementBase element = this; element != null; element = element.mParent)
            {
                if (element is QuickAccessToolbar)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The macro the item runs, or null.
        /// </summary>
        public virtual MenuMacro GetMenuMacro()
        {
            return null;
        }
    }

    /// <summary>
    /// A ribbon item that holds other items.
    /// </summary>
    [Serializable]
    public class RibbonContainer : RibbonItem
    {
        public RibbonContainer()
        {
            Items = new ModelCollection<RibbonItem>(this);
        }

        public ModelCollection<RibbonItem> Items { get; }
    }

    /// <summary>
    /// A ribbon tab: references to the panels it shows.
    /// </summary>
    [Serializable]
    public class RibbonTabSource : RibbonContainer
    {
    }

    [Serializable]
    public class RibbonPanelSource : RibbonContainer
    {
        public MenuGroup MenuGroup
        {
            get { return CustomizationSection?.MenuGroup; }
        }

        /// <summary>
        /// The macros of the panel's command buttons.
        /// </summary>
        public Collection<MenuMacro> GetMenuMacros()
        {
            return new Collection<MenuMacro>(descendants().OfType<RibbonItem>().Select(i => i.GetMenuMacro()).Where(m => m != null).ToList());
        }
    }

    [Serializable]
    public class RibbonPanelSourceReference : RibbonItem
    {
        private string mPanelId;

        /// <summary>
        /// The ElementID of the panel shown.
        /// </summary>
        public string PanelId
        {
            get { return mPanelId; }
            set { assign(ref mPanelId, value); }
        }
    }

    [Serializable]
    public class QuickAccessToolbar : RibbonContainer
    {
    }

    [Serializable]
    public class RibbonRow : RibbonContainer
    {
    }

    [Serializable]
    public class RibbonRowPanel : RibbonContainer
    {
    }

    [Serializable]
    public class RibbonFoldPanel : RibbonContainer
    {
    }

    [Serializable]
    public class RibbonPanelBreak : RibbonItem
    {
    }

    [Serializable]
    public class RibbonSeparator : RibbonItem
    {
    }

    [Serializable]
    public class RibbonDialogBoxLauncher : RibbonItem
    {
    }

    [Serializable]
    public class RibbonTabSelector : RibbonItem
    {
    }

    [Serializable]
    public class RibbonCommandButton : RibbonItem
    {
        public string MacroID
        {
            get { return mMacroID; }
            set { assign(ref mMacroID, value); }
        }

        public MenuMacro MenuMacroReference
        {
            get { return ReferencedMacro; }
        }

        public override MenuMacro GetMenuMacro()
        {
            return ReferencedMacro;
        }
    }

    [Serializable]
    public class RibbonSplitButton : RibbonContainer
    {
    }

    [Serializable]
    public class RibbonControlBase : RibbonItem
    {
    }

    /// <summary>
    /// A built-in ribbon control (list box, gallery, ...).
    /// </summary>
    [Serializable]
    public class RibbonControl : RibbonControlBase
    {
    }
}
