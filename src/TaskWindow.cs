using System.Windows;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A small question dialog with a "don't show again" check box; ShowDialog gives true for yes.
    /// The no button and the close box give false.
    /// </summary>
    internal partial class TaskWindow : Window
    {
        /// <summary>
        /// checkState is the check box's first state.
        /// </summary>
        internal TaskWindow(int width, int height, bool checkState, bool showCheckBox)
        {
            InitializeComponent();

            Owner = MainWindow.Instance;
            Width = width;
            Height = height;
            dontShowAgainCheckBox.IsChecked = checkState;
            dontShowAgainCheckBox.Visibility = showCheckBox ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The dialog's five texts: the title, the message, the yes and the no choice, and the
        /// "don't show again" check box.
        /// </summary>
        internal void setLocalResources(string title, string message, string yesText, string noText, string dontShowAgainText)
        {
            Title = title;
            messageTextBlock.Text = message;
            yesTextBlock.Text = yesText;
            noTextBlock.Text = noText;
            dontShowAgainCheckBox.Content = dontShowAgainText;
        }

        /// <summary>
        /// The state of the "don't show again" check box.
        /// </summary>
        internal bool CheckState
        {
            get { return true == dontShowAgainCheckBox.IsChecked; }
        }

        private void yesButtonClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
