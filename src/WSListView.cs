using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The workspace list of the WSSETTINGS dialog: the main file's workspaces in display order,
    /// with separators. Each workspace row has a check box for showing it in the workspace menu.
    /// </summary>
    public class WSListView : ListView
    {
        /// <summary>
        /// The host's main file, whose workspaces the list shows; null when the host names none.
        /// </summary>
        private CustomizationSection mCUIFile;

        /// <summary>
        /// Every row, separators and hidden workspaces included.
        /// </summary>
        internal List<WSListItem> AllListItems { get; private set; }

        /// <summary>
        /// Loads the rows from the workspaces of the host's main file.
        /// </summary>
        internal void initData()
        {
            string path = MainWindow.MainCUIPath;
            mCUIFile = string.IsNullOrEmpty(path) ? null : new CustomizationSection(path);
            AllListItems = null == mCUIFile ? new List<WSListItem>() : WSListItem.FromWorkspaces(mCUIFile.Workspaces);
        }

        /// <summary>
        /// Shows the rows again, the workspace chosen as current in bold; the selected row stays
        /// selected.
        /// </summary>
        internal void refresh()
        {
            int selectedIndex = SelectedIndex;
            string current = WSSettingsWindow.CurrentWSName;
            Items.Clear();
            foreach (WSListItem row in AllListItems)
            {
                Items.Add(new ListViewItem { Content = createRowContent(row, current), HorizontalContentAlignment = HorizontalAlignment.Stretch });
            }
            SelectedIndex = Math.Min(selectedIndex, Items.Count - 1);
        }

        private static UIElement createRowContent(WSListItem row, string current)
        {
            if (row.IsSeparator)
            {
                return new Separator();
            }
            CheckBox checkBox = new CheckBox { Content = row.DisplayName, IsChecked = row.Display };
            if (row.DisplayName == current)
            {
                checkBox.FontWeight = FontWeights.Bold;
            }
            checkBox.Click += (sender, e) => row.Display = true == checkBox.IsChecked;
            return checkBox;
        }

        internal void moveUp()
        {
            move(-1);
        }

        internal void moveDown()
        {
            move(1);
        }

        /// <summary>
        /// Moves the selected row by offset rows; it stays selected.
        /// </summary>
        private void move(int offset)
        {
            int index = SelectedIndex;
            int target = index + offset;
            if (index < 0 || target < 0 || target >= AllListItems.Count)
            {
                return;
            }
            WSListItem row = AllListItems[index];
            AllListItems.RemoveAt(index);
            AllListItems.Insert(target, row);
            refresh();
            SelectedIndex = target;
        }

        /// <summary>
        /// Inserts a separator row at the selection (at the end when nothing is selected) and
        /// selects it.
        /// </summary>
        internal void insertSeparator()
        {
            int index = SelectedIndex < 0 ? AllListItems.Count : SelectedIndex;
            AllListItems.Insert(index, new WSListItem());
            refresh();
            SelectedIndex = index;
        }

        /// <summary>
        /// Writes the order, the separators and the display flags back to the workspaces and
        /// saves the main file when that changed it (a read-only file is not saved).
        /// </summary>
        internal void saveData()
        {
            if (null == mCUIFile)
            {
                return;
            }
            WSListItem.SaveTo(mCUIFile.Workspaces, AllListItems);
            if (mCUIFile.IsModified && !mCUIFile.ReadOnly)
            {
                mCUIFile.Save();
            }
        }

        /// <summary>
        /// The move buttons follow the selection: up from the second row on, down up to the last
        /// row but one.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            WSSettingsWindow window = WSSettingsWindow.Instance;
            window?.setMoveUpButtonState(SelectedIndex > 0);
            window?.setMoveDownButtonState(SelectedIndex >= 0 && SelectedIndex < Items.Count - 1);
        }
    }
}
