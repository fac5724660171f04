namespace EvnoTec.ZaldeLix.Customization
{
	/// <summary>
	/// This enumeration denotes the indices of the tabs in the customize dialog
	/// </summary>
	public enum CUITabIndex
	{
		/// <summary>
		/// The index of the Customize tab
		/// </summary>
		CustomizeTab, 
		/// <summary>
		/// The index of the Transfer tab
		/// </summary>
		TransferTab
	};
}
