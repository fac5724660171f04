/*
 * Shows a bold title above a description, both wrapping, in a scroll viewer that adds a vertical
 * scroll bar only when the text is taller than the pane; callers only set the two texts, which are
 * never read back.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The information pane: a title and a description of the selected node.
    /// </summary>
    public class InformationControl : UserControl
    {
        private readonly TextBlock mTitle = new TextBlock { FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 6), TextWrapping = TextWrapping.Wrap };
        private readonly TextBlock mDescription = new TextBlock { TextWrapping = TextWrapping.Wrap };

        /// <summary>
        /// The visual tree is built once here; setting Title or Description later only replaces the
        /// text of these same two blocks.
        /// </summary>
        public InformationControl()
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(6) };
            panel.Children.Add(mTitle);
            panel.Children.Add(mDescription);
            Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        internal string Title
        {
            set { mTitle.Text = value; }
        }

        internal string Description
        {
            set { mDescription.Text = value; }
        }
    }
}
