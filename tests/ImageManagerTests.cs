/*
 * Checks that ImageManager's image list tells apart two images of the same name in different menu
 * groups, finding each by image name and group name.
 */
using EvnoTec.ZaldeLix.Customization;
using Xunit;

namespace EvnoTec.ZaldeLix.Customization.Tests
{
    public class ImageManagerTests
    {
        // AddImage finds a group's file through MainWindow, which does not load without WPF, so the
        // catalogue is filled here through its list.
        [Fact]
        public void AnImageIsFoundByNameAndGroupAndEqualNamesOfTwoGroupsStayApart()
        {
            CustomizationSection first = new CustomizationSection();
            first.MenuGroup.Name = "IMAGES_FIRST";
            CustomizationSection second = new CustomizationSection();
            second.MenuGroup.Name = "IMAGES_SECOND";
            ImageManager.ImageList.Add(new ImageListItem("LINE16", first));
            ImageManager.ImageList.Add(new ImageListItem("LINE16", second));

            // ImageList is static and may already hold entries from other tests, so positions are
            // counted from its end: the second group's image was added last, and the first group's
            // just before it.
            Assert.Equal(ImageManager.ImageList.Count - 1, ImageManager.IndexOf("LINE16", "IMAGES_SECOND"));
            Assert.Equal(ImageManager.ImageList.Count - 2, ImageManager.IndexOf("LINE16", "IMAGES_FIRST"));
            Assert.True(ImageManager.ContainsImage("LINE16", "IMAGES_FIRST"));
            Assert.False(ImageManager.ContainsImage("LINE16", "IMAGES_THIRD"));
            Assert.Equal(-1, ImageManager.IndexOf(null, "IMAGES_FIRST"));
        }
    }
}
