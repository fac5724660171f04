using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The property pane: the editable properties of the selected element or file, in a Windows
    /// Forms property grid showing a PropertyBag. Its context menu resets a property that can be
    /// reset (those of a macro).
    /// </summary>
    public class PropertyControl : UserControl
    {
        private readonly System.Windows.Forms.PropertyGrid mGrid = new System.Windows.Forms.PropertyGrid();

        /// <summary>
        /// The element or file shown; null when the pane is empty.
        /// </summary>
        private ElementBase mShown;

        /// <summary>
        /// The tree node that shows the element, whose label follows its changes; may be null.
        /// </summary>
        private CUITVItem mNode;

        /// <summary>
        /// Raised for the pane's actions, for example ResetDefaults with the macro's uid.
        /// </summary>
        public event PropertyEventHandler EventHandler;

        public PropertyControl()
        {
            mGrid.HelpVisible = false;
            mGrid.ToolbarVisible = false;
            mGrid.PropertyValueChanged += gridPropertyValueChanged;
            System.Windows.Forms.ContextMenuStrip contextMenu = new System.Windows.Forms.ContextMenuStrip();
            contextMenu.Items.Add(LocalResources.GetString("IDS_ResetProperty"), null, resetClicked);
            contextMenu.Opening += contextMenuOpening;
            mGrid.ContextMenuStrip = contextMenu;
            Content = new WindowsFormsHost { Child = mGrid };
        }

        /// <summary>
        /// Shows the element's properties; node, when given, is the tree node that shows it.
        /// </summary>
        internal void SetProperties(CustomizationElement element, CUITVItem node)
        {
            show(PropertyBag.ForElement(element, resetMacro), element, node);
        }

        /// <summary>
        /// Shows the properties of a whole customization file.
        /// </summary>
        internal void SetCustomizationSectionProperties(CustomizationSection custSection, CUITVItem node)
        {
            show(PropertyBag.ForSection(custSection), custSection, node);
        }

        internal void Clear()
        {
            show(null, null, null);
        }

        /// <summary>
        /// Reads the shown values again.
        /// </summary>
        internal void Refresh()
        {
            mGrid.Refresh();
        }

        /// <summary>
        /// Marks the element whose property an editor changed as modified and shows the new value.
        /// </summary>
        internal static void MarkDirtyAndUpdate()
        {
            PropertyControl control = MainWindow.Instance?.CustPagePropertyControl;
            if (null != control)
            {
                control.mShown?.SetIsModified();
                control.Refresh();
            }
        }

        /// <summary>
        /// Handler of a workspace toolbar's change event: shows the changed values.
        /// </summary>
        internal void wSToolbarChangedRefresh(object sender, EventArgs e)
        {
            Refresh();
        }

        private void show(PropertyBag bag, ElementBase shown, CUITVItem node)
        {
            mShown = shown;
            mNode = node;
            mGrid.SelectedObject = bag;
        }

        private void resetMacro(MenuMacro menuMacro)
        {
            EventHandler?.Invoke(this, new PropertyEventArgs(PropertyEventAction.ResetDefaults, menuMacro.CustomizationSection, menuMacro.ElementID));
        }

        /// <summary>
        /// After a change the tree label, the command list row and the visible previews show the
        /// new values.
        /// </summary>
        private void gridPropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            mNode?.UpdateLabel();
            MainWindow window = MainWindow.Instance;
            if (null == window)
            {
                return;
            }
            MenuMacro menuMacro = (mGrid.SelectedObject as PropertyBag)?.Macro;
            if (null != menuMacro)
            {
                window.commandListControl.updateItem(menuMacro.macro);
                window.ReportEditedMacros(menuMacro);
                window.ButtonImageControl.SetCurrent(menuMacro.CustomizationSection, menuMacro.macro, menuMacro.macro.SmallImage, menuMacro.macro.LargeImage);
            }
            window.toolbarPreviewControl.UpdatePreview();
            if (Visibility.Visible == window.ribbonPanelPreviewExpander.Visibility)
            {
                window.ribbonPanelPreviewControl.UpdatePreview();
            }
        }

        /// <summary>
        /// The menu opens only on a property that can be reset.
        /// </summary>
        private void contextMenuOpening(object sender, CancelEventArgs e)
        {
            PropertyDescriptor property = mGrid.SelectedGridItem?.PropertyDescriptor;
            e.Cancel = null == property || !property.CanResetValue(mGrid.SelectedObject);
        }

        /// <summary>
        /// A reset takes the path of an edit. Resetting a macro shows its properties anew, without
        /// the node, so the node that showed it is relabelled here.
        /// </summary>
        private void resetClicked(object sender, EventArgs e)
        {
            System.Windows.Forms.GridItem item = mGrid.SelectedGridItem;
            object oldValue = item.Value;
            CUITVItem node = mNode;
            item.PropertyDescriptor.ResetValue(mGrid.SelectedObject);
            gridPropertyValueChanged(mGrid, new System.Windows.Forms.PropertyValueChangedEventArgs(item, oldValue));
            node?.UpdateLabel();
        }
    }
}
