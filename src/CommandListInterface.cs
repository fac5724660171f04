using System.Collections.Generic;
using System.Linq;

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
            fill(commandListControl, MainWindow.GetCustomizationSections());
        }

        /// <summary>
        /// Fills the list with the commands of one file.
        /// </summary>
        internal static void initFromCustSection(CommandListControl commandListControl, CustomizationSection custSection)
        {
            fill(commandListControl, new[] { custSection });
        }

        /// <summary>
        /// Creates a new command in the file, adds its row and returns it; null when none was made.
        /// </summary>
        internal static MenuMacro AddNew(CommandListControl commandListControl, CustomizationSection custSection)
        {
            if (commandListControl?.CommandItems == null || custSection == null || custSection.ReadOnly)
            {
                return null;
            }
            MenuMacro menuMacro = newMenuMacro(custSection);
            CommandListItem item = new CommandListItem(custSection, menuMacro,
                new CommandListFilter(commandListControl.commandTypeComoBox.getCommandType(custSection.MenuGroupName)));
            commandListControl.CommandItems.Add(item);
            commandListControl.ListView.Items.Refresh();
            commandListControl.ScrollToSingleUid(item.UidPair);
            return menuMacro;
        }

        /// <summary>
        /// Each file's menu group becomes a command type of the combo box; the toolbar and ribbon
        /// controls follow the macros.
        /// </summary>
        private static void fill(CommandListControl commandListControl, IEnumerable<CustomizationSection> custSections)
        {
            CommandList commandList = new CommandList();
            foreach (CustomizationSection custSection in custSections)
            {
                if (custSection != null)
                {
                    addMacroItems(commandList, custSection, commandListControl.commandTypeComoBox.getCommandType(custSection.MenuGroupName));
                }
            }
            commandList.initControlElements(Document.MainCuiFile?.MenuGroup);
            commandListControl.CommandItems = commandList;
        }

        /// <summary>
        /// Adds a row for every macro of the file's macro groups, with the file's command type.
        /// </summary>
        internal static void addMacroItems(CommandList commandList, CustomizationSection custSection, CommandListFilter.CommandType commandType)
        {
            foreach (MacroGroup macroGroup in custSection.MenuGroup.MacroGroups)
            {
                foreach (MenuMacro menuMacro in macroGroup.MenuMacros)
                {
                    commandList.Add(new CommandListItem(custSection, menuMacro, new CommandListFilter(commandType)));
                }
            }
        }

        /// <summary>
        /// A macro in the file's first macro group (made when the file has none), named with the
        /// first number no command of the file uses.
        /// </summary>
        internal static MenuMacro newMenuMacro(CustomizationSection custSection)
        {
            MacroGroupCollection macroGroups = custSection.MenuGroup.MacroGroups;
            if (macroGroups.Count == 0)
            {
                macroGroups.Add(new MacroGroup { Name = custSection.MenuGroupName });
            }
            string name;
            int number = 1;
            do
            {
                name = string.Format(LocalResources.GetString("IDS_NewCommandName"), number++);
            }
            while (macroGroups.SelectMany(g => g.MenuMacros).Any(m => m.Name == name));

            MenuMacro menuMacro = new MenuMacro { Name = name };
            macroGroups[0].MenuMacros.Add(menuMacro);
            return menuMacro;
        }
    }
}
