/*
 * Builds a main file and a partial file whose ribbon controls share an id, then checks the rows
 * initControlElements lists: one per toolbar control type and one per ribbon control id across
 * both files. The files live in a new temp folder, and the main path is handed to DataBindings
 * before the list is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvnoTec.ZaldeLix.Customization;
using EvnoTec.ZaldeLix.Windows.Data;
using Xunit;

namespace EvnoTec.ZaldeLix.Customization.Tests
{
    public class CommandListTests
    {
        /// <summary>
        /// Each call adds a new ribbon panel source holding just this one named control, so the
        /// control is the first item of that panel.
        /// </summary>
        private static RibbonControl addRibbonControl(CustomizationSection section, string name)
        {
            RibbonPanelSource panel = new RibbonPanelSource();
            section.MenuGroup.RibbonRoot.RibbonPanelSources.Add(panel);
            RibbonControl control = new RibbonControl();
            control.Name = name;
            panel.Items.Add(control);
            return control;
        }

        [Fact]
        public void ControlElementsListToolbarControlsAndEachRibbonControlOnce()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string mainPath = Path.Combine(folder, "main.cuix");
            string partialPath = Path.Combine(folder, "partial.cuix");

            CustomizationSection main = new CustomizationSection(mainPath);
            addRibbonControl(main, "Layers");
            main.Save();
            // The partial file is a copy of the main file, so its control repeats the id under another name.
            File.Copy(mainPath, partialPath);
            CustomizationSection partial = new CustomizationSection(partialPath);
            // Renaming the copied control keeps its id, so only one of the two names may appear;
            // the test expects "Layers", the main file's name.
            partial.MenuGroup.RibbonRoot.RibbonPanelSources[0].Items[0].Name = "Layers Again";
            addRibbonControl(partial, "Styles");
            partial.Save();
            main.AddPartialMenuFile(partialPath);
            main.Save();
            DataBindings.setMainCuixPath(mainPath);

            CommandList list = new CommandList();
            list.initControlElements(main.MenuGroup);

            List<CommandListItem> rows = list.Cast<CommandListItem>().ToList();
            // Toolbar controls are the ControlType values from 1 through 21, and the expected rows
            // are their enum names in enum order.
            int[] toolbarControls = Enum.GetValues(typeof(ControlType)).Cast<int>().Where(i => i > 0 && i < 22).ToArray();
            Assert.Equal(toolbarControls.Select(i => ((ControlType)i).ToString()),
                rows.Where(r => r.Source == CommandList.ToolBarControl).Select(r => r.CommandName));
            Assert.Equal(new[] { "Layers", "Styles" },
                rows.Where(r => r.Source == CommandList.RibbonControl).Select(r => r.CommandName).OrderBy(n => n));
            // The count allows no other rows: the toolbar controls plus the two ribbon controls,
            // so "Layers Again" adds no row.
            Assert.Equal(toolbarControls.Length + 2, list.Count);
            Assert.All(rows, r => Assert.False(r.IsMenuMacro));
        }
    }
}
