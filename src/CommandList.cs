/*
 * Collection of CommandListItem entries that backs a command list. Besides items added directly,
 * initControlElements appends one item per toolbar control type and one per ribbon control. Each
 * of these items is tied to a placeholder section named by ToolBarControl or RibbonControl and to
 * a filter of the matching element kind. Ribbon controls are enumerated once and kept in
 * RibbonControls, so later calls reuse the stored id/name pairs. Sort reorders the items in place
 * by a column, and GetStringForControlType maps control types to fixed names.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using EvnoTec.ZaldeLix;
using EvnoTec.ZaldeLix.ApplicationServices;
using EvnoTec.ZaldeLix.DatabaseServices;
using EvnoTec.ZaldeLix.Runtime;

using EvnoTec.ZaldeLix.Customization;
using EvnoTec.ZaldeLix.Windows;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A collection of <see cref="CommandListItem"/>s
    /// </summary>
    public class CommandList : CollectionBase
    {
        /// <summary>
        /// The ribbon symbolic names. The key is the name, and the value is the friendly name.
        /// </summary>
        internal Dictionary<string, string> RibbonControls { get; set; }

        /// <summary>
        /// Special identifier used for toolbar control elements
        /// </summary>
        internal static string ToolBarControl
        {
            get { return "TOOLBARCONTROL"; }
        }

        /// <summary>
        /// Special identifier used for ribbon control elements
        /// </summary>
        internal static string RibbonControl
        {
            get { return "RIBBONCONTROL"; }
        }

        public CommandListItem this[int index]
        {
            get { return (CommandListItem)List[index]; }
            set { List[index] = value; }
        }

        public void Add(CommandListItem commandListItem)
        {
            List.Add(commandListItem);
        }

        /// <summary>
        /// Checks to see if this collection contains the specified MenuMacro instance
        /// </summary>
        /// <param name="menuMacro"></param>
        /// <returns></returns>
        public bool Contains(MenuMacro menuMacro)
        {
            // Matching uses the == operator on MenuMacro. A null item yields a null MenuMacro, so
            // it matches only a null argument.
            foreach (CommandListItem listItem in this.List)
            {
                if (listItem?.MenuMacro == menuMacro)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Initialize the dynamic content of this collection (the values derived from enumerating toolbar and ribbon content)
        /// </summary>
        /// <param name="menuGroup"></param>
        public void initControlElements(MenuGroup menuGroup)
        {
            // Nothing is cleared first; each call appends another full set of control items after
            // the existing ones.
            CommandListFilter ribbonControlFilter = new CommandListFilter(CommandListFilter.ControlElement.RibbonControl);
            CommandListFilter toolbarControlFilter = new CommandListFilter(CommandListFilter.ControlElement.ToolBarControl);

            DummyCustomizationSection toolBarSection = new DummyCustomizationSection(ToolBarControl);
            DummyCustomizationSection ribbonSection = new DummyCustomizationSection(RibbonControl);

            // Only enum members whose numeric values are 1 through 21 get a toolbar item, named by
            // the member's name; other values are skipped.
            foreach (int i in Enum.GetValues(typeof(ControlType)))
            {
                if (i > 0 && i < 22)
                {
                    addControlItem(toolBarSection, toolbarControlFilter, ((ControlType)i).ToString());
                }
            }

            // Enumerate ribbon macros
            if (RibbonControls == null)
            {
                // Built only while the property is null, so the ribbon is queried once per
                // collection unless RibbonControls is reset. The value 100 is only the initial
                // capacity.
                RibbonControls = new Dictionary<string, string>(100);
                var controls = EvnoTec.ZaldeLix.Internal.Windows.RibbonContent.GetAllRibbonControls();
                if (controls != null)
                {
                    foreach (EvnoTec.Windows.RibbonItem ribbonItem in controls)
                    {
                        // A repeated id keeps the first name seen, since Dictionary.Add would
                        // throw on a duplicate key.
                        if (ribbonItem != null && !RibbonControls.ContainsKey(ribbonItem.Id))
                        {
                            RibbonControls.Add(ribbonItem.Id, ribbonItem.Name);
                        }
                    }
                }
            }
            foreach (KeyValuePair<string, string> item in RibbonControls)
            {
                // The key (the id) becomes the item name and the value becomes its display name;
                // toolbar items pass no display name.
                addControlItem(ribbonSection, ribbonControlFilter, item.Key, item.Value);
            }
        }

        private void addControlItem(CustomizationSection custSection, CommandListFilter commandListFilter, string name, string displayName = null)
        {
            // Every item goes through the public Add, so it lands at the end of the list.
            this.Add(new CommandListItem(custSection, name, commandListFilter, displayName));
        }

        /// <summary>
        /// KeyTip Matrix
        /// </summary>
        /// <param name="type">Type defined in EvnoTec.ZaldeLix.Customization.ControlType</param>
        /// <returns>Hardcode in the Keytip service 'publish' methods</returns>
        public static string GetStringForControlType(ControlType type)
        {
            // Types not listed here return null, so callers must handle a null result.
            switch (type)
            {
                case ControlType.Layer:
                    return "LayerControl";
                case ControlType.LineType:
                    return "LineTypeControl";
                case ControlType.LineWeight:
                    return "LineWeightControl";
                case ControlType.ObjectColor:
                    return "OPTColorControl";
                case ControlType.Blank:
                    return "RefblknameControl";
                case ControlType.ArrayEdit:
                    return "ArrayEditNameControl";
                case ControlType.Viewports:
                    return "ViewportScaleControl";
                case ControlType.View:
                    return "ViewControl";
                case ControlType.PlotStyle:
                    return "PlotStyleControl";
                case ControlType.Ucs:
                    return "UCSControl";
                case ControlType.DimStyle:
                    return "DimStyleControl";
                case ControlType.TextStyle:
                    return "TxtStyleControl";
                case ControlType.TableStyle:
                    return "TblStyleControl";
                case ControlType.MLeaderStyle:
                    return "MldStyleControl";
                case ControlType.NamedView:
                    return "NamedViewControl";
                case ControlType.Undo:
                    return "UndoSkinnyButtonControl";
                case ControlType.Redo:
                    return "RedoSkinnyButtonControl";
                case ControlType.FindText:
                    return "FindTextControl";
                case ControlType.Custom:
                    return "CustomControl";
                default:
                    return null;
            }
        }

        internal void Sort(int column, bool ascending)
        {
            // With zero or one item there is nothing to reorder.
            if (List.Count >= 2)
            {
                ListItemComparer comparer = new ListItemComparer(column, ascending);
                // Sorting InnerList reorders the ArrayList directly, so CollectionBase's change
                // hooks are not raised for it.
                InnerList.Sort(comparer);
            }
        }
    }
}
