using System;
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// One open customization file: the main file or one of the partial files it lists. The static
    /// part keeps the open documents of the dialog.
    /// </summary>
    public class Document
    {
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
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        public static Document MainCuiDoc
        {
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        /// <summary>
        /// The section of the main document; null before one is open.
        /// </summary>
        public static CustomizationSection MainCuiFile
        {
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        /// <summary>
        /// The open partial documents, in the order the main file lists them.
        /// </summary>
        public static IEnumerable<Document> PartialDocuments
        {
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        public static bool IsPartialDoc(Document document)
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        /// <summary>
        /// The open partial document of that path, or null.
        /// </summary>
        public static Document GetPartialDocument(string path)
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        /// <summary>
        /// Forgets every open document.
        /// </summary>
        public static void CloseAll()
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        #endregion

        #region One document

        public CustomizationSection CUIFile
        {
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        /// <summary>
        /// Full path of the file.
        /// </summary>
        public string Filename
        {
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        /// <summary>
        /// True for a file never saved, which needs Save As.
        /// </summary>
        public bool IsNewFile
        {
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        public bool IsModified
        {
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        /// <summary>
        /// Saves to Filename; false when that failed.
        /// </summary>
        public bool Save()
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        /// <summary>
        /// Saves under a new path; throws FileSaveException when that fails.
        /// </summary>
        public void SaveAs(string path)
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        /// <summary>
        /// True when there is a backup that RestoreBackup(false) can go back to.
        /// </summary>
        public bool CanBeRestored
        {
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        /// <summary>
        /// True when there is a first version that RestoreBackup(true) can go back to.
        /// </summary>
        public bool CanBeReset
        {
            get { throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask"); }
        }

        /// <summary>
        /// Goes back to the backup (false) or to the file as it was first (true); this can replace
        /// CUIFile and its menu group name.
        /// </summary>
        public void RestoreBackup(bool reset)
        {
            throw new NotImplementedException("The CUI command opens the dialog on every loaded file; the tree browses; OK, Apply, Cancel save or ask");
        }

        #endregion
    }
}
