namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// One row of the WSSETTINGS workspace list: a workspace or a separator.
    /// </summary>
    internal class WSListItem
    {
        internal bool IsSeparator { get; private set; }

        /// <summary>
        /// True when the workspace is shown, not hidden.
        /// </summary>
        internal bool Display { get; private set; }

        /// <summary>
        /// The workspace's name.
        /// </summary>
        internal string DisplayName { get; private set; }
    }
}
