using System.Linq;
using Xunit;

namespace EvnoTec.ZaldeLix.Customization.Tests
{
    /// <summary>
    /// The host rule that dropping or copying a command into another file rests on.
    /// </summary>
    public class EditingTests
    {
        [Fact]
        public void CloneMenuMacroCopiesIntoTheFirstMacroGroupUnderTheSameOrANewId()
        {
            CustomizationSection source = new CustomizationSection();
            source.MenuGroup.MacroGroups.Add(new MacroGroup { Name = "SOURCE" });
            MenuMacro macro = new MenuMacro { Name = "Line" };
            source.MenuGroup.MacroGroups[0].MenuMacros.Add(macro);
            macro.macro.Command = "^C^C_line";
            CustomizationSection target = new CustomizationSection();
            target.MenuGroup.Name = "TARGET";
            bool modified = false;
            target.Modified += (sender, e) => modified = true;

            MenuMacro sameId = target.CloneMenuMacro(macro, false);
            MenuMacro newId = target.CloneMenuMacro(macro, true);

            // A file without macro groups gets one, named after its menu group.
            MacroGroup group = Assert.Single(target.MenuGroup.MacroGroups);
            Assert.Equal("TARGET", group.Name);
            Assert.Equal(new[] { sameId, newId }, group.MenuMacros.ToArray());
            Assert.Same(sameId, target.getMenuMacro(macro.ElementID));
            Assert.NotEqual(macro.ElementID, newId.ElementID);
            Assert.All(new[] { sameId, newId }, copy =>
            {
                Assert.NotSame(macro, copy);
                Assert.Equal("Line", copy.macro.Name);
                Assert.Equal("^C^C_line", copy.macro.Command);
                Assert.Same(target, copy.CustomizationSection);
            });
            Assert.Same(macro, Assert.Single(source.MenuGroup.MacroGroups[0].MenuMacros));
            Assert.True(modified);
        }
    }
}
