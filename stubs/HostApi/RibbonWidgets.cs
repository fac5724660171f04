// Stand-in for the host: the runtime ribbon (plain widget objects the ribbon shows), the service
// that builds them from the customization model, and the ribbon library's size checks,
// replacing the host's ribbon widget library.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EvnoTec.ZaldeLix.Customization;
using EvnoTec.ZaldeLix.Windows.Data;

namespace EvnoTec.Windows
{
    public class RibbonItem
    {
        public string Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The customization element the widget shows.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// The widgets inside this one (the items of a row or a split button).
        /// </summary>
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class RibbonPanelSource : RibbonItem
    {
        /// <summary>
        /// The menu group the panel comes from.
        /// </summary>
        public string MenuGroupName { get; set; }
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
    }
}

namespace EvnoTec.ZaldeLix.Internal.Windows
{
    public static class RibbonContent
    {
        /// <summary>
        /// Fills target (a new widget when null) from the customization panel: one widget per item,
        /// nested as the items are; an item without a name of its own shows its macro's name in macros.
        /// </summary>
        public static EvnoTec.Windows.RibbonPanelSource CreateRibbonPanelSource(RibbonPanelSource panel, string menuGroupName, string cuiFileName, Dictionary<string, MenuMacro> macros, EvnoTec.Windows.RibbonPanelSource target)
        {
            EvnoTec.Windows.RibbonPanelSource result = target ?? new EvnoTec.Windows.RibbonPanelSource();
            result.Id = panel.ElementID;
            result.Name = panel.Name;
            result.Tag = panel;
            result.MenuGroupName = menuGroupName;
            result.Items.Clear();
            result.Items.AddRange(panel.Items.Select(i => createItem(i, macros)));
            return result;
        }

        /// <summary>
        /// The ribbon controls of the customization files the host loaded.
        /// </summary>
        public static IEnumerable GetAllRibbonControls()
        {
            return RibbonUpdataEngine.Instance().loadedSections()
                .SelectMany(s => s.MenuGroup.descendants().OfType<RibbonControl>())
                .Select(c => new EvnoTec.Windows.RibbonItem { Id = c.ElementID, Name = c.Name, Tag = c })
                .ToList();
        }

        private static EvnoTec.Windows.RibbonItem createItem(Customization.RibbonItem item, Dictionary<string, MenuMacro> macros)
        {
            MenuMacro macro;
            string macroId = (item as RibbonCommandButton)?.MacroID;
            EvnoTec.Windows.RibbonItem widget = new EvnoTec.Windows.RibbonItem
            {
                Id = item.ElementID,
                Name = item.Name ?? (macroId != null && macros.TryGetValue(macroId, out macro) ? macro.macro.Name : null),
                Tag = item
            };
            RibbonContainer container = item as RibbonContainer;
            if (container != null)
            {
                widget.Items.AddRange(container.Items.Select(i => createItem(i, macros)));
            }
            return widget;
        }
    }
}

namespace EvnoTec.Private.Windows
{
    public static class RibbonUtil
    {
        public static bool IsValidNonZeroSize(Size size)
        {
            return IsValidNonZeroLength(size.Width) && IsValidNonZeroLength(size.Height);
        }

        /// <summary>
        /// True for a positive, finite length.
        /// </summary>
        public static bool IsValidNonZeroLength(double length)
        {
            return length > 0 && !double.IsInfinity(length) && !double.IsNaN(length);
        }
    }
}
