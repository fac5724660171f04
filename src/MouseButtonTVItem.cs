/*
 * Tree view leaf for one button of a mouse-button group, labelled with its number and the name of
 * the command macro assigned to it. Drops, clones and reordering are handed to the parent node.
 * Removal takes the ButtonItem out of the parent's ButtonGroup.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    internal class MouseButtonTVItem : CUIItemTVItem
    {
        /// <summary>
        /// Display number only; it is set by the constructor and nowhere else in this class.
        /// </summary>
        private int mIndex;

        public ButtonItem Tag
        {
            get
            {
                return base.Tag as ButtonItem;
            }
            set
            {
                base.Tag = value;
            }
        }

        public MouseButtonTVItem(int index, ButtonItem buttonItem, CustomizationSection custSection) : 
                base(custSection, buttonItem, TreeViewItemType.MouseButton, TreeViewItemIconType.Command, null, false)
        {
            mIndex = index;
            UpdateLabel();
        }

        /// <summary>
        /// A blank button skips the macro lookup and shows the "none" text. For index 3 with a
        /// macro named Zoom, the header is the IDS_BUTTON text followed by "3: Zoom".
        /// </summary>
        internal override void UpdateLabel()
        {
            MenuMacro menuMacro = null;
            if(Tag.BlankLine == false)
            {
                menuMacro = CUIFile.getMenuMacro(Tag.MacroID);
            }

            string headerTemplate = LocalResources.GetString("IDS_BUTTON") + "{0}: {1}";
            if(menuMacro!= null && menuMacro.macro != null)
            {
                Header = string.Format(headerTemplate, mIndex, menuMacro.macro.Name);
            }
            else
            {
                Header = string.Format(headerTemplate, mIndex, LocalResources.GetString("IDS_NONE_PROPCMDNAME"));
            }
        }

        internal override CUITVItem OnCommandListDrop(CommandListItem commandListItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, MacroCloneAction macroCloneAction)
        {
            return parentHandleCommandListDrop(commandListItem, mouseOverTVItem, overMode, macroCloneAction);
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            return parentHandleCloning(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
        }

        internal override System.Windows.Controls.ItemCollection OnReorderingItems(System.Collections.ArrayList draggedElements, CUITVItem mouseOverTVItem, bool insertAfter)
        {
            return parentHandleReordering(draggedElements, mouseOverTVItem, insertAfter);
        }

        protected override void addContextMenuItems(System.Windows.Controls.ContextMenu cm)
        {
            addEditContextMenuItem(cm, "ID_MENU0026", new System.Windows.RoutedEventHandler(commandClearAssignment));
            addEditContextMenuItem(cm, "ID_MENU0025", new System.Windows.RoutedEventHandler(commandNewMouseButton));
            addEditContextMenuItem(cm, "ID_CUI3404", new System.Windows.RoutedEventHandler(commandRemove));
            addContextMenuDuplicateCopyPaste(cm, true, true, true);
        }

        /// <summary>
        /// Acts on the whole ordered selection, not just this node; selected items whose tag is not
        /// a ButtonItem are skipped.
        /// </summary>
        private void commandClearAssignment(object sender, System.EventArgs e)
        {
            foreach (CUITVItem tvItem in TreeView.GetOrderedSelection())
            {
                ButtonItem btnItem = tvItem.Tag as ButtonItem;
                if (btnItem != null)
                {
                    CUIFile.BlankButtonItem(btnItem);
                    tvItem.UpdateLabel();
                }
            }
        }

        /// <summary>
        /// Does something only when this node sits under a MouseClickTVItem.
        /// </summary>
        private void commandNewMouseButton(object sender, System.EventArgs e)
        {
            var parent = Parent as MouseClickTVItem;
            if (parent != null)
            {
                parent.createNewMouseButton();
            }
        }

        /// <summary>
        /// Returns false without change when the parent's tag is not a ButtonGroup or the button is
        /// not in it.
        /// </summary>
        protected override bool OnRemoveElement()
        {
            ButtonGroup btnGroup = Parent.Tag as ButtonGroup;
            if (btnGroup != null && btnGroup.ButtonItems.Contains(Tag))
            {
                btnGroup.ButtonItems.Remove(Tag);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mouse buttons may be dropped beside other mouse buttons.
        /// </summary>
        static public DropPermissionInfo[] DropPermissionInfos { get; private set; } = new DropPermissionInfo[] { new DropPermissionInfo(typeof(MouseButtonTVItem), AllowedDropLocation.Brother) };

    }
}
