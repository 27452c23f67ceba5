/*
 * Sends attachment content to an ASP.NET response in one of three forms: a zip archive built in
 * memory, a single database blob, or a file read from disk. The two zip methods first decide from
 * the item list whether there is anything to send, and write an HTML error page if there is not.
 * Embedded items are read with a formatted query over a new connection for the current user. When
 * a Document is supplied and its type has office plugin tags enabled, the blob bytes pass through
 * the PDF or Word tag updaters before being written. Byte output goes out in chunks sized by an
 * app setting, and MIME types come from an extension table cached in HttpContext.Cache.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;
using System.Xml;
using GotDotNet.ApplicationBlocks.Data;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.Common.Security;
using OblaVo.Bacchus.Security.Common;
using System.Linq;

namespace IxteLin.Core.Utils
{
    public class AttachmentHelper
    {
        /// <summary>
        /// App setting read by GetChunkSize. A missing, unparsable, zero or negative value falls
        /// back to DefaultChunkSize.
        /// </summary>
        private const string ChunkSizeKey = "DownloadChunkSizeBytes";
        private const int DefaultChunkSize = 65536;

        /// <summary>
        /// Each call returns a new, unopened connection built from the connection string mapped to
        /// the current user's connection ID. Callers open it and dispose it through using.
        /// </summary>
        private static SqlConnection CreateConnection()
        {
            return new SqlConnection(ServerConnectionRetriever.GetConnection(IdentityUtils.GetCurrentUserConnectionID()).ConnectionString);
        }

        /// <summary>
        /// Write the contents of the Document Attachment Item to HttpResponse. If Document is not null, AttachmentHelper will check Document in ReadOnly formats if its savailable.
        /// </summary>
        /// <param name="context">HttpContext of the requesting user.</param>
        /// <param name="att">Attachment containing a collection of AttachmentItems to be written into the http response</param>
        /// <param name="tblName">DB Table Name of the Document Attachment Item.</param>
        /// <param name="doc">Document instance used when forward version of the attachment needs to be sent to client. This parameter can be null otherwise.</param>
        public static void WriteAttachmentAsZipToResponse(HttpContext context, Attachment att, string tblName, Document doc = null)
        {
            // Fallback name used when the attachment has no name: a random GUID followed by
            // ".zip".
            String zipname = Guid.NewGuid() + ".zip";
            if (att.Name != String.Empty)
            {
                // Dots become underscores, so only the final ".zip" reads as an extension; for
                // example "report.v2" becomes "report_v2.zip".
                zipname = att.Name.Replace(".", "_") + ".zip";
            }

            // The pre-check below settles on the first item that is embedded or is a non-URL file.
            // Embedded counts as present, a file counts only if it exists on disk, and URL items
            // are passed over. The loop breaks at that first decision, so later items are not
            // examined. An empty list, or a list of only URLs, leaves the flag false.
            bool isExistingAttachment = false;
            foreach (AttachmentItem anItem in att.AttachmentItems)
            {
                if (anItem.IsIndex && !anItem.IsURL)
                {
                    // An index item that is not a URL overrides the zip name, but only if the loop
                    // reaches it before breaking.
                    zipname = anItem.DisplayFileName.Replace(".", "_") + ".zip";
                }

                if (anItem.IsEmbedded)
                {
                    isExistingAttachment = true;
                    break;
                }
                else
                {
                    if (!anItem.IsURL)
                    {
                        if (File.Exists(MapPath(context, anItem.AbsolutePath)))
                        {
                            isExistingAttachment = true;
                            break;
                        }
                        else
                        {
                            // A missing first file rejects the whole request, even if later items
                            // would exist.
                            isExistingAttachment = false;
                            break;
                        }
                    }
                }
            }

            // The error page is written before any zip headers, so a rejected request never
            // announces application/zip.
            if (!isExistingAttachment)
            {
                WriteHttpError(context);
                return;
            }

            WriteHttpHeadersForZip(context, zipname);
            // The whole archive is built in a MemoryStream and only then copied to the response.
            // Memory use therefore grows with the total size of all items.
            using (MemoryStream ms = new MemoryStream())
            {
                // Compress the file
                using (ZipOutputStream s = new ZipOutputStream(ms))
                {
                    // Compression level on SharpZipLib's 0 to 9 scale.
                    s.SetLevel(7); // 0 - store only to 9 - means best compression					

                    foreach (AttachmentItem anItem in att.AttachmentItems)
                    {
                        if (anItem.IsEmbedded)
                        {
                            // The Document is passed through so that AddZipItemsToStream selects
                            // the read-only-aware query and applies tag updates.
                            AddZipItemsToStream(s, tblName, anItem.ID, doc);
                        }
                        else
                        {
                            if (anItem.IsURL)
                            {
                                // URL items have no stored content, so they add no entry.
                                continue;
                            }

                            // In this pass a missing file is simply left out of the archive
                            // instead of failing the request.
                            if (File.Exists(MapPath(context, anItem.AbsolutePath)))
                            {
                                // 	add the file entry
                                ZipEntry entry = new ZipEntry(anItem.DisplayFileName);

                                s.PutNextEntry(entry);
                                using (FileStream fs = File.OpenRead(MapPath(context, anItem.AbsolutePath)))
                                {
                                    entry.Size = fs.Length;

                                    // Convert.ToInt32 throws OverflowException for a file of 2 GiB
                                    // or more. The length also sizes ReadFully's first buffer.
                                    int fileLength = Convert.ToInt32(fs.Length);
                                    // The whole file is read into one array before being written
                                    // into the current zip entry.
                                    s.Write(ReadFully(fs, fileLength), 0, fileLength);
                                }
                            }
                        }
                    }
                    // Finish writes the zip central directory into ms. Copying ms before this call
                    // would send an archive that cannot be opened.
                    s.Finish();
                    // WriteTo copies the full contents of the memory buffer regardless of its
                    // current position.
                    ms.WriteTo(context.Response.OutputStream);
                    s.Close();
                }
            }
        }

        /// <summary>
        /// Write the contents of the Attachment Item to HttpResponse.
        /// </summary>
        /// <param name="context">HttpContext of the requesting user.</param>
        /// <param name="att">Attachment containing a collection of AttachmentItems to be written into the http response</param>
        /// <param name="tblName">DB Table Name of the Attachment Item.</param>
        public static void WriteAttachmentAsZipToResponse(HttpContext context, OblaVo.Bacchus.BusinessObjects.Core.Attachment att, string tblName)
        {
            // Same naming, pre-check and archive building as the Document overload, but for the
            // Core attachment types. Embedded items always use the plain query with no tag
            // processing, and file entries are added without setting entry.Size.
            String zipname = Guid.NewGuid() + ".zip";
            if (att.Name != String.Empty)
            {
                zipname = att.Name.Replace(".", "_") + ".zip";
            }

            bool isExistingAttachment = false;
            foreach (OblaVo.Bacchus.BusinessObjects.Core.AttachmentItem anItem in att.AttachmentItems)
            {
                if (anItem.IsIndex && !anItem.IsURL)
                {
                    zipname = anItem.DisplayFileName.Replace(".", "_") + ".zip";
                }

                if (anItem.IsEmbedded)
                {
                    isExistingAttachment = true;
                    break;
                }
                else
                {
                    if (!anItem.IsURL)
                    {
                        if (File.Exists(MapPath(context, anItem.AbsolutePath)))
                        {
                            isExistingAttachment = true;
                            break;
                        }
                        else
                        {
                            isExistingAttachment = false;
                            break;
                        }
                    }
                }
            }

            if (!isExistingAttachment)
            {
                WriteHttpError(context);
                return;
            }

            WriteHttpHeadersForZip(context, zipname);
            using (MemoryStream ms = new MemoryStream())
            {
                // Compress the file
                using (ZipOutputStream s = new ZipOutputStream(ms))
                {
                    s.SetLevel(7); // 0 - store only to 9 - means best compression					

                    foreach (OblaVo.Bacchus.BusinessObjects.Core.AttachmentItem anItem in att.AttachmentItems)
                    {
                        if (anItem.IsEmbedded)
                        {
                            int attachmentItemID = anItem.ID;
                            // With no Document, AddZipItemsToStream uses AttachmentItemAllFetchSQL
                            // and skips the tagging branch.
                            AddZipItemsToStream(s, tblName, attachmentItemID);
                        }
                        else
                        {
                            if (anItem.IsURL)
                            {
                                continue;
                            }

                            if (File.Exists(MapPath(context, anItem.AbsolutePath)))
                            {
                                // 	add the file entry
                                ZipEntry entry = new ZipEntry(anItem.DisplayFileName);

                                s.PutNextEntry(entry);
                                using (FileStream fs = File.OpenRead(MapPath(context, anItem.AbsolutePath)))
                                {
                                    int fileLength = Convert.ToInt32(fs.Length);
                                    s.Write(ReadFully(fs, fileLength), 0, fileLength);

                                }

                            }
                        }
                    }
                    s.Finish();
                    ms.WriteTo(context.Response.OutputStream);
                    s.Close();
                }
            }
        }

        /// <summary>
        /// Writes the HTTP Response headers for the zipped attachment.
        /// </summary>
        /// <param name="context">HttpContext of the requesting user.</param>
        /// <param name="zipname">The name of the zip file.</param>
        private static void WriteHttpHeadersForZip(HttpContext context, string zipname)
        {
            // With buffering off, output is sent as it is written. The three Clear calls discard
            // any headers or content written earlier in the request.
            context.Response.Buffer = false;
            context.Response.Clear();
            context.Response.ClearHeaders();
            context.Response.ClearContent();
            context.Response.ContentType = "application/zip";
            // The name is quoted so that spaces and other characters in it stay part of the
            // filename value.
            context.Response.AppendHeader("Content-Disposition", "inline; filename=\"" + zipname + "\"");
        }

        /// <summary>
        /// Writes the HTTP response for zipped attachment when zip operation fails.
        /// </summary>
        /// <param name="context">HttpContext of the requesting user.</param>

        private static void WriteHttpError(HttpContext context)
        {
            // Only content is cleared here, and headers set earlier stay in place; the page is
            // fixed text with no item details.
            context.Response.Clear();
            context.Response.ContentType = "text/html";
            context.Response.Write("<html><body><p>The attachment cannot be viewed as it does not contain any valid or accessible items.</p></body></html>");
        }

        /// <summary>
        /// Adds the files from the attachment items in the db, as zip entries, and writes to the ZipOutputStream
        /// </summary>
        /// <param name="zipOS">A valid ZipOutputStream object to write to the http response.</param>
        /// <param name="tblName">The Db Table that contains the file</param>
        /// <param name="itemID">The id of the AttachmentItem to be added to the stream.</param>
        private static void AddZipItemsToStream(ZipOutputStream zipOS, string tblName, int itemID, Document doc = null)
        {
            // When a Document is given, the query returns the read-only copy's extension, name,
            // size and data whenever ReadOnlyFileData is not NULL.
            string query;
            if (doc != null)
            {
                query = String.Format(AttachmentSQLConstants.DocumentAttachmentItemAllFetchSQL, tblName, itemID);
            }
            else
            {
                query = String.Format(AttachmentSQLConstants.AttachmentItemAllFetchSQL, tblName, itemID);
            }

            using (SqlConnection conn = CreateConnection())
            {
                SqlCommand cmd = new SqlCommand(query, conn);
                conn.Open();

                // SingleRow means only the first matching row is used. SequentialAccess requires
                // columns to be read in ascending order, which is why the named reads below go
                // left to right and the blob, the last column, is read last.
                using (SqlDataReader myDataReader = cmd.ExecuteReader(CommandBehavior.SingleRow | CommandBehavior.SequentialAccess))
                {
                    // If no row matches, nothing is added to the zip and no error is raised.
                    if (myDataReader.Read())
                    {
                        string fileExt = myDataReader["Extension"].ToString();
                        string readOnlyFileExt = string.Empty;
                        if (doc != null)
                        {
                            readOnlyFileExt = myDataReader["ReadOnlyFileExtension"].ToString();
                        }
                        string relativePath = myDataReader["RelativePath"].ToString();
                        string fileName = myDataReader["DisplayFileName"].ToString();
                        // The entry path keeps the stored folder; for example RelativePath "Specs"
                        // with "a.docx" gives "Specs\a.docx". An empty RelativePath gives just
                        // "a.docx".
                        if (String.IsNullOrEmpty(relativePath))
                            relativePath = fileName;
                        else
                            relativePath = Path.Combine(relativePath, fileName);
                        // Both zip queries place the file data in their last column.
                        int lastIdx = myDataReader.FieldCount - 1;

                        byte[] buffer;
                        // A NULL blob arrives as DBNull, the as-cast yields null, and the item is
                        // left out of the archive.
                        if ((buffer = myDataReader[lastIdx] as byte[]) == null)
                        {
                            return;
                        }

                        if (doc != null)
                        {
                            // Tag rewriting runs only for document types with office plugin tags
                            // enabled; every other blob is zipped unchanged.
                            if (DocumentType.GetDocumentType(doc.DocumentTypeID).OfficePluginTagsEnabled)
                            {
                                try
                                {
                                    // The four permission checks are evaluated against the
                                    // document and passed unchanged to both the session-data save
                                    // and the Word tag updater.
                                    bool canAdd = AuthorisationManager.Instance.IsAllowed(SecurableCommandID.EditTagInformation, doc);

                                    bool canOverride = AuthorisationManager.Instance.IsAllowed(SecurableCommandID.OverrideTagInformation, doc);

                                    bool readOnly = AuthorisationManager.Instance.IsAllowed(SecurableCommandID.ReadOnlyTagInformation, doc);

                                    bool hasLicenseViewTag = AuthorisationManager.Instance.IsAllowed(SecurableCommandID.ViewTagInformation, doc);

                                    // The returned path to the saved session data is handed to the
                                    // Word tag updater below.
                                    string tagDataPath = DocumentWordTagHelper.SaveDocumentSessionData(doc, false, canAdd, canOverride, readOnly, hasLicenseViewTag);

                                    // A read-only PDF copy goes to the PDF tagger with an empty
                                    // password. Other content is tagged only when its extension is
                                    // an office plugin type; with the Document query, that
                                    // extension is already the read-only one when a read-only copy
                                    // exists.
                                    if (!String.IsNullOrEmpty(readOnlyFileExt) && readOnlyFileExt.ToLowerInvariant() == ".pdf")
                                    {
                                        buffer = DocumentPDFTagHelper.UpdateTags(buffer, doc, string.Empty);
                                    }
                                    else
                                    {
                                        if (DocumentWordTagHelper.IsOfficePluginAttachmentFileType(fileExt))
                                        {
                                            buffer = DocumentWordTagHelper.UpdateTags(buffer, doc, fileExt, false, tagDataPath, canAdd,
                                                canOverride, readOnly, hasLicenseViewTag);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Tagging failures are published and do not stop the download.
                                    // buffer keeps its last successfully assigned bytes, so the
                                    // file is usually zipped untagged.
                                    ExceptionManager.Publish(ex);
                                }
                            }
                        }

                        ZipEntry entry = new ZipEntry(relativePath);
                        // The entry size is set from the final, possibly tagged, byte count before
                        // the entry is opened.
                        entry.Size = buffer.Length;
                        zipOS.PutNextEntry(entry);
                        // The bytes are written in chunks of GetChunkSize into the currently open
                        // entry.
                        ChunkWriteBytesToStream(buffer, zipOS);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a virtual file path to physical file path, specifically UNC locations.
        /// </summary>
        /// <param name="context">HttpContext of the requesting user.</param>
        /// <param name="filePath">The physical path of the file.</param>
        /// <returns></returns>
        private static String MapPath(HttpContext context, string filePath)
        {
            // The whole path is uppercased, so the returned path is uppercase even when no mapping
            // applies.
            filePath = filePath.ToUpper();
            XmlDocument doc = new XmlDocument();

            // Without DriveMappings.xml in the application root, paths pass through uppercased but
            // otherwise unchanged.
            if (!File.Exists(context.Request.PhysicalApplicationPath + "/DriveMappings.xml"))
                return filePath;

            doc.Load(context.Request.PhysicalApplicationPath + "/DriveMappings.xml");

            // The first character is taken as the drive letter; Substring throws on an empty path.
            string driveLetter = filePath.Substring(0, 1);

            string uncPath = string.Empty;
            // XmlDocument.GetElementById only finds elements whose attribute is declared as type
            // ID in the file's DTD; otherwise it returns null and no mapping is applied. Lookup
            // uses the uppercase letter.
            XmlElement xmlElement = doc.GetElementById(driveLetter);

            if (xmlElement != null)
            {
                if (xmlElement.InnerText != string.Empty)
                {
                    uncPath = xmlElement.InnerText.Trim();
                }
            }

            if (uncPath != string.Empty)
            {
                // Every occurrence of "X:\" is replaced, backslash included, so the mapped text
                // needs a trailing separator. For example, "D:\DOCS\A.PDF" with "\\SRV\SHARE\"
                // becomes "\\SRV\SHARE\DOCS\A.PDF".
                filePath = filePath.Replace(driveLetter + @":\", uncPath);
            }

            return filePath;
        }

        /// <summary>
        /// Writes a document located on the file system to the HttpResponse. 
        /// </summary>
        /// <param name="context">HttpContext of the requesting user.</param>
        /// <param name="pathToFile">The path of the file.</param>
        /// <param name="displayName">The name of the file to be displayed.</param>
        /// <param name="extension">The file extension.</param>
        /// <remarks>If a file cannot be loaded, the browser is redirected to the file location.</remarks>
        public static void WriteFileSystemFileToResponse(HttpContext context, string pathToFile, string displayName, string extension)
        {
            // The mapping runs before the existence check, so a drive path can be served through
            // its UNC equivalent.
            pathToFile = MapPath(context, pathToFile);

            if (File.Exists(pathToFile))
            {
                FileInfo f = new FileInfo(pathToFile);

                context.Response.Buffer = false;
                context.Response.Clear();
                // Content-Length comes from the file size on disk, matching what TransmitFile
                // sends.
                context.Response.AppendHeader("Content-Length", f.Length.ToString());
                context.Response.ContentType = GetMimeType(context, extension);
                // Spaces become underscores because this filename value is not quoted; "Audit
                // Plan.pdf" becomes "Audit_Plan.pdf".
                displayName = displayName.Replace(" ", "_");
                context.Response.AppendHeader("Content-Disposition", "inline; filename=" + displayName);
                // TransmitFile streams the file from disk without loading it into memory.
                context.Response.TransmitFile(pathToFile);
            }
            else
            {
                // When the server cannot see the file, an HTML page points the browser at the path
                // itself.
                context.Response.Clear();
                context.Response.ContentType = "text/html";

                context.Response.Write("<html>");

                // Unless ShowDirectAccessWarning is exactly "true", a zero-delay meta refresh
                // sends the browser to the path straight away.
                if (System.Configuration.ConfigurationManager.AppSettings["ShowDirectAccessWarning"] != "true")
                {
                    context.Response.Write("<head><meta http-equiv=\"refresh\" content=\"0;url=" + HttpUtility.HtmlAttributeEncode(pathToFile) + "\" /></head>");
                }

                context.Response.Write("<body><font face=tahoma size=2>");

                // With the warning on, explanatory text replaces the redirect and the page shows
                // only the link.
                if (System.Configuration.ConfigurationManager.AppSettings["ShowDirectAccessWarning"] == "true")
                {
                    context.Response.Write("<p>The Q-Pulse server does not have direct access to this file.</p>");
                    context.Response.Write("<p>You may wish to contact your system administrator to configure WAN access.</p>");
                    context.Response.Write("<p>If you have access to the appropriate network location you can access it directly using the link below.</p>");
                }
                else
                {
                    context.Response.Write("Loading ");
                }
                context.Response.Write("<a href=\"");
                // The path is attribute-encoded for the href, and the display name is HTML-encoded
                // separately below.
                context.Response.Write(HttpUtility.HtmlAttributeEncode(pathToFile));
                context.Response.Write("\">");
                context.Response.Write(AntiXSS.EncodeHtml(displayName));
                context.Response.Write("</a>");
                context.Response.Write("</font></body></html>");
            }
        }

        /// <summary>
        /// Writes the Attachment Item to the HttpResponse to be rendered by the client.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="attachmentID">The id of the attachment item.</param>
        /// <param name="tblName">The Db Table that contains the file.</param>
        /// <param name="doc">The document.</param>
        public static void WriteEmbeddedFileToResponse(HttpContext context, int attachmentID, string tblName, Document doc = null)
        {
            string query;

            // A Document selects the read-only-aware query; {0} is the table name and {1} the item
            // ID.
            query = doc != null ? String.Format(AttachmentSQLConstants.DocumentAttachmentItemFetchSQL, tblName, attachmentID) : String.Format(AttachmentSQLConstants.AttachmentItemFetchSQL, tblName, attachmentID);

            // Null extension and fileName make the overload below take both values from the
            // fetched row.
            WriteEmbeddedFileToResponse(context, query, null, null, doc);
        }

        /// <summary>
        /// Writes the embedded file to response.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="dataQuery">The data query.</param>
        /// <param name="extension">The extension.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="doc">The document.</param>
        public static void WriteEmbeddedFileToResponse(HttpContext context, string dataQuery, string extension, string fileName, Document doc = null, string password = "")
        {
            // Runs dataQuery and streams the first row's last column to the response. A query
            // without Extension or DisplayFileName columns needs extension and fileName supplied,
            // since those columns are read only when the arguments are empty.
            using (SqlConnection conn = CreateConnection())
            {
                SqlCommand cmd = new SqlCommand(dataQuery, conn);
                conn.Open();

                // SingleRow plus SequentialAccess: the named columns are read in ascending order
                // before the blob, and the blob is then read forward in chunks.
                using (SqlDataReader myDataReader = cmd.ExecuteReader(CommandBehavior.SingleRow | CommandBehavior.SequentialAccess))
                {
                    // If no row matches, nothing is written and the response is left untouched.
                    if (myDataReader.Read())
                    {
                        if (string.IsNullOrEmpty(extension))
                        {
                            extension = myDataReader["Extension"].ToString();
                        }

                        string readOnlyFileExt = string.Empty;
                        if (doc != null)
                        {
                            readOnlyFileExt = myDataReader["ReadOnlyFileExtension"].ToString();
                        }

                        if (string.IsNullOrEmpty(fileName))
                        {
                            fileName = myDataReader["DisplayFileName"].ToString();
                        }

                        // Headers and content are cleared only after a row is found, so everything
                        // written earlier in the request is discarded just before the file goes
                        // out.
                        context.Response.Buffer = false;
                        context.Response.Clear();
                        context.Response.ClearHeaders();
                        context.Response.ClearContent();

                        int lastIdx = myDataReader.FieldCount - 1;
                        if (doc != null)
                        {
                            if (DocumentType.GetDocumentType(doc.DocumentTypeID).OfficePluginTagsEnabled)
                            {
                                // The tagging path loads the whole blob into memory; the untagged
                                // paths stream it straight from the reader.
                                byte[] buffer = (byte[])myDataReader[lastIdx];

                                try
                                {
                                    bool canAdd = AuthorisationManager.Instance.IsAllowed(SecurableCommandID.EditTagInformation, doc);

                                    bool canOverride = AuthorisationManager.Instance.IsAllowed(SecurableCommandID.OverrideTagInformation, doc);

                                    bool readOnly = AuthorisationManager.Instance.IsAllowed(SecurableCommandID.ReadOnlyTagInformation, doc);

                                    bool hasLicenseViewTag = AuthorisationManager.Instance.IsAllowed(SecurableCommandID.ViewTagInformation, doc);

                                    string tagDataPath = DocumentWordTagHelper.SaveDocumentSessionData(doc, false, canAdd, canOverride, readOnly, hasLicenseViewTag);
                                    if (!String.IsNullOrEmpty(readOnlyFileExt) && readOnlyFileExt.ToLowerInvariant() == ".pdf")
                                    {
                                        // Only this path forwards the caller's password to the PDF
                                        // tagger; the zip path always passes an empty string.
                                        buffer = DocumentPDFTagHelper.UpdateTags(buffer, doc, password);
                                    }
                                    else
                                    {
                                        if (DocumentWordTagHelper.IsOfficePluginAttachmentFileType(extension))
                                        {
                                            buffer = DocumentWordTagHelper.UpdateTags(buffer, doc, extension, false, tagDataPath, canAdd,
                                                canOverride, readOnly, hasLicenseViewTag);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // After a tagging failure is published, buffer is still
                                    // written, so the client gets the untagged bytes.
                                    ExceptionManager.Publish(ex);
                                }

                                // The array overload is used here because the bytes may have been
                                // replaced by the tag updaters.
                                WriteBytesToResponse(buffer, context, true, fileName, extension);
                            }
                            else
                            {
                                WriteBytesToResponse(myDataReader, lastIdx, context, true, fileName, extension);
                            }
                        }
                        else
                        {
                            WriteBytesToResponse(myDataReader, lastIdx, context, true, fileName, extension);
                        }

                    }
                }
            }
        }

        private static int GetChunkSize()
        {
            // TryParse sets chunkSize to 0 on failure, so the default is reassigned. For example,
            // "abc" or "0" gives 65536, and "8192" gives 8192.
            int chunkSize = DefaultChunkSize;
            string chunkSizeAppSetting = ConfigurationManager.AppSettings[ChunkSizeKey];
            if (!String.IsNullOrEmpty(chunkSizeAppSetting))
            {
                if (!Int32.TryParse(chunkSizeAppSetting, out chunkSize) || chunkSize <= 0)
                {
                    chunkSize = DefaultChunkSize;
                }
            }

            return chunkSize;
        }
        private static void ChunkWriteBytesToStream(byte[] bytes, Stream stream)
        {
            // For example, 150000 bytes at 65536 per chunk gives two full writes totalling 131072,
            // then one write of 18928. An empty array writes nothing.
            int chunkSize = GetChunkSize();
            byte[] buffer = new byte[chunkSize];
            long bytesWritten = 0;
            for (; bytesWritten + chunkSize <= bytes.Length; bytesWritten += chunkSize)
            {
                Array.Copy(bytes, bytesWritten, buffer, 0, chunkSize);
                // buffer.Length equals chunkSize here, so the whole buffer is written.
                stream.Write(buffer, 0, buffer.Length);
            }
            long remainingBytes = bytes.Length - bytesWritten;
            if (remainingBytes > 0)
            {
                Array.Copy(bytes, bytesWritten, buffer, 0, remainingBytes);
                // Only the first remainingBytes of the reused buffer are written; stale bytes past
                // that point are ignored.
                stream.Write(buffer, 0, (int)remainingBytes);
            }
        }

        /// <summary>
        /// Reads the stream to the end.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="initialLength">Length of the initial.</param>
        /// <returns></returns>
        private static byte[] ReadFully(Stream stream, int initialLength)
        {
            // If we've been passed an unhelpful initial length, just
            // use 32K.
            if (initialLength < 1)
            {
                // The 32K fallback also covers the 0 that Convert.ToInt32 gives for an empty file.
                initialLength = 32768;
            }

            byte[] buffer = new byte[initialLength];
            int read = 0;

            int chunk;
            // Each pass fills the space left in the buffer; Read returning 0 marks the end of the
            // stream.
            while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += chunk;

                // If we've reached the end of our buffer, check to see if there's
                // any more information
                if (read == buffer.Length)
                {
                    // A full buffer may already hold the whole stream, and one probe byte tells
                    // which. With a 10-byte hint and a 10-byte file, the probe returns -1 and the
                    // buffer is returned as is, with no copy.
                    int nextByte = stream.ReadByte();

                    // End of stream? If so, we're done
                    if (nextByte == -1)
                    {
                        return buffer;
                    }

                    // Nope. Resize the buffer, put in the byte we've just
                    // read, and continue
                    byte[] newBuffer = new byte[buffer.Length * 2];
                    // The buffer doubles in size; the probe byte goes at index read so no data is
                    // lost.
                    Array.Copy(buffer, newBuffer, buffer.Length);
                    newBuffer[read] = (byte)nextByte;
                    buffer = newBuffer;
                    read++;
                }
            }
            // Buffer is now too big. Shrink it.
            byte[] ret = new byte[read];
            Array.Copy(buffer, ret, read);
            return ret;
        }

        /// <summary>
        /// Writes the bytes to response.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="context">The context.</param>
        /// <param name="inline">if set to <c>true</c> [inline].</param>
        /// <param name="filename">The filename.</param>
        /// <param name="ext">The ext.</param>
        private static void WriteBytesToResponse(SqlDataReader reader, int columnIndex, HttpContext context, Boolean inline, string filename, string ext)
        {
            context.Response.ContentType = GetMimeType(context, ext);
            // The filename is quoted, and inline asks the browser to display the file instead of
            // saving it.
            context.Response.AddHeader("Content-Disposition", string.Format("{0}; filename=\"{1}\"", inline ? "inline" : "attachment", filename));

            // The number of bytes to read/write at a time
            int chunkSize = GetChunkSize();
            byte[] buffer = new byte[chunkSize];
            long bytesWritten = 0;
            long bytesRead;

            // The reader is opened with SequentialAccess, so offsets must only move forward;
            // bytesWritten advances by one chunk per pass. The loop ends at the first short read.
            // For a 100000-byte blob with 65536-byte chunks, one full chunk is written and the
            // second read returns 34464.
            while ((bytesRead = reader.GetBytes(columnIndex, bytesWritten, buffer, 0, chunkSize)) == chunkSize)
            {
                // Writing the whole buffer is correct here only because the read filled it
                // completely.
                context.Response.BinaryWrite(buffer);
                bytesWritten += chunkSize;
            }

            // A blob that is an exact multiple of chunkSize ends with a read of 0, producing an
            // empty final write.
            byte[] remainingBytes = new byte[bytesRead];
            Array.Copy(buffer, 0, remainingBytes, 0, bytesRead);
            context.Response.BinaryWrite(remainingBytes);
        }
        /// <summary>
        /// Same chunk split as ChunkWriteBytesToStream. The tail gets its own array because
        /// BinaryWrite writes the entire array it is given.
        /// </summary>
        private static void WriteBytesToResponse(byte[] bytes, HttpContext context, Boolean inline, string filename, string ext)
        {
            context.Response.ContentType = GetMimeType(context, ext);
            context.Response.AddHeader("Content-Disposition",
                string.Format("{0}; filename=\"{1}\"", inline ? "inline" : "attachment", filename));

            int chunkSize = GetChunkSize();
            byte[] buffer = new byte[chunkSize];
            long bytesWritten = 0;
            for (; bytesWritten + chunkSize <= bytes.Length; bytesWritten += chunkSize)
            {
                Array.Copy(bytes, bytesWritten, buffer, 0, chunkSize);
                context.Response.BinaryWrite(buffer);
            }
            long remainingBytes = bytes.Length - bytesWritten;
            if (remainingBytes > 0)
            {
                byte[] bytesToWrite = new byte[remainingBytes];
                Array.Copy(bytes, bytesWritten, bytesToWrite, 0, remainingBytes);
                context.Response.BinaryWrite(bytesToWrite);
            }

        }

        /// <summary>
        /// Gets the MIME type given a file extension.
        /// </summary>
        /// <param name="context">HttpContext of the requesting user.</param>
        /// <param name="fileExtension">The file extension.</param>
        /// <returns></returns>
        private static string GetMimeType(HttpContext context, string fileExtension)
        {
            // A null or empty extension maps to "application/x-unknown" without touching the
            // cache.
            if (string.IsNullOrEmpty(fileExtension))
            {
                return "application/x-unknown";
            }

            // Only dotted extensions are lowercased, and every dot is removed. ".PDF" becomes
            // "pdf", while "PDF" is looked up as given and misses the lowercase keys.
            if (fileExtension.StartsWith(@"."))
            {
                fileExtension = fileExtension.ToLower().Replace(".", "").Trim();
            }

            // The table is shared through the application cache, so it is built once and reused
            // across requests until the cache drops it.
            Hashtable mimeMap = (Hashtable)context.Cache["MimeMap"];

            if (mimeMap == null)
            {
                mimeMap = new Hashtable();

                mimeMap.Add("gif", "image/gif");
                mimeMap.Add("jpg", "image/jpeg");
                mimeMap.Add("jpeg", "image/jpeg");
                mimeMap.Add("jpe", "image/jpeg");
                mimeMap.Add("tif", "image/tiff");
                mimeMap.Add("tiff", "image/tiff");

                mimeMap.Add("doc", "application/msword");
                mimeMap.Add("docx", "application/msword");
                mimeMap.Add("rtf", "application/rtf");
                mimeMap.Add("xls", "application/x-excel");
                mimeMap.Add("xlsx", "application/x-excel");
                mimeMap.Add("ppt", "application/ms-powerpoint");
                mimeMap.Add("pptx", "application/ms-powerpoint");

                mimeMap.Add("pdf", "application/pdf");
                mimeMap.Add("zip", "application/zip");
                mimeMap.Add("bin", "application/octet-stream");
                mimeMap.Add("exe", "application/octet-stream");
                mimeMap.Add("class", "application/octet-stream");
                mimeMap.Add("dll", "application/octet-stream");
                mimeMap.Add("ps", "application/postscript");
                mimeMap.Add("rdf", "application/rdf+xml");
                mimeMap.Add("js", "application/x-javascript");
                mimeMap.Add("swf", "application/x-shockwave-flash");
                mimeMap.Add("crt", "application/x-x509-ca-cert");
                mimeMap.Add("xhtml", "application/xhtml+xml");
                mimeMap.Add("xht", "application/xhtml+xml");
                mimeMap.Add("xml", "application/xml");
                mimeMap.Add("xsl", "application/xml");
                mimeMap.Add("dtd", "application/xml-dtd");
                mimeMap.Add("xslt", "application/xslt+xml");

                mimeMap.Add("au", "audio/basic");
                mimeMap.Add("snd", "audio/basic");
                mimeMap.Add("mid", "audio/midi");
                mimeMap.Add("midi", "audio/midi");
                mimeMap.Add("mpga", "audio/mpeg");
                mimeMap.Add("mp2", "audio/mpeg");
                mimeMap.Add("mp3", "audio/mpeg");
                mimeMap.Add("aiff", "audio/x-aiff");
                mimeMap.Add("aif", "audio/x-aiff");
                mimeMap.Add("aifc", "audio/x-aiff");
                mimeMap.Add("m3u", "audio/x-mpegurl");
                mimeMap.Add("ram", "audio/x-pn-realaudio");
                mimeMap.Add("rm", "audio/x-pn-realaudio");
                mimeMap.Add("rpm", "audio/x-pn-realaudio-plugin");
                mimeMap.Add("ra", "audio/x-realaudio");
                mimeMap.Add("wav", "audio/x-wav");

                mimeMap.Add("bmp", "image/bmp");
                mimeMap.Add("png", "image/png");
                mimeMap.Add("ico", "image/x-icon");

                mimeMap.Add("css", "text/css");
                mimeMap.Add("shtml", "text/html");
                mimeMap.Add("html", "text/html");
                mimeMap.Add("htm", "text/html");
                mimeMap.Add("asc", "text/plain");
                mimeMap.Add("txt", "text/plain");

                mimeMap.Add("mpeg", "video/mpeg");
                mimeMap.Add("mpg", "video/mpeg");
                mimeMap.Add("mpe", "video/mpeg");
                mimeMap.Add("qt", "video/quicktime");
                mimeMap.Add("mov", "video/quicktime");
                mimeMap.Add("avi", "video/x-msvideo");

                // Insert adds the entry with no expiry, and a concurrent request may rebuild and
                // reinsert the same table.
                context.Cache.Insert("MimeMap", mimeMap);
            }

            // Hashtable keys are case-sensitive here, so only lowercase extensions match; anything
            // unlisted gets "application/x-unknown".
            if (mimeMap.ContainsKey(fileExtension))
            {
                return mimeMap[fileExtension].ToString();
            }
            else
            {
                return "application/x-unknown";
            }
        }
    }
}
