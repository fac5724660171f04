using System;
using System.Windows;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A small question dialog with a "don't show again" check box; ShowDialog gives true for yes.
    /// </summary>
    internal class TaskWindow : Window
    {
        /// <summary>
        /// checkState is the check box's first state.
        /// </summary>
        internal TaskWindow(int width, int height, bool checkState, bool showCheckBox)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// The dialog's five texts.
        /// </summary>
        internal void setLocalResources(string text1, string text2, string text3, string text4, string text5)
        {
            throw new NotImplementedException("Quick properties and rollover tooltips");
        }

        /// <summary>
        /// The state of the "don't show again" check box.
        /// </summary>
        internal bool CheckState
        {
            get { throw new NotImplementedException("Quick properties and rollover tooltips"); }
        }
    }
}
