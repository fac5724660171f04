/*
 * Tests opening, adding, saving, restoring and resetting customization documents through
 * Document's static members: the main document, its partial documents, the list of open documents
 * and the DocumentOpened event. Each test first builds a main file with createMainFile in a folder
 * of its own. It then opens that file with OpenMainFile and reads the state the call left in
 * Document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvnoTec.ZaldeLix.Customization;
using Xunit;

namespace EvnoTec.ZaldeLix.Customization.Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder and its own
        /// main.cuix.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public DocumentTests()
        {
            Directory.CreateDirectory(mFolder);
        }

        /// <summary>
        /// A main file (group MAIN) saved outside the editor, listing the partial files given.
        /// </summary>
        private string createMainFile(params string[] partialNames)
        {
            string mainPath = Path.Combine(mFolder, "main.cuix");
            CustomizationSection main = new CustomizationSection(mainPath);
            foreach (string partialName in partialNames)
            {
                // Save on the returned section writes the partial file itself before the main file
                // is saved.
                main.AddPartialMenuFile(Path.Combine(mFolder, partialName)).Save();
            }
            main.Save();
            return mainPath;
        }

        [Fact]
        public void OpeningTheMainFileOpensEachPartialFile()
        {
            string mainPath = createMainFile("first.cuix", "second.cuix");
            List<Document> opened = new List<Document>();
            EventHandler handler = (sender, e) => opened.Add((Document)sender);
            Document.DocumentOpened += handler;
            Document.OpenMainFile(mainPath);
            // DocumentOpened is static, so the handler is removed again to keep it from collecting
            // opens in later tests.
            Document.DocumentOpened -= handler;

            List<Document> partials = Document.PartialDocuments.ToList();
            Assert.Equal(new[] { "first.cuix", "second.cuix" }, partials.Select(d => Path.GetFileName(d.Filename)));
            // The main document is opened first, then each partial in the order the main file
            // lists them.
            Assert.Equal(new[] { Document.MainCuiDoc }.Concat(partials), opened);
            Assert.Equal(opened, Document.Documents);
            Assert.Equal("MAIN", Document.MainCuiFile.MenuGroupName);
            // Upper-casing the path still finds the document, so the lookup ignores case; the main
            // file's own path is not a partial.
            Assert.Same(partials[1], Document.GetPartialDocument(partials[1].Filename.ToUpper()));
            Assert.Null(Document.GetPartialDocument(mainPath));
            Assert.True(Document.IsPartialDoc(partials[0]));
            Assert.False(Document.IsPartialDoc(Document.MainCuiDoc));
        }

        [Fact]
        public void AnAddedPartialFileIsListedInTheMainFileAndOpened()
        {
            string partialPath = Path.Combine(mFolder, "added.cuix");
            new CustomizationSection(partialPath).Save();
            Document.OpenMainFile(createMainFile());
            Document opened = null;
            EventHandler handler = (sender, e) => opened = (Document)sender;
            Document.DocumentOpened += handler;
            Document added = Document.AddPartialDocument(partialPath);
            Document.DocumentOpened -= handler;

            Assert.Same(added, opened);
            Assert.Same(added, Document.GetPartialDocument(partialPath));
            Assert.Same(Document.MainCuiFile, added.CUIFile.ParentCUI);
            // Adding a partial changes the main file's list, so the main document becomes
            // modified; the test does not save it.
            Assert.True(Document.MainCuiDoc.IsModified);
        }

        [Fact]
        public void AnEditIsSavedAndShownAfterReopening()
        {
            string mainPath = createMainFile();
            Document.OpenMainFile(mainPath);
            Document document = Document.MainCuiDoc;
            Assert.False(document.IsModified);

            document.CUIFile.MenuGroup.Name = "EDITED";
            Assert.True(document.IsModified);
            Assert.True(document.Save());
            Assert.False(document.IsModified);

            Document.OpenMainFile(mainPath);
            Assert.Equal("EDITED", Document.MainCuiFile.MenuGroupName);
        }

        [Fact]
        public void ASaveWhereTheFileCannotBeWrittenFails()
        {
            Document.OpenMainFile(createMainFile());
            Document document = Document.MainCuiDoc;
            document.CUIFile.MenuGroup.Name = "EDITED";

            // The folder "missing" is never created, so the save fails with FileSaveException and
            // the edit stays unsaved.
            Assert.Throws<FileSaveException>(() => document.SaveAs(Path.Combine(mFolder, "missing", "main.cuix")));
            Assert.True(document.IsModified);
        }

        [Fact]
        public void RestoreGoesBackToTheLastSaveAndResetToTheFirstVersion()
        {
            Document.OpenMainFile(createMainFile());
            Document document = Document.MainCuiDoc;
            // A freshly opened file has no earlier save to go back to.
            Assert.False(document.CanBeRestored);
            Assert.False(document.CanBeReset);

            document.CUIFile.MenuGroup.Name = "SECOND";
            document.Save();
            document.CUIFile.MenuGroup.Name = "THIRD";
            document.Save();
            Assert.True(document.CanBeRestored);
            Assert.True(document.CanBeReset);

            // RestoreBackup(false) returns to the save before the last one (SECOND), and
            // RestoreBackup(true) returns to the file as first opened (MAIN); the same Document
            // object stays the main document.
            document.RestoreBackup(false);
            Assert.Same(document, Document.MainCuiDoc);
            Assert.Equal("SECOND", Document.MainCuiFile.MenuGroupName);
            document.RestoreBackup(true);
            Assert.Equal("MAIN", Document.MainCuiFile.MenuGroupName);
        }

        [Fact]
        public void ARestoredPartialFileStaysListedInTheMainFile()
        {
            Document.OpenMainFile(createMainFile("first.cuix", "second.cuix"));
            Document partial = Document.PartialDocuments.First();
            partial.CUIFile.MenuGroup.Name = "CHANGED";
            partial.Save();

            partial.RestoreBackup(false);
            // The partial's group name goes back to FIRST, the name it had when the file was
            // created. The main file's list holds the restored section itself, in its old place,
            // and the main document is not marked modified.
            Assert.Equal("FIRST", partial.CUIFile.MenuGroupName);
            Assert.Equal(new[] { "FIRST", "SECOND" }, Document.MainCuiFile.getPartialCUIs().Cast<CustomizationSection>().Select(s => s.MenuGroupName));
            Assert.Same(partial.CUIFile, Document.MainCuiFile.getPartialCUIs().Cast<CustomizationSection>().First());
            Assert.Same(partial, Document.PartialDocuments.First());
            Assert.Same(Document.MainCuiFile, partial.CUIFile.ParentCUI);
            Assert.False(Document.MainCuiDoc.IsModified);
        }
    }
}
