namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Small text helpers for the tree node labels.
    /// </summary>
    internal static class Util
    {
        /// <summary>
        /// Turns every line break (CR LF, LF or CR) into one space so a label stays on one line. A
        /// null text stays null.
        /// </summary>
        internal static string ReplaceNewLineWithSpace(string text)
        {
            if (text == null)
            {
                return null;
            }
            return text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }
    }
}
