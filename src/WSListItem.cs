using System;
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// One row of the WSSETTINGS workspace list: a workspace or a separator.
    /// </summary>
    internal class WSListItem
    {
        /// <summary>
        /// A separator row.
        /// </summary>
        internal WSListItem()
        {
            IsSeparator = true;
        }

        internal WSListItem(Workspace workspace)
        {
            Workspace = workspace;
            Display = workspace.Display;
            DisplayName = workspace.Name;
        }

        internal bool IsSeparator { get; private set; }

        /// <summary>
        /// True when the workspace is shown, not hidden; the row's check box sets it.
        /// </summary>
        internal bool Display { get; set; }

        /// <summary>
        /// The workspace's name.
        /// </summary>
        internal string DisplayName { get; private set; }

        /// <summary>
        /// The workspace of the row; null for a separator.
        /// </summary>
        internal Workspace Workspace { get; private set; }

        /// <summary>
        /// The rows of the workspace menu: the workspaces in order, with the separators at their
        /// rows (any past the end come last).
        /// </summary>
        internal static List<WSListItem> FromWorkspaces(WorkspaceCollection workspaces)
        {
            List<WSListItem> rows = new List<WSListItem>();
            foreach (Workspace workspace in workspaces)
            {
                rows.Add(new WSListItem(workspace));
            }
            foreach (int row in workspaces.MenuSeparators)
            {
                rows.Insert(Math.Min(row, rows.Count), new WSListItem());
            }
            return rows;
        }

        /// <summary>
        /// Writes the rows back: the workspaces take the rows' order and display flags, and the
        /// separators their rows. Only what differs is changed.
        /// </summary>
        internal static void SaveTo(WorkspaceCollection workspaces, IList<WSListItem> rows)
        {
            List<int> separators = new List<int>();
            int index = 0;
            for (int row = 0; row < rows.Count; row++)
            {
                Workspace workspace = rows[row].Workspace;
                if (workspace == null)
                {
                    separators.Add(row);
                    continue;
                }
                if (workspaces.IndexOf(workspace) != index)
                {
                    workspaces.Remove(workspace);
                    workspaces.Insert(index, workspace);
                }
                workspace.Display = rows[row].Display;
                index++;
            }
            workspaces.MenuSeparators = separators;
        }
    }
}
