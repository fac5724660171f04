using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The workspace list of the WSSETTINGS dialog: the main file's workspaces in display order,
    /// with separators.
    /// </summary>
    public class WSListView : ListView
    {
        /// <summary>
        /// Every row, separators and hidden workspaces included.
        /// </summary>
        internal List<WSListItem> AllListItems { get; private set; }

        /// <summary>
        /// Loads the rows from the workspaces.
        /// </summary>
        internal void initData()
        {
            throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
        }

        /// <summary>
        /// Shows the rows again, marking the workspace chosen as current.
        /// </summary>
        internal void refresh()
        {
            throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
        }

        internal void moveUp()
        {
            throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
        }

        internal void moveDown()
        {
            throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
        }

        /// <summary>
        /// Inserts a separator row at the selection.
        /// </summary>
        internal void insertSeparator()
        {
            throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
        }

        /// <summary>
        /// Writes the order, the separators and the display flags back to the workspaces.
        /// </summary>
        internal void saveData()
        {
            throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
        }
    }
}
