using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The ribbon panel preview pane. It draws the panel's widgets itself: rows side by side, the
    /// other containers stacked, each button with its small image and name, the panel's title
    /// below. A click on an item or the title selects it in the tree. Above the panel, the tab
    /// selector lists the tabs that show the panel; choosing one selects that tab's reference.
    /// </summary>
    public class RibbonPanelPreviewControl : UserControl
    {
        private readonly ComboBox mTabSelector = new ComboBox { MinWidth = 120, Margin = new Thickness(4, 0, 0, 0) };
        private readonly ContentControl mPanelHost = new ContentControl();

        /// <summary>
        /// The border of every widget drawn; its Tag is the widget.
        /// </summary>
        private readonly List<Border> mItemBorders = new List<Border>();

        private MainWindow mOwner;

        /// <summary>
        /// True while the tab selector is filled, so that its selection changes select nothing.
        /// </summary>
        private bool mFillingTabSelector;

        public RibbonPanelPreviewControl()
        {
            mTabSelector.SelectionChanged += tabSelectorSelectionChanged;
            StackPanel selectorRow = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(4) };
            selectorRow.Children.Add(new TextBlock { Text = LocalResources.GetString("IDS_PanelTabs"), VerticalAlignment = VerticalAlignment.Center });
            selectorRow.Children.Add(mTabSelector);
            DockPanel.SetDock(selectorRow, Dock.Top);
            DockPanel pane = new DockPanel();
            pane.Children.Add(selectorRow);
            pane.Children.Add(new ScrollViewer { Content = mPanelHost, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = pane;
        }

        /// <summary>
        /// The panel shown.
        /// </summary>
        internal EvnoTec.Windows.RibbonPanel PreviewPanel { get; private set; }

        /// <summary>
        /// True when the preview no longer matches its panel: the widgets built from the panel now
        /// differ in id, name or nesting from the ones shown.
        /// </summary>
        internal bool IsDirty
        {
            get
            {
                RibbonPanelSource panelSource = shownPanelSource();
                return null != panelSource && !sameItems(PreviewPanel.Source, MainWindow.ExpandersMgr.GetRibbonPanelSource(panelSource));
            }
        }

        /// <summary>
        /// Builds the preview of the panel.
        /// </summary>
        internal void InitPreviewPanel(EvnoTec.Windows.RibbonPanel panel, MainWindow owner)
        {
            PreviewPanel = panel;
            mOwner = owner;
            fillTabSelector();
            fillPanel();
        }

        /// <summary>
        /// Rebuilds the current preview, for example after an image changed.
        /// </summary>
        internal void UpdatePreview()
        {
            RibbonPanelSource panelSource = shownPanelSource();
            if (null == panelSource)
            {
                return;
            }
            PreviewPanel.Source = MainWindow.ExpandersMgr.GetRibbonPanelSource(panelSource);
            fillPanel();
            ShowPreview();
        }

        /// <summary>
        /// Shows the preview already built, with the item selected in the tree highlighted.
        /// </summary>
        internal void ShowPreview()
        {
            object selected = mOwner?.LastSelectedTVItem?.Tag;
            foreach (Border border in mItemBorders)
            {
                bool isSelected = null != selected && ((EvnoTec.Windows.RibbonItem)border.Tag).Tag == selected;
                border.BorderBrush = isSelected ? StaticResources.HighlightBrush : Brushes.Transparent;
            }
        }

        /// <summary>
        /// The customization panel shown, or null when there is none or it left its file.
        /// </summary>
        private RibbonPanelSource shownPanelSource()
        {
            RibbonPanelSource panelSource = PreviewPanel?.Source?.Tag as RibbonPanelSource;
            return null == panelSource?.CustomizationSection ? null : panelSource;
        }

        private static bool sameItems(EvnoTec.Windows.RibbonItem shown, EvnoTec.Windows.RibbonItem current)
        {
            return shown.Id == current.Id && shown.Name == current.Name && shown.Items.Count == current.Items.Count
                && shown.Items.Zip(current.Items, sameItems).All(same => same);
        }

        /// <summary>
        /// The first preview of the dialog starts with no tab chosen
        /// (MainWindow.ShowEmptyRibbonTabSelector); later ones choose the tab of the reference
        /// selected in the tree, or the first tab.
        /// </summary>
        private void fillTabSelector()
        {
            mFillingTabSelector = true;
            mTabSelector.Items.Clear();
            RibbonPanelSource panelSource = shownPanelSource();
            if (null != panelSource)
            {
                foreach (RibbonTabSource tab in panelSource.MenuGroup.RibbonRoot.RibbonTabSources)
                {
                    foreach (RibbonPanelSourceReference reference in tab.Items.OfType<RibbonPanelSourceReference>().Where(r => r.PanelId == panelSource.ElementID))
                    {
                        mTabSelector.Items.Add(new ComboBoxItem { Content = tab.Name, Tag = reference });
                    }
                }
            }
            if (MainWindow.ShowEmptyRibbonTabSelector)
            {
                MainWindow.ShowEmptyRibbonTabSelector = false;
            }
            else if (mTabSelector.Items.Count > 0)
            {
                object selected = mOwner?.LastSelectedTVItem?.Tag;
                mTabSelector.SelectedItem = mTabSelector.Items.Cast<ComboBoxItem>().FirstOrDefault(i => i.Tag == selected) ?? mTabSelector.Items[0];
            }
            mFillingTabSelector = false;
        }

        private void tabSelectorSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem item = mTabSelector.SelectedItem as ComboBoxItem;
            if (!mFillingTabSelector && null != item)
            {
                mOwner?.SelectRibbonPanelItemInTree(new EvnoTec.Windows.RibbonItem { Tag = item.Tag });
            }
        }

        private void fillPanel()
        {
            mItemBorders.Clear();
            EvnoTec.Windows.RibbonPanelSource source = PreviewPanel?.Source;
            if (null == source)
            {
                mPanelHost.Content = null;
                return;
            }
            StackPanel items = new StackPanel();
            foreach (EvnoTec.Windows.RibbonItem item in source.Items)
            {
                items.Children.Add(createItem(item, source.MenuGroupName));
            }
            Border title = createBorder(source, new TextBlock { Text = source.Name, HorizontalAlignment = HorizontalAlignment.Center });
            title.Background = StaticResources.ThemeBackgroundBrush;
            DockPanel.SetDock(title, Dock.Bottom);
            DockPanel panel = new DockPanel();
            panel.Children.Add(title);
            panel.Children.Add(items);
            mPanelHost.Content = new Border { Child = panel, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };
        }

        /// <summary>
        /// A separator or panel break is a line across its row or stack; a split button is drawn
        /// as a button, as its first button when it has no name of its own.
        /// </summary>
        private UIElement createItem(EvnoTec.Windows.RibbonItem widget, string menuGroupName)
        {
            object item = widget.Tag;
            if (item is RibbonSeparator || item is RibbonPanelBreak)
            {
                return createBorder(widget, new Border { Background = Brushes.Gray, MinWidth = 1, MinHeight = 1 });
            }
            if (item is RibbonContainer && !(item is RibbonSplitButton))
            {
                StackPanel children = new StackPanel { Orientation = item is RibbonRow ? Orientation.Horizontal : Orientation.Vertical };
                foreach (EvnoTec.Windows.RibbonItem child in widget.Items)
                {
                    children.Children.Add(createItem(child, menuGroupName));
                }
                return createBorder(widget, children);
            }
            StackPanel button = new StackPanel { Orientation = Orientation.Horizontal };
            EvnoTec.Windows.RibbonItem shown = item is RibbonSplitButton && string.IsNullOrEmpty(widget.Name) ? widget.Items.FirstOrDefault() ?? widget : widget;
            item = shown.Tag;
            string imageName = (item as RibbonItem)?.GetMenuMacro()?.macro.SmallImage ?? (item as RibbonSplitButton)?.SmallImage ?? (item as RibbonControl)?.SmallImage;
            ImageSource image = ImageManager.GetImageSoure(imageName, menuGroupName, true);
            if (null != image)
            {
                button.Children.Add(new Image { Source = image, Stretch = Stretch.None, Margin = new Thickness(0, 0, 3, 0) });
            }
            button.Children.Add(new TextBlock { Text = shown.Name, VerticalAlignment = VerticalAlignment.Center });
            return createBorder(widget, button);
        }

        private Border createBorder(EvnoTec.Windows.RibbonItem widget, UIElement child)
        {
            Border border = new Border
            {
                Child = child,
                Tag = widget,
                Padding = new Thickness(2),
                Margin = new Thickness(1),
                BorderThickness = new Thickness(1),
                BorderBrush = Brushes.Transparent,
                Background = Brushes.Transparent
            };
            border.MouseLeftButtonDown += itemMouseLeftButtonDown;
            mItemBorders.Add(border);
            return border;
        }

        /// <summary>
        /// The innermost item under the mouse is the one selected.
        /// </summary>
        private void itemMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            mOwner?.SelectRibbonPanelItemInTree((EvnoTec.Windows.RibbonItem)((Border)sender).Tag);
        }
    }
}
