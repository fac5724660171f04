/*
 * Tests QuickPropertyUtil and the object type tree against the classes that the runtime's class
 * dictionary describes. Object types and subtypes are built on a new section's menu group. The
 * tests expect a type made with false to join that group's quick properties list, and one made
 * with true to join its rollover tooltip list. They compare the results with the class and subtype
 * data read through classNamed and solidSubtypeGuid.
 */
using System.Linq;
using EvnoTec.ZaldeLix.Customization;
using EvnoTec.ZaldeLix.Internal.PropertyInspector;
using EvnoTec.ZaldeLix.Runtime;
using Xunit;

namespace EvnoTec.ZaldeLix.Customization.Tests
{
    public class QuickPropertyTests
    {
        private static RXClass classNamed(string name)
        {
            return (RXClass)SystemObjects.ClassDictionary.At(name);
        }

        private static string solidSubtypeGuid(string displayName)
        {
            // Subtypes are matched by display name, so the test's names must be ones the 3D solid
            // class has; First throws otherwise.
            return classNamed("AcDb3dSolid").Subtypes.First(s => s.DisplayName == displayName).Guid;
        }

        private static ObjectType typeWithProperties(MenuGroup owner, params string[] names)
        {
            // Each named property is added enabled, so any property found disabled later was
            // changed by the code under test.
            ObjectType objectType = new ObjectType(owner, "AcDbLine", "Line", false);
            foreach (string name in names)
            {
                objectType.Properties.Add(new ObjectProperty(name, true));
            }
            return objectType;
        }

        [Fact]
        public void SortByDisplayNameOrdersTypesAndSubtypesAndLeavesASortedListUnmodified()
        {
            MenuGroup owner = new CustomizationSection().MenuGroup;
            ObjectTypeCollection objectTypes = owner.QuickPropertiesObjectTypes;
            new ObjectType(owner, "AcDbPolyline", "polyline", false);
            ObjectType solid = new ObjectType(owner, "AcDb3dSolid", "3D Solid", false);
            new ObjectType(owner, "AcDbArc", "Arc", false);
            solid.SubtypeList.Add(new ObjectSubtype(owner, "AcDb3dSolid", "Wedge", solidSubtypeGuid("Wedge"), solid));
            solid.SubtypeList.Add(new ObjectSubtype(owner, "AcDb3dSolid", "Box", solidSubtypeGuid("Box"), solid));

            // Types sort by display name, and so do each type's subtypes: Wedge and Box come back
            // as Box, Wedge.
            QuickPropertyUtil.SortByDisplayName(objectTypes);

            Assert.Equal(new[] { "3D Solid", "Arc", "polyline" }, objectTypes.Select(t => t.DisplayName));
            Assert.Equal(new[] { "Box", "Wedge" }, solid.SubtypeList.Select(t => t.DisplayName));

            int changes = 0;
            owner.CustomizationSection.Modified += (sender, e) => changes++;
            // Sorting a list that is already in order must not raise the section's Modified event.
            QuickPropertyUtil.SortByDisplayName(objectTypes);
            Assert.Equal(0, changes);
        }

        [Fact]
        public void NewTypesStartFromTheGeneralSettings()
        {
            MenuGroup owner = new CustomizationSection().MenuGroup;
            ObjectTypeCollection objectTypes = owner.QuickPropertiesObjectTypes;
            objectTypes.GeneralProperties.Add(new ObjectProperty("Color", true));
            objectTypes.GeneralProperties.Add(new ObjectProperty("Layer", false));

            // The picked entity's path: properties read, then the general settings given.
            ObjectType picked = typeWithProperties(owner, "Color", "Layer", "Length");
            // Color and Layer take the general settings, true and false; Length has no general
            // setting and ends disabled although it started enabled.
            QuickPropertyUtil.InitializeObjectTypeToGeneralSettings(picked, objectTypes);
            Assert.Equal(new[] { true, false, false }, picked.Properties.Select(p => p.isEnabled));

            // The object type list's path: the properties the inspector read start from them.
            QuickPropertyObjectInfo objectInfo = new QuickPropertyObjectInfo();
            objectInfo.Properties.AddRange(new[] { "Linetype", "Color" });
            ObjectType listed = typeWithProperties(owner);
            // The type's property list is taken from the inspector's list, in its order, and a
            // property is enabled only where the general settings enable it: Linetype false, Color
            // true.
            QuickPropertyUtil.SetObjectType(listed, objectTypes, objectInfo);
            Assert.Equal(new[] { "Linetype", "Color" }, listed.Properties.Select(p => p.Name));
            Assert.Equal(new[] { false, true }, listed.Properties.Select(p => p.isEnabled));
        }

        [Fact]
        public void GetAllPropertiesReadsTheClassOrSolidSubtypeFromTheInspector()
        {
            MenuGroup owner = new CustomizationSection().MenuGroup;

            ObjectType line = new ObjectType(owner, "AcDbLine", "Line", false);
            QuickPropertyUtil.GetAllProperties(line);
            // A class gives its property names in dictionary order, all disabled; a solid subtype
            // adds its own after the class's, here Radius for the sphere.
            Assert.Equal(classNamed("AcDbLine").Properties, line.Properties.Select(p => p.Name));
            Assert.All(line.Properties, p => Assert.False(p.isEnabled));

            ObjectType solid = new ObjectType(owner, "AcDb3dSolid", "3D Solid", false);
            ObjectSubtype sphere = new ObjectSubtype(owner, "AcDb3dSolid", "Sphere", solidSubtypeGuid("Sphere"), solid);
            QuickPropertyUtil.GetAllProperties(sphere);
            Assert.Equal(classNamed("AcDb3dSolid").Properties.Concat(new[] { "Radius" }), sphere.Properties.Select(p => p.Name));

            // This guid is not taken from the solid's subtypes, and the test expects no properties
            // for it.
            ObjectSubtype unknown = new ObjectSubtype(owner, "AcDb3dSolid", "Unknown", "{00000000-0000-0000-0000-000000000000}", solid);
            QuickPropertyUtil.GetAllProperties(unknown);
            Assert.Empty(unknown.Properties);
        }

        [Fact]
        public void ObjectTypeListTreeChecksWhatTheCollectionHolds()
        {
            MenuGroup owner = new CustomizationSection().MenuGroup;
            ObjectTypeCollection objectTypes = owner.RolloverTooltipObjectTypes;
            new ObjectType(owner, "AcDbCircle", "Circle", true);
            ObjectType solid = new ObjectType(owner, "AcDb3dSolid", "3D Solid", true);
            solid.SubtypeList.Add(new ObjectSubtype(owner, "AcDb3dSolid", "Cone", solidSubtypeGuid("Cone"), solid));

            // open also keeps the tree it returns in the static CUIObjectTypeTree.
            EditObjectTypeCollectionTree tree = EditObjectTypeCollectionTree.open(objectTypes);

            Assert.Same(tree, EditObjectTypeCollectionTree.CUIObjectTypeTree);
            // A type in the collection shows 1, and a type the collection lacks shows 0 but is
            // still listed in the tree; the solid shows 2 because only one of its subtypes, Cone,
            // is in the collection.
            Assert.Equal(1, tree.ObjectTypeList.Single(t => t.ClassName == "AcDbCircle").State);
            Assert.Equal(0, tree.ObjectTypeList.Single(t => t.ClassName == "AcDbLine").State);
            CUIObjectType solidItem = tree.ObjectTypeList.Single(t => t.ClassName == "AcDb3dSolid");
            Assert.Equal(2, solidItem.State);
            // Subtypes keep the solid's order, the position Create3DSolid is given.
            Assert.Equal(classNamed("AcDb3dSolid").Subtypes.Select(s => s.Guid), solidItem.SubTypes.Select(s => s.Guid));
            Assert.Equal(new[] { "Cone" }, solidItem.SubTypes.Where(s => s.State == 1).Select(s => s.DisplayName));
        }
    }
}
