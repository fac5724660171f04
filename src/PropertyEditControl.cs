using System.Windows.Controls;
using System.Windows.Forms.Integration;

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

        /// <summary>
        /// Shows the editor in a modal form titled mFormTitle; closing the form any other way than
        /// by OK gives Cancel.
        /// </summary>
        internal System.Windows.Forms.DialogResult ShowDialog()
        {
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            {
                form.Text = mFormTitle;
                form.ClientSize = new System.Drawing.Size(380, 260);
                form.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                form.ShowInTaskbar = false;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.Controls.Add(new ElementHost { Dock = System.Windows.Forms.DockStyle.Fill, Child = this });
                ParentForm = form;
                return form.ShowDialog();
            }
        }
    }
}
