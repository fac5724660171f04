/*
 * Panel that shows one button image, lets the user pick another from an image list view, and
 * exports the shown image to a file. SetCurrent looks the image up in ImageManager by resource id
 * and menu group name, trying the small id first and then the large one. The index it finds is
 * stored in mSelected, which later clicks, name lookups and the export all read. Clicks, the edit
 * button and export are reported through OnEvent, together with the macro and section given to
 * SetCurrent and the Small/Large/Both choice of the radio buttons.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    using System;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public partial class ButtonImageControl : System.Windows.Controls.UserControl
    {
        #region Properties

        /// <summary>
        /// Set by each construction, so it refers to the most recently created control.
        /// </summary>
        private static ButtonImageControl mInstance;

        internal bool SmallImageMode
        {
            get
            {
                // Only the Large radio button gives false; Both and Small both count as small
                // mode.
                return (true == radioButtonLarge.IsChecked) ? false : true;
            }
        }

        /// <summary>
        /// Passed back unchanged in every OnEvent argument and not read anywhere else in this
        /// class.
        /// </summary>
        private object mMacro;

        private CustomizationSection mCustSection;

        /// <summary>
        /// The file of the item shown; images imported into the list go there.
        /// </summary>
        internal CustomizationSection CustSection
        {
            get { return mCustSection; }
        }

        #endregion // Properties

        #region Constructor

        public ButtonImageControl()
        {
            mInstance = this;
            InitializeComponent();

            imageListView.ItemClick += imageListViewItemClicked;
            // -1 marks no selection; selectedImageId and selectedImageGroupName return an empty
            // string in that state.
            mSelected = -1;
            pictureBoxBorder.Background = StaticResources.ThemeBackgroundBrush;

            nameLabel.Content = LocalResources.GetString("ID_CUI3427");
            exportButton.Content = LocalResources.GetString("ID_CUI3346");
            groupBox.Header = LocalResources.GetString("IDS_ApplyTo");
            radioButtonSmall.Content = LocalResources.GetString("ID_CUI3464");
            radioButtonLarge.Content = LocalResources.GetString("ID_CUI3465");
            radioButtonBoth.Content = LocalResources.GetString("ID_CUI3497");
        }

        public void SetImageList(ImageList imageList)
        {
            imageListView.ImageList = imageList;
        }
        
        #endregion // Constructor

        #region Attributes

        private int mSelected;

        public event ButtonImageControlEventHandler OnEvent;

        #endregion // Attributes

        public void SetCurrent(CustomizationSection custSection, object macro, string resourceIdSmall, string resourceIdLarge)
        {
            MainWindow.Instance?.InitializeImageListViewImages();
            mMacro = macro;
            mCustSection = custSection;
            // The large id is tried only if the small one is not found; if neither is found, the
            // panel is left cleared by clearItem.
            if (!SetCurrent(custSection, resourceIdSmall, true))
            {
                SetCurrent(custSection, resourceIdLarge, false);
            }
        }

        public bool SetCurrent(CustomizationSection custSection, string resourceId, bool useSmall)
        {
            MainWindow.Instance?.InitializeImageListViewImages();
            // -1 means the id is not in the image list for this group; a null section passes a
            // null group name.
            int groupImageIndex = ImageManager.IndexOf(resourceId, custSection?.MenuGroupName);
            if (-1 != groupImageIndex)
            {
                mSelected = groupImageIndex;
                selectItem(resourceId, custSection?.MenuGroupName, useSmall);
                return true;
            }

            clearItem();

            return false;
        }
        
        private void selectItem(string resourceId, string groupName, bool useSmall)
        {
            pictureBox.Source = ImageManager.GetImageSoure(resourceId, groupName, useSmall, false);
            // A null image leaves the buttons as they were; only clearItem disables them.
            if (null != pictureBox.Source)
            {
                editButton.IsEnabled = true;
                exportButton.IsEnabled = true;
            }
            nameText.Text = resourceId;
        }

        private void clearItem()
        {
            pictureBox.Source = null;
            nameText.Text = "";
            mSelected = -1;
            editButton.IsEnabled = false;
            exportButton.IsEnabled = false;
        }

        #region Events

        private void imageListViewItemClicked(object sender, ImageSelectorEventArgs e)
        {
            // The clicked index replaces the one found by SetCurrent, and the preview is loaded
            // with useSmall set to false.
            mSelected = e.SelectedItem;

            string name = selectedImageId();
            string groupName = selectedImageGroupName();
            selectItem(name, groupName, false);
            triggerEvent(ButtonControlAction.IconSelected);
        }

        private string selectedImageId()
        {
            if (-1 != mSelected && null != ImageManager.ImageList)
            {
                // mSelected indexes ImageManager.ImageList directly; a null entry gives null
                // rather than an empty string.
                return ImageManager.ImageList[mSelected]?.ImageName;
            }

            return string.Empty;
        }
        private string selectedImageGroupName()
        {
            if (-1 != mSelected && null != ImageManager.ImageList)
            {
                return ImageManager.ImageList[mSelected]?.GroupName;
            }

            return string.Empty;
        }

        private void editButtonClicked(object sender, RoutedEventArgs e)
        {
            triggerEvent(ButtonControlAction.EditButton);
        }

        private void exportButtonClicked(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog())
            {
                dialog.Filter = LocalResources.GetString("ID_DLG0022");
                dialog.Title = LocalResources.GetString("IDS_ExportImage");
                dialog.AddExtension = true;

                if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
                {
                    string fileName = dialog.FileName;
                    if (string.IsNullOrEmpty(fileName))
                    {
                        return;
                    }
                    try
                    {
                        string extension = Path.GetExtension(fileName);
                        // Any extension other than .png, compared case-insensitively, writes a
                        // bitmap. Example: "icon.jpg" is saved as "icon.jpg.bmp", "Icon.PNG" stays
                        // PNG, and "a.bmp" is unchanged.
                        ImageFormat imageFormat = ImageFormat.Bmp;
                        if (string.Compare(extension, ".png", true, CultureInfo.InvariantCulture) == 0)
                        {
                            imageFormat = ImageFormat.Png;
                        }
                        if (ImageFormat.Bmp == imageFormat && string.Compare(extension, ".bmp", true, CultureInfo.InvariantCulture) != 0)
                        {
                            fileName += ".bmp";
                        }
                        // The image of the current selection is copied into a new Bitmap, and that
                        // copy is what gets saved; both are disposed by the using blocks.
                        using (System.Drawing.Image image = ImageManager.GetBitmap(ImageManager.ImageList[mSelected]?.ImageName, ImageManager.ImageList[mSelected]?.GroupName, true, false))
                        using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(image))
                        {
                            if (null != bitmap)
                            {
                                bitmap.Save(fileName, imageFormat);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while building or saving the file is shown to the user
                        // instead of propagating.
                        MainWindow.ShowAlert(ex.Message);
                    }
                }
            }

            // Raised also when the dialog was cancelled or saving failed; only an empty file name
            // returns before it.
            triggerEvent(ButtonControlAction.ExportButton);
        }

        private void triggerEvent(ButtonControlAction action)
        {
            if (null != OnEvent)
            {
                // Both sets both flags, while Small or Large sets just one. With no radio button
                // checked, both flags are false.
                bool isSmall = true == radioButtonBoth.IsChecked || true == radioButtonSmall.IsChecked;
                bool isLarge = true == radioButtonBoth.IsChecked || true == radioButtonLarge.IsChecked;

                OnEvent(this, new ButtonImageControlEventArgs(
                    action, selectedImageId(), mMacro, mCustSection, isSmall, isLarge));
            }
        }

        #endregion // Events
    }
}
