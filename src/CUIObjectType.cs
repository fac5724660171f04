/*
 * Models a selectable object type whose State is either its own stored value or, once it has
 * subtypes, a value derived from them, and it raises PropertyChanged so bound views refresh. A
 * parent's State setter pushes the value down to every subtype. Each subtype's setter then calls
 * the parent's checkState, so the parent announces its State again. The parent is reached only
 * through ParentCUIObjectType, on a CUIObjectSubType whose IsSubType is true.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using System.ComponentModel;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A subtype keeps a link to its parent so that a change to its State can make the parent
    /// re-announce its aggregated State.
    /// </summary>
    public class CUIObjectSubType : CUIObjectType
    {
        public string Guid { get; private set; }
        public CUIObjectType ParentCUIObjectType { get; set; }

        /// <summary>
        /// The parameterless base constructor leaves IsSubType false, so a subtype built this way
        /// never notifies a parent, and its Guid stays null.
        /// </summary>
        internal CUIObjectSubType()
        {
            ParentCUIObjectType = null;
        }

        /// <summary>
        /// Passing true marks the object as a subtype, which turns on the parent notification in
        /// the State setter.
        /// </summary>
        public CUIObjectSubType(CUIObjectType parent, string className, string displayName, string guid)
            : base(className, displayName, true)
        {
            ParentCUIObjectType = parent;
            Guid = guid;
        }
    }

    public class CUIObjectType : INotifyPropertyChanged
    {
        /// <summary>
        /// The object's own state, read by the getter only while SubTypes is empty; it starts at 0
        /// unless the int constructor sets it.
        /// </summary>
        private int mState;

        public bool IsEntityType { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsSubType { get; set; }
        public string ClassName { get; private set; }
        public string DisplayName { get; private set; }
        public List<CUIObjectSubType> SubTypes { get; private set; }
        /// <summary>
        /// With subtypes, State is their shared value when all of them agree and 2 when any differ.
        /// For example, states 1,1,1 give 1 and states 1,0,1 give 2. The loop returns 2 at the
        /// first subtype that differs from the first one.
        /// </summary>
        public int State
        {
            get
            {
                if (SubTypes.Count == 0)
                {
                    return mState;
                }
                else
                {
                    int state = 0;
                    for (int i = 0; i < SubTypes.Count; ++i)
                    {
                        CUIObjectType ot = SubTypes[i];
                        if (i == 0)
                            state = ot.State;
                        else if (state != ot.State)
                            return 2;
                    }
                    return state;
                }
            }
            set
            {
                if (SubTypes.Count > 0)
                {
                    setSubItemState(value);
                    // mState is still stored here, although the getter ignores it while subtypes
                    // exist.
                    mState = value;
                }
                else
                {
                    mState = value;
                    if (IsSubType)
                    {
                        CUIObjectSubType s = this as CUIObjectSubType;
                        var parent = s?.ParentCUIObjectType;
                        // The parent only raises a notice here; its getter recomputes the
                        // aggregate from the subtypes when it is read.
                        parent?.checkState();
                    }
                }
                OnPropertyChanged("State");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Leaves ClassName and DisplayName null.
        /// </summary>
        internal CUIObjectType()
        {
            this.IsSubType = false;
            this.IsEnabled = true;
            SubTypes = new List<CUIObjectSubType>();
            IsEntityType = true;
        }

        public CUIObjectType(string className, string displayName)
        {
            ClassName = className;
            DisplayName = displayName;
            this.IsSubType = false;
            this.IsEnabled = true;
            SubTypes = new List<CUIObjectSubType>();
            IsEntityType = true;
        }

        public CUIObjectType(string className, string displayName, int state)
        {
            ClassName = className;
            DisplayName = displayName;
            mState = state;
            this.IsSubType = false;
            this.IsEnabled = true;
            SubTypes = new List<CUIObjectSubType>();
            IsEntityType = true;
        }

        public CUIObjectType(string className, string displayName, bool isSubType)
        {
            ClassName = className;
            DisplayName = displayName;
            this.IsSubType = isSubType;
            this.IsEnabled = true;
            SubTypes = new List<CUIObjectSubType>();
            IsEntityType = true;
        }

        /// <summary>
        /// Setting each subtype's State sends one parent notice per subtype, since every subtype
        /// calls back into checkState.
        /// </summary>
        public void setSubItemState(int newVal)
        {
            if (SubTypes.Count <= 0)
            {
                return;
            }
            foreach (CUIObjectSubType ot in SubTypes)
            {
                ot.State = newVal;
            }
        }

        /// <summary>
        /// Raises a State change without changing any value, so listeners re-read the aggregate.
        /// </summary>
        public void checkState()
        {
            OnPropertyChanged("State");
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
