// Stand-in for the host: workspaces (which menus and toolbars of which menu group a workspace
// shows), replacing the host's workspace classes.
using System;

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
        }

        public ModelCollection<WorkspaceToolbar> WorkspaceToolbars { get; }
        public ModelCollection<WorkspacePopMenu> WorkspacePopMenus { get; }

        public void FireModifiedEvent()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A toolbar of a menu group as a workspace shows it; Display 1 shows it.
    /// </summary>
    [Serializable]
    public class WorkspaceToolbar : CustomizationElement
    {
        private string mToolbarId;
        private string mMenuGroup;
        private int mDisplay;

        [field: NonSerialized]
        public event EventHandler WSToolbarChanged;

        public string ToolbarId
        {
            get { return mToolbarId; }
            set { assign(ref mToolbarId, value); }
        }

        public string MenuGroup
        {
            get { return mMenuGroup; }
            set { assign(ref mMenuGroup, value); }
        }

        public int Display
        {
            get { return mDisplay; }
            set
            {
                if (mDisplay != value)
                {
                    assign(ref mDisplay, value);
                    WSToolbarChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// A menu of a menu group as a workspace shows it; Display 1 shows it.
    /// </summary>
    [Serializable]
    public class WorkspacePopMenu : CustomizationElement
    {
        private string mPopMenuID;
        private string mMenuGroup;
        private int mDisplay;

        public string PopMenuID
        {
            get { return mPopMenuID; }
            set { assign(ref mPopMenuID, value); }
        }

        public string MenuGroup
        {
            get { return mMenuGroup; }
            set { assign(ref mMenuGroup, value); }
        }

        public int Display
        {
            get { return mDisplay; }
            set { assign(ref mDisplay, value); }
        }
    }
}
