namespace EvnoTec.ZaldeLix.Customization
{
	/// <summary>
	/// This enumeration denotes the possible actions that can be performed on a
	/// ButtonImageControl.
	/// </summary>
	public enum ButtonControlAction
	{
		/// <summary>
		/// Actions passed with ButtonImageControl events.
		/// </summary>
		IconSelected,
		EditButton,
		ExportButton
	}
}
