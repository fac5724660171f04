using System;
using System.Windows.Media;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The catalogue of button images: image names, each under the menu group of its file.
    /// </summary>
    internal static class ImageManager
    {
        /// <summary>
        /// Every image known, in the order the image list shows them.
        /// </summary>
        internal static ImageList ImageList
        {
            get { throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders"); }
        }

        /// <summary>
        /// Adds the image under the group; a pair already known is not added again.
        /// </summary>
        internal static void AddImage(string imageName, string menuGroupName)
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }

        internal static bool ContainsImage(string imageName, string menuGroupName)
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }

        /// <summary>
        /// Position of the image in ImageList, or -1.
        /// </summary>
        internal static int IndexOf(string imageName, string menuGroupName)
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }

        /// <summary>
        /// The image to show, in its small form when small is true; null when there is none.
        /// </summary>
        internal static ImageSource GetImageSoure(string imageName, string menuGroupName, bool small, bool flag = false)
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }

        /// <summary>
        /// The image as a bitmap, for export, in its small form when small is true.
        /// </summary>
        internal static System.Drawing.Image GetBitmap(string imageName, string menuGroupName, bool small, bool flag)
        {
            throw new NotImplementedException("The right pane: properties and their editors, information, button image, previews, expanders");
        }
    }
}
