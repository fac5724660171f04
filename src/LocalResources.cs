using System.Resources;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The editor's string table (LocalResources.resx, embedded in this assembly).
    /// </summary>
    internal static class LocalResources
    {
        private static readonly ResourceManager mResourceManager = new ResourceManager(typeof(LocalResources));

        /// <summary>
        /// Returns the text for the id in the current UI culture. An id with no text, such as one
        /// built from a control type the table does not know, gives the id itself.
        /// </summary>
        internal static string GetString(string id)
        {
            return mResourceManager.GetString(id) ?? id;
        }
    }
}
