using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The command list pane: the commands of the loaded files, filtered by the command type combo
    /// box.
    /// </summary>
    public partial class CommandListControl : UserControl
    {
        private CommandList mCommandItems;
        private CommandListFilter mFilter;
        /// <summary>
        /// True while ScrollToSingleUid selects a row, which raises no Selected.
        /// </summary>
        private bool mScrolling;
        private CommandListItem mRenamedItem;
        private Point mDragStart;

        /// <summary>
        /// Raised with sender = this control for the list's actions (New, Delete, Rename, Reset,
        /// Find, Replace, Selected, DoubleClick).
        /// </summary>
        public event CommandListChangedHandler EventHandler;

        public CommandListControl()
        {
            InitializeComponent();
            commandColumn.Header = LocalResources.GetString("IDS_Command");
            sourceColumn.Header = LocalResources.GetString("IDS_Source");
            newMenuItem.Header = LocalResources.GetString("IDS_NewCommand");
            renameMenuItem.Header = LocalResources.GetString("ID_CUI3403");
            deleteMenuItem.Header = LocalResources.GetString("IDS_Delete");
            findMenuItem.Header = LocalResources.GetString("IDS_Find");
            replaceMenuItem.Header = LocalResources.GetString("IDS_Replace");

            // The fixed items the filter indexes expect before the command types: "All commands"
            // at 0, the legacy entry (commands and controls) at 1.
            commandTypeComoBox.Items.Add(LocalResources.GetString("ID_CUI3551"));
            commandTypeComoBox.Items.Add(LocalResources.GetString("IDS_LegacyItems"));
            commandTypeComoBox.Reset();
        }

        #region Properties

        /// <summary>
        /// Every row loaded, shown or not; null before the list is filled and in the empty state.
        /// </summary>
        internal CommandList CommandItems
        {
            get { return mCommandItems; }
            set
            {
                mCommandItems = value;
                mFilter = commandTypeComoBox.filter();
                commandListView.ItemsSource = value;
                if (value != null)
                {
                    commandListView.Items.Filter = isShown;
                }
                commandTypeComoBox.IsEnabled = value != null;
            }
        }

        internal CommandListView ListView
        {
            get { return commandListView; }
        }

        /// <summary>
        /// Whether every selected row is a command of a writable file (at least one row selected).
        /// </summary>
        private bool SelectionEditable
        {
            get
            {
                return commandListView.SelectedItems.Count > 0 &&
                    commandListView.SelectedItems.Cast<CommandListItem>().All(i => i.IsMenuMacro && !i.UidPair.CustSection.ReadOnly);
            }
        }

        #endregion

        #region Rows

        /// <summary>
        /// Shows the list's empty state: no rows, and the filter disabled.
        /// </summary>
        internal void EnterEmptyMode()
        {
            CommandItems = null;
        }

        /// <summary>
        /// Selects and shows the single row of that pair, choosing the "all commands" entry (the
        /// legacy entry for a control) when the filter hides it; false when no row has it.
        /// </summary>
        internal bool ScrollToSingleUid(UidPair uidPair)
        {
            CommandListItem item = getItemByUid(uidPair);
            if (item == null)
            {
                return false;
            }
            mScrolling = true;
            if (!mFilter.Matches(item.Filter))
            {
                commandTypeComoBox.SelectedIndex = item.IsMenuMacro ? 0 : 1;
            }
            commandListView.SelectedItem = item;
            commandListView.ScrollIntoView(item);
            mScrolling = false;
            return true;
        }

        /// <summary>
        /// Removes the rows of these pairs.
        /// </summary>
        internal void Remove(SelectedUidList uids)
        {
            for (int index = (mCommandItems?.Count ?? 0) - 1; index >= 0; index--)
            {
                foreach (UidPair uidPair in uids)
                {
                    if (uidPair == mCommandItems[index].UidPair)
                    {
                        mCommandItems.RemoveAt(index);
                        break;
                    }
                }
            }
            commandListView.Items.Refresh();
        }

        /// <summary>
        /// The row of that pair, or null.
        /// </summary>
        internal CommandListItem getItemByUid(UidPair uidPair)
        {
            if (mCommandItems != null)
            {
                foreach (CommandListItem item in mCommandItems)
                {
                    if (item.UidPair == uidPair)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Refreshes the row that shows this macro: its name and its image.
        /// </summary>
        internal void updateItem(Macro macro)
        {
            CommandListItem item = mCommandItems?.Cast<CommandListItem>().FirstOrDefault(i => i.IsMenuMacro && i.MenuMacro.macro == macro);
            if (item != null)
            {
                item.CommandName = macro.Name;
                commandListView.Items.Refresh();
            }
        }

        private bool isShown(object item)
        {
            return mFilter.Matches(((CommandListItem)item).Filter);
        }

        /// <summary>
        /// The row under a mouse event's source, or null (a header, the scroll bar, empty space).
        /// </summary>
        private CommandListItem rowAt(object source)
        {
            ListViewItem container = ItemsControl.ContainerFromElement(commandListView, source as DependencyObject) as ListViewItem;
            return container?.Content as CommandListItem;
        }

        #endregion

        #region Actions

        private void raise(CommandListEventArgs e)
        {
            EventHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the action for the first selected row; with none selected the pair is null.
        /// </summary>
        private void raiseForSelected(EventAction action)
        {
            raise(new CommandListEventArgs(action, (commandListView.SelectedItem as CommandListItem)?.UidPair));
        }

        private void endRename(TextBox textBox, bool commit)
        {
            CommandListItem item = mRenamedItem;
            if (item == null)
            {
                return;
            }
            mRenamedItem = null;
            if (commit && textBox.Text.Length > 0 && textBox.Text != item.CommandName)
            {
                item.CommandName = textBox.Text;
                raise(new CommandListEventArgs(EventAction.Rename, item.UidPair));
            }
            // Rebuilding the rows turns the text box back into a label showing the row's name.
            commandListView.Items.Refresh();
        }

        private static TextBox findTextBox(DependencyObject parent)
        {
            for (int index = 0; index < VisualTreeHelper.GetChildrenCount(parent); index++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, index);
                TextBox textBox = child as TextBox ?? findTextBox(child);
                if (textBox != null)
                {
                    return textBox;
                }
            }
            return null;
        }

        #endregion

        #region Event Handlers

        private void commandTypeComoBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mFilter = commandTypeComoBox.filter();
            commandListView.Items.Refresh();
        }

        private void commandListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!mScrolling && commandListView.SelectedItems.Count > 0)
            {
                raise(new CommandListEventArgs(EventAction.Selected, commandListView.SelectedUids));
            }
        }

        private void commandListViewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (rowAt(e.OriginalSource) != null)
            {
                raise(new CommandListEventArgs(EventAction.DoubleClick, commandListView.SelectedUids));
            }
        }

        private void commandListViewPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mDragStart = e.GetPosition(commandListView);
        }

        /// <summary>
        /// Dragging selected rows starts a drag whose data is a CommandList of those rows, under
        /// the format typeof(CommandList), for the customize tree to drop.
        /// </summary>
        private void commandListViewMouseMove(object sender, MouseEventArgs e)
        {
            Vector moved = e.GetPosition(commandListView) - mDragStart;
            if (e.LeftButton != MouseButtonState.Pressed || mRenamedItem != null || rowAt(e.OriginalSource) == null ||
                (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance))
            {
                return;
            }
            CommandList dragged = new CommandList();
            foreach (CommandListItem item in commandListView.SelectedItems)
            {
                dragged.Add(item);
            }
            DragDrop.DoDragDrop(commandListView, new DataObject(typeof(CommandList), dragged), DragDropEffects.Copy);
        }

        private void commandListViewContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            bool single = SelectionEditable && commandListView.SelectedItems.Count == 1;
            newMenuItem.IsEnabled = mCommandItems != null;
            renameMenuItem.IsEnabled = single;
            deleteMenuItem.IsEnabled = SelectionEditable;
            resetMenuItem.IsEnabled = single;
            resetMenuItem.Header = string.Format(LocalResources.GetString("ID_CUI3526"),
                single ? ((CommandListItem)commandListView.SelectedItem).CommandName : string.Empty);
        }

        private void newMenuItemClick(object sender, RoutedEventArgs e)
        {
            raise(new CommandListEventArgs(EventAction.New));
        }

        /// <summary>
        /// Makes the name of the single selected row editable; Enter or leaving it renames,
        /// Escape cancels.
        /// </summary>
        private void renameMenuItemClick(object sender, RoutedEventArgs e)
        {
            CommandListItem item = (CommandListItem)commandListView.SelectedItem;
            DependencyObject container = commandListView.ItemContainerGenerator.ContainerFromItem(item);
            TextBox textBox = container == null ? null : findTextBox(container);
            if (textBox == null)
            {
                return;
            }
            mRenamedItem = item;
            textBox.IsReadOnly = false;
            textBox.IsHitTestVisible = true;
            textBox.Focusable = true;
            // Deferred, so that the closing context menu does not take the focus back.
            Dispatcher.BeginInvoke(new Action(() => { textBox.Focus(); textBox.SelectAll(); }), DispatcherPriority.Background);
        }

        private void deleteMenuItemClick(object sender, RoutedEventArgs e)
        {
            raise(new CommandListEventArgs(EventAction.Delete, commandListView.SelectedUids));
        }

        /// <summary>
        /// The window resets the macro; the row then shows the name it went back to.
        /// </summary>
        private void resetMenuItemClick(object sender, RoutedEventArgs e)
        {
            raiseForSelected(EventAction.Reset);
            updateItem(((CommandListItem)commandListView.SelectedItem).MenuMacro.macro);
        }

        private void findMenuItemClick(object sender, RoutedEventArgs e)
        {
            raiseForSelected(EventAction.Find);
        }

        private void replaceMenuItemClick(object sender, RoutedEventArgs e)
        {
            raiseForSelected(EventAction.Replace);
        }

        private void renameTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Escape)
            {
                endRename((TextBox)sender, e.Key == Key.Enter);
                commandListView.Focus();
                e.Handled = true;
            }
        }

        private void renameTextBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            endRename((TextBox)sender, true);
        }

        #endregion
    }
}
