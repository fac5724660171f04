namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// One row of the command list, also the unit dragged from the list onto the customize tree.
    /// </summary>
    public class CommandListItem : IListItem
    {
        /// <summary>
        /// A control row: the section is a DummyCustomizationSection, the name the control's id. The
        /// display name may be null, in which case the row shows the name.
        /// </summary>
        public CommandListItem(CustomizationSection custSection, string name, CommandListFilter filter, string displayName)
        {
            Filter = filter;
            CommandName = displayName ?? name;
            UidPair = new UidPair(custSection, name, filter.Element == CommandListFilter.ControlElement.ToolBarControl ?
                UidPair.ControlInterfaceType.Toolbar : UidPair.ControlInterfaceType.Ribbon);
        }

        /// <summary>
        /// A macro row of the file custSection; the filter carries the file's command type.
        /// </summary>
        internal CommandListItem(CustomizationSection custSection, MenuMacro menuMacro, CommandListFilter filter)
        {
            Filter = filter;
            MenuMacro = menuMacro;
            CommandName = menuMacro.macro.Name;
            UidPair = new UidPair(custSection, menuMacro.ElementID);
        }

        /// <summary>
        /// The row's section and uid: the macro's id, or the control's name.
        /// </summary>
        internal UidPair UidPair { get; private set; }

        /// <summary>
        /// The macro the row shows; null for a toolbar or ribbon control row.
        /// </summary>
        public MenuMacro MenuMacro { get; private set; }

        public bool IsMenuMacro
        {
            get { return MenuMacro != null; }
        }

        /// <summary>
        /// The menu group name of the row's section: "TOOLBARCONTROL" for the toolbar controls.
        /// </summary>
        public string Source
        {
            get { return UidPair.CustSection?.MenuGroupName; }
        }

        /// <summary>
        /// The name shown in the row. The list's in-place rename writes it, and the window then
        /// copies it into the macro.
        /// </summary>
        public string CommandName { get; set; }

        internal CommandListFilter Filter { get; private set; }

        /// <summary>
        /// Column 0 is the command name, column 1 the source; other columns have no text.
        /// </summary>
        string IListItem.this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return CommandName;
                    case 1:
                        return Source;
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
