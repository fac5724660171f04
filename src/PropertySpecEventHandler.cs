namespace EvnoTec.ZaldeLix.Customization
{
    //Defines the event handler for the PropertyGrid events
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
