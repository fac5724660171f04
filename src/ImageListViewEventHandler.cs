namespace EvnoTec.ZaldeLix.Customization
{
    //Defines delegate handler for the ImageList events
    public delegate void ImageListViewEventHandler(object sender, ImageSelectorEventArgs e);
}
