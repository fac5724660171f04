using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The command category of a command list row, or the category chosen in the command type combo
    /// box. Each command type (one per menu group) has a mask bit of its own.
    /// </summary>
    public class CommandListFilter
    {
        /// <summary>
        /// Command type masks. Any matches every command type; verticalCommandGroup gives the bit of
        /// each command type.
        /// </summary>
        [Flags]
        public enum CommandType : ulong
        {
            Any = 0
        }

        /// <summary>
        /// The kinds of control rows, which are not macros.
        /// </summary>
        public enum ControlElement
        {
            RibbonControl,
            ToolBarControl
        }

        /// <summary>
        /// The filter of a control row.
        /// </summary>
        public CommandListFilter(ControlElement element)
        {
            Mask = CommandType.Any;
            Element = element;
            IncludeControls = true;
        }

        /// <summary>
        /// The filter of a macro row: the command type of its file.
        /// </summary>
        internal CommandListFilter(CommandType mask)
        {
            Mask = mask;
        }

        /// <summary>
        /// Decodes a combo box index. Index 0 (or -1, nothing selected) is "All commands"; the
        /// other indexes below fixedItems hold the legacy entry, which lists the controls as
        /// well; the next commandTypeCount indexes are the command types, in the order they were
        /// added.
        /// </summary>
        public CommandListFilter(int selectedIndex, int fixedItems, int commandTypeCount)
        {
            Mask = CommandType.Any;
            if (selectedIndex >= fixedItems && selectedIndex < fixedItems + commandTypeCount)
            {
                Mask = verticalCommandGroup(selectedIndex - fixedItems);
            }
            else if (selectedIndex > 0)
            {
                IncludeControls = true;
            }
        }

        /// <summary>
        /// Returns whether controls are classified as commands in this filter
        /// </summary>
        public bool IncludeControls { get; private set; }

        /// <summary>
        /// The command types this filter stands for; Any for all of them.
        /// </summary>
        internal CommandType Mask { get; private set; }

        /// <summary>
        /// The control kind of a control row; null for any other filter.
        /// </summary>
        internal ControlElement? Element { get; private set; }

        /// <summary>
        /// Whether this (combo box) filter shows a row with that filter: a control row when it
        /// includes the controls, a macro row when its mask is Any or shares the row's bit.
        /// </summary>
        internal bool Matches(CommandListFilter rowFilter)
        {
            if (rowFilter.Element != null)
            {
                return IncludeControls;
            }
            return Mask == CommandType.Any || (Mask & rowFilter.Mask) != 0;
        }

        /// <summary>
        /// The mask of the command type at the given position among the command types (0 is the
        /// first added). Each position has its own bit, so no position gives Any.
        /// </summary>
        public static CommandType verticalCommandGroup(int commandTypeIndex)
        {
            return (CommandType)(1UL << commandTypeIndex);
        }
    }
}
