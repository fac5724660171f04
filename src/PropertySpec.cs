namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The description of one property shown in the property pane.
    /// </summary>
    public class PropertySpec
    {
    }
}
