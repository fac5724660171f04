using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EvnoTec.ZaldeLix.Customization;
using Xunit;

namespace EvnoTec.ZaldeLix.Customization.Tests
{
    public class LocalResourcesTests
    {
        [Fact]
        public void EveryResourceIdInTheSourceHasText()
        {
            // The source folder is found above the test assembly, in the repository it was built from.
            DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "src", "LocalResources.resx")))
            {
                folder = folder.Parent;
            }
            // Ids are passed as literals to GetString, to the node constructors and to the
            // context menu helpers, for example "ID_INFO3540" or "IDS_ReadOnly".
            string[] ids = Directory.GetFiles(Path.Combine(folder.FullName, "src"), "*.cs")
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), "\"(IDS?_[A-Za-z0-9_]+)\"").Cast<Match>())
                .Select(match => match.Groups[1].Value)
                .Distinct()
                .ToArray();

            Assert.NotEmpty(ids);
            Assert.Empty(ids.Where(id => LocalResources.GetString(id) == id));
        }
    }
}
