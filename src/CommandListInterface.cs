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
        /// Creates a new command in the file's first macro group (made when the file has none),
        /// named with the first number no command of the file uses; adds its row and returns it.
        /// Null when none was made.
        /// </summary>
        internal static MenuMacro AddNew(CommandListControl commandListControl, CustomizationSection custSection)
        {
            if (commandListControl?.CommandItems == null || custSection == null || custSection.ReadOnly)
            {
                return null;
            }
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
            commandListControl.ScrollToSingleUid(addRow(commandListControl, custSection, menuMacro).UidPair);
            return menuMacro;
        }

        /// <summary>
        /// Adds the row of a macro of custSection, with the file's command type, and returns it.
        /// </summary>
        internal static CommandListItem addRow(CommandListControl commandListControl, CustomizationSection custSection, MenuMacro menuMacro)
        {
            CommandListItem item = new CommandListItem(custSection, menuMacro,
                new CommandListFilter(commandListControl.commandTypeComoBox.getCommandType(custSection.MenuGroupName)));
            commandListControl.CommandItems.Add(item);
            commandListControl.ListView.Items.Refresh();
            return item;
        }

        /// <summary>
        /// A row for every macro of each file's macro groups, with the file's command type: each
        /// file's menu group becomes a command type of the combo box. The toolbar and ribbon
        /// controls follow the macros.
        /// </summary>
        private static void fill(CommandListControl commandListControl, IEnumerable<CustomizationSection> custSections)
        {
            CommandList commandList = new CommandList();
            foreach (CustomizationSection custSection in custSections)
            {
                if (custSection != null)
                {
                    CommandListFilter filter = new CommandListFilter(commandListControl.commandTypeComoBox.getCommandType(custSection.MenuGroupName));
                    foreach (MenuMacro menuMacro in custSection.MenuGroup.MacroGroups.SelectMany(g => g.MenuMacros))
                    {
                        commandList.Add(new CommandListItem(custSection, menuMacro, filter));
                    }
                }
            }
            commandList.initControlElements(Document.MainCuiFile?.MenuGroup);
            commandListControl.CommandItems = commandList;
        }
    }
}
