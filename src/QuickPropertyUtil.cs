using System;
using System.Collections.Generic;
using System.Linq;

using ZD = EvnoTec.ZaldeLix.DatabaseServices;
using ZR = EvnoTec.ZaldeLix.Runtime;
using ZU = EvnoTec.ZaldeLix.Internal.PropertyInspector;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Quick property helpers: sample entities, the properties the host's property inspector
    /// reports for them, and the general settings.
    /// </summary>
    internal static class QuickPropertyUtil
    {
        /// <summary>
        /// The class whose subtypes Create3DSolid makes.
        /// </summary>
        private const string Solid3dClassName = "AcDb3dSolid";

        /// <summary>
        /// Works out the class, display name, subtype display name and subtype GUID of the entity
        /// the host picked, and hands them to MainWindow.InitForCustomizeQuickProperties. The
        /// entity is its class name, followed for an entity of a subtype by '|' and the subtype's
        /// GUID.
        /// </summary>
        internal static void GetSelectedObjectInfo(string quickPropertyEntity)
        {
            string[] parts = quickPropertyEntity.Split('|');
            ZR.RXClass rxClass = ZR.SystemObjects.ClassDictionary.At(parts[0]) as ZR.RXClass;
            ZR.RXSubtype subtype = parts.Length > 1 ? rxClass?.Subtypes.FirstOrDefault(s => s.Guid == parts[1]) : null;
            MainWindow.InitForCustomizeQuickProperties(parts[0], rxClass?.DisplayName ?? parts[0], subtype?.DisplayName, subtype?.Guid);
        }

        /// <summary>
        /// Fills the type's (or subtype's) property list from the property inspector, all of them
        /// off; a class the host does not know gives none.
        /// </summary>
        internal static void GetAllProperties(ObjectType objectType)
        {
            ZD.Database db = new ZD.Database();
            ZD.Entity entity = null;
            ZR.RXClass rxClass = ZR.SystemObjects.ClassDictionary.At(objectType.ClassName) as ZR.RXClass;
            ObjectSubtype objectSubtype = objectType as ObjectSubtype;
            ZD.ObjectId objectId;
            if (objectSubtype != null)
            {
                List<string> guids = rxClass?.Subtypes.Select(s => s.Guid).ToList() ?? new List<string>();
                objectId = Create3DSolid(guids.IndexOf(objectSubtype.GUID), db, ref entity);
            }
            else
            {
                objectId = CreateEntity(rxClass, db, ref entity);
            }

            ZU.QuickPropertyObjectInfo objectInfo = new ZU.QuickPropertyObjectInfo();
            if (ZU.ObjectPropertyManagerProperties.GetProperties(objectId, objectInfo))
            {
                SetObjectType(objectType, null, objectInfo);
            }
        }

        /// <summary>
        /// Gives a new type or subtype the general settings of the collection.
        /// </summary>
        internal static void InitializeObjectTypeToGeneralSettings(ObjectType objectType, ObjectTypeCollection objectTypes)
        {
            ResetToGeneralSettings(objectType, objectTypes);
        }

        /// <summary>
        /// Applies the collection's general settings to the type or subtype: a property is on
        /// when the general setting of its name is on, off otherwise.
        /// </summary>
        internal static void ResetToGeneralSettings(ObjectType objectType, ObjectTypeCollection objectTypes)
        {
            foreach (ObjectProperty property in objectType.Properties)
            {
                property.isEnabled = isGeneralSettingOn(objectTypes, property.Name);
            }
        }

        /// <summary>
        /// True when the collection's general settings turn the property of that name on; false
        /// for a null collection.
        /// </summary>
        internal static bool isGeneralSettingOn(ObjectTypeCollection objectTypes, string propertyName)
        {
            return objectTypes != null && objectTypes.GeneralProperties.Any(p => p.Name == propertyName && p.isEnabled);
        }

        /// <summary>
        /// Sorts the types, and the subtypes of each, by display name.
        /// </summary>
        internal static void SortByDisplayName(ObjectTypeCollection objectTypes)
        {
            sortByDisplayName(objectTypes);
            foreach (ObjectType objectType in objectTypes)
            {
                sortByDisplayName(objectType.SubtypeList);
            }
        }

        /// <summary>
        /// Only the places whose entry changes are written, so a sorted list stays unmodified.
        /// </summary>
        private static void sortByDisplayName<T>(IList<T> objectTypes) where T : ObjectType
        {
            List<T> sorted = objectTypes.OrderBy(t => t.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                if (!ReferenceEquals(objectTypes[i], sorted[i]))
                {
                    objectTypes[i] = sorted[i];
                }
            }
        }

        /// <summary>
        /// Replaces the type's properties with those the property inspector read, each starting
        /// from the collection's general setting of its name (off for a null collection).
        /// </summary>
        internal static void SetObjectType(ObjectType objectType, ObjectTypeCollection objectTypes, ZU.QuickPropertyObjectInfo objectInfo)
        {
            objectType.Properties.Clear();
            foreach (string name in objectInfo.Properties)
            {
                objectType.Properties.Add(new ObjectProperty(name, isGeneralSettingOn(objectTypes, name)));
            }
        }

        /// <summary>
        /// Creates in db a sample 3D solid of the subtype at that position of the solid's subtypes;
        /// a position out of range gives an invalid id.
        /// </summary>
        internal static ZD.ObjectId Create3DSolid(int subtypeIndex, ZD.Database db, ref ZD.Entity entity)
        {
            ZR.RXClass solidClass = ZR.SystemObjects.ClassDictionary.At(Solid3dClassName) as ZR.RXClass;
            if (solidClass == null || subtypeIndex < 0 || subtypeIndex >= solidClass.Subtypes.Count)
            {
                return new ZD.ObjectId();
            }
            entity = new ZD.Entity(solidClass) { Subtype = solidClass.Subtypes[subtypeIndex] };
            return db.AddEntity(entity);
        }

        /// <summary>
        /// Creates in db a sample entity of the class; a null class gives an invalid id.
        /// </summary>
        internal static ZD.ObjectId CreateEntity(ZR.RXClass rxClass, ZD.Database db, ref ZD.Entity entity)
        {
            if (rxClass == null)
            {
                return new ZD.ObjectId();
            }
            entity = new ZD.Entity(rxClass);
            return db.AddEntity(entity);
        }

        /// <summary>
        /// The localized display name of the sample entity: that of the class it has now (an
        /// external reference made from a block reference has its own), else of rxClass.
        /// </summary>
        internal static string GetDisplayName(ZR.RXClass rxClass, ZD.ObjectId objectId, ZD.Entity entity)
        {
            ZR.RXClass entityClass = entity?.RXClass ?? rxClass;
            return entityClass.DisplayName ?? entityClass.Name;
        }
    }
}
