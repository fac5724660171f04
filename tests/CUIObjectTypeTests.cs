/*
 * Checks how a CUIObjectType's State follows its subtypes and spreads to them: 1 when every
 * subtype is 1, 0 when every one is 0, and 2 when they differ. The helper builds a block reference
 * type with one subtype per state given, and the tests read the parent's State and watch its
 * PropertyChanged events.
 */
using System.Collections.Generic;
using EvnoTec.ZaldeLix.Customization;
using Xunit;

namespace EvnoTec.ZaldeLix.Customization.Tests
{
    public class CUIObjectTypeTests
    {
        private static CUIObjectType typeWithSubtypes(params int[] states)
        {
            CUIObjectType parent = new CUIObjectType("AcDbBlockReference", "Block Reference");
            foreach (int state in states)
            {
                // The name and id come from the current subtype count, so each subtype gets its
                // own, for example "Block 1" and "{1}" for the second.
                CUIObjectSubType subtype = new CUIObjectSubType(parent, "AcDbBlockReference", "Block " + parent.SubTypes.Count, "{" + parent.SubTypes.Count + "}");
                subtype.State = state;
                parent.SubTypes.Add(subtype);
            }
            return parent;
        }

        [Fact]
        public void StateFollowsSubtypes()
        {
            Assert.Equal(1, typeWithSubtypes(1, 1).State);
            Assert.Equal(0, typeWithSubtypes(0, 0).State);
            Assert.Equal(2, typeWithSubtypes(1, 1, 0).State);
        }

        [Fact]
        public void ParentStateReachesEverySubtypeAndNotifies()
        {
            CUIObjectType parent = typeWithSubtypes(0, 1, 0);
            List<string> changes = new List<string>();
            parent.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            parent.State = 1;

            Assert.All(parent.SubTypes, subtype => Assert.Equal(1, subtype.State));
            Assert.Equal(1, parent.State);
            Assert.Contains("State", changes);

            changes.Clear();
            // Unchecking one subtype after all were set to 1 leaves a mix, so the parent turns to
            // 2 and raises exactly one State change.
            parent.SubTypes[0].State = 0;
            Assert.Equal(2, parent.State);
            Assert.Equal(new[] { "State" }, changes);
        }
    }
}
