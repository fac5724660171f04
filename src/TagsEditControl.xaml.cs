/*
 * Dialog content for editing one macro's tags as a comma-separated text box, hosted in a Windows
 * Forms ParentForm. The macro name comes from the static MacroName, which must be set before
 * construction. The constructor writes each tag followed by a comma. While typing, the text box
 * always keeps a trailing comma. OK parses the text back into a de-duplicated, order-preserving
 * collection and closes the form with OK. It swaps that collection into Tags and marks the
 * property dirty only when it differs from the original.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Forms;
using Control = System.Windows.Controls.Control;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;


namespace EvnoTec.ZaldeLix.Customization {
    public partial class TagsEditControl : PropertyEditControl {
        public StringCollection Tags {
            get {
                return mTags;
            }
        }

        private StringCollection mTags;

        /// <summary>
        /// Static, so every instance shows whichever name was assigned last before its constructor
        /// ran.
        /// </summary>
        private static string mMacroName;

        public static string MacroName {
            set {
                mMacroName = value;
            }
        }

        public TagsEditControl (StringCollection tags) {
            InitializeComponent ();
            mFormTitle = LocalResources.GetString ("ID_DLG0012");
            nameLabel.Content = LocalResources.GetString ("ID_DLG0013");
            tagLabel.Content = LocalResources.GetString ("ID_DLG0014");
            okButton.Content = LocalResources.GetString ("ID_DLG0002");
            cancelButton.Content = LocalResources.GetString ("ID_DLG0003");
            mTags = tags;
            nameTextBlock.Text = mMacroName;
            // Each tag is followed by a comma, e.g. {"a","b"} becomes "a,b,".
            String tagString = "";
            for (int i = 0; i < tags.Count; i++) {
                tagString += tags[i];
                tagString += ",";
            }
            tagTextBox.Text = tagString;
            tagTextBox.Focus ();
            if (!string.IsNullOrEmpty(tagString))
            {
                // Select with length 0 places the caret before the final comma; for "a,b," (length
                // 4) it lands at index 3.
                tagTextBox.Select(tagTextBox.Text.Length - 1, 0);
            }
        }

        private void cancelButtonClicked (object sender, RoutedEventArgs e) {
            if (ParentForm != null) {
                // If the user cancels edits, ParentForm.DialogResult == DialogResult.Cancel
                ParentForm.DialogResult = DialogResult.Cancel;
                ParentForm.Close ();
            }
        }

        private void okButtonClicked (object sender, RoutedEventArgs e) {
            char[] chars = { ',' };
            // RemoveEmptyEntries drops gaps from doubled or trailing commas; e.g. " a ,b,,a,"
            // splits to " a ","b","a", which trim and de-duplication reduce to {"a","b"}.
            string[] words = tagTextBox.Text.Split(chars, StringSplitOptions.RemoveEmptyEntries);
            StringCollection sc = new StringCollection();
            for (int i = 0, count = words.Length; i < count; i++)
            {
                string tag = words[i].Trim(new char[] { ' ', '\n', '\r', ',' });
                if ("" != tag && !sc.Contains(tag))
                {
                    sc.Add(tag);
                }
            }

            // The comparison is order-sensitive, so the same tags in a new order count as a
            // change.
            bool changed = false;
            if (mTags.Count == sc.Count)
            {
                for (int i = 0; i < mTags.Count; ++i)
                {
                    if (mTags[i] != sc[i])
                    {
                        changed = true;
                        break;
                    }
                }
            }
            else
            {
                changed = true;
            }

            if (changed)
            {
                // mTags is replaced rather than edited, so the collection passed to the
                // constructor keeps its old contents and callers read the result through Tags.
                mTags = sc;
                PropertyControl.MarkDirtyAndUpdate();
            }

            // The form closes with OK whether or not anything changed.
            if (ParentForm != null) {
                // If the user accepts edits, we set form.DialogResult to DialogResult.OK.
                ParentForm.DialogResult = DialogResult.OK;
                ParentForm.Close ();
            }
        }


        private void tagTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Setting Text here raises TextChanged again, but the second pass sees the trailing
            // comma and stops; the caret is put back before that comma.
            if (!string.IsNullOrEmpty(tagTextBox.Text) && tagTextBox.Text.ElementAt(tagTextBox.Text.Length - 1) != ',')
            {
                tagTextBox.Text += ",";
                tagTextBox.Select(tagTextBox.Text.Length - 1, 0);
            }
        }

        private void tagTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // The comma key is marked handled at KeyDown; commas reach the text only through the
            // handler above or pasting.
            if (e.Key == Key.OemComma)
            {
                e.Handled = true;
            }
        }
    }
}
