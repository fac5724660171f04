using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

using ZR = EvnoTec.ZaldeLix.Runtime;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The check box tree of object types that EditObjectTypeListWindow shows and edits: every
    /// object type the host knows, with its subtypes, checked when the edited collection holds it.
    /// </summary>
    internal class EditObjectTypeCollectionTree
    {
        /// <summary>
        /// Types sorted by display name; each subtype keeps its position among its class's
        /// subtypes, which is what QuickPropertyUtil.Create3DSolid is given.
        /// </summary>
        private EditObjectTypeCollectionTree(ObjectTypeCollection objectTypes)
        {
            ObjectTypeList = new List<CUIObjectType>();
            foreach (ZR.RXClass rxClass in ZR.SystemObjects.ClassDictionary.OrderBy(c => c.DisplayName ?? c.Name, StringComparer.CurrentCultureIgnoreCase))
            {
                ObjectType heldType = objectTypes.FindWithName(rxClass.Name);
                CUIObjectType objectType = new CUIObjectType(rxClass.Name, rxClass.DisplayName ?? rxClass.Name, null == heldType ? 0 : 1);
                foreach (ZR.RXSubtype subtype in rxClass.Subtypes)
                {
                    CUIObjectSubType objectSubtype = new CUIObjectSubType(objectType, rxClass.Name, subtype.DisplayName, subtype.Guid);
                    objectSubtype.State = null != heldType && heldType.SubtypeList.Any(s => s.GUID == subtype.Guid) ? 1 : 0;
                    objectType.SubTypes.Add(objectSubtype);
                }
                ObjectTypeList.Add(objectType);
            }
        }

        /// <summary>
        /// The tree of the open EditObjectTypeListWindow.
        /// </summary>
        internal static EditObjectTypeCollectionTree CUIObjectTypeTree { get; private set; }

        /// <summary>
        /// The top-level object types, each with its subtypes.
        /// </summary>
        internal List<CUIObjectType> ObjectTypeList { get; private set; }

        /// <summary>
        /// Builds the tree of the collection an EditObjectTypeListWindow opens on and makes it
        /// CUIObjectTypeTree.
        /// </summary>
        internal static EditObjectTypeCollectionTree open(ObjectTypeCollection objectTypes)
        {
            CUIObjectTypeTree = new EditObjectTypeCollectionTree(objectTypes);
            return CUIObjectTypeTree;
        }
    }

    /// <summary>
    /// Shows a CUIObjectType.State in a check box: 1 checked, 0 unchecked, 2 (subtypes that
    /// differ) indeterminate.
    /// </summary>
    internal class ObjectTypeStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((int)value)
            {
                case 0:
                    return false;
                case 1:
                    return true;
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return true == (bool?)value ? 1 : 0;
        }
    }
}
