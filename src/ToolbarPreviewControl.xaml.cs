/*
 * A WPF control that renders a read-only preview of one Toolbar model in a ToolBar and tracks
 * which preview item is selected. PreviewInit rebuilds the preview from the model's items:
 * separators, macro buttons with images, combo boxes for controls, and flyout buttons whose image
 * may come from another toolbar. Selection can start from a mouse click, which walks up from the
 * clicked element to its IPreviewToolBarItem, or from a model item, which the SelectToolBarItem
 * overloads match to its preview control. The final overload sets the highlight and can also
 * select the item in MainWindow's tree. The control subscribes to the current toolbar's
 * ToolbarNameChanged event to keep the header in step. PreviewInit moves that subscription to a
 * new toolbar and PreviewExit drops it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Control = System.Windows.Controls.Control;
using UserControl = System.Windows.Controls.UserControl;


namespace EvnoTec.ZaldeLix.Customization {
    public partial class ToolbarPreviewControl : UserControl {
        private Control mSelectedControl;
        public Toolbar Toolbar {
            get;
            private set;
        }
        internal ToolbarItemBase SelectedItem {
            get;
            set;
        }
        /// <summary>
        /// The previous control's border is reset to the background brush; only buttons and combo
        /// boxes get the highlight, though separators and null are still stored as the selection.
        /// </summary>
        internal Control SelectedControl {
            get {
                return mSelectedControl;
            }
            set {
                if (mSelectedControl != null) {
                    mSelectedControl.BorderBrush = StaticResources.ThemeBackgroundBrush;
                }
                if (value is PreviewToolBarButton || value is PreviewToolBarComboBox) {
                    value.BorderBrush = StaticResources.HighlightBrush;
                }
                mSelectedControl = value;
            }
        }

        public bool PreviewShow {
            get {
                return toolBar.Visibility == Visibility.Visible;
            }
        }

        /// <summary>
        /// Compares counts only: adding a button to a 5-item toolbar gives 6 against 5 and true
        /// until PreviewInit rebuilds, while an edited item leaves it false.
        /// </summary>
        public bool IsDirty {
            get {
                if (Toolbar == null) {
                    return false;
                }
                if (Toolbar.ToolbarItems.Count != toolBar.Items.Count) {
                    return true;
                }
                return false;
            }
        }

        public ToolbarPreviewControl () {
            InitializeComponent ();
            toolBar.PreviewMouseLeftButtonDown += toolBarPreviewMouseLeftButtonDown;
            // Large toolbar images come with a larger font for the preview.
            if (StaticResources.ToolBarButtonUseLargeImage) {
                this.FontSize = 20;
            }
        }

        public void UpdatePreview() {
            // PreviewInit clears SelectedItem, so the selection is captured first and reapplied,
            // with tree sync, after the rebuild.
            var lastSelectedItem = SelectedItem;
            PreviewInit(Toolbar);
            SelectToolBarItem(lastSelectedItem, true);
        }

        public void PreviewInit (Toolbar toolbar) {
            // A null toolbar leaves the current preview and subscription as they are.
            if (toolbar == null || toolBar == null) {
                return;
            }
            // The handler moves from the previous toolbar, so each toolbar holds it once at most.
            if (Toolbar != null) {
                Toolbar.ToolbarNameChanged -= setToolbarTitle;
            }
            Toolbar = toolbar;
            Toolbar.ToolbarNameChanged += setToolbarTitle;
            toolBar.Header = Toolbar.Name;
            // The toolbar stays collapsed while it is rebuilt and becomes visible once every item
            // is added.
            toolBar.Visibility = Visibility.Collapsed;
            toolBar.Items.Clear ();

            SelectedItem = null;
            CustomizationSection custSection = Toolbar.CustomizationSection;
            foreach (object item in Toolbar.ToolbarItems) {

                if (item is ToolbarButton) {

                    ToolbarButton tBtn = (ToolbarButton)item;
                    if (tBtn.IsSeparator) {
                        PreviewToolBarSeparator sep = new PreviewToolBarSeparator (item as ToolbarItemBase);
                        // Separators never move into the overflow panel.
                        System.Windows.Controls.ToolBar.SetOverflowMode (sep, System.Windows.Controls.OverflowMode.Never);
                        toolBar.Items.Add (sep);
                    } else {
                        Macro macro = custSection.getMacroForToolbarButton (tBtn);
                        // A button whose macro cannot be found gets a null image and shows without
                        // one.
                        ImageSource previmageSource = StaticResources.ToolBarButtonUseLargeImage ? macro?.LargeImageSource : macro?.SmallImageSource;
                        addPreviewToolbarButton (previmageSource, tBtn);
                    }

                } else if (item is ToolbarControl) {
                    addPreviewToolbarCombo (item as ToolbarItemBase);
                } else if (item is ToolbarFlyout) {
                    ToolbarFlyout flyout = item as ToolbarFlyout;
                    // A flyout gets an image only when both image names are resolved; otherwise
                    // its button has none.
                    getToolbarImageForFlyout (flyout, out string prevsmallImage, out string prevlargeImage);
                    if (prevsmallImage != null && prevlargeImage != null) {
                        ImageSource Src = ImageManager.GetImageSoure (StaticResources.ToolBarButtonUseLargeImage ? prevlargeImage : prevsmallImage, custSection.MenuGroupName, !StaticResources.ToolBarButtonUseLargeImage);
                        addPreviewToolbarButton (Src, flyout);
                    } else {
                        addPreviewToolbarButton (null, flyout);
                    }
                } else {
                    // Items of any other type get a placeholder button with no model item.
                    addPreviewToolbarButton (null, null);
                }
            }

            toolBar.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Every button gets a 1-unit border in the background brush, so selection only swaps the
        /// brush and the layout does not shift.
        /// </summary>
        private void addPreviewToolbarButton (ImageSource imageSource, ToolbarItemBase tbItem) {
            PreviewToolBarButton prevButton = new PreviewToolBarButton (tbItem);
            prevButton.Background = StaticResources.ThemeBackgroundBrush;
            prevButton.BorderThickness = new Thickness (1);
            prevButton.BorderBrush = StaticResources.ThemeBackgroundBrush;
            if (imageSource != null) {
                prevButton.ImageSource = imageSource;
            }
            toolBar.Items.Add (prevButton);
        }

        private void addPreviewToolbarCombo (ToolbarItemBase tbItem) {
            ComboBox prevCombo = new PreviewToolBarComboBox (tbItem);
            prevCombo.Items.Clear ();
            prevCombo.BorderThickness = new Thickness (1);
            prevCombo.BorderBrush = StaticResources.ThemeBackgroundBrush;
            toolBar.Items.Add (prevCombo);
        }

        /// <summary>
        /// Uses the flyout's own images when UseOwnIcon is set. Otherwise it finds the section for
        /// the flyout's menu group, then the toolbar with its unqualified alias, then that
        /// toolbar's first item. A non-separator button supplies its macro's images and a nested
        /// flyout is resolved the same way; every other path leaves both null.
        /// </summary>
        private static void getToolbarImageForFlyout (ToolbarFlyout flyout, out string smallImage, out string largeImage) {
            smallImage = largeImage = null;
            if (flyout == null) {
                return;
            }
            if (flyout.UseOwnIcon) {
                smallImage = flyout.SmallImage;
                largeImage = flyout.LargeImage;
                return;
            }
            // Find the CUI file for the toolbar group
            CustomizationSection cs = MainWindow.GetCUIFileFromGroup (flyout.MenuGroup);
            if (cs == null) {
                return;
            }
            // Find the toolbar by bar alias
            var tb = cs.MenuGroup.Toolbars.FindToolbarWithAlias (flyout.UnqualifiedAlias);
            if (tb != null && tb.ToolbarItems.Count > 0) {
                var tbitem = tb.ToolbarItems [0];
                if (tbitem is ToolbarButton) {
                    ToolbarButton tbBtn = tbitem as ToolbarButton;
                    if (!tbBtn.IsSeparator) {
                        smallImage = tbBtn.MenuMacroReference.macro.SmallImage;
                        largeImage = tbBtn.MenuMacroReference.macro.LargeImage;
                    }
                } else if (tbitem is ToolbarFlyout) {
                    ToolbarFlyout subFlyout = tbitem as ToolbarFlyout;
                    getToolbarImageForFlyout (subFlyout, out smallImage, out largeImage);
                }
            }
        }

        /// <summary>
        /// Does nothing without a toolbar; a null item clears the selection, and any other item is
        /// selected without telling the tree.
        /// </summary>
        public void SelectToolBarItem(ToolbarItemBase toolbarItemBase) {
            if (Toolbar != null) {
                if (toolbarItemBase == null) {
                    SelectToolBarItem(null, toolbarItemBase, false);
                    return;
                }

                SelectToolBarItem(toolbarItemBase, false);
            }
        }
        
        public void SelectToolBarItem(ToolbarItemBase toolbarItemBase, bool updateTree) {
            // Items match by reference to their model item and the first match wins; with no match
            // the selection is left as it was.
            foreach (Control control in toolBar.Items) {
                IPreviewToolBarItem prevControl = control as IPreviewToolBarItem;
                if (prevControl != null && prevControl.ToolbarItem == toolbarItemBase) {
                    SelectToolBarItem(control, toolbarItemBase, updateTree);
                    return;
                }
            }
            return;
        }

        public void SelectToolBarItem (Control control, ToolbarItemBase toolbarItemBase, bool updateTree) {
            // A null control clears the highlight and SelectedItem with it.
            SelectedControl = control;
            SelectedItem = toolbarItemBase;
            if (control == null) {
                return;
            }

            // The tree is only told when updateTree is true; the click handler passes true except
            // inside NoDargToolbarPreview.
            if (updateTree) {
                MainWindow.Instance.SelectToolbarItemInTree (Toolbar, toolbarItemBase);
            }
        }


        /// <summary>
        /// A click on a preview item selects it; this preview also selects the item in the tree,
        /// unless it is the workspace pane's (inside NoDargToolbarPreview), which only highlights.
        /// </summary>
        private void toolBarPreviewMouseLeftButtonDown (object sender, MouseButtonEventArgs e) {
            DependencyObject source = e.OriginalSource as DependencyObject;
            while (source != null && !(source is IPreviewToolBarItem)) {
                // VisualTreeHelper.GetParent accepts only visuals, so non-visual elements such as
                // text runs climb through their logical parent instead.
                source = source is Visual ? VisualTreeHelper.GetParent (source) : LogicalTreeHelper.GetParent (source);
            }
            if (source != null) {
                SelectToolBarItem ((Control)source, ((IPreviewToolBarItem)source).ToolbarItem, !(Parent is NoDargToolbarPreview));
            }
        }

        public void PreviewExit () {
            // After exit the name handler is gone and Toolbar is null, so IsDirty reports false
            // until PreviewInit is called again.
            HidePreview();
            if (Toolbar != null) {
                Toolbar.ToolbarNameChanged -= setToolbarTitle;
                Toolbar = null;
            }
        }

        public void HidePreview() {
            // Hidden keeps the toolbar's layout space, unlike the Collapsed state used during a
            // rebuild.
            toolBar.Visibility = Visibility.Hidden;
        }

        public void ShowPreview() {
            toolBar.Visibility = Visibility.Visible;
            //show preview will always get previous selected button
            displayToolbar(SelectedItem);
        }

        private void displayToolbar (ToolbarItemBase selectButton) {
            // Going through the single-argument overload means a null item clears the highlight
            // and no tree update happens.
            SelectToolBarItem(selectButton);
        }

        private void setToolbarTitle (object sender, ToolbarNameChangedEventArgs e) {
            // The header follows renames of whichever toolbar the preview is subscribed to.
            toolBar.Header = e.ToolbarChanged.Name;
        }
    }
}
