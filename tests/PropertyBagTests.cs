/*
 * Tests the property grid's bags: what PropertyBag.ForElement and ForSection show for macros,
 * menus, menu items, menu references, toolbars and workspace entries, and how reading, writing and
 * resetting a row reaches the element behind it. Rows are found through TypeDescriptor by their
 * localized category and display name. The callback given to ForElement records which macro a
 * reset asks defaults for.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using EvnoTec.ZaldeLix.Customization;
using Xunit;

namespace EvnoTec.ZaldeLix.Customization.Tests
{
    public class PropertyBagTests
    {
        private static MenuMacro addMacro(CustomizationSection section, string name, string command)
        {
            // Each macro gets a macro group of its own in the section's menu group, so a change to
            // the macro is seen on that section.
            MacroGroup group = new MacroGroup();
            section.MenuGroup.MacroGroups.Add(group);
            MenuMacro macro = new MenuMacro();
            group.MenuMacros.Add(macro);
            macro.macro.Name = name;
            macro.macro.Command = command;
            return macro;
        }

        /// <summary>
        /// Single fails the test when no row or more than one row carries that category and name,
        /// so each lookup also checks that the row is unique.
        /// </summary>
        private static PropertyDescriptor property(PropertyBag bag, string categoryId, string nameId)
        {
            return TypeDescriptor.GetProperties(bag).Cast<PropertyDescriptor>()
                .Single(p => p.Category == LocalResources.GetString(categoryId) && p.DisplayName == LocalResources.GetString(nameId));
        }

        [Fact]
        public void MacroCommandIsShownAndWrittenThroughTheGrid()
        {
            CustomizationSection section = new CustomizationSection();
            MenuMacro macro = addMacro(section, "Line", "^C^C_LINE");
            // The second argument is called on reset; here it does nothing, since this test only
            // reads and writes the command.
            PropertyBag bag = PropertyBag.ForElement(macro, m => { });
            PropertyDescriptor command = property(bag, "IDS_PropCategoryMacro", "IDS_PropCommand");

            Assert.Equal("^C^C_LINE", command.GetValue(bag));
            command.SetValue(bag, "^C^C_PLINE");

            Assert.Equal("^C^C_PLINE", macro.macro.Command);
            // Writing through the grid marks the whole section modified, and the bag reports the
            // macro it edits.
            Assert.True(section.IsModified);
            Assert.Same(macro, bag.Macro);
        }

        [Fact]
        public void ResettingAMacroPropertyAsksForTheMacrosDefaults()
        {
            CustomizationSection section = new CustomizationSection();
            MenuMacro macro = addMacro(section, "Line", "_LINE");
            MenuMacro resetMacro = null;
            PropertyBag bag = PropertyBag.ForElement(macro, m => resetMacro = m);
            PropertyDescriptor name = property(bag, "IDS_PropCategoryMacro", "IDS_PropName");
            PropertyDescriptor elementId = property(bag, "IDS_PropCategoryAdvanced", "IDS_PropElementID");

            Assert.True(name.CanResetValue(bag));
            // Resetting the name passes the edited macro to the callback; the element ID row can
            // be neither reset nor written.
            name.ResetValue(bag);
            Assert.Same(macro, resetMacro);
            Assert.False(elementId.CanResetValue(bag));
            Assert.True(elementId.IsReadOnly);
        }

        [Fact]
        public void AnEmptyNameIsRefusedAndKeepsTheOldName()
        {
            CustomizationSection section = new CustomizationSection();
            PopMenu menu = new PopMenu { Name = "File" };
            section.MenuGroup.PopMenus.Add(menu);
            PropertyBag bag = PropertyBag.ForElement(menu, m => { });
            PropertyDescriptor name = property(bag, "IDS_PropCategoryGeneral", "IDS_PropName");

            // A name of only spaces throws ArgumentException, and the menu keeps "File".
            Assert.Throws<ArgumentException>(() => name.SetValue(bag, "  "));
            Assert.Equal("File", menu.Name);
        }

        [Fact]
        public void AMenuItemShowsItsOwnNameAndTheMacroItRuns()
        {
            CustomizationSection section = new CustomizationSection();
            MenuMacro macro = addMacro(section, "Line", "_LINE");
            PopMenu menu = new PopMenu();
            section.MenuGroup.PopMenus.Add(menu);
            // The item's label "&Line" is its own name in the General category, while the Macro
            // category shows the macro's name and command.
            PopMenuItem item = new PopMenuItem(macro, "&Line", null, menu, 0);
            PropertyBag bag = PropertyBag.ForElement(item, m => { });

            Assert.Same(macro, bag.Macro);
            Assert.Equal("&Line", property(bag, "IDS_PropCategoryGeneral", "IDS_PropName").GetValue(bag));
            Assert.Equal("Line", property(bag, "IDS_PropCategoryMacro", "IDS_PropName").GetValue(bag));
            Assert.Equal("_LINE", property(bag, "IDS_PropCategoryMacro", "IDS_PropCommand").GetValue(bag));
        }

        [Fact]
        public void TheNameRowRenamesWhatTheTreeShows()
        {
            CustomizationSection section = new CustomizationSection();
            PopMenu menu = section.CreatePopMenu(true);
            PopMenu submenu = section.CreatePopMenu(false);
            submenu.Name = "Recent";
            PopMenuRef menuRef = new PopMenuRef(submenu, menu, 0);
            PropertyBag bag = PropertyBag.ForElement(menuRef, m => { });
            PropertyDescriptor name = property(bag, "IDS_PropCategoryGeneral", "IDS_PropName");

            Assert.Equal("Recent", name.GetValue(bag));
            // Renaming through a menu reference renames the submenu it points to; the reference's
            // own Name stays null.
            name.SetValue(bag, "Recent Files");
            Assert.Equal("Recent Files", submenu.Name);
            Assert.Null(menuRef.Name);

            // A workspace entry has no name of its own, so it gets no name row.
            PropertyBag entry = PropertyBag.ForElement(new WorkspacePopMenu(), m => { });
            Assert.DoesNotContain(TypeDescriptor.GetProperties(entry).Cast<PropertyDescriptor>(), p => p.DisplayName == LocalResources.GetString("IDS_PropName"));
        }

        [Fact]
        public void AliasesAreEditedInTheirOwnEditorAndShownAsAList()
        {
            CustomizationSection section = new CustomizationSection();
            Toolbar toolbar = new Toolbar { Name = "Draw" };
            section.MenuGroup.Toolbars.Add(toolbar);
            toolbar.Aliases.Add("TB_DRAW");
            toolbar.Aliases.Add("DRAW");
            PropertyBag bag = PropertyBag.ForElement(toolbar, m => { });
            // The alias row's name comes from the ZcUd_PropAlias_DisplayName resource. The row is
            // read-only in the grid and is edited only through its UITypeEditor, and its converter
            // joins the aliases with ", " in the order they were added.
            PropertyDescriptor aliases = property(bag, "IDS_PropCategoryGeneral", "ZcUd_PropAlias_DisplayName");

            Assert.True(aliases.IsReadOnly);
            Assert.NotNull(aliases.GetEditor(typeof(UITypeEditor)));
            Assert.Equal("TB_DRAW, DRAW", aliases.Converter.ConvertToString(aliases.GetValue(bag)));
            // A toolbar runs no macro, so the bag has none.
            Assert.Null(bag.Macro);
        }

        [Fact]
        public void AFilesPropertiesAreReadOnly()
        {
            CustomizationSection section = new CustomizationSection();
            PropertyBag bag = PropertyBag.ForSection(section);

            // Every row of a file's bag is read-only, and the menu group row shows the section's
            // MenuGroupName.
            Assert.All(TypeDescriptor.GetProperties(bag).Cast<PropertyDescriptor>(), p => Assert.True(p.IsReadOnly));
            Assert.Equal(section.MenuGroupName, property(bag, "IDS_PropCategoryGeneral", "IDS_PropMenuGroup").GetValue(bag));
        }
    }
}
