using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Thrown when a customization file cannot be saved; the message is shown to the user.
    /// </summary>
    public class FileSaveException : Exception
    {
        public FileSaveException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
