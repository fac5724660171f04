using System;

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
        /// Works out the class, display name, subtype display name and subtype GUID of the entity
        /// the host picked, and hands them to MainWindow.InitForCustomizeQuickProperties.
        /// </summary>
        internal static void GetSelectedObjectInfo(string quickPropertyEntity)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// Fills the type's (or subtype's) property list from the property inspector.
        /// </summary>
        internal static void GetAllProperties(ObjectType objectType)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// Gives a new type or subtype the general settings of the collection.
        /// </summary>
        internal static void InitializeObjectTypeToGeneralSettings(ObjectType objectType, ObjectTypeCollection objectTypes)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// Applies the collection's general settings to the type or subtype.
        /// </summary>
        internal static void ResetToGeneralSettings(ObjectType objectType, ObjectTypeCollection objectTypes)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        internal static void SortByDisplayName(ObjectTypeCollection objectTypes)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// Fills the type's properties from the information the property inspector read.
        /// </summary>
        internal static void SetObjectType(ObjectType objectType, ObjectTypeCollection objectTypes, ZU.QuickPropertyObjectInfo objectInfo)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// Creates in db a sample 3D solid of the subtype at that position of the solid's subtypes.
        /// </summary>
        internal static ZD.ObjectId Create3DSolid(int subtypeIndex, ZD.Database db, ref ZD.Entity entity)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// Creates in db a sample entity of the class.
        /// </summary>
        internal static ZD.ObjectId CreateEntity(ZR.RXClass rxClass, ZD.Database db, ref ZD.Entity entity)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// The localized display name of the sample entity.
        /// </summary>
        internal static string GetDisplayName(ZR.RXClass rxClass, ZD.ObjectId objectId, ZD.Entity entity)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }
    }
}
