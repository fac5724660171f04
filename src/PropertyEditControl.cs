using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Base of the editors of a single property (aliases, tags), shown in a Windows Forms form.
    /// </summary>
    public class PropertyEditControl : UserControl
    {
        /// <summary>
        /// Title of the form that shows the editor.
        /// </summary>
        protected string mFormTitle;

        /// <summary>
        /// The form that shows the editor; OK and Cancel set its DialogResult and close it.
        /// </summary>
        internal System.Windows.Forms.Form ParentForm { get; private set; }
    }
}
