/*
 * Tree view node for all mouse-button groups. It adds one MouseClickTVItem per group, the four
 * numbered groups first and then the custom groups, and forwards clone requests to the group under
 * the pointer.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    internal class MouseButtonsTVItem : CUIContainerTVItem
    {
        public MouseButtonsTVItem(ButtonGroupCollection buttons, CustomizationSection custSection)
                : base(custSection, buttons, TreeViewItemType.MouseButtons, TreeViewItemIconType.MouseButtons, "ID_INFO3659",true)
        {

        }

        internal override void initChildItems()
        {
            if (CUIFile?.MenuGroup?.MouseButtons == null)
                return;

            ButtonGroupCollection buttonGroups = CUIFile.MenuGroup.MouseButtons;
            // Groups 1 to 4 are labelled plain click, Shift, Ctrl and Ctrl+Shift, in that order. A
            // number with no group yields no child, because populateMouseButtonGroup ignores null.
            ButtonGroup grp = buttonGroups.GetGroupByNumber(1);
            populateMouseButtonGroup(this, LocalResources.GetString("IDS_CLICK"), grp, CUIFile);
            grp = buttonGroups.GetGroupByNumber(2);
            populateMouseButtonGroup(this, "Shift+" + LocalResources.GetString("IDS_CLICK"), grp, CUIFile);
            grp = buttonGroups.GetGroupByNumber(3);
            populateMouseButtonGroup(this, "Ctrl+" + LocalResources.GetString("IDS_CLICK"), grp, CUIFile);
            grp = buttonGroups.GetGroupByNumber(4);
            populateMouseButtonGroup(this, "Ctrl+Shift+" + LocalResources.GetString("IDS_CLICK"), grp, CUIFile);
            System.Collections.ArrayList customGroups = buttonGroups.GetCustomGroups();
            foreach (ButtonGroup customGroup in customGroups)
            {
                // A custom group is labelled by its first alias; a group with no aliases is left
                // out of the tree.
                if (customGroup.Aliases.Count > 0)
                {
                    populateMouseButtonGroup(this, customGroup.Aliases[0], customGroup, CUIFile);
                }
            }
        }

        private void populateMouseButtonGroup(CUITVItem parent, string label, ButtonGroup btnGroup, CustomizationSection custSection)
        {
            if (btnGroup != null)
            {
                MouseClickTVItem mouseClickItem = new MouseClickTVItem(btnGroup, label, custSection);
                parent.Items.Add(mouseClickItem);
                // The child is added before it initialises; since it is lazy, at this point it
                // only creates its placeholder.
                mouseClickItem.initChildItems();
            }
        }

        internal override object OnCloneItem(CUITVItem sourceItem, CUITVItem mouseOverTVItem, MultiSelectTreeView.TVItemOverMode overMode, ref MacroCloneAction mAction, ref ContainerCloneAction cAction)
        {
            // A clone dropped anywhere other than on a group node, including on this node itself,
            // returns null.
            if (mouseOverTVItem is MouseClickTVItem)
            {
                return mouseOverTVItem?.OnCloneItem(sourceItem, mouseOverTVItem, overMode, ref mAction, ref cAction);
            }
            else return null;
        }
    }
}
