using System;
using System.Collections;
using System.Windows.Controls;
using EvnoTec.ZaldeLix.Customization;
using CommandType = EvnoTec.ZaldeLix.Customization.CommandListFilter.CommandType;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A combobox for selecting a command list filter
    /// </summary>
    public class CommandTypeComoBox : System.Windows.Controls.ComboBox
    {
        /// <summary>
        /// The first item; filter indexes assume "All commands" at 0 and the legacy entry at 1.
        /// </summary>
        private string mAllCommands = LocalResources.GetString("ID_CUI3551");

        internal ArrayList CommandTypes { get; private set; }

        /// <summary>
        /// Returns whether controls are classified as commands in the current filter
        /// </summary>
        public bool ControlsIncludedInFilter { get { return this.filter().IncludeControls; } }

        public CommandTypeComoBox()
        {
            Reset();
        }

        /// <summary>
        /// Resets this.Text to the "All commands" value (this.Select resets the display without changing Text)
        /// </summary>
        public void Reset()
        {
            // Text is set as well as SelectedItem because selecting alone does not change the
            // displayed text.
            this.Text = mAllCommands;
            this.SelectedItem = mAllCommands;
        }

        /// <summary>
        /// Set the filter to "All legacy items"
        /// </summary>
        public void SetToLegacy()
        {
            // The legacy entry stays at index 1; command types are inserted after it.
            this.SelectedIndex = 1;
        }

        /// <summary>
        /// Queries the combobox for the appropriate filter mask
        /// </summary>
        public CommandListFilter filter()
        {
            int commandTypeCount = CommandTypes != null ? CommandTypes.Count : 0;
            // The 2 is the count of fixed items before the command types.
            return new CommandListFilter(this.SelectedIndex, 2, commandTypeCount);
        }

        /// <summary>
        /// Add a command type to the list.
        /// </summary>
        /// <returns>The command type mask. This may be subsequently retrieved using the <see cref="getCommandType"/> method.</returns>
        public CommandListFilter.CommandType addCommandType(string commandTypeName)
        {
            if (CommandTypes == null)
                CommandTypes = new ArrayList();

            if (CommandTypes.Contains(commandTypeName))
            {
                return getCommandType(commandTypeName);
            }

            // Command types start at index 2, so the third type added goes at index 4.
            int commandTypeIndex = 2 + CommandTypes.Count;
            // The mask is computed before the add so it matches the index the new item gets.
            CommandType nextCommandGroup = getCommandTypeByIndex(commandTypeIndex);
            CommandTypes.Add(commandTypeName);

            string itemText = commandTypeName + " " + LocalResources.GetString("ID_CUI3461");
            // Inserting rather than appending keeps items placed after the command types at the
            // end.
            this.Items.Insert(commandTypeIndex, itemText);
            return nextCommandGroup;
        }

        /// <summary>
        /// Remove a command type
        /// </summary>
        internal void removeCommandType(string commandTypeName)
        {
            if (CommandTypes == null)
                return;

            int commandTypeIndex = CommandTypes.IndexOf(commandTypeName);
            if (-1 != commandTypeIndex)
            {
                // Converts a CommandTypes index into a combobox index by skipping the two fixed
                // items.
                commandTypeIndex = 2 + commandTypeIndex;
                CommandTypes.Remove(commandTypeName);
                this.Items.RemoveAt(commandTypeIndex);
            }
        }

        /// <summary>
        /// Modify the text (name) of a command type to the specified name
        /// </summary>
        /// <param name="oldName">the original name for an existing command type</param>
        /// <param name="commandTypeName">the new name to replace the current name</param>
        internal void modifyCommandType(string oldName, string commandTypeName)
        {
            if (CommandTypes == null)
                return;

            // Computed before the item is renamed; when the selected item is the one renamed, the
            // new label is chosen again afterwards.
            string readdSelectedItem = this.SelectedItem as string;
            if (this.SelectedIndex >= 2 && this.SelectedIndex < (CommandTypes.Count + 2) &&
                string.Compare(oldName, CommandTypes[this.SelectedIndex - 2] as string) == 0)
            {
                readdSelectedItem = commandTypeName + " " + LocalResources.GetString("ID_CUI3461");
            }

            int commandTypeIndex = CommandTypes.IndexOf(oldName);
            if (-1 != commandTypeIndex)
            {
                CommandTypes[commandTypeIndex] = commandTypeName;
                commandTypeIndex = 2 + commandTypeIndex;
                string itemText = commandTypeName + " " + LocalResources.GetString("ID_CUI3461");
                this.Items[commandTypeIndex] = itemText;
            }

            // Replacing Items[index] can drop the selection, so it is set again here.
            this.SelectedItem = readdSelectedItem;
        }

        /// <summary>
        /// Returns the mask for the given command type. 
        /// If the command type is not currently in the list, this method will add the command type to the list.
        /// </summary>
        public CommandType getCommandType(string commandTypeName)
        {
            CommandType commandType = CommandType.Any;

            int commandTypeIndex = -1;
            if (CommandTypes != null)
                commandTypeIndex = CommandTypes.IndexOf(commandTypeName);

            if (-1 != commandTypeIndex)
            {
                commandType = getCommandTypeByIndex(2 + commandTypeIndex);
            }

            // Any means the name was not found, so it is added and its new mask returned.
            if (commandType != CommandType.Any)
                return commandType;

            return addCommandType(commandTypeName);
        }

        /// <summary>
        /// Returns the mask for the command type at the given combobox index
        /// </summary>
        public CommandType getCommandTypeByIndex(int index)
        {
            // the first two items in the list are ALL COMMANDS and LEGACY COMMANDS
            return CommandListFilter.verticalCommandGroup(index - 2);
        }
    }
}
