// Stand-in for the host: the object types a file's quick properties and rollover tooltips show,
// with their subtypes and properties, replacing the host's quick property classes.
using System;
using System.Collections;
using System.Linq;
using EvnoTec.ZaldeLix.Runtime;

namespace EvnoTec.ZaldeLix.Customization
{
    [Serializable]
    public class ObjectTypeCollection : ModelCollection<ObjectType>
    {
        internal ObjectTypeCollection(MenuGroup owner)
            : base(owner)
        {
            GeneralProperties = new ModelCollection<ObjectProperty>(owner);
        }

        public MenuGroup Owner
        {
            get { return OwnerElement as MenuGroup; }
        }

        /// <summary>
        /// The general settings: the properties new object types start with.
        /// </summary>
        public ModelCollection<ObjectProperty> GeneralProperties { get; }

        public ObjectType FindWithName(string className)
        {
            return this.FirstOrDefault(t => t.ClassName == className);
        }

        public ObjectType GetObjectType(string className)
        {
            return FindWithName(className);
        }

        /// <summary>
        /// Adds to result the types without subtypes, and the subtypes, that show no property;
        /// true when there is any.
        /// </summary>
        public bool ObjectTypesWithNoProperties(ArrayList result)
        {
            int count = result.Count;
            foreach (ObjectType type in this)
            {
                if (type.SubtypeList.Count == 0)
                {
                    if (!type.hasEnabledProperty())
                    {
                        result.Add(type);
                    }
                    continue;
                }
                foreach (ObjectSubtype subtype in type.SubtypeList)
                {
                    if (!subtype.hasEnabledProperty())
                    {
                        result.Add(subtype);
                    }
                }
            }
            return result.Count > count;
        }
    }

    [Serializable]
    public class ObjectType : ElementBase
    {
        private string mClassName;
        private string mDisplayName;
        private bool mIsEnabled;
        private int mState;

        /// <summary>
        /// A new type at the end of owner's rollover tooltip list (rollover true) or quick property
        /// list.
        /// </summary>
        public ObjectType(MenuGroup owner, string className, string displayName, bool rollover)
            : this(className, displayName)
        {
            (rollover ? owner.RolloverTooltipObjectTypes : owner.QuickPropertiesObjectTypes).Add(this);
        }

        protected ObjectType(string className, string displayName)
        {
            mClassName = className;
            mDisplayName = displayName;
            SubtypeList = new ModelCollection<ObjectSubtype>(this);
            Properties = new ModelCollection<ObjectProperty>(this);
            registerClass();
        }

        /// <summary>
        /// The entity class, e.g. AcDbLine.
        /// </summary>
        public string ClassName
        {
            get { return mClassName; }
        }

        public string DisplayName
        {
            get { return mDisplayName; }
            set { assign(ref mDisplayName, value); }
        }

        public ModelCollection<ObjectSubtype> SubtypeList { get; }

        /// <summary>
        /// The properties of the type; the enabled ones are shown.
        /// </summary>
        public ModelCollection<ObjectProperty> Properties { get; }

        public bool isEnabled
        {
            get { return mIsEnabled; }
            set { assign(ref mIsEnabled, value); }
        }

        /// <summary>
        /// The check state in the editor's lists; 1 is checked.
        /// </summary>
        public int state
        {
            get { return mState; }
            set { assign(ref mState, value); }
        }

        /// <summary>
        /// True when another file's entry of the same type takes precedence over this one.
        /// </summary>
        public bool isOverridden { get; set; }

        internal bool hasEnabledProperty()
        {
            return Properties.Any(p => p.isEnabled);
        }

        /// <summary>
        /// Makes the type's class, with its property names, known to the class dictionary.
        /// </summary>
        internal void registerClass()
        {
            RXClass.register(mClassName, mDisplayName, Properties.Select(p => p.Name));
        }
    }

    [Serializable]
    public class ObjectSubtype : ObjectType
    {
        private string mGUID;
        private ObjectType mParentObjectType;

        /// <summary>
        /// A subtype of parent; it is not added to parent's SubtypeList.
        /// </summary>
        public ObjectSubtype(MenuGroup owner, string className, string displayName, string guid, ObjectType parent)
            : base(className, displayName)
        {
            mGUID = guid;
            mParentObjectType = parent;
        }

        public string GUID
        {
            get { return mGUID; }
        }

        public ObjectType ParentObjectType
        {
            get { return mParentObjectType; }
        }
    }

    [Serializable]
    public class ObjectProperty : ElementBase
    {
        private string mName;
        private bool mIsEnabled;

        public ObjectProperty(string name, bool enabled)
        {
            mName = name;
            mIsEnabled = enabled;
        }

        public string Name
        {
            get { return mName; }
        }

        public bool isEnabled
        {
            get { return mIsEnabled; }
            set { assign(ref mIsEnabled, value); }
        }
    }
}
