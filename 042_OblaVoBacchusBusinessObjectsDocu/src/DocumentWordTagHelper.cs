/*
 * Fills Word documents loaded with Aspose.Words from a Document business object, clears them back
 * to a template state, and sends the same data to an office plugin service as a session. The
 * UpdateTags overloads take a path, an input and output path pair, or a byte array. Each loads the
 * document, calls the ref-Document UpdateTags core and saves, and the ResetTags overloads follow
 * the same pattern around the ref-Document ResetTags core. The core writes document variables
 * first and then rebuilds every repeating-section table named in DocumentCollectionTags, and only
 * after that refreshes fields and table layout. The static constructor fills that tag list and
 * initialises the Aspose licence before any member runs. SaveDocumentSessionData builds a
 * DocumentData from the same business object fields and returns the service's session id, or null
 * when anything fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Aspose.Words;
using Aspose.Words.Markup;
using Aspose.Words.Tables;

using CSLA;

using OblaVo.Bacchus.BusinessObjects.Common;
using System.Configuration;
using OblaVo.Bacchus.BusinessObjects.Common.Aspose;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Documents.LorbeLiaOfficePluginService;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// Static helper with no instance state: apart from the fixed tag list and the licence set up
    /// in the static constructor, each method works only on the document, stream or file it is
    /// given, plus the user identity and settings it reads during the call.
    /// </summary>
    public static class DocumentWordTagHelper
    {
        #region Constants

        /// <summary>
        /// Sent to CreateSession only when the LorbeLiaOfficePluginServiceToken app setting is
        /// missing or empty; see AuthToken.
        /// </summary>
        private const string DefaultAuthToken = "{PLACEHOLDER-OFFICE-PLUGIN-SERVICE-TOKEN}";

        // This value is used to fillin blank repeating fields ( so there are at least 1 filled in)
        private const string NO_DATA = "<NO DATA>";

        #endregion

        #region Fields

        /// <summary>
        /// Tags of the repeating sections handled as tables. The list order is the order in which
        /// sections are reset, removed or filled. It is built once in the static constructor and
        /// only read afterwards. A tag listed here with no matching branch in UpdateCollectionTag
        /// would still be reset or removed by ResetTags but left unchanged by UpdateTags.
        /// </summary>
        private static List<string> DocumentCollectionTags;

        #endregion

        #region Properties

        /// <summary>
        /// Looked up in app settings each time it is read rather than kept in a field. Both a
        /// missing key and an empty value fall back to DefaultAuthToken.
        /// </summary>
        private static string AuthToken
        {
            get
            {
                var configValue = ConfigurationManager.AppSettings["LorbeLiaOfficePluginServiceToken"];
                return !String.IsNullOrEmpty(configValue) ? configValue : DefaultAuthToken;
            }
        }

        #endregion

        #region Ctors

        /// <summary>
        /// Runs once, before the first use of any member, so every load and save in this class
        /// happens after the Aspose.Words licence is set. If InitialiseWords throws, the type
        /// initialiser fails and every later call into this class throws
        /// TypeInitializationException.
        /// </summary>
        static DocumentWordTagHelper()
        {
            DocumentCollectionTags = new List<string>()
            {
                // Sections
                DocumentWordPDFTags.Bacchus_DocLastReviewActions,
                DocumentWordPDFTags.Bacchus_DocApprovals,
                DocumentWordPDFTags.Bacchus_DocRelatedDocuments,
                DocumentWordPDFTags.Bacchus_DocRelatedProcesses,
                DocumentWordPDFTags.Bacchus_DocRelatedDepartments,
                DocumentWordPDFTags.Bacchus_DocRelatedAreaOfStandard,
                DocumentWordPDFTags.Bacchus_DocChangeRequestsRaisedAgainst,
                DocumentWordPDFTags.Bacchus_DocChangeRequestsImplemented
            };

            // Initialise the Aspose licence
            AsposeLicenceHelper.InitialiseWords();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Extension-method form for attachments that hands the item's Extension to the string
        /// overload. Reading Extension on a null attachmentItem throws before any check runs.
        /// </summary>
        public static Boolean IsOfficePluginAttachmentFileType(this AttachmentItem attachmentItem)
        {
            return IsOfficePluginAttachmentFileType(attachmentItem.Extension);
        }

        public static Boolean IsOfficePluginAttachmentFileType(string ext)
        {
            // Null or empty extensions are rejected up front, so ToLowerInvariant below never sees
            // null.
            if (string.IsNullOrEmpty(ext))
            {
                return false;
            }
            var extension = ext.ToLowerInvariant();
            // Case-insensitive match against four extensions that must include the leading dot.
            // ".DOCX" passes after lowering, while "docx" without the dot and ".dotx" both return
            // false.
            return extension.Equals(".doc") || extension.Equals(".docx") || extension.Equals(".docm") || extension.Equals(".xml");
        }

        public static void ResetTags(string filename, bool removeCollectionTags)
        {
            // In-place reset: the same path is passed as input and output, so the second overload
            // saves over the file it loaded.
            ResetTags(filename, removeCollectionTags, filename);
        }

        /// <summary>
        /// Loads inFilename, resets it through the ref-Document overload and saves the result to
        /// outFilename. The read-only flag on the input is cleared only for the duration of the
        /// call. Its original attributes are put back in finally, whether the load, reset or save
        /// succeeds or throws.
        /// </summary>
        public static void ResetTags(string inFilename, bool removeCollectionTags, string outFilename)
        {
            // record the current file attributes
            var finfo = new FileInfo(inFilename);
            // Captured before any change so that both the finally block and the new output file
            // can be given the original flags.
            var fattributes = finfo.Attributes;

            try
            {
                // make sure readonly is removed so the file can be opened
                finfo.Attributes = fattributes & ~FileAttributes.ReadOnly;

                // Loaded only after the read-only flag is cleared, so that an in-place save to the
                // same path is not refused.
                Aspose.Words.Document doc = new Aspose.Words.Document(inFilename);
                // All tag work happens on the in-memory document; nothing reaches disk until the
                // Save on the next line.
                ResetTags(ref doc, removeCollectionTags);
                doc.Save(outFilename);

                // restore the file attributes (if needed) for the new updated file
                if (inFilename != outFilename)
                {
                    // The paths are compared as plain strings at the check above, so two different
                    // spellings of the same file take this branch too. In that case this reapplies
                    // the original attributes to the file just written, and the finally block
                    // applies them again.
                    var wordFile = new FileInfo(outFilename);
                    // A different output file gets the input's original attributes, including
                    // ReadOnly if the input had it set.
                    wordFile.Attributes = fattributes;
                }
            }
            finally
            {
                // Always runs. When input and output are the same path, this also makes the saved
                // file read-only again if it was read-only before.
                finfo.Attributes = fattributes;
            }
        }

        /// <summary>
        /// Undoes UpdateTags on a loaded document. Simple variables and their Internal twins go
        /// back to the "&lt;name&gt;" display text, all security variables and the session variable
        /// are removed, and each collection section is either cleared or deleted. Only variables
        /// already in the document are changed; none are added. Fields and table layout are
        /// refreshed last, so any field in the document is recalculated against the changed
        /// variables.
        /// </summary>
        public static void ResetTags(ref Aspose.Words.Document doc, bool removeCollectionTags)
        {
            //set the headers and footers back to their display state first
            //get all simple tags
            foreach (var id in GetSimpleTagVariables())
            {
                // Example: for a tag named X, an existing variable X becomes "<X>". An existing
                // variable InternalX is also set to "<X>", not to "<InternalX>".
                if (doc.Variables.Contains(id))
                {
                    doc.Variables[id] = GetDisplayVariable(id);
                }
                // The Internal twin is checked on its own, so a document may carry the plain
                // variable, the twin, both or neither.
                var internalVariable = GetInternalVariable(id); ;
                if (doc.Variables.Contains(internalVariable))
                {
                    doc.Variables[internalVariable] = GetDisplayVariable(id);
                }
            }

            // get all security tags
            foreach (var id in GetSecurityTagVariables())
            {
                // Security variables are removed rather than reset, so a reset document carries
                // none of the thirteen listed in GetSecurityTagVariables.
                if (doc.Variables.Contains(id))
                {
                    doc.Variables.Remove(id);
                }
            }

            // remove session id
            if (doc.Variables.Contains(DocumentWordPDFTags.BacchusSys_SessionID))
            {
                // The session id from an earlier UpdateTags is removed so that the reset file is
                // not tied to that session.
                doc.Variables.Remove(DocumentWordPDFTags.BacchusSys_SessionID);
            }

            // get all collection tags
            foreach (var tag in DocumentCollectionTags)
            {
                // Chosen once for every collection tag in this call. True deletes the whole
                // repeating sections; false keeps each section with its first row plus one
                // placeholder row.
                if (removeCollectionTags)
                {
                    // Deleted sections are not recreated by a later UpdateTags, because the
                    // section builders only act on sections already present in the document.
                    RemoveCollectionTag(ref doc, tag);
                }
                else
                {
                    ResetCollectionTag(ref doc, tag);
                }
            }

            //Update the fields
            doc.UpdateFields();
            //Update the table layout
            doc.UpdateTableLayout();
        }

        /// <summary>
        /// Clears every repeating section with this tag down to its first row, then adds one row of
        /// "&lt;NO DATA&gt;" cells with as many cells as that first row. The content lock is lifted
        /// for the edit and then set to true, even for a section that was unlocked before. Example:
        /// a three-cell heading and four data rows become the heading plus one row of three "&lt;NO
        /// DATA&gt;" cells.
        /// </summary>
        private static void ResetCollectionTag(ref Aspose.Words.Document doc, string tag)
        {
            //Reset all matching repeating section tags
            foreach (StructuredDocumentTag sdt in doc.GetChildNodes(NodeType.StructuredDocumentTag, true))
            {
                // Both the section type and the tag must match; plain-text or other content
                // controls that carry the same tag are left alone.
                if (sdt.SdtType == SdtType.RepeatingSection && sdt.Tag == tag)
                {
                    // Lifted before the table is touched so that the row removals and additions
                    // below are not blocked by a locked section.
                    sdt.LockContents = false;
                    // get the table
                    Aspose.Words.Tables.Table table = (Aspose.Words.Tables.Table)sdt.GetChild(NodeType.Table, 0, false);

                    // keep only the heading row
                    while (table.Rows.Count > 1)
                    {
                        // Removing index 1 each time empties everything after the heading. For
                        // example, a five-row table loses four rows and keeps row 0.
                        table.Rows[1].Remove();
                    }

                    // add a placeholder row matching the heading
                    var headingRow = table.FirstRow;
                    // A table that had no rows at all, or whose first row has no cells, gets no
                    // placeholder row, so the section can end up with an empty table.
                    if (headingRow != null && headingRow.Cells.Count > 0)
                    {
                        // The new row belongs to doc but is not placed in the document until it is
                        // added to the table.
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        for (int colCount = 0; colCount < headingRow.Cells.Count; colCount++)
                        {
                            // Each cell is built by AddRowCell with default formatting, so the
                            // placeholder row does not copy the heading's style.
                            AddRowCell(ref doc, tempRow, NO_DATA);
                        }

                        table.Rows.Add(tempRow);
                    }
                    sdt.LockContents = true;
                }
            }
        }

        /// <summary>
        /// Deletes every repeating section carrying this tag, along with its table. Matches are
        /// collected first and removed in a second loop, so that the node collection being
        /// enumerated is not changed during the enumeration.
        /// </summary>
        private static void RemoveCollectionTag(ref Aspose.Words.Document doc, string tag)
        {
            List<StructuredDocumentTag> structuredDocumentTags = new List<StructuredDocumentTag>();
            //Find all matching repeating section tags
            foreach (StructuredDocumentTag sdt in doc.GetChildNodes(NodeType.StructuredDocumentTag, true))
            {
                // The same match rule as ResetCollectionTag: the section type and the tag must
                // both agree.
                if (sdt.SdtType == SdtType.RepeatingSection && tag == sdt.Tag)
                {
                    structuredDocumentTags.Add(sdt);
                }
            }
            foreach(StructuredDocumentTag sdtTag in structuredDocumentTags)
            {
                // Removes the section node together with all of its content.
                sdtTag.Remove();
            }
        }

        /// <summary>
        /// In-place fill of the file at filename: it clears read-only, loads the document, fills it
        /// through the ref-Document overload and saves over it. The original attributes are
        /// restored in finally, even if the load, fill or save throws.
        /// </summary>
        public static void UpdateTags(string filename, Document documentBO, bool isBeingEdited, string sessionID, bool canPrint, bool canCopy, bool canSaveSend, bool canEdit)
        {
            // record the current file attributes
            var finfo = new FileInfo(filename);
            var fattributes = finfo.Attributes;

            try
            {
                // make sure readonly is removed so the file can be opened
                finfo.Attributes = fattributes & ~FileAttributes.ReadOnly;

                Aspose.Words.Document doc = new Aspose.Words.Document(filename);
                UpdateTags(ref doc, documentBO, isBeingEdited, sessionID, canPrint, canCopy, canSaveSend, canEdit);
                // Saved to the same path it was loaded from, which is why the read-only flag had
                // to be cleared first.
                doc.Save(filename);
            }
            finally
            {
                finfo.Attributes = fattributes;
            }
        }

        /// <summary>
        /// Updates the contents of the file coming in with the Bacchus tags replaced
        /// </summary>
        /// <param name="inFilename"></param>
        /// <param name="outFilename"></param>
        public static void UpdateTags(string inFilename, Document documentBO, string outFilename, bool isBeingEdited, string sessionID, bool canPrint, bool canCopy, bool canSaveSend, bool canEdit)
        {
            // record the current file attributes
            var finfo = new FileInfo(inFilename);
            // Captured before any change so the output file, or the input in the finally block,
            // can get the original flags back.
            var fattributes = finfo.Attributes;
            // Full paths are compared ignoring case, so "C:\a\b.docx" and "c:\A\..\A\B.DOCX" both
            // resolve to the same file and count as the same. Only in that case is the input's
            // read-only flag touched, because only then is the input itself overwritten.
            var replacingInputWithOutput = Path.GetFullPath(inFilename).Equals(Path.GetFullPath(outFilename), StringComparison.OrdinalIgnoreCase);

            try
            {
                // make sure readonly is removed so the file can be opened
                if (replacingInputWithOutput)
                {
                    finfo.Attributes = fattributes & ~FileAttributes.ReadOnly;
                }
                // Loading does not need write access, so a read-only input that is written to
                // another path is opened with its flags unchanged.
                Aspose.Words.Document doc = new Aspose.Words.Document(inFilename);
                // All tag work happens in memory before the output folder is checked, so a failed
                // fill creates no folder.
                UpdateTags(ref doc, documentBO, isBeingEdited, sessionID, canPrint, canCopy, canSaveSend, canEdit);
                // make sure the target folder exists
                var dir = Path.GetDirectoryName(outFilename);
                // Only the folder part of outFilename is checked; CreateDirectory also creates any
                // missing parent folders.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // The save format follows from the extension of outFilename.
                doc.Save(outFilename);

                // restore the file attributes (if needed) for the new updated file
                if (!replacingInputWithOutput)
                {
                    // A separate output file takes the input's original attributes, so a read-only
                    // input gives a read-only output.
                    var wordFile = new FileInfo(outFilename);
                    wordFile.Attributes = fattributes;
                }
            }
            finally
            {
                if (replacingInputWithOutput)
                {
                    // Restores the read-only flag on the file that was overwritten. When the input
                    // was not overwritten, its attributes were never changed, so nothing is
                    // restored.
                    finfo.Attributes = fattributes;
                }
            }
        }

        /// <summary>
        /// Works fully in memory: it loads the bytes, fills the tags through the ref-Document
        /// overload, and saves in the format that Aspose picks from extension. It then returns the
        /// new bytes; the input array itself is not modified. extension goes to
        /// SaveOptions.CreateSaveOptions, which reads the format from the extension part of its
        /// argument, such as ".docx" or ".doc".
        /// </summary>
        public static byte[] UpdateTags(byte[] bytes, Document docBO, String extension, bool isBeingEdited, string sessionID, bool canPrint, bool canCopy, bool canSaveSend, bool canEdit)
        {

            // create the input stream
            using (MemoryStream inStream = new MemoryStream(bytes))
            {
                //reset the inStream to ensure its starting from the beginning
                inStream.Seek(0, SeekOrigin.Begin);

                // load the Word Doc
                Aspose.Words.Document doc = new Aspose.Words.Document(inStream);

                // update the tags
                UpdateTags(ref doc, docBO, isBeingEdited, sessionID, canPrint, canCopy, canSaveSend, canEdit);

                // create the output stream
                using (MemoryStream outStream = new MemoryStream())
                {
                    // The format comes from extension, not from the format of the loaded bytes, so
                    // a ".doc" input saved with ".docx" is converted.
                    doc.Save(outStream, Aspose.Words.Saving.SaveOptions.CreateSaveOptions(extension));

                    //reset the outStream to ensure its starting from the beginning
                    outStream.Seek(0, SeekOrigin.Begin);

                    // set the returning bytes
                    return outStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Core fill of a loaded document. Simple tags overwrite only variables that already exist,
        /// in both plain and Internal form. Security tags and a non-empty session id are
        /// overwritten or added. Then every section in DocumentCollectionTags is rebuilt, and
        /// fields and table layout are refreshed after all variables and rows are in place. The
        /// business object is read here and in the helpers but is not changed.
        /// </summary>
        public static void UpdateTags(ref Aspose.Words.Document doc, Document documentBO, bool isBeingEdited, string sessionID, bool canPrint, bool canCopy, bool canSaveSend, bool canEdit)
        {
            //Create Replacements
            Dictionary<string, string> documentSimpleTagReplacements = GetDocumentSimpleTagReplacements(ref documentBO);
            //Replace all simple tags with their results
            foreach (var id in documentSimpleTagReplacements)
            {
                // Simple tags are never added: a template without the variable gets nothing for
                // that tag, and its fields stay as they were.
                if (doc.Variables.Contains(id.Key))
                {
                    doc.Variables[id.Key] = id.Value;
                }
                // The Internal twin gets the same value as the plain variable. Example: if the
                // document holds only InternalX and not X, only InternalX changes.
                var internalVariable = GetInternalVariable(id.Key);
                if (doc.Variables.Contains(internalVariable))
                {
                    doc.Variables[internalVariable] = id.Value;
                }
            }

            //Add security replacements
            Dictionary<string, string> documentProtectionTags = GetDocumentSecurityTags(ref documentBO, isBeingEdited, canPrint, canCopy, canSaveSend, canEdit);
            //Replace all security tags with their results
            foreach (var id in documentProtectionTags)
            {
                // replace if its there
                if (doc.Variables.Contains(id.Key))
                {
                    // Security tags are always written, unlike simple tags, so every filled
                    // document carries all thirteen security variables whether or not the template
                    // had them.
                    doc.Variables[id.Key] = id.Value;
                }
                else // add it if its not there
                {
                    doc.Variables.Add(id.Key, id.Value);
                }
            }

            //Add session Id
            if (!string.IsNullOrEmpty(sessionID))
            {
                // replace if its there
                if (doc.Variables.Contains(DocumentWordPDFTags.BacchusSys_SessionID))
                {
                    // Reached only for a non-empty sessionID. A null or empty one leaves any
                    // session variable already in the file unchanged, including a stale one.
                    doc.Variables[DocumentWordPDFTags.BacchusSys_SessionID] = sessionID;
                }
                else // add it if its not there
                {
                    doc.Variables.Add(DocumentWordPDFTags.BacchusSys_SessionID, sessionID);
                }
            }

            foreach (var tag in DocumentCollectionTags)
            {
                // Each listed tag goes to the dispatcher, which rebuilds every section carrying
                // that tag, not just the first one.
                UpdateCollectionTag(ref doc, documentBO, tag);
            }

            //Update the fields
            doc.UpdateFields();
            //Update the table layout
            doc.UpdateTableLayout();
        }

        /// <summary>
        /// Maps a tag to its section builder by ordinal string equality. Each branch returns at
        /// once, and a tag that matches no branch leaves the document as it is.
        /// </summary>
        private static void UpdateCollectionTag(ref Aspose.Words.Document doc, Document documentBO, string tag)
        {
            // get collections
            if (tag == DocumentWordPDFTags.Bacchus_DocLastReviewActions)
            {
                UpdateLastReviewActionsTag(ref doc, documentBO);
                return;
            }

            if (tag == DocumentWordPDFTags.Bacchus_DocApprovals)
            {
                UpdateDocApprovalsTag(ref doc, documentBO);
                return;
            }

            if (tag == DocumentWordPDFTags.Bacchus_DocRelatedDocuments)
            {
                UpdateDocRelatedDocumentsTag(ref doc, documentBO);
                return;
            }

            if (tag == DocumentWordPDFTags.Bacchus_DocRelatedProcesses)
            {
                UpdateDocRelatedProcessesTag(ref doc, documentBO);
                return;
            }

            if (tag == DocumentWordPDFTags.Bacchus_DocRelatedDepartments)
            {
                UpdateDocRelatedDepartmentsTag(ref doc, documentBO);
                return;
            }

            if (tag == DocumentWordPDFTags.Bacchus_DocRelatedAreaOfStandard)
            {
                UpdateDocRelatedAreaOfStandardTag(ref doc, documentBO);
                return;
            }

            if (tag == DocumentWordPDFTags.Bacchus_DocChangeRequestsRaisedAgainst)
            {
                UpdateDocChangeRequestsRaisedAgainstTag(ref doc, documentBO);
                return;
            }

            if (tag == DocumentWordPDFTags.Bacchus_DocChangeRequestsImplemented)
            {
                UpdateDocChangeRequestsImplementedTag(ref doc, documentBO);
                return;
            }
        }

        /// <summary>
        /// Rebuilds each matching section's table from the actions of the most recent review. It
        /// keeps the first row, writes a Reviewer, Outcome and Comment heading only if the table
        /// had no rows, and then adds one row per action. If nothing is added, it adds a single row
        /// of three "&lt;NO DATA&gt;" cells.
        /// </summary>
        private static void UpdateLastReviewActionsTag(ref Aspose.Words.Document doc, Document documentBO)
        {
            //Replace all Bacchus_DocLastReviewActions tags with its results
            foreach (StructuredDocumentTag sdt in doc.GetChildNodes(NodeType.StructuredDocumentTag, true))
            {
                // Sections with the same tag but another control type are skipped; several
                // matching sections are each filled with the same rows.
                if (sdt.SdtType == SdtType.RepeatingSection && sdt.Tag == DocumentWordPDFTags.Bacchus_DocLastReviewActions)
                {
                    // The section is expected to hold a table as a direct child; GetChild with
                    // isDeep false looks only at direct children, so a table nested deeper is not
                    // found.
                    sdt.LockContents = false;
                    // get the table
                    Aspose.Words.Tables.Table table = (Aspose.Words.Tables.Table)sdt.GetChild(NodeType.Table, 0, false);

                    // keep only the heading row
                    while (table.Rows.Count > 1)
                    {
                        // Everything after row 0 is treated as old data and removed before the new
                        // rows are written.
                        table.Rows[1].Remove();
                    }

                    // if there are no rows - create the headings
                    if (table.Rows.Count == 0)
                    {
                        //create heading
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        // The built heading is used only for a table that had no rows. A
                        // template's own heading row keeps its text and formatting.
                        AddRowCell(ref doc, tempRow, "Reviewer");
                        AddRowCell(ref doc, tempRow, "Outcome");
                        AddRowCell(ref doc, tempRow, "Comment");
                        table.Rows.Add(tempRow);
                    }

                    // rowAdded becomes true once at least one data row is added. While it stays
                    // false, a "<NO DATA>" row is added so the section never ends up with only a
                    // heading.
                    bool rowAdded = false;

                    // find the documentreviews and reviewers
                    var lastReview = documentBO.DocumentReviewsCollection.Cast<DocumentReview>().OrderByDescending(r => r.ReviewedDateTime).FirstOrDefault();
                    // The last review is the one with the greatest ReviewedDateTime; reviews with
                    // equal times keep their collection order, because OrderByDescending is
                    // stable. With no reviews, lastReview is null and only the placeholder row is
                    // added.
                    if (lastReview != null)
                    {
                        // populate the review actions
                        foreach (DocumentReviewAction item in lastReview.DocumentReviewActionsCollection)
                        {
                            var resultRow = new Aspose.Words.Tables.Row(doc);
                            // The cells follow the order of the built heading columns, so a
                            // template heading must list its columns in the same order.
                            AddRowCell(ref doc, resultRow, item.ReviewerPersonName);
                            AddRowCell(ref doc, resultRow, item.IndividualOutcomeName);
                            AddRowCell(ref doc, resultRow, item.Comment);
                            table.Rows.Add(resultRow);
                            // Set inside the loop, so a review whose action collection is empty
                            // still falls through to the placeholder row.
                            rowAdded = true;
                        }
                    }
                    // The placeholder row always has three cells, matching the built heading,
                    // whatever the width of a template heading.
                    if (rowAdded == false)
                    {
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        table.Rows.Add(tempRow);
                    }
                    // Set to true for every section this method touched, even one that was
                    // unlocked in the template.
                    sdt.LockContents = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds each matching section from the items of the last approval cycle, with Approver,
        /// Date and Response columns. The same heading and placeholder rules apply as for review
        /// actions: the built heading is used only for an empty table, and a three-cell "&lt;NO
        /// DATA&gt;" row is added when no item is written.
        /// </summary>
        private static void UpdateDocApprovalsTag(ref Aspose.Words.Document doc, Document documentBO)
        {
            //Replace all Bacchus_DocApprovals tags with its results
            foreach (StructuredDocumentTag sdt in doc.GetChildNodes(NodeType.StructuredDocumentTag, true))
            {
                if (sdt.SdtType == SdtType.RepeatingSection && sdt.Tag == DocumentWordPDFTags.Bacchus_DocApprovals)
                {
                    sdt.LockContents = false;
                    // get the table
                    Aspose.Words.Tables.Table table = (Aspose.Words.Tables.Table)sdt.GetChild(NodeType.Table, 0, false);

                    // keep only the heading row
                    while (table.Rows.Count > 1)
                    {
                        table.Rows[1].Remove();
                    }

                    // if there are no rows - create the headings
                    if (table.Rows.Count == 0)
                    {
                        //create heading
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, "Approver");
                        AddRowCell(ref doc, tempRow, "Date");
                        AddRowCell(ref doc, tempRow, "Response");
                        table.Rows.Add(tempRow);
                    }

                    bool rowAdded = false;
                    // populate the approval items
                    var lastApprovalCycle = documentBO.ApprovalCyclesCollection.GetLastCycle();
                    // GetLastCycle decides which cycle counts as the last one. Both a null result
                    // and a cycle without items lead to the placeholder row.
                    if (lastApprovalCycle != null)
                    {
                        foreach (ApprovalItem approvalItem in lastApprovalCycle.ApprovalItemsCollection)
                        {
                            var resultRow = new Aspose.Words.Tables.Row(doc);
                            AddRowCell(ref doc, resultRow, approvalItem.NotifiedPersonName);
                            // ResponseDate is written as the item gives it; AddRowCell takes a
                            // string, so no date formatting happens here.
                            AddRowCell(ref doc, resultRow, approvalItem.ResponseDate);
                            AddRowCell(ref doc, resultRow, approvalItem.ResponseName);
                            table.Rows.Add(resultRow);
                            rowAdded = true;
                        }
                    }

                    if (rowAdded == false)
                    {
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        table.Rows.Add(tempRow);
                    }
                    sdt.LockContents = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds each matching section with one row per related document, in collection order,
        /// under Number, Type and Title columns. All related documents are listed without
        /// filtering; an empty collection gives a single row of three "&lt;NO DATA&gt;" cells.
        /// </summary>
        private static void UpdateDocRelatedDocumentsTag(ref Aspose.Words.Document doc, Document documentBO)
        {
            //Replace all Bacchus_DocRelatedDocuments tags with its results
            foreach (StructuredDocumentTag sdt in doc.GetChildNodes(NodeType.StructuredDocumentTag, true))
            {
                if (sdt.SdtType == SdtType.RepeatingSection && sdt.Tag == DocumentWordPDFTags.Bacchus_DocRelatedDocuments)
                {
                    sdt.LockContents = false;
                    // get the table
                    Aspose.Words.Tables.Table table = (Aspose.Words.Tables.Table)sdt.GetChild(NodeType.Table, 0, false);

                    // keep only the heading row
                    while (table.Rows.Count > 1)
                    {
                        table.Rows[1].Remove();
                    }

                    // if there are no rows - create the headings
                    if (table.Rows.Count == 0)
                    {
                        //create heading
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, "Number");
                        AddRowCell(ref doc, tempRow, "Type");
                        AddRowCell(ref doc, tempRow, "Title");
                        table.Rows.Add(tempRow);
                    }

                    bool rowAdded = false;
                    // populate the related documents
                    foreach (DocumentRelatedDocument relDoc in documentBO.DocumentRelatedDocumentsCollection)
                    {
                        var resultRow = new Aspose.Words.Tables.Row(doc);
                        // The column order here is number, type and title, while
                        // GetRelatedDocument fills the service object's fields in a different
                        // order; only the field names tie the two together.
                        AddRowCell(ref doc, resultRow, relDoc.DocumentNumber);
                        AddRowCell(ref doc, resultRow, relDoc.DocumentType);
                        AddRowCell(ref doc, resultRow, relDoc.DocumentTitle);
                        table.Rows.Add(resultRow);
                        rowAdded = true;
                    }
                    if (rowAdded == false)
                    {
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        table.Rows.Add(tempRow);
                    }
                    sdt.LockContents = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds each matching section as a one-column table of related department names. It
        /// uses a "Related Department" heading only when the table had no rows, and adds a single
        /// "&lt;NO DATA&gt;" cell row when the collection is empty.
        /// </summary>
        private static void UpdateDocRelatedDepartmentsTag(ref Aspose.Words.Document doc, Document documentBO)
        {
            //Replace all Bacchus_DocRelatedDepartments tags with its results
            foreach (StructuredDocumentTag sdt in doc.GetChildNodes(NodeType.StructuredDocumentTag, true))
            {
                if (sdt.SdtType == SdtType.RepeatingSection && sdt.Tag == DocumentWordPDFTags.Bacchus_DocRelatedDepartments)
                {
                    sdt.LockContents = false;
                    // get the table
                    Aspose.Words.Tables.Table table = (Aspose.Words.Tables.Table)sdt.GetChild(NodeType.Table, 0, false);

                    // keep only the heading row
                    while (table.Rows.Count > 1)
                    {
                        table.Rows[1].Remove();
                    }

                    // if there are no rows - create the headings
                    if (table.Rows.Count == 0)
                    {
                        //create heading
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, "Related Department");
                        table.Rows.Add(tempRow);
                    }

                    bool rowAdded = false;
                    // populate the related departments
                    foreach (DocumentRelatedDepartment relDoc in documentBO.DocumentRelatedDepartmentsCollection)
                    {
                        var resultRow = new Aspose.Words.Tables.Row(doc);
                        // FriendlyName is the only value shown; the same value goes to the service
                        // as a department Path in GetRelatedDepartment.
                        AddRowCell(ref doc, resultRow, relDoc.FriendlyName);
                        table.Rows.Add(resultRow);
                        rowAdded = true;
                    }
                    if (rowAdded == false)
                    {
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        table.Rows.Add(tempRow);
                    }
                    sdt.LockContents = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds each matching section as a one-column table of related process names. The built
        /// heading is used only for an empty table, and one "&lt;NO DATA&gt;" row is added when the
        /// business object lists no processes.
        /// </summary>
        private static void UpdateDocRelatedProcessesTag(ref Aspose.Words.Document doc, Document documentBO)
        {
            //Replace all Bacchus_DocRelatedProcesses tags with its results
            foreach (StructuredDocumentTag sdt in doc.GetChildNodes(NodeType.StructuredDocumentTag, true))
            {
                if (sdt.SdtType == SdtType.RepeatingSection && sdt.Tag == DocumentWordPDFTags.Bacchus_DocRelatedProcesses)
                {
                    sdt.LockContents = false;
                    // get the table
                    Aspose.Words.Tables.Table table = (Aspose.Words.Tables.Table)sdt.GetChild(NodeType.Table, 0, false);

                    // keep only the heading row
                    while (table.Rows.Count > 1)
                    {
                        table.Rows[1].Remove();
                    }

                    // if there are no rows - create the headings
                    if (table.Rows.Count == 0)
                    {
                        //create heading
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, "Related Process");
                        table.Rows.Add(tempRow);
                    }

                    bool rowAdded = false;
                    // populate the related processes
                    foreach (DocumentRelatedProcess relDoc in documentBO.DocumentRelatedProcessesCollection)
                    {
                        var resultRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, resultRow, relDoc.FriendlyName);
                        table.Rows.Add(resultRow);
                        rowAdded = true;
                    }
                    if (rowAdded == false)
                    {
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        table.Rows.Add(tempRow);
                    }
                    sdt.LockContents = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds each matching section as a one-column table built from
        /// DocumentRelatedStandardsCollection. It follows the same heading and placeholder rules as
        /// the other one-column sections.
        /// </summary>
        private static void UpdateDocRelatedAreaOfStandardTag(ref Aspose.Words.Document doc, Document documentBO)
        {
            //Replace all Bacchus_DocRelatedAreaOfStandard tags with its results
            foreach (StructuredDocumentTag sdt in doc.GetChildNodes(NodeType.StructuredDocumentTag, true))
            {
                if (sdt.SdtType == SdtType.RepeatingSection && sdt.Tag == DocumentWordPDFTags.Bacchus_DocRelatedAreaOfStandard)
                {
                    sdt.LockContents = false;
                    // get the table
                    Aspose.Words.Tables.Table table = (Aspose.Words.Tables.Table)sdt.GetChild(NodeType.Table, 0, false);

                    // keep only the heading row
                    while (table.Rows.Count > 1)
                    {
                        table.Rows[1].Remove();
                    }

                    // if there are no rows - create the headings
                    if (table.Rows.Count == 0)
                    {
                        //create heading
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, "Related Area Of Standard");
                        table.Rows.Add(tempRow);
                    }

                    bool rowAdded = false;
                    // populate the related areas of standard
                    foreach (DocumentRelatedStandard relDoc in documentBO.DocumentRelatedStandardsCollection)
                    {
                        var resultRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, resultRow, relDoc.FriendlyName);
                        table.Rows.Add(resultRow);
                        rowAdded = true;
                    }
                    if (rowAdded == false)
                    {
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        table.Rows.Add(tempRow);
                    }
                    sdt.LockContents = true;
                }
            }
        }

        /// <summary>
        /// Lists only the change requests whose RaisedAgainstRevisionID equals the business
        /// object's ID, under five columns from Number to Details. Requests raised against any
        /// other revision are skipped even though they are in the collection, and if none match,
        /// one row of five "&lt;NO DATA&gt;" cells is added.
        /// </summary>
        private static void UpdateDocChangeRequestsRaisedAgainstTag(ref Aspose.Words.Document doc, Document documentBO)
        {
            //Replace all Bacchus_DocChangeRequestsRaisedAgainst tags with its results
            foreach (StructuredDocumentTag sdt in doc.GetChildNodes(NodeType.StructuredDocumentTag, true))
            {
                if (sdt.SdtType == SdtType.RepeatingSection && sdt.Tag == DocumentWordPDFTags.Bacchus_DocChangeRequestsRaisedAgainst)
                {
                    sdt.LockContents = false;
                    // get the table
                    Aspose.Words.Tables.Table table = (Aspose.Words.Tables.Table)sdt.GetChild(NodeType.Table, 0, false);

                    // keep only the heading row
                    while (table.Rows.Count > 1)
                    {
                        table.Rows[1].Remove();
                    }

                    // if there are no rows - create the headings
                    if (table.Rows.Count == 0)
                    {
                        //create heading
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, "Number");
                        AddRowCell(ref doc, tempRow, "Status");
                        AddRowCell(ref doc, tempRow, "Raised Date");
                        AddRowCell(ref doc, tempRow, "Raised By");
                        AddRowCell(ref doc, tempRow, "Details");
                        table.Rows.Add(tempRow);
                    }

                    bool rowAdded = false;
                    // populate the change requests
                    foreach (ChangeRequest cr in documentBO.ChangeRequestsCollection)
                    {
                        // The equality test is the only filter. A request can also meet the
                        // implemented-in test in UpdateDocChangeRequestsImplementedTag and then
                        // appear in both tables.
                        if (cr.RaisedAgainstRevisionID == documentBO.ID)
                        {
                            var resultRow = new Aspose.Words.Tables.Row(doc);
                            AddRowCell(ref doc, resultRow, cr.Number);
                            AddRowCell(ref doc, resultRow, cr.StatusName);
                            // RaisedDate is written as the request gives it, with no formatting
                            // here.
                            AddRowCell(ref doc, resultRow, cr.RaisedDate);
                            AddRowCell(ref doc, resultRow, cr.RaisedByPersonName);
                            AddRowCell(ref doc, resultRow, cr.Details);
                            table.Rows.Add(resultRow);
                            rowAdded = true;
                        }
                    }

                    if (rowAdded == false)
                    {
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        table.Rows.Add(tempRow);
                    }
                    sdt.LockContents = true;
                }
            }
        }

        /// <summary>
        /// Same layout as the raised-against section, but it keeps requests whose
        /// ImplementedInRevisionID equals the business object's ID. GetDocumentServiceData applies
        /// the same filter for the service's implemented list.
        /// </summary>
        private static void UpdateDocChangeRequestsImplementedTag(ref Aspose.Words.Document doc, Document documentBO)
        {
            //Replace all Bacchus_DocChangeRequestsImplemented tags with its results
            foreach (StructuredDocumentTag sdt in doc.GetChildNodes(NodeType.StructuredDocumentTag, true))
            {
                if (sdt.SdtType == SdtType.RepeatingSection && sdt.Tag == DocumentWordPDFTags.Bacchus_DocChangeRequestsImplemented)
                {
                    sdt.LockContents = false;
                    // get the table
                    Aspose.Words.Tables.Table table = (Aspose.Words.Tables.Table)sdt.GetChild(NodeType.Table, 0, false);

                    // keep only the heading row
                    while (table.Rows.Count > 1)
                    {
                        table.Rows[1].Remove();
                    }

                    // if there are no rows - create the headings
                    if (table.Rows.Count == 0)
                    {
                        //create heading
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, "Number");
                        AddRowCell(ref doc, tempRow, "Status");
                        AddRowCell(ref doc, tempRow, "Raised Date");
                        AddRowCell(ref doc, tempRow, "Raised By");
                        AddRowCell(ref doc, tempRow, "Details");
                        table.Rows.Add(tempRow);
                    }

                    bool rowAdded = false;
                    // populate the change requests
                    foreach (ChangeRequest cr in documentBO.ChangeRequestsCollection)
                    {
                        // Requests with no match on this revision are skipped; if every request is
                        // skipped, the five-cell placeholder row is added below.
                        if (cr.ImplementedInRevisionID == documentBO.ID)
                        {
                            var resultRow = new Aspose.Words.Tables.Row(doc);
                            AddRowCell(ref doc, resultRow, cr.Number);
                            AddRowCell(ref doc, resultRow, cr.StatusName);
                            AddRowCell(ref doc, resultRow, cr.RaisedDate);
                            AddRowCell(ref doc, resultRow, cr.RaisedByPersonName);
                            AddRowCell(ref doc, resultRow, cr.Details);
                            table.Rows.Add(resultRow);
                            rowAdded = true;
                        }
                    }

                    if (rowAdded == false)
                    {
                        var tempRow = new Aspose.Words.Tables.Row(doc);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        AddRowCell(ref doc, tempRow, NO_DATA);
                        table.Rows.Add(tempRow);
                    }
                    sdt.LockContents = true;
                }
            }
        }

        /// <summary>
        /// Builds a cell holding one paragraph with a single run of text and appends it to the end
        /// of the row. The cell has default formatting, so the new rows do not copy the style of
        /// any existing row.
        /// </summary>
        private static void AddRowCell(ref Aspose.Words.Document doc, Row row, string text)
        {
            // add heading cells
            Cell cell = new Cell(doc);
            // A new cell has no paragraph, so one is appended first; without it, FirstParagraph on
            // the next line would be null.
            cell.AppendChild(new Paragraph(doc));
            // The text goes in as a single run, so line breaks or other special characters in it
            // are not turned into separate paragraphs here.
            cell.FirstParagraph.AppendChild(new Run(doc, text));
            row.Cells.Add(cell);
        }

        private static string GetDisplayVariable(string name)
        {
            // Example: a variable named Title gives "<Title>". ResetTags writes this back into the
            // document, and the tag builders use it to stand in for empty values.
            return string.Format("<{0}>", name);
        }

        private static string GetInternalVariable(string id)
        {
            // Example: Title gives "InternalTitle"; only the prefix is added, with no separator.
            return string.Format("Internal{0}", id);
        }

        /// <summary>
        /// The sixteen simple tags that ResetTags walks. They match the sixteen keys built in
        /// GetDocumentSimpleTagReplacements, which UpdateTags uses instead. A tag added to only one
        /// of the two would be filled but never reset, or reset but never filled.
        /// </summary>
        private static IEnumerable<string> GetSimpleTagVariables()
        {

            return new string[]
                       {
                           // General Tags
                           DocumentWordPDFTags.Bacchus_DatabaseAlias,
                           DocumentWordPDFTags.Bacchus_CurrentUserName,
                           DocumentWordPDFTags.Bacchus_CurrentDateTime,
                           
                           // Document Tags
                           DocumentWordPDFTags.Bacchus_DocNumber,
                           DocumentWordPDFTags.Bacchus_DocTitle,
                           DocumentWordPDFTags.Bacchus_DocType,
                           DocumentWordPDFTags.Bacchus_DocStatus,
                           DocumentWordPDFTags.Bacchus_DocRevisionNumber,        							
                           DocumentWordPDFTags.Bacchus_DocOwner,        							
                           DocumentWordPDFTags.Bacchus_DocAuthor,
                           DocumentWordPDFTags.Bacchus_DocActiveDate,
                           DocumentWordPDFTags.Bacchus_DocReviewDate,        							
                           DocumentWordPDFTags.Bacchus_DocChangeDetails,  
                           DocumentWordPDFTags.Bacchus_DocLastReviewOwner,
                           DocumentWordPDFTags.Bacchus_DocLastReviewDate,
                           DocumentWordPDFTags.Bacchus_DocLastReviewDetails,
                       };
        }

        /// <summary>
        /// Builds the text for the sixteen simple tags from the current user, the business object
        /// and its latest review. Any value left null or empty becomes "&lt;tag&gt;", so the
        /// document shows the tag name instead of blank text. The dictionary initializer throws if
        /// two tag constants share the same value. The object is passed by ref but only read.
        /// </summary>
        internal static Dictionary<string, string> GetDocumentSimpleTagReplacements(ref Document doc)
        {
            // Both identity values are read at call time, so the same document filled by different
            // users shows different values.
            string connID = IdentityUtils.GetCurrentUserConnectionID();
            string currentUser = IdentityUtils.GetCurrentUserFullName();
            
            // These start empty, so a document with no reviews ends up with "<tag>" for all three
            // last-review entries after the check at the end.
            string lastReview_Owner = string.Empty;
            string lastReview_Date = string.Empty;
            string lastReview_Comments = string.Empty;

            // find the documentreviews and reviewers
            var lastReview = doc.DocumentReviewsCollection.Cast<DocumentReview>().OrderByDescending(r => r.ReviewedDateTime).FirstOrDefault();
            // The last review is picked in the same way as in UpdateLastReviewActionsTag and
            // GetDocumentServiceData: the greatest ReviewedDateTime wins.
            if (lastReview != null)
            {
                lastReview_Owner = lastReview.ReviewedByPersonName;
                lastReview_Date = lastReview.ReviewedDate;
                lastReview_Comments = lastReview.Comment;
            }
            // Create the replacments
            Dictionary<string, string> result = new Dictionary<string, string>
			{
				// Generic Tags
				{ DocumentWordPDFTags.Bacchus_DatabaseAlias, connID},
                { DocumentWordPDFTags.Bacchus_CurrentUserName, currentUser},
                { DocumentWordPDFTags.Bacchus_CurrentDateTime, DateTime.Now.ToString()},
                
                // Document Tags
				{ DocumentWordPDFTags.Bacchus_DocNumber, doc.Number},
				{ DocumentWordPDFTags.Bacchus_DocTitle, doc.Title},
				{ DocumentWordPDFTags.Bacchus_DocType, doc.DocumentTypeDescription},
				{ DocumentWordPDFTags.Bacchus_DocStatus, doc.StatusName},
				{ DocumentWordPDFTags.Bacchus_DocRevisionNumber, doc.RevisionReference},			
				{ DocumentWordPDFTags.Bacchus_DocOwner, doc.OwnerPersonName},			
				{ DocumentWordPDFTags.Bacchus_DocAuthor, doc.AuthorPersonName},
				{ DocumentWordPDFTags.Bacchus_DocActiveDate, doc.ActiveDate},
				{ DocumentWordPDFTags.Bacchus_DocReviewDate, doc.ReviewDate},			
				{ DocumentWordPDFTags.Bacchus_DocChangeDetails, doc.ChangeDetails},
				{ DocumentWordPDFTags.Bacchus_DocLastReviewOwner, lastReview_Owner},
				{ DocumentWordPDFTags.Bacchus_DocLastReviewDate, lastReview_Date},
				{ DocumentWordPDFTags.Bacchus_DocLastReviewDetails, lastReview_Comments}
			};

            // check for any placeholders that havent been populated - and set them to the placeholder
            foreach (var key in result.Keys.ToList())
            {
                // The loop runs over a copied list of keys because values are reassigned inside
                // it. Example: a document with no ChangeDetails gets "<" + the change-details tag
                // + ">" in place of an empty string.
                if (string.IsNullOrEmpty(result[key]))
                {
                    result[key] = GetDisplayVariable(key);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the thirteen security variables as strings. IsBacchusDocument is the literal
        /// "true", while the others come from bool.ToString() and so read "True" or "False".
        /// canPrint drives both print and print preview, and canSaveSend drives save-as, send and
        /// publish. The document type's PasswordOnExport drives all three protect tags.
        /// </summary>
        internal static Dictionary<string, string> GetDocumentSecurityTags(ref Document document, bool isBeingEdited, bool canPrint, bool canCopy, bool canSaveSend, bool canEdit)
        {
            // Two lookups happen on every call: the document type by id and the account template;
            // GetDocumentServiceData repeats both.
            var documentType = DocumentType.GetDocumentType(document.DocumentTypeID);
            // Example: if the template has AllowWeakPassword false, the strong-password variable
            // below is set to "True".
            var acctTemplate = AccountTemplate.GetAccountTemplate();

            // Create the replacments
            Dictionary<string, string> result = new Dictionary<string, string>
			{
				// Generic Security Tags
				{ DocumentWordPDFTags.BacchusSys_IsBacchusDocument, "true"},
				{ DocumentWordPDFTags.BacchusSys_IsDocBeingEdited, isBeingEdited.ToString()},
                
                /////////////////////////////////////////////
                // Office App Only
                { DocumentWordPDFTags.BacchusSys_SecProtectDocEnableCopy, (canCopy).ToString()},
                { DocumentWordPDFTags.BacchusSys_SecProtectDocEnablePrint, (canPrint).ToString()},
				{ DocumentWordPDFTags.BacchusSys_SecProtectDocEnablePrintPreview, (canPrint).ToString()},
				{ DocumentWordPDFTags.BacchusSys_SecProtectDocEnableSaveAs, (canSaveSend).ToString()},
                { DocumentWordPDFTags.BacchusSys_SecProtectDocEnableEdit, (canEdit).ToString()},
                { DocumentWordPDFTags.BacchusSys_SecProtectDocEnableSend, (canSaveSend).ToString()},
				{ DocumentWordPDFTags.BacchusSys_SecProtectDocEnablePublish, (canSaveSend).ToString()},

                { DocumentWordPDFTags.BacchusSys_SecProtectDocProtectSave, documentType.PasswordOnExport.ToString()},
				{ DocumentWordPDFTags.BacchusSys_SecProtectDocProtectSend, documentType.PasswordOnExport.ToString()},
				{ DocumentWordPDFTags.BacchusSys_SecProtectDocProtectPublish, documentType.PasswordOnExport.ToString()},
                /////////////////////////////////////////////

				{ DocumentWordPDFTags.BacchusSys_SecProtectDocUseStrongPassword, (!acctTemplate.AllowWeakPassword).ToString()},
			};

            // check for any placeholders that havent been populated - and set them to the placeholder
            foreach (var key in result.Keys.ToList())
            {
                if (string.IsNullOrEmpty(result[key]))
                {
                    result[key] = GetDisplayVariable(key);
                }
            }
            return result;
        }

        private static IEnumerable<string> GetSecurityTagVariables()
        {

            // The thirteen keys that ResetTags removes. They must stay in step with the keys built
            // in GetDocumentSecurityTags, or a filled variable would survive a reset.
            return new string[]
                       {
                            DocumentWordPDFTags.BacchusSys_IsBacchusDocument,
                            DocumentWordPDFTags.BacchusSys_IsDocBeingEdited,
                            DocumentWordPDFTags.BacchusSys_SecProtectDocEnableCopy,
                            DocumentWordPDFTags.BacchusSys_SecProtectDocEnablePrint,
                            DocumentWordPDFTags.BacchusSys_SecProtectDocEnablePrintPreview,
                            DocumentWordPDFTags.BacchusSys_SecProtectDocEnableSaveAs,
                            DocumentWordPDFTags.BacchusSys_SecProtectDocEnableEdit,
                            DocumentWordPDFTags.BacchusSys_SecProtectDocEnableSend,
                            DocumentWordPDFTags.BacchusSys_SecProtectDocEnablePublish,
                            DocumentWordPDFTags.BacchusSys_SecProtectDocProtectSave,
                            DocumentWordPDFTags.BacchusSys_SecProtectDocProtectSend,
                            DocumentWordPDFTags.BacchusSys_SecProtectDocProtectPublish,
                            DocumentWordPDFTags.BacchusSys_SecProtectDocUseStrongPassword,
                       };
        }

        /// <summary>
        /// Saves the document session data.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="item">The attachment item; a new item marks the document as being edited.</param>
        /// <param name="canPrint">if set to <c>true</c> [can print].</param>
        /// <param name="canCopy">if set to <c>true</c> [can copy].</param>
        /// <param name="canSaveSend">if set to <c>true</c> [can save send].</param>
        /// <param name="canEdit">if set to <c>true</c> [can edit].</param>
        public static string SaveDocumentSessionData(Document document, AttachmentItem item, bool canPrint, bool canCopy, bool canSaveSend, bool canEdit)
        {
            // A null item counts as not being edited; otherwise the item's IsNew flag decides
            // whether the document is marked as being edited.
            return SaveDocumentSessionData(document, item != null ? item.IsNew : false, canPrint, canCopy, canSaveSend, canEdit);
        }

        /// <summary>
        /// Saves the document session data.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="isBeingEdited">if set to <c>true</c> [is being edited].</param>
        /// <param name="canPrint">if set to <c>true</c> [can print].</param>
        /// <param name="canCopy">if set to <c>true</c> [can copy].</param>
        /// <param name="canSaveSend">if set to <c>true</c> [can save send].</param>
        /// <param name="canEdit">if set to <c>true</c> [can edit].</param>
        public static string SaveDocumentSessionData(Document document, bool isBeingEdited, bool canPrint, bool canCopy, bool canSaveSend, bool canEdit)
        {
            // Creates a client from the endpoint configuration named "LorbeLiaOfficePluginService"
            // and sends the document data along with AuthToken. It closes the client and returns
            // the session id. Any exception, whether from building the data, the call or Close,
            // aborts the client if one was created and returns null. UpdateTags skips writing the
            // session variable when given a null or empty id.
            LorbeLiaOfficePluginServiceClient docService = null;
            try
            {
                // Uses the client endpoint configuration named "LorbeLiaOfficePluginService".
                docService = new LorbeLiaOfficePluginServiceClient("LorbeLiaOfficePluginService");
                // The data is built after the client exists, so a failure while reading the
                // business object still reaches the Abort below.
                DocumentData data = GetDocumentServiceData(document, isBeingEdited, canPrint, canCopy, canSaveSend, canEdit);
                var sessionID = docService.CreateSession(AuthToken, data);
                // Closed before returning on success. If Close throws, the catch aborts the client
                // and the session id already received is dropped.
                docService.Close();

                return sessionID;
            }
            catch (Exception)
            {
                if (docService != null)
                {
                    docService.Abort();
                }
                return null;
            }
        }

        /// <summary>
        /// Carries the same data as the document variables and tables, but as a typed object for
        /// the service. The permissions are mapped in the same way as in GetDocumentSecurityTags,
        /// and the simple values come from the same business object fields. Unlike the tag
        /// dictionaries, empty values are not replaced with "&lt;tag&gt;", and the last-review
        /// fields stay unset when there is no review. Every collection is sent as an array, which
        /// is empty rather than null when nothing matches.
        /// </summary>
        private static DocumentData GetDocumentServiceData(Document document, bool isBeingEdited, bool canPrint, bool canCopy, bool canSaveSend, bool canEdit)
        {
            var data = new DocumentData();

            /////////////////////////////////////////////
            // Office App Only
            data.OfficePluginLicensed = true;
            data.LanaguageID = 0;
            data.DefaultLanguageID = 0;

            // The same print, save and send grouping as the security tags: print also covers print
            // preview, and canSaveSend covers save-as, publish and send.
            data.AllowPrint = canPrint;
            data.AllowCopy = canCopy;
            data.AllowPrintPreview = canPrint;
            data.AllowSaveAs = canSaveSend;
            data.AllowEdit = canEdit;
            data.AllowPublish = canSaveSend;
            data.AllowSend = canSaveSend;
            data.RequireAddin = true;
            /////////////////////////////////////////////

            data.IsBacchusDocument = true;
            data.IsDocBeingEdited = isBeingEdited;

            // Loaded again here rather than shared with GetDocumentSecurityTags, so each path
            // performs its own lookup.
            var documentType = DocumentType.GetDocumentType(document.DocumentTypeID);

            data.IsSaveAsProtected = documentType.PasswordOnExport;
            data.IsSendProtected = documentType.PasswordOnExport;
            data.IsPublishProtected = documentType.PasswordOnExport;

            var acctTemplate = AccountTemplate.GetAccountTemplate();
            // Inverted from the template, as in the security tags: AllowWeakPassword true gives
            // UseStrongPassword false.
            data.UseStrongPassword = (!acctTemplate.AllowWeakPassword);
            data.DatabaseAlias = IdentityUtils.GetCurrentUserConnectionID();
            data.CurrentUser = IdentityUtils.GetCurrentUserFullName();

            data.DocNumber = document.Number;
            data.DocTitle = document.Title;
            data.DocType = document.DocumentTypeDescription;
            data.DocStatus = document.StatusName;
            data.DocRevisionNumber = document.RevisionReference;
            data.DocOwner = document.OwnerPersonName;
            data.DocAuthor = document.AuthorPersonName;
            data.DocActiveDate = document.ActiveDate;
            data.DocReviewDate = document.ReviewDate;
            data.DocChangeDetails = document.ChangeDetails;

            var reviewActions = new List<LorbeLiaOfficePluginService.DocumentReviewAction>();

            // find the last documentreview and reviewers
            var lastReview = document.DocumentReviewsCollection.Cast<DocumentReview>().OrderByDescending(r => r.ReviewedDateTime).FirstOrDefault();
            // The last review is chosen by the greatest ReviewedDateTime, as in the table builder,
            // so the service and the document show the same review's actions.
            if (lastReview != null)
            {
                data.LastReviewOwner = lastReview.ReviewedByPersonName;
                data.LastReviewDate = lastReview.ReviewedDate;
                data.LastReviewDetails = lastReview.Comment;

                // populate the review actions
                foreach (var item in lastReview.DocumentReviewActionsCollection.Cast<DocumentReviewAction>())
                {
                    reviewActions.Add(GetDocumentReviewAction(item));
                }
            }
            // Always set, even to an empty array when there is no review or the review has no
            // actions.
            data.ReviewActions = reviewActions.ToArray();

            var approvals = new List<DocumentApproval>();
            // Same cycle choice as UpdateDocApprovalsTag; a null cycle leaves Approvals as an
            // empty array.
            var lastApprovalCycle = document.ApprovalCyclesCollection.GetLastCycle();
            if (lastApprovalCycle != null)
            {
                // populate the approval items
                foreach (var item in lastApprovalCycle.ApprovalItemsCollection.Cast<ApprovalItem>())
                {
                    approvals.Add(GetDocumentApproval(item));
                }
            }
            data.Approvals = approvals.ToArray();

            var changeRequestsForRevision = new List<DocumentChangeRequest>();

            // The change request collection is walked twice, once for each revision filter. A
            // request that matches both filters lands in both arrays.
            foreach (ChangeRequest changeRequest in document.ChangeRequestsCollection)
            {
                if (changeRequest.ImplementedInRevisionID == document.ID)
                {
                    changeRequestsForRevision.Add(GetDocumentChangeRequest(changeRequest));
                }
            }

            data.ChangeRequestsImplementedInRevision = changeRequestsForRevision.ToArray();

            var changeRequestsRaisedAgainstRevision = new List<DocumentChangeRequest>();

            foreach (ChangeRequest changeRequest in document.ChangeRequestsCollection)
            {
                if (changeRequest.RaisedAgainstRevisionID == document.ID)
                {
                    changeRequestsRaisedAgainstRevision.Add(GetDocumentChangeRequest(changeRequest));
                }
            }

            data.ChangeRequestsRaisedAgainstRevision = changeRequestsRaisedAgainstRevision.ToArray();

            // Related documents, departments, processes and standards are copied without
            // filtering, in collection order.
            var relDocuments = new List<RelatedDocument>();
            foreach (DocumentRelatedDocument relDocument in document.DocumentRelatedDocumentsCollection)
            {
                relDocuments.Add(GetRelatedDocument(relDocument));
            }
            data.RelatedDocuments = relDocuments.ToArray();

            var relDepartments = new List<RelatedDepartment>();
            foreach (DocumentRelatedDepartment relDepartment in document.DocumentRelatedDepartmentsCollection)
            {
                relDepartments.Add(GetRelatedDepartment(relDepartment));
            }
            data.RelatedDepartments = relDepartments.ToArray();

            var relProcesses = new List<RelatedProcess>();
            foreach (DocumentRelatedProcess relProcess in document.DocumentRelatedProcessesCollection)
            {
                relProcesses.Add(GetRelatedProcess(relProcess));
            }
            data.RelatedProcesses = relProcesses.ToArray();

            var relAreaOfStandards = new List<RelatedAreaOfStandard>();
            foreach (DocumentRelatedStandard relStandard in document.DocumentRelatedStandardsCollection)
            {
                relAreaOfStandards.Add(GetRelatedAreaOfStandard(relStandard));
            }
            data.RelatedAreaOfStandards = relAreaOfStandards.ToArray();

            return data;
        }

        public static LorbeLiaOfficePluginService.DocumentReviewAction GetDocumentReviewAction(DocumentReviewAction item)
        {
            // Copies the reviewer name, outcome name and comment one to one into the service type
            // of the same name.
            return new LorbeLiaOfficePluginService.DocumentReviewAction
                {
                    Reviewer = item.ReviewerPersonName,
                    Outcome = item.IndividualOutcomeName,
                    Comment = item.Comment
                };
        }

        public static DocumentApproval GetDocumentApproval(ApprovalItem item)
        {
            // ResponseDate goes into ApprovalDate unchanged, as whatever value the item holds.
            return new DocumentApproval
                {
                    ApprovalDate = item.ResponseDate,
                    ApproverName = item.NotifiedPersonName,
                    Response = item.ResponseName
                };
        }

        public static DocumentChangeRequest GetDocumentChangeRequest(ChangeRequest request)
        {
            // Takes the same five values that the change request tables show, with StatusName sent
            // as Status.
            return new DocumentChangeRequest
                {
                    Number = request.Number,
                    Status = request.StatusName,
                    RaisedBy = request.RaisedByPersonName,
                    Details = request.Details,
                    RaisedDate = request.RaisedDate
                };
        }

        public static RelatedDocument GetRelatedDocument(DocumentRelatedDocument document)
        {
            // Field names differ between the two types: DocumentNumber maps to DocNumber,
            // DocumentTitle to DocTitle and DocumentType to DocType.
            return new RelatedDocument
                {
                    DocNumber = document.DocumentNumber,
                    DocTitle = document.DocumentTitle,
                    DocType = document.DocumentType
                };
        }

        public static RelatedDepartment GetRelatedDepartment(DocumentRelatedDepartment dept)
        {
            // The department's FriendlyName is sent as Path, while a process's FriendlyName is
            // sent as Name.
            return new RelatedDepartment
                {
                    Path = dept.FriendlyName
                };
        }

        public static RelatedProcess GetRelatedProcess(DocumentRelatedProcess process)
        {
            // Only FriendlyName is carried over; it is the same text shown in the related-process
            // table.
            return new RelatedProcess
               {
                   Name = process.FriendlyName
               };
        }

        public static RelatedAreaOfStandard GetRelatedAreaOfStandard(DocumentRelatedStandard standard)
        {
            // A related standard's FriendlyName is sent as Path, matching the department mapping
            // rather than the process mapping.
            return new RelatedAreaOfStandard
               {
                   Path = standard.FriendlyName
               };
        }

        #endregion
    }
}
