using System;
using System.Collections;
using System.Data;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The left pane's customize tree with its file selector above it. The selector sits directly
    /// in a DockPanel, which sits directly in the DockPanel that is this control's content.
    /// </summary>
    public class CustomizeTreeViewControl : UserControl
    {
        private readonly ComboBox mFileSelector = new ComboBox();
        private readonly MultiSelectTreeView mTreeView = new MultiSelectTreeView();
        private bool mSelectionChangedEnabled = true;

        /// <summary>
        /// The row chosen before the current one; the "add" row goes back to it.
        /// </summary>
        private int mLastFileIndex;

        public CustomizeTreeViewControl()
        {
            DockPanel selectorPanel = new DockPanel();
            selectorPanel.Children.Add(mFileSelector);
            DockPanel.SetDock(selectorPanel, Dock.Top);
            DockPanel content = new DockPanel();
            content.Children.Add(selectorPanel);
            content.Children.Add(mTreeView);
            Content = content;
            mFileSelector.SelectionChanged += fileSelectorSelectionChanged;
        }

        /// <summary>
        /// The loaded main file; null until the first load.
        /// </summary>
        internal CustomizationSection MainCUIFile { get; private set; }

        internal MultiSelectTreeView TreeView
        {
            get { return mTreeView; }
        }

        /// <summary>
        /// The file combo box; its rows are DataRowViews with the columns Display and Path.
        /// </summary>
        internal ComboBox FileSelector
        {
            get { return mFileSelector; }
        }

        /// <summary>
        /// Opens the main file and its partial files and resolves the current workspace in them (on
        /// the first visit; later the open ones are kept), builds the tree of all files and fills
        /// the command list from all files.
        /// </summary>
        internal void OnOpenAllCUIXs(bool firstVisit)
        {
            if (firstVisit && !string.IsNullOrEmpty(MainWindow.MainCUIPath))
            {
                Document.OpenMainFile(MainWindow.MainCUIPath);
                MainWindow.initWSCURRENT();
            }
            populate(null);
        }

        /// <summary>
        /// Rebuilds the tree after a file was modified.
        /// </summary>
        internal void OnRepopulate()
        {
            populate(null);
        }

        /// <summary>
        /// Rebuilds the tree after the loaded data was replaced, keeping the current selection.
        /// </summary>
        internal void OnRepopulateKeepCurrent()
        {
            populate(mFileSelector.SelectedIndex > 0 ? selectedPath() : null);
        }

        /// <summary>
        /// Turns the handling of the file selector's selection changes off (false) and on (true).
        /// </summary>
        internal void SelectionChangedEnable(bool enable)
        {
            mSelectionChangedEnabled = enable;
        }

        /// <summary>
        /// The tree shows check boxes for what the workspace holds and hides the parts a workspace
        /// cannot hold. The file selector is locked until the mode ends, since only the tree that
        /// entered the mode can leave it (a rebuilt tree's Menus node holds a placeholder, which
        /// MenusTVItem.ExitCustomizeWorkspaceMode cannot take).
        /// </summary>
        internal void EnterCustomizeWorkspaceMode(WorkspaceTVItem workspaceTVItem)
        {
            mFileSelector.IsEnabled = false;
            (mTreeView.FirstItem as MainCUIFileTVItem)?.EnterCustomizeWorkspaceMode(workspaceTVItem.Workspace);
        }

        internal void ExitCustomizeWorkspaceMode()
        {
            (mTreeView.FirstItem as MainCUIFileTVItem)?.ExitCustomizeWorkspaceMode();
            mFileSelector.IsEnabled = true;
        }

        /// <summary>
        /// Lists the open files in the selector, selects the row of path (all files when null or
        /// no longer open) and shows its tree and command list.
        /// </summary>
        private void populate(string path)
        {
            MainCUIFile = Document.MainCuiFile;
            if (MainCUIFile == null)
            {
                return;
            }
            ArrayList partialFiles = new ArrayList();
            foreach (Document document in Document.PartialDocuments)
            {
                MainWindow.AddFile(partialFiles, document);
            }
            // Refilling and selecting are not handled as choices; the tree is built once below.
            SelectionChangedEnable(false);
            MainWindow.InitFileSelector(mFileSelector, partialFiles);
            mFileSelector.SelectedIndex = 0;
            if (path != null)
            {
                MainWindow.SelectMainFile(mFileSelector, path);
            }
            showSelectedFile();
        }

        private string selectedPath()
        {
            return (mFileSelector.SelectedItem as DataRowView)?.Row[1] as string;
        }

        private void fileSelectorSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!mSelectionChangedEnabled || mFileSelector.SelectedIndex < 0)
            {
                return;
            }
            if (selectedPath() == null)
            {
                addFile();
                return;
            }
            showSelectedFile();
        }

        /// <summary>
        /// Shows the tree and the command list of the selected row: the main file with its partial
        /// files for the first two rows, a partial file alone for its row.
        /// </summary>
        private void showSelectedFile()
        {
            Document partial = mFileSelector.SelectedIndex > 1 ? Document.GetPartialDocument(selectedPath()) : null;
            if (partial == null)
            {
                mTreeView.init(MainCUIFile, MultiSelectTreeView.TreeViewMode.MainFile, null);
                MainWindow.Instance.initCommandListByAllCUIXs();
            }
            else
            {
                mTreeView.init(partial.CUIFile, MultiSelectTreeView.TreeViewMode.PartialFile, null);
                MainWindow.Instance.PopulateCustomizeTabCommandList(partial);
            }
            mLastFileIndex = mFileSelector.SelectedIndex;
            MainWindow.SelectFile(mFileSelector, mLastFileIndex);
        }

        /// <summary>
        /// The "add" row: a partial file chosen in the open dialog is listed in the main file and
        /// opened, and its row is selected; cancelling goes back to the row chosen before.
        /// </summary>
        private void addFile()
        {
            System.Windows.Forms.OpenFileDialog fileDlg = new System.Windows.Forms.OpenFileDialog();
            fileDlg.Filter = LocalResources.GetString("ID_CUI4006") + "|*" + CustomizationSection.EXTENSION_OPC;
            if (fileDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                MainWindow.SelectFile(mFileSelector, mLastFileIndex);
                return;
            }
            string path = System.IO.Path.GetFullPath(fileDlg.FileName);
            if (Document.GetPartialDocument(path) == null && 0 != string.Compare(path, MainCUIFile.CUIFileName, StringComparison.OrdinalIgnoreCase))
            {
                Document.AddPartialDocument(path);
            }
            populate(path);
        }
    }
}
