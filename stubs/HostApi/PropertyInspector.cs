// Stand-in for the host: the runtime class dictionary, a scratch drawing database and the
// property inspector calls that quick properties make. It works on the stand-in's own records:
// the classes are the entity classes the loaded customization files name in their object types,
// with the property names those give.
using System;
using System.Collections.Generic;
using System.Linq;
using EvnoTec.ZaldeLix.DatabaseServices;
using EvnoTec.ZaldeLix.Runtime;

namespace EvnoTec.ZaldeLix.Runtime
{
    public class RXClass
    {
        private static readonly Dictionary<string, RXClass> mClasses = new Dictionary<string, RXClass>();
        private readonly List<string> mProperties = new List<string>();

        private RXClass(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }

        public string Name { get; }
        public string DisplayName { get; private set; }

        public IList<string> Properties
        {
            get { return mProperties.AsReadOnly(); }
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

    public static class SystemObjects
    {
        public static ClassDictionary ClassDictionary { get; } = new ClassDictionary();
    }

    public class ClassDictionary
    {
        /// <summary>
        /// The class of that name, or null.
        /// </summary>
        public object At(string name)
        {
            return RXClass.find(name);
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
        /// Fills info from the entity's class; false for an id of no entity.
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
            return true;
        }
    }

    public static class ObjectPropertyManagerPropertyUtility
    {
        private static string mQuickPropertyEntity;

        /// <summary>
        /// The class name of the entity the user picked to customize quick properties for, or
        /// null.
        /// </summary>
        public static string GetQuickPropertyEntity()
        {
            return mQuickPropertyEntity;
        }

        public static void SetQuickPropertyEntity(string className)
        {
            mQuickPropertyEntity = className;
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
