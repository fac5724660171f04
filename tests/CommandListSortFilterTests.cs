/*
 * Tests the command list's column sort and the matching done by its combo box filter. Rows are
 * built over customization sections whose files are never written, so each row's source comes from
 * the file name alone. The sort test reads the order back through the list, and the filter test
 * pairs filters made from combo box indexes with filters made for single rows.
 */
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
        /// A macro row of a file not written yet: its source is the file's name in capitals.
        /// </summary>
        private static CommandListItem row(string file, string macroName)
        {
            // Each row gets a new GUID-named folder under the temp path, so rows with the same
            // file name still have separate paths.
            CustomizationSection section = new CustomizationSection(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), file + ".cuix"));
            return new CommandListItem(section, new MenuMacro { Name = macroName }, new CommandListFilter(CommandType.Any));
        }

        [Fact]
        public void RowsSortByEitherColumnBothWays()
        {
            CommandList list = new CommandList();
            list.Add(row("beta", "line"));
            list.Add(row("beta", "Arc"));
            list.Add(row("alpha", "Circle"));

            // Column 0 is the command name and column 1 the source, and true sorts ascending;
            // ascending by name gives Arc, Circle, line.
            list.Sort(0, true);
            Assert.Equal(new[] { "Arc", "Circle", "line" }, list.Cast<CommandListItem>().Select(r => r.CommandName));
            list.Sort(0, false);
            Assert.Equal(new[] { "line", "Circle", "Arc" }, list.Cast<CommandListItem>().Select(r => r.CommandName));
            list.Sort(1, true);
            // Ascending by source puts the single alpha row first; the order of the two beta rows
            // is not checked.
            Assert.Equal("ALPHA", list[0].Source);
            list.Sort(1, false);
            Assert.Equal(new[] { "BETA", "BETA", "ALPHA" }, list.Cast<CommandListItem>().Select(r => r.Source));
        }

        [Fact]
        public void ComboBoxFiltersShowTheirRows()
        {
            // The combo box holds "all commands", the legacy entry and two command types.
            CommandListFilter all = new CommandListFilter(0, 2, 2);
            // Index -1 is the combo box with nothing selected, and the test expects it to show
            // every command type, as index 0 does; index 1 is the legacy entry, and 2 and 3 are
            // the two command types.
            CommandListFilter nothingSelected = new CommandListFilter(-1, 2, 2);
            CommandListFilter legacy = new CommandListFilter(1, 2, 2);
            CommandListFilter firstGroup = new CommandListFilter(2, 2, 2);
            CommandListFilter secondGroup = new CommandListFilter(3, 2, 2);

            // Filters made from verticalCommandGroup(0) and verticalCommandGroup(1) stand for rows
            // of the first and second command type, which combo box indexes 2 and 3 select.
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
            // A command type entry shows only its own type's rows.
            Assert.False(firstGroup.Matches(secondGroupRow));
            Assert.True(secondGroup.Matches(secondGroupRow));

            // Controls are listed under the legacy entry only.
            Assert.True(legacy.Matches(toolbarControlRow));
            Assert.True(legacy.Matches(ribbonControlRow));
            foreach (CommandListFilter filter in new[] { all, nothingSelected, firstGroup })
            {
                // Only the toolbar control row is tried here; the ribbon control row is checked
                // only under the legacy entry.
                Assert.False(filter.Matches(toolbarControlRow));
            }
        }
    }
}
