using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// One open customization file: the main file or one of the partial files it lists. The static
    /// part keeps the open documents of the dialog.
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Beside each saved file: the file a save replaced, and the file as it was before the
        /// editor first saved over it.
        /// </summary>
        private const string BACKUP_EXTENSION = ".bak";
        private const string ORIGINAL_EXTENSION = ".orig";

        private static Document mMainCuiDoc;
        private static readonly List<Document> mPartialDocuments = new List<Document>();

        private CustomizationSection mCUIFile;

        private Document(CustomizationSection custSection)
        {
            mCUIFile = custSection;
        }

        #region Open documents

        /// <summary>
        /// Raised for each document opened; the sender is the Document.
        /// </summary>
        public static event EventHandler DocumentOpened;

        /// <summary>
        /// Every open document, the main one included.
        /// </summary>
        public static IEnumerable<Document> Documents
        {
            get { return new[] { mMainCuiDoc }.Where(d => d != null).Concat(mPartialDocuments).ToList(); }
        }

        public static Document MainCuiDoc
        {
            get { return mMainCuiDoc; }
        }

        /// <summary>
        /// The section of the main document; null before one is open.
        /// </summary>
        public static CustomizationSection MainCuiFile
        {
            get { return mMainCuiDoc?.CUIFile; }
        }

        /// <summary>
        /// The open partial documents, in the order the main file lists them.
        /// </summary>
        public static IEnumerable<Document> PartialDocuments
        {
            get { return mPartialDocuments.ToList(); }
        }

        public static bool IsPartialDoc(Document document)
        {
            return mPartialDocuments.Contains(document);
        }

        /// <summary>
        /// The open partial document of that path, or null.
        /// </summary>
        public static Document GetPartialDocument(string path)
        {
            return mPartialDocuments.FirstOrDefault(d => string.Equals(d.Filename, path, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Forgets every open document.
        /// </summary>
        public static void CloseAll()
        {
            mMainCuiDoc = null;
            mPartialDocuments.Clear();
        }

        /// <summary>
        /// Opens the main file and the partial files it lists, in place of any open documents.
        /// </summary>
        internal static void OpenMainFile(string path)
        {
            CloseAll();
            openMain(new CustomizationSection(path));
        }

        /// <summary>
        /// Lists a partial file in the main file and opens it.
        /// </summary>
        internal static Document AddPartialDocument(string path)
        {
            Document document = new Document(MainCuiFile.AddPartialMenuFile(path));
            mPartialDocuments.Add(document);
            DocumentOpened?.Invoke(document, EventArgs.Empty);
            return document;
        }

        private static void openMain(CustomizationSection mainSection)
        {
            if (mMainCuiDoc == null)
            {
                mMainCuiDoc = new Document(mainSection);
            }
            mMainCuiDoc.mCUIFile = mainSection;
            DocumentOpened?.Invoke(mMainCuiDoc, EventArgs.Empty);
            mPartialDocuments.Clear();
            foreach (CustomizationSection partial in mainSection.getPartialCUIs())
            {
                Document document = new Document(partial);
                mPartialDocuments.Add(document);
                DocumentOpened?.Invoke(document, EventArgs.Empty);
            }
        }

        #endregion

        #region One document

        public CustomizationSection CUIFile
        {
            get { return mCUIFile; }
        }

        /// <summary>
        /// Full path of the file.
        /// </summary>
        public string Filename
        {
            get { return mCUIFile.CUIFileName; }
        }

        /// <summary>
        /// True for a file never saved, which needs Save As.
        /// </summary>
        public bool IsNewFile
        {
            get { return !File.Exists(Filename); }
        }

        public bool IsModified
        {
            get { return mCUIFile.IsModified; }
        }

        /// <summary>
        /// Saves to Filename; false when that failed.
        /// </summary>
        public bool Save()
        {
            try
            {
                SaveAs(Filename);
                return true;
            }
            catch (FileSaveException)
            {
                return false;
            }
        }

        /// <summary>
        /// Saves under a new path; throws FileSaveException when that fails. A file the save
        /// replaces is kept as its backup, and as its original too when it has none yet.
        /// </summary>
        public void SaveAs(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    if (!File.Exists(path + ORIGINAL_EXTENSION))
                    {
                        File.Copy(path, path + ORIGINAL_EXTENSION);
                    }
                    File.Copy(path, path + BACKUP_EXTENSION, true);
                }
                mCUIFile.SaveAs(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new FileSaveException(LocalResources.GetString("IDS_SelectNewFileNameOrLocation"), e);
            }
        }

        /// <summary>
        /// True when there is a backup that RestoreBackup(false) can go back to.
        /// </summary>
        public bool CanBeRestored
        {
            get { return File.Exists(Filename + BACKUP_EXTENSION); }
        }

        /// <summary>
        /// True when there is a first version that RestoreBackup(true) can go back to.
        /// </summary>
        public bool CanBeReset
        {
            get { return File.Exists(Filename + ORIGINAL_EXTENSION); }
        }

        /// <summary>
        /// Goes back to the backup (false) or to the file as it was first (true): the file is
        /// copied back and opened again, which replaces CUIFile. Opening the main file again also
        /// opens its partial files again.
        /// </summary>
        public void RestoreBackup(bool reset)
        {
            File.Copy(Filename + (reset ? ORIGINAL_EXTENSION : BACKUP_EXTENSION), Filename, true);
            if (this == mMainCuiDoc)
            {
                openMain(new CustomizationSection(Filename));
                return;
            }
            // A partial file is opened again in its place in the main file's list.
            mCUIFile = MainCuiFile.ReloadPartialMenuFile(mCUIFile);
            DocumentOpened?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
