/*
 * A list view of button images with a context menu item that imports an image file into a
 * customization file; selecting an image raises ItemClick with its index. The mouse handlers on
 * each item's border give a hover brush and a pressed look, and setting the ImageList property
 * binds the list the view shows.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EvnoTec.ZaldeLix.Customization
{
    public partial class ImageListView : ListView
    {
        /// <summary>
        /// Raised on each selection change with the new index; it is invoked without a null check,
        /// so a handler must be attached first.
        /// </summary>
        public event ImageListViewEventHandler ItemClick;
        private ContextMenu contextMenuImage;

        #region Constructors
        public ImageListView()
        {
            InitializeComponent();

            //Create the context menu and its items.
            contextMenuImage = new ContextMenu();
            MenuItem mnuImportImage = new MenuItem();
            mnuImportImage.Header = LocalResources.GetString("IDS_ImportImage");
            mnuImportImage.Click += new RoutedEventHandler(commandImportImage);
            contextMenuImage.Items.Add(mnuImportImage);
            ContextMenu = contextMenuImage;
        }
        #endregion Constructors

        #region Event Handlers
        /// <summary>
        /// Packages the chosen image file, under its file name, in the file of the item the
        /// button image pane shows (the main file when it shows none) and lists it. A file that
        /// is not an image is reported and left out.
        /// </summary>
        void commandImportImage(object sender, EventArgs e)
        {
            string path;
            // The dialog is disposed once the file name is read; cancelling leaves everything
            // unchanged.
            using (System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog())
            {
                dialog.Filter = LocalResources.GetString("ID_DLG0022");
                dialog.Title = LocalResources.GetString("IDS_ImportImage");
                if (System.Windows.Forms.DialogResult.OK != dialog.ShowDialog())
                    return;
                path = dialog.FileName;
            }
            CustomizationSection custSection = MainWindow.Instance?.ButtonImageControl?.CustSection ?? Document.MainCuiFile;
            // With neither a pane section nor a main file, the import stops without a message.
            if (null == custSection)
                return;

            byte[] bitmap = File.ReadAllBytes(path);
            try
            {
                // The decoder is built only to test the bytes, and NotSupportedException means
                // that no decoder fits them; other errors, such as a failing read above, are not
                // caught here.
                BitmapDecoder.Create(new MemoryStream(bitmap), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
            catch (NotSupportedException)
            {
                MainWindow.ShowAlert(LocalResources.GetString("IDS_NotAnImage"));
                return;
            }
            // The key is the file name without its extension, so icons/save.png is stored as save.
            string imageName = Path.GetFileNameWithoutExtension(path);
            custSection.GetCUI().PackagedImages[imageName] = new MenuPackage.ImageInfo { Bitmap = bitmap };
            custSection.SetIsModified();
            ImageManager.AddImage(imageName, custSection.MenuGroupName);
            // Refresh makes the view pick up the entry added through ImageManager; when IndexOf
            // gives -1, no scrolling happens.
            Items.Refresh();
            int index = ImageManager.IndexOf(imageName, custSection.MenuGroupName);
            if (-1 != index)
                ScrollIntoView(ImageManager.ImageList[index]);
        }

        //Image item Mouse Events
        private void imageListItemMouseEnter(object sender, MouseEventArgs e)
        {
            Border imageBorder = sender as Border;
            // The hover brush applies only to the border named imageBorder; in all four handlers
            // the sender must be a Border.
            if ("imageBorder" == imageBorder.Name)
                imageBorder.BorderBrush = this.Resources["imageBorderMouseOverBrush"] as SolidColorBrush;

            if (MouseButtonState.Pressed == e.LeftButton)
                imageBorder.Padding = new System.Windows.Thickness(4, 4, 2, 2);
        }

        private void imageListItemMouseLeave(object sender, MouseEventArgs e)
        {
            Border imageBorder = sender as Border;
            imageBorder.BorderBrush = this.Resources["imageBorderBrush"] as SolidColorBrush;
            // Leaving restores the normal brush and padding, which also clears any pressed look.
            imageBorder.Padding = new System.Windows.Thickness(3);
        }

        private void imageListItemMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as Border).Padding = new System.Windows.Thickness(4, 4, 2, 2);
        }

        private void imageListItemMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (sender as Border).Padding = new System.Windows.Thickness(3);
        }
        #endregion Event Handlers

        #region Properties
        public ImageList ImageList
        {
            get
            {
                return imageList;
            }
            set
            {
                // Setting the list also binds it as ItemsSource.
                this.imageList = value;
                this.ItemsSource = imageList;
            }
        }
        #endregion Properties

        #region Fields
        private ImageList imageList = new ImageList();
        #endregion Fields


        protected override Size MeasureOverride(Size constraint)
        {
            return base.MeasureOverride(constraint);
        }

        private void imageListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index -1 comes when the selection is cleared, and no event is raised then.
            if(this.SelectedIndex != -1)
            {
                ItemClick(this, new ImageSelectorEventArgs(this.SelectedIndex));
            }            
        }
    }
}
