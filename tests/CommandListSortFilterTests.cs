using System;
using System.IO;
using System.Linq;
using EvnoTec.ZaldeLix.Customization;
using Xunit;
using CommandType = EvnoTec.ZaldeLix.Customization.CommandListFilter.CommandType;

namespace EvnoTec.ZaldeLix.Customization.Tests
{
    public class CommandListSortFilterTests
    {
        /// <summary>
        /// A section of a file not written yet: its menu group is named after the file.
        /// </summary>
        private static CustomizationSection newSection(string name, params string[] macroNames)
        {
            CustomizationSection section = new CustomizationSection(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name + ".cuix"));
            MacroGroup group = new MacroGroup { Name = section.MenuGroupName };
            section.MenuGroup.MacroGroups.Add(group);
            foreach (string macroName in macroNames)
            {
                group.MenuMacros.Add(new MenuMacro { Name = macroName });
            }
            return section;
        }

        [Fact]
        public void EachMacroOfAFileGetsARowWithTheFileCommandType()
        {
            CustomizationSection section = newSection("alpha", "Line", "Arc");
            MacroGroup second = new MacroGroup { Name = "More" };
            section.MenuGroup.MacroGroups.Add(second);
            second.MenuMacros.Add(new MenuMacro { Name = "Circle" });
            CommandType commandType = CommandListFilter.verticalCommandGroup(1);

            CommandList list = new CommandList();
            CommandListInterface.addMacroItems(list, section, commandType);

            CommandListItem[] rows = list.Cast<CommandListItem>().ToArray();
            Assert.Equal(new[] { "Line", "Arc", "Circle" }, rows.Select(r => r.CommandName));
            Assert.All(rows, r => Assert.Equal("ALPHA", r.Source));
            Assert.All(rows, r => Assert.True(r.IsMenuMacro));
            Assert.Equal(new UidPair(section, second.MenuMacros[0].ElementID), rows[2].UidPair);
            Assert.Same(second.MenuMacros[0], rows[2].MenuMacro);
            Assert.Equal(commandType, rows[0].Filter.Mask);
        }

        [Fact]
        public void RowsSortByEitherColumnBothWays()
        {
            CommandList list = new CommandList();
            CommandListInterface.addMacroItems(list, newSection("beta", "line", "Arc"), CommandListFilter.verticalCommandGroup(0));
            CommandListInterface.addMacroItems(list, newSection("alpha", "Circle"), CommandListFilter.verticalCommandGroup(1));

            list.Sort(0, true);
            Assert.Equal(new[] { "Arc", "Circle", "line" }, list.Cast<CommandListItem>().Select(r => r.CommandName));
            list.Sort(0, false);
            Assert.Equal(new[] { "line", "Circle", "Arc" }, list.Cast<CommandListItem>().Select(r => r.CommandName));
            list.Sort(1, true);
            Assert.Equal("ALPHA", list[0].Source);
            list.Sort(1, false);
            Assert.Equal(new[] { "BETA", "BETA", "ALPHA" }, list.Cast<CommandListItem>().Select(r => r.Source));
        }

        [Fact]
        public void ComboBoxFiltersShowTheirRows()
        {
            // The combo box holds "all commands", the legacy entry and two command types.
            CommandListFilter all = new CommandListFilter(0, 2, 2);
            CommandListFilter nothingSelected = new CommandListFilter(-1, 2, 2);
            CommandListFilter legacy = new CommandListFilter(1, 2, 2);
            CommandListFilter firstGroup = new CommandListFilter(2, 2, 2);
            CommandListFilter secondGroup = new CommandListFilter(3, 2, 2);

            CommandListFilter firstGroupRow = new CommandListFilter(CommandListFilter.verticalCommandGroup(0));
            CommandListFilter secondGroupRow = new CommandListFilter(CommandListFilter.verticalCommandGroup(1));
            CommandListFilter toolbarControlRow = new CommandListFilter(CommandListFilter.ControlElement.ToolBarControl);
            CommandListFilter ribbonControlRow = new CommandListFilter(CommandListFilter.ControlElement.RibbonControl);

            foreach (CommandListFilter filter in new[] { all, nothingSelected, legacy })
            {
                Assert.True(filter.Matches(firstGroupRow));
                Assert.True(filter.Matches(secondGroupRow));
            }
            Assert.True(firstGroup.Matches(firstGroupRow));
            Assert.False(firstGroup.Matches(secondGroupRow));
            Assert.True(secondGroup.Matches(secondGroupRow));

            // Controls are listed under the legacy entry only.
            Assert.True(legacy.Matches(toolbarControlRow));
            Assert.True(legacy.Matches(ribbonControlRow));
            foreach (CommandListFilter filter in new[] { all, nothingSelected, firstGroup })
            {
                Assert.False(filter.Matches(toolbarControlRow));
            }
        }

        [Fact]
        public void NewCommandTakesTheFirstFreeNumberInTheFirstMacroGroup()
        {
            CustomizationSection empty = newSection("gamma");
            empty.MenuGroup.MacroGroups.Clear();

            MenuMacro first = CommandListInterface.newMenuMacro(empty);

            Assert.Equal("Command1", first.Name);
            Assert.Equal("GAMMA", empty.MenuGroup.MacroGroups.Single().Name);
            Assert.Same(first, empty.getMenuMacro(first.ElementID));

            CustomizationSection used = newSection("delta", "Command1", "Command2");
            used.MenuGroup.MacroGroups.Add(new MacroGroup { Name = "Second" });
            MenuMacro next = CommandListInterface.newMenuMacro(used);
            Assert.Equal("Command3", next.Name);
            Assert.Same(used.MenuGroup.MacroGroups[0], next.Parent);
        }
    }
}
