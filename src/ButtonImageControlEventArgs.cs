namespace EvnoTec.ZaldeLix.Customization
{
	//Defines the delegate for handling the button image control events.
	public delegate void ButtonImageControlEventHandler(object sender, ButtonImageControlEventArgs e);
}
