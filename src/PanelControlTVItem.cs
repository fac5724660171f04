/*
 * Tree view leaf for a control placed in a tool panel. Its label is the resource named "IDS_" plus
 * the control type, and removal takes the control out of the parent ToolPanel's items.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    internal class PanelControlTVItem : PanelItemTVItem
    {
        internal ToolbarControl PanelControl
        {
            get
            {
                return Tag as ToolbarControl;
            }
        }

        public PanelControlTVItem(ToolbarControl toolbarControl, CustomizationSection custSection)
                : base(custSection, toolbarControl, TreeViewItemType.PanelControlItem, TreeViewItemIconType.Command, null, false)
        {
            UpdateLabel();
        }

        internal override void UpdateLabel()
        {
            this.Header = LocalResources.GetString("IDS_" + PanelControl?.ControlType);
        }

        protected override bool OnRemoveElement()
        {
            ToolPanel toolPanel = Parent.Tag as ToolPanel;
            // Returns false without change when the parent is not a ToolPanel node, the tag is
            // null or the control is not in the panel's items.
            if(toolPanel != null && Tag != null)
            {
                if(toolPanel.ToolbarItems.Contains(PanelControl))
                {
                    toolPanel.ToolbarItems.Remove(PanelControl);
                    return true;
                }
                return false;
            }
            return false;
        }
    }
}
