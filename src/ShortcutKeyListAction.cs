namespace EvnoTec.ZaldeLix.Customization
{
	/// <summary>
	/// Enumerates shortcut list actions.
	/// </summary>
    public enum ShortcutKeyListAction
    {
        /// <summary>
        /// Actions reported by the shortcut key list.
        /// </summary>
        Selected,
        Update,
        Delete,
        New
    }
}
