/*
 * Pairs image names with the customization file they come from, and keeps them in a typed list for
 * the image views.
 */
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.Customization
{
    public class ImageListItem
    {
        public ImageListItem(string imageName, CustomizationSection custSection)
        {
            ImageName = imageName;
            CustSection = custSection;
        }

        public string ImageName { get; set; }
        public CustomizationSection CustSection { get; set; }
        public string GroupName
        {
            get
            {
                // An item without a section has no group name.
                if (null == CustSection)
                {
                    return null;
                }
                return CustSection.MenuGroupName;
            }
        }
    }

    public class ImageList : System.Collections.CollectionBase
    {

        /// <summary>
        /// The getter casts on read, so the list must hold only ImageListItem objects.
        /// </summary>
        public ImageListItem this[int index]
        {
            get { return (ImageListItem)List[index]; }
            set { List[index] = value; }
        }

        public void Add(ImageListItem imageListEntry)
        {
            List.Add(imageListEntry);
        }
    }
}
