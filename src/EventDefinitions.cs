/*
 * Delegate types for the editor's events; the three property delegates share
 * PropertySpecEventArgs, and only GetValueHandler returns a value.
 */
using System.Resources;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    public delegate void CommandListChangedHandler(object sender, CommandListEventArgs e);

    public delegate void SubItemClickedHandler(object sender, SubItemEventArgs e);

    public delegate object GetValueHandler(object sender, PropertySpecEventArgs e);
    public delegate void SetValueHandler(object sender, PropertySpecEventArgs e);
    public delegate void ResetValueHandler(object sender, PropertySpecEventArgs e);

    public delegate void PropertyEventHandler(object sender, PropertyEventArgs e);

}
