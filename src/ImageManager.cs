using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The catalogue of button images: image names, each under the menu group of its file, whose
    /// package holds the image (image files come into a package through the image list's Import
    /// Image menu). The last flag of GetImageSoure and GetBitmap is false at every caller and
    /// changes nothing.
    /// </summary>
    internal static class ImageManager
    {
        private const int SmallSize = 16;
        private const int LargeSize = 32;

        private static readonly ImageList mImageList = new ImageList();

        /// <summary>
        /// Every image known, in the order the image list shows them.
        /// </summary>
        internal static ImageList ImageList
        {
            get { return mImageList; }
        }

        /// <summary>
        /// Adds the image under the group; a pair already known is not added again.
        /// </summary>
        internal static void AddImage(string imageName, string menuGroupName)
        {
            if (!ContainsImage(imageName, menuGroupName))
            {
                mImageList.Add(new ImageListItem(imageName, MainWindow.GetCUIFileFromGroup(menuGroupName)));
            }
        }

        internal static bool ContainsImage(string imageName, string menuGroupName)
        {
            return -1 != IndexOf(imageName, menuGroupName);
        }

        /// <summary>
        /// Position of the image in ImageList, or -1.
        /// </summary>
        internal static int IndexOf(string imageName, string menuGroupName)
        {
            for (int i = 0; i < mImageList.Count; i++)
            {
                if (mImageList[i].ImageName == imageName && mImageList[i].GroupName == menuGroupName)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The image to show, 16 pixels high when small is true and 32 otherwise; null when there
        /// is none.
        /// </summary>
        internal static ImageSource GetImageSoure(string imageName, string menuGroupName, bool small, bool flag = false)
        {
            using (Stream stream = openImage(imageName, menuGroupName))
            {
                if (null == stream)
                {
                    return null;
                }
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.DecodePixelHeight = small ? SmallSize : LargeSize;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }

        /// <summary>
        /// The image as a bitmap, for export, sized as GetImageSoure sizes it; null when there is
        /// none.
        /// </summary>
        internal static System.Drawing.Image GetBitmap(string imageName, string menuGroupName, bool small, bool flag)
        {
            using (Stream stream = openImage(imageName, menuGroupName))
            {
                if (null == stream)
                {
                    return null;
                }
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
                {
                    int height = small ? SmallSize : LargeSize;
                    return new System.Drawing.Bitmap(image, Math.Max(1, image.Width * height / image.Height), height);
                }
            }
        }

        /// <summary>
        /// The image's bytes from the package of the group's file; null when it has none of that
        /// name.
        /// </summary>
        private static Stream openImage(string imageName, string menuGroupName)
        {
            CustomizationSection section = MainWindow.GetCUIFileFromGroup(menuGroupName);
            MenuPackage.ImageInfo info;
            if (null == imageName || null == section || !section.GetCUI().PackagedImages.TryGetValue(imageName, out info) || null == info.Bitmap)
            {
                return null;
            }
            return new MemoryStream(info.Bitmap);
        }
    }
}
