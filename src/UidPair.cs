/*
 * Identifies a customization element by its section and uid, with an optional interface-type tag.
 * Two pairs are equal when they are the same object, or share a uid and a section by ==. When both
 * sections are DummyCustomizationSection instances, the sections are compared by MenuGroupName
 * instead. UidType plays no part in equality. ToString gives "group:uid", or null when there is no
 * section.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    public class UidPair
    {
        public CustomizationSection CustSection { get; private set; }
        public string Uid { get; private set; }

        public enum ControlInterfaceType
        {
            NotSet,
            NotZControl,
            Toolbar,
            Ribbon,
            Dashboard
        };

        public ControlInterfaceType UidType { get; private set; }

        /// <summary>
        /// False when CustSection is null, since the is test fails for null.
        /// </summary>
        public bool IsDummy { get => CustSection is DummyCustomizationSection; }

        public UidPair(CustomizationSection custSection, string uid, ControlInterfaceType type)
        {
            CustSection = custSection;
            Uid = uid;
            UidType = type;            
        }

        public UidPair(CustomizationSection custSection, string uid)
        {
            CustSection = custSection;
            Uid = uid;
            UidType = ControlInterfaceType.NotSet;
        }

        public override string ToString()
        {
            if (this.CustSection == null)
            {
                return null;
            }
            return CustSection.MenuGroupName + ":" + Uid;
        }

        public override bool Equals(object obj)
        {
            // Equals defers to operator ==, so UidType is ignored here too.
            return this == (UidPair)obj;
        }
        
        public override int GetHashCode()
        {
            // Equal pairs always share their uid, so its hash serves both kinds of equality.
            return Uid?.GetHashCode() ?? 0;
        }

        public static bool operator == (UidPair a, UidPair b)
        {
            // The reference test also covers two nulls, which count as equal.
            if ((object)a == (object)b)
            {
                return true;
            }
            if ((object)a == null || (object)b == null)
            {
                return false;
            }

            // Dummy sections are compared by menu group name, so two distinct dummy section
            // objects for the same group still match.
            if (a.IsDummy && b.IsDummy)
            {
                return a.CustSection?.MenuGroupName == b.CustSection?.MenuGroupName && a.Uid == b.Uid;
            }
            return a.CustSection == b.CustSection && a.Uid == b.Uid;
        }

        public static bool operator !=(UidPair a, UidPair b)
        {
            return ! (a == b);
        }
    }
}
