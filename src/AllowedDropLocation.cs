namespace EvnoTec.ZaldeLix.Customization
{
	/// <summary>
	/// Enumeration for indication whether or not an item can be dragged into a
	/// new tree view location.
	/// </summary>
	public enum AllowedDropLocation
	{
		/// <summary>
		/// The node cannot be dropped
		/// </summary>
		NotAllowed,
		/// <summary>
		/// The node can be dropped as a brother node
		/// </summary>
		Brother,
		/// <summary>
		/// The node can be dropped as a child node
		/// </summary>
		Child,
		/// <summary>
		/// The node can be dropped as both brother and child node
		/// </summary>
		BrotherAndChild,
	};
}
