namespace EvnoTec.ZaldeLix.Customization
{
    //Defines delegate handler for the ShortcutKeyHandler events
    public delegate void ShortcutKeyListEventHandler(object sender, ShortcutKeyListEventArgs e);
}
