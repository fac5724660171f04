namespace EvnoTec.ZaldeLix.Customization
{
	/// <summary>
	/// Enumerates Customizing UI modes.
	/// </summary>
	public enum CUIMode
	{
		/// <summary>
		/// Customizing main CUI file mode.
		/// </summary>
		MainCUI,
		/// <summary>
		/// Customizing main CUI file mode, and keybinder.
		/// </summary>
		Shortcuts,
		/// <summary>
		/// Customizing toolbars mode in transfer tab.
		/// </summary>
		Toolbars,
		/// <summary>
		/// Transfer tab mode.
		/// </summary>
		Transfer
	};
}
