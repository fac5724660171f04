namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The information text of a tree node, by the node's kind: the group nodes of a file and a
    /// partial file's node have one. The title is the node's label.
    /// </summary>
    internal class InformationResource
    {
        internal InformationResource(CUITVItem node)
        {
            string descriptionId = descriptionIdOf(node);
            HasInformation = null != descriptionId;
            if (HasInformation)
            {
                Title = node.Header as string;
                Description = LocalResources.GetString(descriptionId);
            }
        }

        /// <summary>
        /// True when the node has information text; such nodes show the information pane.
        /// </summary>
        internal bool HasInformation { get; private set; }

        internal string Title { get; private set; }

        internal string Description { get; private set; }

        /// <summary>
        /// The resource id of the description for the node's kind, or null.
        /// </summary>
        private static string descriptionIdOf(CUITVItem node)
        {
            switch (node)
            {
                case WorkspacesTVItem _:
                    return "IDS_InfoWorkspaces";
                case QATToolbarsTVItem _:
                    return "IDS_InfoQuickAccessToolbars";
                case RootRibbonTVItem _:
                    return "IDS_InfoRibbon";
                case ToolbarsTVItem _:
                    return "IDS_InfoToolbars";
                case MenusTVItem _:
                    return "IDS_InfoMenus";
                case KeyboardCommonTVItem _:
                    return "IDS_InfoKeyboardShortcuts";
                case MouseButtonsTVItem _:
                    return "IDS_InfoMouseButtons";
                case LispFilesTVItem _:
                    return "IDS_InfoLispFiles";
                case PartialCUIFilesTVItem _:
                    return "IDS_InfoPartialFiles";
                case PartialCUIFileTVItem _:
                    return "IDS_InfoPartialFile";
                case PanelSetTVItem _:
                    return "IDS_InfoPanels";
            }
            return null;
        }
    }
}
