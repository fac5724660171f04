namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The set of PropertySpecs that the property pane shows for one element; their values come
    /// from get, set and reset handlers (PropertySpecEventArgs).
    /// </summary>
    public class PropertyBag
    {
    }
}
