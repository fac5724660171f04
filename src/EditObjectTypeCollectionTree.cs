using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The check box tree of object types that EditObjectTypeListWindow shows and edits: every
    /// object type the host knows, with its subtypes, checked when the edited collection holds it.
    /// </summary>
    internal class EditObjectTypeCollectionTree
    {
        /// <summary>
        /// The tree of the open EditObjectTypeListWindow.
        /// </summary>
        internal static EditObjectTypeCollectionTree CUIObjectTypeTree { get; private set; }

        /// <summary>
        /// The top-level object types, each with its subtypes.
        /// </summary>
        internal List<CUIObjectType> ObjectTypeList { get; private set; }
    }
}
