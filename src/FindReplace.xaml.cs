/*
 * Find and replace window for the customization editor. It searches command names and macros in
 * the main window's command list and the node headers of its tree, and rewrites matching macros in
 * writable files. The constructor fills the labels, and fills the combo boxes from static history
 * lists that outlive any one window. findNext collects all matches afresh on each call and steps
 * from mFound to the next one, so the Find, Replace and Replace All buttons share that position.
 * Replace works only on the command found last and then moves on, while Replace All edits every
 * replaceable command at once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    public partial class FindReplace : Window
    {
        /// <summary>
        /// Each constructor sets this to the newest window; no handler here clears it.
        /// </summary>
        internal static FindReplace Instance {get; set;} = null;
        /// <summary>
        /// Static, so search texts carry over to every later window in the process; the newest
        /// entries come first.
        /// </summary>
        internal static ArrayList PreviousFindRecords { get; set; } = new ArrayList();
        internal static ArrayList PreviousReplaceRecords { get; set; } = new ArrayList();

        internal bool ReplaceAllowed { get; set; }
        internal bool ReadOnly { get; set; }

        #region Constructor
        public FindReplace(bool replace, string commandName, bool readOnly)
        {
            Instance = this;

            InitializeComponent();
            Title = LocalResources.GetString("IDS_FindReplace");
            tabFind.Header = LocalResources.GetString("IDS_Find");
            tabReplace.Header = LocalResources.GetString("IDS_Replace");
            labelFindWhat.Content = labelFindWhatR.Content = LocalResources.GetString("IDS_FindWhat");
            labelReplaceWith.Content = LocalResources.GetString("IDS_ReplaceWith");
            checkBoxIgnoreCase.Content = checkBoxIgnoreCaseR.Content = LocalResources.GetString("IDS_IgnoreCase");
            buttonClose.Content = buttonCloseR.Content = LocalResources.GetString("IDS_Close");
            buttonFind.Content = buttonFindR.Content = LocalResources.GetString("IDS_FindNext");
            buttonFindCommand.Content = LocalResources.GetString("IDS_FindCommandUses");
            buttonReplaceAll.Content = LocalResources.GetString("IDS_ReplaceAll");
            buttonReplace.Content = LocalResources.GetString("IDS_Replace");

            // A read-only window can still search; ReplaceAllowed only gates the two replace
            // buttons in updateButtons.
            ReadOnly = readOnly;
            ReplaceAllowed = !readOnly;

            if (replace)
                tabReplace.IsSelected = true;
            else
                tabFind.IsSelected = true;    

            loadHistory();

            if (!string.IsNullOrEmpty(commandName))
            {
                // A given command name seeds both find boxes, one on each tab, and enables the
                // command-use search.
                comboBoxFind.Text = commandName;
                comboBoxFindR.Text = commandName;
                buttonFindCommand.IsEnabled = true;
            }
            else
            {
                buttonFindCommand.IsEnabled = false;
                buttonFind.IsEnabled = false;
                buttonFindR.IsEnabled = false;
            }
            // updateButtons runs last, so the find buttons end up enabled exactly when FindText is
            // non-empty, and the replace buttons also need ReplaceAllowed; only buttonFindCommand
            // keeps the state set above.
            updateButtons();
        }
        #endregion Constructor

        private void loadHistory()
        {
            initCombo(comboBoxFind, PreviousFindRecords);
            initCombo(comboBoxFindR, PreviousFindRecords);
            initCombo(comboBoxReplace, PreviousReplaceRecords);
        }

        /// <summary>
        /// Replaces the combo's items with the records, newest first, and ignores a null combo; the
        /// list must hold only strings, or the cast in the foreach throws.
        /// </summary>
        private static void initCombo(ComboBox comboBox, ArrayList recoreds)
        {
            if (comboBox == null)
                return;

            comboBox.Items.Clear();
            foreach (string s in recoreds)
            {
                comboBox.Items.Add(s);
            }
        }

        #region Properties
        public string ReplaceText
        {
            get
            {
                return comboBoxReplace.Text;
            }
        }

        public bool IgnoreCase
        {
            get
            {
                return checkBoxIgnoreCase.IsChecked == true;
            }
        }

        public string FindText
        {
            get
            {
                // The text and the case setting always come from the Find tab's controls,
                // whichever tab started the search. With IgnoreCase the text is lowered once here,
                // so Line becomes line.
                if (IgnoreCase)
                    return comboBoxFind?.Text?.ToLower();

                return comboBoxFind?.Text;
            }
        }
        #endregion Properties

        #region Find and Replace
        /// <summary>
        /// The last command row or tree node found; the next search starts after it.
        /// </summary>
        private object mFound;

        /// <summary>
        /// Whether the text holds FindText (both lowered when case is ignored).
        /// </summary>
        private bool holds(string text)
        {
            // With IgnoreCase, PLINE is lowered to pline and holds when FindText is line; a null
            // text never holds, and an empty FindText holds for every non-null text.
            return text != null && (IgnoreCase ? text.ToLower() : text).Contains(FindText);
        }

        /// <summary>
        /// A command of a writable file whose name or macro holds the text.
        /// </summary>
        private bool replaceable(CommandListItem item)
        {
            // Only menu macros in a section not marked read-only qualify, matched on the command
            // name or on the macro's command string.
            return item.IsMenuMacro && !item.UidPair.CustSection.ReadOnly && (holds(item.CommandName) || holds(item.MenuMacro.macro.Command));
        }

        /// <summary>
        /// Shows the match after the last one found, wrapping round: among the commands and then
        /// the tree nodes whose name holds the text, or among the replaceable commands only.
        /// </summary>
        private void findNext(bool commandsOnly, Label labelResult)
        {
            // The Find tab's text is stored in the history on every search, from either tab.
            keepHistory(PreviousFindRecords, comboBoxFind.Text, comboBoxFind, comboBoxFindR);
            List<object> matches = new List<object>();
            CommandListControl commandListControl = MainWindow.Instance?.commandListControl;
            if (commandListControl?.CommandItems != null)
            {
                // The Replace tab passes commandsOnly, which keeps only commands that replace can
                // edit; the Find tab matches on the command name alone.
                matches.AddRange(commandListControl.CommandItems.Cast<CommandListItem>().Where(i => commandsOnly ? replaceable(i) : holds(i.CommandName)));
            }
            MultiSelectTreeView treeView = MainWindow.Instance?.customizeTreeViewControl?.TreeView;
            if (!commandsOnly && treeView != null)
            {
                treeView.LoadItems();
                // Tree nodes are added after the commands, so a wrapping search visits every
                // command before any node.
                matches.AddRange(MultiSelectTreeView.allItems(treeView.Items).Where(n => holds(n.Header as string)));
            }

            // Steps one past the last match found and wraps round: with 3 matches and mFound at
            // index 2, (2 + 1) % 3 gives 0. A null mFound, or one not found in this pass, has
            // index -1 and gives the first match; with no matches mFound is reset to null.
            mFound = matches.Count == 0 ? null : matches[(matches.IndexOf(mFound) + 1) % matches.Count];
            if (mFound is CommandListItem item)
            {
                // mFound can be a CommandListItem only when commandListControl supplied it in this
                // call, so it is not null here.
                commandListControl.ScrollToSingleUid(item.UidPair);
            }
            (mFound as CUITVItem)?.BringIntoView(true);
            // The label shows the total number of matches, not the position of the one shown.
            labelResult.Content = string.Format(LocalResources.GetString("IDS_FoundCount"), matches.Count);
        }

        /// <summary>
        /// Replaces the text in the command's name and macro, and refreshes its row.
        /// </summary>
        private void replace(CommandListItem item)
        {
            Macro macro = item.MenuMacro.macro;
            RegexOptions options = IgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None;
            if (holds(macro.Name))
            {
                // The search text is escaped so that regex characters in it match literally (a.b
                // matches only a.b), and the evaluator returns ReplaceText unchanged, so $ signs
                // in it are not read as group references. The unlowered comboBoxFind text is used,
                // with case handled through the options.
                macro.Name = Regex.Replace(macro.Name, Regex.Escape(comboBoxFind.Text), m => ReplaceText, options);
            }
            if (holds(macro.Command))
            {
                macro.Command = Regex.Replace(macro.Command, Regex.Escape(comboBoxFind.Text), m => ReplaceText, options);
            }
            // The row is refreshed and the macro is reported as edited once both fields have
            // changed.
            MainWindow.Instance.commandListControl.updateItem(macro);
            MainWindow.Instance.ReportEditedMacros(item.MenuMacro);
        }

        /// <summary>
        /// Puts a new text first in the history and in the combo boxes that show it.
        /// </summary>
        private static void keepHistory(ArrayList records, string text, params ComboBox[] comboBoxes)
        {
            // Empty text and text already present are ignored; a repeated entry is not moved to
            // the front.
            if (string.IsNullOrEmpty(text) || records.Contains(text))
                return;

            // Inserting at position 0 in the list and in every combo keeps them all in the same
            // order.
            records.Insert(0, text);
            foreach (ComboBox comboBox in comboBoxes)
            {
                comboBox.Items.Insert(0, text);
            }
        }

        private void updateButtons()
        {
            bool hasText = !string.IsNullOrEmpty(FindText);
            buttonFind.IsEnabled = hasText;
            buttonFindR.IsEnabled = hasText;
            // Replacing needs both a search text and a window that is not read-only.
            buttonReplace.IsEnabled = hasText && ReplaceAllowed;
            buttonReplaceAll.IsEnabled = hasText && ReplaceAllowed;
        }
        #endregion Find and Replace

        #region Event Handler
        private void buttonCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void findTextChanged(object sender, TextChangedEventArgs e)
        {
            updateButtons();
        }

        private void buttonFindClick(object sender, RoutedEventArgs e)
        {
            findNext(false, labelResult);
        }

        private void buttonFindRClick(object sender, RoutedEventArgs e)
        {
            findNext(true, labelResultR);
        }

        /// <summary>
        /// Selects the tree nodes that use the command selected in the command list.
        /// </summary>
        private void buttonFindCommandClick(object sender, RoutedEventArgs e)
        {
            // Works from the row selected in the command list, not from the search text.
            CommandListItem item = MainWindow.Instance?.commandListControl?.ListView.SelectedItem as CommandListItem;
            MultiSelectTreeView treeView = MainWindow.Instance?.customizeTreeViewControl?.TreeView;
            ArrayList users = new ArrayList();
            if (item?.MenuMacro != null && treeView != null)
            {
                treeView.LoadItems();
                // getListRefMacro gives the elements that refer to this macro's element id; an
                // element with no tree node is left out of the count.
                foreach (object element in item.UidPair.CustSection.getListRefMacro(item.MenuMacro.ElementID))
                {
                    CUITVItem node = treeView.FindTreeViewItemByTag(element);
                    if (node != null)
                        users.Add(node);
                }
            }
            if (users.Count > 0)
            {
                // Selects all the users at once and scrolls the first one into view.
                treeView.SelectItems(users);
                ((CUITVItem)users[0]).BringIntoView(false);
            }
            // The count goes to the Find tab's label and is zero when no command is selected or no
            // user is found.
            labelResult.Content = string.Format(LocalResources.GetString("IDS_FoundCount"), users.Count);
        }

        /// <summary>
        /// Replaces in the command found last, then finds the next one.
        /// </summary>
        private void buttonReplaceClick(object sender, RoutedEventArgs e)
        {
            keepHistory(PreviousReplaceRecords, ReplaceText, comboBoxReplace);
            // With nothing found yet, or with a tree node found, the click only searches; a
            // command that is no longer replaceable is passed over.
            if (mFound is CommandListItem item && replaceable(item))
            {
                replace(item);
            }
            findNext(true, labelResultR);
        }

        private void buttonReplaceAllClick(object sender, RoutedEventArgs e)
        {
            keepHistory(PreviousFindRecords, comboBoxFind.Text, comboBoxFind, comboBoxFindR);
            keepHistory(PreviousReplaceRecords, ReplaceText, comboBoxReplace);
            CommandList commandItems = MainWindow.Instance?.commandListControl?.CommandItems;
            // ToList fixes the set before any edit, so the count shown is the number of commands
            // that matched beforehand, and the edits made by replace and updateItem cannot change
            // the list being walked.
            List<CommandListItem> items = commandItems == null ? new List<CommandListItem>() : commandItems.Cast<CommandListItem>().Where(replaceable).ToList();
            foreach (CommandListItem item in items)
            {
                replace(item);
            }
            // Counts the commands edited, not the occurrences replaced.
            labelResultR.Content = string.Format(LocalResources.GetString("IDS_ReplacedCount"), items.Count);
        }
        #endregion Event Handler
    }
}
