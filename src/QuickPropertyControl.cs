using System;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The quick properties pane, also used for the rollover tooltips: the object types with their
    /// subtypes, the general settings, and the properties chosen for the selected type.
    /// </summary>
    public class QuickPropertyControl : UserControl
    {
        /// <summary>
        /// The object type collection edited: the quick properties or the rollover tooltips of the
        /// selected node's menu group.
        /// </summary>
        internal ObjectTypeCollection CurrentObjects { get; set; }

        /// <summary>
        /// The object types of the selected node.
        /// </summary>
        internal ObjectTypeCollection CurrentObjectTree { get; set; }

        /// <summary>
        /// The tree of object types; its items' headers are the ObjectTypes.
        /// </summary>
        internal TreeView entityInfoTreeView
        {
            get { throw new NotImplementedException("Quick properties and rollover tooltips"); }
        }

        /// <summary>
        /// Gathers the object types of all loaded files: the rollover tooltip lists when
        /// forRolloverTooltips, the quick property lists otherwise.
        /// </summary>
        internal void populateFromAllCuiFiles(bool forRolloverTooltips)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// Marks in the tree the types that other files override, for the given collection.
        /// </summary>
        internal void updateObjectTypeCollectionTreeForOverrides(ObjectTypeCollection objectTypes)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// Marks in the tree the types that other files override, for CurrentObjects.
        /// </summary>
        internal void updateObjectTypeCollectionTreeForOverrides()
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// Shows the general settings, which hold for every object type.
        /// </summary>
        internal void DisplayGeneralProperties()
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// True when CurrentObjects holds the class.
        /// </summary>
        internal bool isObjectTypeDefined(string className)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// True when the class in CurrentObjects has a subtype with that GUID.
        /// </summary>
        internal bool isObjectSubtypeDefined(string className, string subtypeGuid)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// Reads the object type lists of all loaded files again: the rollover tooltip lists when
        /// rolloverTooltips, the quick property lists otherwise.
        /// </summary>
        internal void resetAllLoadedCUIsObjectTypeList(bool rolloverTooltips)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// Rebuilds the object type tree after the collection changed.
        /// </summary>
        internal void UpdateObjectTypesView()
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }
    }
}
