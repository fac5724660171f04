/*
 * Tests for WSListItem, which converts a section's workspaces into a flat list of rows and back.
 * Each row is either a workspace or a separator. FromWorkspaces places separators at the row
 * indices in MenuSeparators. SaveTo writes edited rows back as workspace order, separator indices
 * and Display flags. The tests cover a full edit and reload, an unchanged save that leaves
 * IsModified false, and separator indices beyond the last workspace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace EvnoTec.ZaldeLix.Customization.Tests
{
    /// <summary>
    /// The rows of the WSSETTINGS list and how they are written back to the workspaces.
    /// </summary>
    public class WorkspaceTests
    {
        /// <summary>
        /// Workspaces are added in argument order, and MenuSeparators is left unset.
        /// </summary>
        private static CustomizationSection sectionWith(params string[] names)
        {
            CustomizationSection section = new CustomizationSection();
            foreach (string name in names)
            {
                section.Workspaces.Add(new Workspace { Name = name });
            }
            return section;
        }

        private static string[] rowNames(IEnumerable<WSListItem> rows)
        {
            // Separator rows are shown as "-" so that whole row lists can be compared as strings.
            return rows.Select(row => row.IsSeparator ? "-" : row.DisplayName).ToArray();
        }

        [Fact]
        public void SavedRowsGiveTheWorkspacesTheirOrderSeparatorsAndDisplayFlags()
        {
            CustomizationSection section = sectionWith("A", "B", "C");
            List<WSListItem> rows = WSListItem.FromWorkspaces(section.Workspaces);
            // The rows start as A, B, C. C is moved to the front, a separator is inserted at 1 and
            // another is appended, giving C, -, A, B, -. Then rows[3], which is B, is hidden.
            WSListItem c = rows[2];
            rows.RemoveAt(2);
            rows.Insert(0, c);
            rows.Insert(1, new WSListItem());
            rows.Add(new WSListItem());
            rows[3].Display = false;

            WSListItem.SaveTo(section.Workspaces, rows);

            Assert.Equal(new[] { "C", "A", "B" }, section.Workspaces.Select(w => w.Name));
            // Separator indices count the separator rows themselves, so they are 1 and 4, not
            // workspace positions.
            Assert.Equal(new[] { 1, 4 }, section.Workspaces.MenuSeparators);
            Assert.Equal(new[] { true, true, false }, section.Workspaces.Select(w => w.Display));
            List<WSListItem> reloaded = WSListItem.FromWorkspaces(section.Workspaces);
            Assert.Equal(new[] { "C", "-", "A", "B", "-" }, rowNames(reloaded));
            Assert.False(reloaded[3].Display);
        }

        [Fact]
        public void UnchangedRowsLeaveTheFileUnmodified()
        {
            // A unique temporary name with the OPC extension keeps parallel runs from clashing.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + CustomizationSection.EXTENSION_OPC);
            CustomizationSection section = sectionWith("A", "B");
            section.Workspaces.MenuSeparators = new[] { 1 };
            section.SaveAs(path);
            try
            {
                // This saves the rows exactly as loaded, including the separator at 1.
                WSListItem.SaveTo(section.Workspaces, WSListItem.FromWorkspaces(section.Workspaces));

                // Writing back identical rows must not mark the section as modified.
                Assert.False(section.IsModified);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SeparatorsPastTheLastWorkspaceComeLast()
        {
            CustomizationSection section = sectionWith("A", "B");
            // Index 7 lies beyond the four possible rows, and it ends up as a trailing separator.
            section.Workspaces.MenuSeparators = new[] { 0, 7 };

            Assert.Equal(new[] { "-", "A", "B", "-" }, rowNames(WSListItem.FromWorkspaces(section.Workspaces)));
        }
    }
}
