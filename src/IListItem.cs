namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Interface for managing individual items in a ListView.
    /// </summary>
    internal interface IListItem
    {
        /// <summary>
        /// Indexer for an item which returns the specified sub-item.
        /// </summary>
        string this[int index] { get; }
    }
}
