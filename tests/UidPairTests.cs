/*
 * Tests that UidPair equality and hashing depend on the section and the uid but not on the control
 * interface type, that dummy sections match by their command list, and that the operators accept
 * null on either side.
 */
using EvnoTec.ZaldeLix.Customization;
using Xunit;

namespace EvnoTec.ZaldeLix.Customization.Tests
{
    public class UidPairTests
    {
        [Fact]
        public void PairsAreEqualBySectionAndUid()
        {
            CustomizationSection section = new CustomizationSection();
            CustomizationSection other = new CustomizationSection();

            // The right-hand pair carries the Ribbon interface type and still compares equal.
            Assert.True(new UidPair(section, "ID_A") == new UidPair(section, "ID_A", UidPair.ControlInterfaceType.Ribbon));
            Assert.False(new UidPair(section, "ID_A") == new UidPair(section, "ID_B"));
            // Two separately constructed sections do not match, even when the uid is the same.
            Assert.False(new UidPair(section, "ID_A") == new UidPair(other, "ID_A"));
            Assert.True(new UidPair(section, "ID_A").Equals(new UidPair(section, "ID_A")));
            // The hash codes must also agree when only the interface type differs, since those
            // pairs are equal.
            Assert.Equal(new UidPair(section, "ID_A").GetHashCode(), new UidPair(section, "ID_A", UidPair.ControlInterfaceType.Ribbon).GetHashCode());
        }

        [Fact]
        public void DummySectionsOfOneGroupNameAreEqual()
        {
            // These are distinct dummy instances, but both are built from the same CommandList
            // value, so they match. The Ribbon one does not.
            UidPair first = new UidPair(new DummyCustomizationSection(CommandList.ToolBarControl), "Layer");
            UidPair second = new UidPair(new DummyCustomizationSection(CommandList.ToolBarControl), "Layer");
            UidPair ribbon = new UidPair(new DummyCustomizationSection(CommandList.RibbonControl), "Layer");

            Assert.True(first.IsDummy);
            Assert.True(first == second);
            Assert.Equal(first.GetHashCode(), second.GetHashCode());
            Assert.False(first == ribbon);
        }

        [Fact]
        public void NullSideIsNotEqual()
        {
            UidPair pair = new UidPair(new CustomizationSection(), "ID_A");
            UidPair none = null;

            // Null on either side of == gives false instead of throwing.
            Assert.False(pair == none);
            Assert.False(none == pair);
            Assert.True(pair != null);
            Assert.True(none == null);
        }
    }
}
