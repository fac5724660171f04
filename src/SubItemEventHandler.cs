namespace EvnoTec.ZaldeLix.Customization
{
    //Defines the delegate for handling the SubItemEventHandler events.
    public delegate void SubItemEventHandler(object sender, SubItemEventArgs e);
}
