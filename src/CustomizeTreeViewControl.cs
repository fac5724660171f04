using System;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The left pane's customize tree with its file selector above it. The selector sits directly
    /// in a DockPanel, which sits directly in the DockPanel that is this control's content.
    /// </summary>
    public class CustomizeTreeViewControl : UserControl
    {
        /// <summary>
        /// The loaded main file; null until the first load.
        /// </summary>
        internal CustomizationSection MainCUIFile { get; private set; }

        internal MultiSelectTreeView TreeView
        {
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        /// <summary>
        /// The file combo box; its rows are DataRowViews with the columns Display and Path.
        /// </summary>
        internal ComboBox FileSelector
        {
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        /// <summary>
        /// Opens the main file and its partial files and builds the tree.
        /// </summary>
        internal void OnOpenAllCUIXs(bool firstVisit)
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        /// <summary>
        /// Rebuilds the tree after a file was modified.
        /// </summary>
        internal void OnRepopulate()
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        /// <summary>
        /// Rebuilds the tree after the loaded data was replaced, keeping the current selection.
        /// </summary>
        internal void OnRepopulateKeepCurrent()
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        /// <summary>
        /// Turns the handling of the file selector's selection changes off (false) and on (true).
        /// </summary>
        internal void SelectionChangedEnable(bool enable)
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        internal void EnterCustomizeWorkspaceMode(WorkspaceTVItem workspaceTVItem)
        {
            throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
        }

        internal void ExitCustomizeWorkspaceMode()
        {
            throw new NotImplementedException("Workspaces: customize a workspace, the workspace pane, and the WSSETTINGS dialog");
        }
    }
}
