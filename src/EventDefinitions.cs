using System.Resources;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Tells handlers which part of the editor raised a command list event.
    /// </summary>
    public enum EventAction { TreeViewSelectionChanged, PropertiesSelectionChanged, PropertyValueChanged };
    /// <summary>
    /// Changing is meant to come before the value is stored and Changed after; ChildValueRemoved is
    /// for a nested value being deleted.
    /// </summary>
    public enum PropertyEventAction { Changing, Changed, ChildValueRemoved };

    public enum ButtonControlAction { Changed, Customize, Preview, RevertToSaved };

    /// <summary>
    /// Actions a shortcut key list can ask of its owner.
    /// </summary>
    public enum ShortcutKeyListAction
    {
        GoToMenu,
        ResetToSaved,
        OverrideGeneralSettings,
        ResetToGeneralSettings
    }

    public delegate void CommandListChangedHandler(object sender, CommandListEventArgs e);

    public delegate void SubItemClickedHandler(object sender, SubItemEventArgs e);

    /// <summary>
    /// A get handler returns the value; set and reset handlers use e.Value and can flag it through
    /// e.Invalid.
    /// </summary>
    public delegate object GetValueHandler(object sender, PropertySpecEventArgs e);
    public delegate void SetValueHandler(object sender, PropertySpecEventArgs e);
    public delegate void ResetValueHandler(object sender, PropertySpecEventArgs e);

    public delegate void PropertyEventHandler(object sender, PropertyEventArgs e);

    public delegate void ButtonImageControlEventHandler(object sender, ButtonImageControlEventArgs e);

    public delegate void ImageListViewEventHandler(object sender, ImageSelectorEventArgs e);

    public delegate void ShortcutKeyListEventHandler(object sender, ShortcutKeyListEventArgs e);
}
