/*
 * Dialog content that edits a list of aliases. The constructor shows each alias of the given
 * collection on its own line, and the OK handler rebuilds that same collection from the text box
 * lines, normalising each one and rejecting any found in the shared ExistingAliases list.
 * ExistingAliases is static, so it must be set before the control is built for the removal of the
 * control's own aliases to take effect. OK marks the property dirty and closes the parent form
 * with OK, while Cancel closes it without touching the collection.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    using System;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;

    public partial class AliasEditControl : PropertyEditControl
    {
        #region Attribute

        private AliasCollection mAliasCollection;

        /// <summary>
        /// Shared by every instance and held by reference, so the Remove calls in the constructor
        /// change the caller's collection.
        /// </summary>
        private static StringCollection mExistingAliases;

        public AliasCollection Aliases
        {
            get
            {
                return mAliasCollection;
            }
        }

        public static StringCollection ExistingAliases
        {
            set
            {
                mExistingAliases = value;
            }
        }

        #endregion // Attribute

        public AliasEditControl(AliasCollection aliases)
        {
            InitializeComponent();

            mFormTitle = LocalResources.GetString("ZcUd_PropAlias_DisplayName");

            hintTextBlock.Text = LocalResources.GetString("ID_DLG0004");
            okButton.Content = LocalResources.GetString("ID_DLG0002");
            cancelButton.Content = LocalResources.GetString("ID_DLG0003");

            // Kept by reference, so OK edits the caller's object in place.
            mAliasCollection = aliases;
            string aliaesString = "";
            for (int i = 0; i < aliases.Count; i++)
            {
                aliaesString += aliases[i];
                if (mExistingAliases != null)
                {
                    // Removing the control's own aliases keeps them from being reported as in use
                    // when they are left unchanged.
                    mExistingAliases.Remove(aliases[i]);
                }
                aliaesString += "\n";
            }
            aliaesTextBox.Text = aliaesString;
            aliaesTextBox.Focus();
            aliaesTextBox.Select(aliaesTextBox.Text.Length, 0);
        }

        private void okButtonClicked(object sender, RoutedEventArgs e)
        {
            if (null == mAliasCollection)
            {
                return;
            }

            // Clearing first means that lines deleted from the text box drop out of the
            // collection.
            mAliasCollection.Clear();

            for (int i = 0; i < aliaesTextBox.LineCount; ++i)
            {
                string alias = aliaesTextBox.GetLineText(i);

                if (string.IsNullOrEmpty(alias))
                {
                    continue;
                }

                alias = alias.Trim(new char[] { '\r', '\n', ' ' });
                // Example: the line " my alias\r\n" becomes "MY_ALIAS", and the checks below
                // compare this normalised form.
                alias = alias.Replace(' ', '_').ToUpper();
                if (mExistingAliases != null && mExistingAliases.Contains(alias))
                {
                    string msg = LocalResources.GetString("IDS_AliasInUse");
                    MainWindow.ShowAlert(string.Format(msg, alias));
                    // Emptying the string makes the next test skip it, so a conflicting alias is
                    // dropped while the remaining lines are still processed.
                    alias = "";
                }

                // An alias repeated in the text box is added only once.
                if (!string.IsNullOrEmpty(alias) && !mAliasCollection.Contains(alias))
                {
                    mAliasCollection.Add(alias);
                }
            }

            PropertyControl.MarkDirtyAndUpdate();

            if (null != ParentForm)
            {
                ParentForm.DialogResult = System.Windows.Forms.DialogResult.OK;
                ParentForm.Close();
            }
        }

        private void cancelButtonClicked(object sender, RoutedEventArgs e)
        {
            if (null != ParentForm)
            {
                ParentForm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                ParentForm.Close();
            }
        }
    }
}
