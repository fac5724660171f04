// Stand-in for the host: the runtime class dictionary, a scratch drawing database and the
// property inspector calls that quick properties make. It works on the stand-in's own records:
// the host's own entity classes with their subtypes and property names, and the entity classes the
// loaded customization files name in their object types, with the property names those give.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EvnoTec.ZaldeLix.DatabaseServices;
using EvnoTec.ZaldeLix.Internal.PropertyInspector;
using EvnoTec.ZaldeLix.Runtime;

namespace EvnoTec.ZaldeLix.Runtime
{
    public class RXClass
    {
        private static readonly Dictionary<string, RXClass> mClasses = new Dictionary<string, RXClass>();
        private readonly List<string> mProperties = new List<string>();
        private readonly List<RXSubtype> mSubtypes = new List<RXSubtype>();

        /// <summary>
        /// The host's own entity classes; each has the general properties first.
        /// </summary>
        static RXClass()
        {
            builtIn("AcDbLine", "Line", "Start X", "Start Y", "End X", "End Y", "Length", "Angle");
            builtIn("AcDbCircle", "Circle", "Center X", "Center Y", "Radius", "Diameter", "Area");
            builtIn("AcDbArc", "Arc", "Center X", "Center Y", "Radius", "Start Angle", "End Angle", "Arc Length");
            builtIn("AcDbPolyline", "Polyline", "Closed", "Global Width", "Length", "Area");
            builtIn("AcDbText", "Text", "Contents", "Style", "Height", "Rotation");
            builtIn("AcDbBlockReference", "Block Reference", "Name", "Position X", "Position Y", "Scale", "Rotation");
            builtIn("AcDbExternalReference", "External Reference", "Name", "Position X", "Position Y", "Scale", "Rotation", "Path");
            RXClass solid = builtIn("AcDb3dSolid", "3D Solid", "History");
            solid.mSubtypes.Add(new RXSubtype("Box", "{5C7F3A21-8E64-4B0D-9A1E-2D6B8F40C311}", "Length", "Width", "Height"));
            solid.mSubtypes.Add(new RXSubtype("Cone", "{A1E0B9C4-37D2-4F58-8C6A-90E41B7D2A52}", "Base Radius", "Top Radius", "Height"));
            solid.mSubtypes.Add(new RXSubtype("Cylinder", "{0E9D4C7B-6A13-4E2F-B5D8-3C71A2F69E03}", "Radius", "Height"));
            solid.mSubtypes.Add(new RXSubtype("Sphere", "{D37B2E18-4C95-4A60-8F1B-6E2A09C5B744}", "Radius"));
            solid.mSubtypes.Add(new RXSubtype("Torus", "{7F48C1A6-2B3E-4D97-A0C5-81D6E3B2F915}", "Radius", "Tube Radius"));
            solid.mSubtypes.Add(new RXSubtype("Wedge", "{B62A9D05-E17C-4F3B-9D48-5A0C7E1F2B86}", "Length", "Width", "Height"));
        }

        private RXClass(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }

        private static RXClass builtIn(string name, string displayName, params string[] properties)
        {
            return register(name, displayName, ObjectPropertyManagerProperties.GeneralProperties.Concat(properties));
        }

        public string Name { get; }
        public string DisplayName { get; private set; }

        public IList<string> Properties
        {
            get { return mProperties.AsReadOnly(); }
        }

        /// <summary>
        /// The kinds of entity of the class, in the host's order; empty for most classes.
        /// </summary>
        public IList<RXSubtype> Subtypes
        {
            get { return mSubtypes.AsReadOnly(); }
        }

        internal static IEnumerable<RXClass> all()
        {
            return mClasses.Values;
        }

        internal static RXClass find(string name)
        {
            RXClass result;
            return name != null && mClasses.TryGetValue(name, out result) ? result : null;
        }

        /// <summary>
        /// Adds the class, or the property names it lacks to the class already known.
        /// </summary>
        internal static RXClass register(string name, string displayName, IEnumerable<string> properties)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            RXClass result = find(name);
            if (result == null)
            {
                result = new RXClass(name, displayName);
                mClasses.Add(name, result);
            }
            result.DisplayName = result.DisplayName ?? displayName;
            result.mProperties.AddRange(properties.Where(p => !result.mProperties.Contains(p)).ToList());
            return result;
        }
    }

    /// <summary>
    /// A kind of entity of a class, e.g. the box of the 3D solids, known by its GUID, with the
    /// properties it has beyond its class's.
    /// </summary>
    public class RXSubtype
    {
        internal RXSubtype(string displayName, string guid, params string[] properties)
        {
            DisplayName = displayName;
            Guid = guid;
            Properties = Array.AsReadOnly(properties);
        }

        public string DisplayName { get; }
        public string Guid { get; }
        public IList<string> Properties { get; }
    }

    public static class SystemObjects
    {
        public static ClassDictionary ClassDictionary { get; } = new ClassDictionary();
    }

    /// <summary>
    /// The classes the host knows; it enumerates them.
    /// </summary>
    public class ClassDictionary : IEnumerable<RXClass>
    {
        /// <summary>
        /// The class of that name, or null.
        /// </summary>
        public object At(string name)
        {
            return RXClass.find(name);
        }

        public IEnumerator<RXClass> GetEnumerator()
        {
            return RXClass.all().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>
    /// A scratch drawing database that holds sample entities.
    /// </summary>
    public class Database
    {
        private readonly List<Entity> mEntities = new List<Entity>();

        public ObjectId AddEntity(Entity entity)
        {
            mEntities.Add(entity);
            return new ObjectId(this, mEntities.Count - 1);
        }

        internal Entity entityAt(int index)
        {
            return mEntities[index];
        }
    }

    public class Entity
    {
        public Entity(RXClass rxClass)
        {
            RXClass = rxClass;
        }

        public RXClass RXClass { get; internal set; }

        /// <summary>
        /// The entity's kind among its class's subtypes; null when it has none.
        /// </summary>
        public RXSubtype Subtype { get; set; }
    }

    public struct ObjectId
    {
        private readonly Database mDatabase;
        private readonly int mIndex;

        internal ObjectId(Database database, int index)
        {
            mDatabase = database;
            mIndex = index;
        }

        public bool IsValid
        {
            get { return mDatabase != null; }
        }

        internal Entity Entity
        {
            get { return mDatabase?.entityAt(mIndex); }
        }
    }
}

namespace EvnoTec.ZaldeLix.Internal.PropertyInspector
{
    /// <summary>
    /// What the property inspector reports for an entity: its class's local name and property
    /// names.
    /// </summary>
    public class QuickPropertyObjectInfo
    {
        public string LocalName { get; set; }
        public List<string> Properties { get; } = new List<string>();
    }

    public static class ObjectPropertyManagerProperties
    {
        /// <summary>
        /// The properties every entity has (the inspector's general category), in its order.
        /// </summary>
        public static IList<string> GeneralProperties { get; } = Array.AsReadOnly(new[] { "Color", "Layer", "Linetype", "Linetype Scale", "Lineweight", "Transparency" });

        /// <summary>
        /// Fills info from the entity's class and subtype; false for an id of no entity.
        /// </summary>
        public static bool GetProperties(ObjectId id, QuickPropertyObjectInfo info)
        {
            RXClass rxClass = id.Entity?.RXClass;
            if (rxClass == null)
            {
                return false;
            }
            info.LocalName = rxClass.DisplayName;
            info.Properties.Clear();
            info.Properties.AddRange(rxClass.Properties);
            info.Properties.AddRange(id.Entity.Subtype?.Properties ?? new string[0]);
            return true;
        }
    }

    public static class ObjectPropertyManagerPropertyUtility
    {
        private static string mQuickPropertyEntity;

        /// <summary>
        /// The entity the user picked to customize quick properties for, or null: its class name,
        /// followed for an entity of a subtype by '|' and the subtype's GUID.
        /// </summary>
        public static string GetQuickPropertyEntity()
        {
            return mQuickPropertyEntity;
        }

        public static void SetQuickPropertyEntity(string entity)
        {
            mQuickPropertyEntity = entity;
        }

        public static void ResetQuickPropertyEntity()
        {
            mQuickPropertyEntity = null;
        }

        /// <summary>
        /// Makes a block reference an external reference: its class becomes that of external
        /// references, with the block reference's properties.
        /// </summary>
        public static void SetBlkRefToXref(ObjectId id)
        {
            Entity entity = id.Entity;
            if (entity?.RXClass != null)
            {
                entity.RXClass = RXClass.register("AcDbExternalReference", entity.RXClass.DisplayName, entity.RXClass.Properties);
            }
        }
    }
}
