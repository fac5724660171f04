// Stand-in for the host: workspaces (which menus, toolbars, quick access toolbars and ribbon tabs
// of which menu group a workspace shows, and the workspace menu), replacing the host's workspace
// classes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvnoTec.ZaldeLix.Customization
{
    [Serializable]
    public class WorkspaceCollection : ModelCollection<Workspace>
    {
        internal WorkspaceCollection(ElementBase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// The index of the workspace of that name, or -1.
        /// </summary>
        public int IndexOfWorkspaceName(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        private List<int> mMenuSeparators = new List<int>();

        /// <summary>
        /// The rows of the workspace menu that are separators, in ascending order; the other rows
        /// are the workspaces in collection order.
        /// </summary>
        public IList<int> MenuSeparators
        {
            get { return mMenuSeparators.AsReadOnly(); }
            set
            {
                if (!mMenuSeparators.SequenceEqual(value))
                {
                    mMenuSeparators = new List<int>(value);
                    OwnerElement.SetIsModified();
                }
            }
        }
    }

    [Serializable]
    public class Workspace : CustomizationElement
    {
        [field: NonSerialized]
        public event EventHandler Modified;

        public Workspace()
        {
            WorkspaceToolbars = new ModelCollection<WorkspaceToolbar>(this);
            WorkspacePopMenus = new ModelCollection<WorkspacePopMenu>(this);
            WorkspaceQuickAccessToolbars = new ModelCollection<WorkspaceQuickAccessToolbar>(this);
            WorkspaceRibbonTabs = new ModelCollection<WorkspaceRibbonTab>(this);
        }

        public ModelCollection<WorkspaceToolbar> WorkspaceToolbars { get; }
        public ModelCollection<WorkspacePopMenu> WorkspacePopMenus { get; }
        public ModelCollection<WorkspaceQuickAccessToolbar> WorkspaceQuickAccessToolbars { get; }
        public ModelCollection<WorkspaceRibbonTab> WorkspaceRibbonTabs { get; }

        private bool mHidden;

        /// <summary>
        /// True when the workspace menu lists the workspace.
        /// </summary>
        public bool Display
        {
            get { return !mHidden; }
            set { assign(ref mHidden, !value); }
        }

        public void FireModifiedEvent()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A workspace's entry for an element of a menu group, named by the group's name.
    /// </summary>
    [Serializable]
    public class WorkspaceElement : CustomizationElement, IMenuGroupReference
    {
        private string mMenuGroup;

        public string MenuGroup
        {
            get { return mMenuGroup; }
            set { assign(ref mMenuGroup, value); }
        }
    }

    /// <summary>
    /// A toolbar of a menu group as a workspace shows it; Display 1 shows it.
    /// </summary>
    [Serializable]
    public class WorkspaceToolbar : WorkspaceElement
    {
        private string mToolbarId;
        private int mDisplay;

        [field: NonSerialized]
        public event EventHandler WSToolbarChanged;

        public string ToolbarId
        {
            get { return mToolbarId; }
            set { assign(ref mToolbarId, value); }
        }

        public int Display
        {
            get { return mDisplay; }
            set
            {
                if (assign(ref mDisplay, value))
                {
                    WSToolbarChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// A menu of a menu group as a workspace shows it; Display 1 shows it.
    /// </summary>
    [Serializable]
    public class WorkspacePopMenu : WorkspaceElement
    {
        private string mPopMenuID;
        private int mDisplay;

        public string PopMenuID
        {
            get { return mPopMenuID; }
            set { assign(ref mPopMenuID, value); }
        }

        public int Display
        {
            get { return mDisplay; }
            set { assign(ref mDisplay, value); }
        }
    }

    /// <summary>
    /// A quick access toolbar of a menu group that a workspace shows.
    /// </summary>
    [Serializable]
    public class WorkspaceQuickAccessToolbar : WorkspaceElement
    {
        private string mQuickAccessToolbarId;

        public string QuickAccessToolbarId
        {
            get { return mQuickAccessToolbarId; }
            set { assign(ref mQuickAccessToolbarId, value); }
        }
    }

    /// <summary>
    /// A ribbon tab of a menu group that a workspace shows.
    /// </summary>
    [Serializable]
    public class WorkspaceRibbonTab : WorkspaceElement
    {
        private string mRibbonTabId;

        public string RibbonTabId
        {
            get { return mRibbonTabId; }
            set { assign(ref mRibbonTabId, value); }
        }
    }
}
