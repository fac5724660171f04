using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Fills the command list from the loaded files.
    /// </summary>
    internal static class CommandListInterface
    {
        /// <summary>
        /// Fills the list with the commands of the main file and of every partial file.
        /// </summary>
        internal static void initFromMainAndPartialCUIXs(CommandListControl commandListControl)
        {
            throw new NotImplementedException("The command list, and find and replace");
        }

        /// <summary>
        /// Fills the list with the commands of one file.
        /// </summary>
        internal static void initFromCustSection(CommandListControl commandListControl, CustomizationSection custSection)
        {
            throw new NotImplementedException("The command list, and find and replace");
        }

        /// <summary>
        /// Creates a new command in the file, adds its row and returns it; null when none was made.
        /// </summary>
        internal static MenuMacro AddNew(CommandListControl commandListControl, CustomizationSection custSection)
        {
            throw new NotImplementedException("The command list, and find and replace");
        }
    }
}
