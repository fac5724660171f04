namespace EvnoTec.ZaldeLix.Customization
{
	/// <summary>
	/// This enum denotes possible events that can take place on a TreeViewItem
	/// </summary>
	public enum EventAction
	{
		/// <summary>
		/// Actions reported for a tree view item event.
		/// </summary>
		Edit,
		Reset,
		New,
		Rename,
		Delete,
		Dropped,
		Selected,
		DoubleClick,
		Find,
		Replace,
	};
}
