namespace EvnoTec.ZaldeLix.Customization
{ 
	/// <summary>
	/// Definition of the available events
	/// </summary>
    public enum PropertyEventAction
    {
        /// <summary>
        /// The populate array button is pressed. This will trigger a dialog when one exists
        /// </summary>
        PopulateWorkspace,
        /// <summary>
        /// The reset button is pressed. This may trigger a dialog when one exists
        /// </summary>
        ResetDefaults
    }
}
