/*
 * Serves attachment uploads, replacements and downloads over HTTP for documents, audits,
 * nonconformances, occurrences, incidents, report type images and the custom branding image.
 * ProcessRequest reads the Operation, Token, ObjectType and ObjectID headers and opens a
 * ServiceSession and a performance counter for the chosen operation. It then dispatches on
 * ObjectType to a per-type Add, Update or Download method. Each of those methods loads the
 * business object, and uploads go through AddAttachment or type-specific code that embeds the
 * posted bytes and saves. Downloads go through DownloadAttachment, SendSingleAttachment or
 * DownloadCoreAttachment, which stream one item, redirect, or write a zip when an attachment has
 * several items.
 */
using System;
using System.Web;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web.Services;
using IxteLin.Core.Sessions;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Documents;
using IxteLin.Core.Utils;
using OblaVo.Bacchus.BusinessObjects.Audits;
using OblaVo.Bacchus.BusinessObjects.Incidents;
using System.IO;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using AuditBo = OblaVo.Bacchus.BusinessObjects.Audits.Audit;
using DocumentBo = OblaVo.Bacchus.BusinessObjects.Documents.Document;
using IncidentBo = OblaVo.Bacchus.BusinessObjects.Incidents.Incident;
using OccurrenceBo = OblaVo.Bacchus.BusinessObjects.Occurrences.Occurrence;

namespace IxteLin.Services
{
    /// <summary>
    /// This service demonstrates consuming attachments through a client
    /// </summary>
    [WebService(Namespace = "http://www.vendor.example/IxteLin/v1.2/")]
    public class Attachment : IHttpHandler
    {
        #region IHttpHandler Members

        /// <summary>
        /// Processes all HTTP requests for attachments.
        /// </summary>
        /// <param name="context">The context of the http request.</param>
        public void ProcessRequest(HttpContext context)
        {
            // Global.Init runs before any header is read or any session is opened, so everything
            // below can rely on it.
            Global.Init();

            // Get parameters from the header
            string operation = context.Request.Headers["Operation"];
            // The four required headers are checked in a fixed order, so a request missing several
            // of them is reported only for the first one found missing.
            if (string.IsNullOrEmpty(operation))
                Global.Throw("Operation not specified", HttpStatusCode.BadRequest, context);
            // The token is not checked here beyond being non-empty; it is handed to ServiceSession
            // inside each operation branch.
            string token = context.Request.Headers["Token"];
            if (string.IsNullOrEmpty(token))
                Global.Throw("Token not specified", HttpStatusCode.BadRequest, context);
            string objType = context.Request.Headers["ObjectType"];
            if (string.IsNullOrEmpty(objType))
                Global.Throw("ObjectType not specified", HttpStatusCode.BadRequest, context);
            // ObjectID must parse as an int; a non-numeric value is reported the same way as a
            // missing one.
            int objID;
            if (!int.TryParse(context.Request.Headers["ObjectID"], out objID))
                Global.Throw("ObjectID not specified", HttpStatusCode.BadRequest, context);
            // AttachmentFileName is optional and is used only when downloading a Document, to pick
            // one item out of several.
            string attachmentFileName = context.Request.Headers["AttachmentFileName"];

            // Only FaultException carrying a ServiceFault is caught below and turned into a 400
            // with the fault's message; any other exception type leaves this method unhandled.
            try
            {
                // Both variables are declared outside the switch but assigned in each case's using
                // statements, so the session and counter are disposed when control leaves that
                // case's block.
                ServiceSession session = null;
                PerformanceCounterHelper counter = null;
                switch (operation)
                {
                    // Update replaces the bytes of an existing item; it supports Document only and
                    // needs exactly one posted file.
                    case "Update":
                        using (session = new ServiceSession(token))
                        using (counter = new PerformanceCounterHelper("Attachment.Update", EnumPerformanceCounterType.AttachmentProcess))
                        {
                            if (context.Request.Files.Count != 1)
                                Global.Throw("You must post a single attachment file.", HttpStatusCode.BadRequest, context);

                            // A missing or non-numeric AttItemID leaves attItemId at 0, so the <=
                            // 0 check below covers missing, malformed and non-positive values
                            // alike.
                            int attItemId;
                            int.TryParse(context.Request.Headers["AttItemID"], out attItemId);
                            if (attItemId <= 0)
                                Global.Throw("Requested AttItemID is not valid.", HttpStatusCode.BadRequest, context);

                            // For documents, objID is passed as the revision id that
                            // UpdateAttachment loads.
                            if (objType == "Document")
                                UpdateAttachment(objID, attItemId, context);
                            else
                                Global.Throw("Requested ObjectType not supported.", HttpStatusCode.BadRequest, context);
                            // The break sits inside the using block, so disposal of the counter
                            // and session happens as control leaves the switch.
                            break;
                        }
                    // Upload adds a new embedded file; the single-file rule matches Update.
                    case "Upload":
                        using (session = new ServiceSession(token))
                        using (counter = new PerformanceCounterHelper("Attachment.Upload", EnumPerformanceCounterType.AttachmentProcess))
                        {
                            if (context.Request.Files == null)
                                Global.Throw("No files were posted", HttpStatusCode.BadRequest, context);
                            if (context.Request.Files.Count != 1)
                                Global.Throw("You must post a single attachment file.", HttpStatusCode.BadRequest, context);

                            // Content type is set before dispatch, so any text the branch writes,
                            // including "Success", goes out as plain text.
                            context.Response.ContentType = "text/plain";
                            switch (objType)
                            {
                                // Only the Occurrence and Incident branches write "Success" here;
                                // the Audit, NonConformance and Document branches write no body of
                                // their own on success.
                                case "Occurrence":
                                    AddOccurrenceAttachment(objID, context.Request.Files[0], context);
                                    context.Response.Write("Success");
                                    break;
                                case "Incident":
                                    AddIncidentAttachment(objID, context.Request.Files[0], context);
                                    context.Response.Write("Success");
                                    break;
                                case "Audit":
                                    AddAuditAttachment(objID, context.Request.Files[0], context);
                                    break;
                                case "NonConformance":
                                    AddNonConformanceAttachment(objID, context.Request.Files[0], context);
                                    break;
                                case "Document":
                                    AddDocumentAttachment(objID, context.Request.Files[0], context);
                                    break;
                                default:
                                    Global.Throw("Requested ObjectType not supported.", HttpStatusCode.BadRequest, context);
                                    break;
                            }
                            break;
                        }
                    // Download streams, redirects to or zips an existing attachment, depending on
                    // its items.
                    case "Download":
                        using (session = new ServiceSession(token))
                        using (counter = new PerformanceCounterHelper("Attachment.Download", EnumPerformanceCounterType.AttachmentProcess))
                        {
                            // When parsing fails attachmentID stays 0. That is allowed only for
                            // Document, which can select by file name or return everything, and
                            // ReportType, which has one image per type.
                            int attachmentID;
                            if (!int.TryParse(context.Request.Headers["AttachmentID"], out attachmentID))
                            {
                                // CustomBranding is not exempt here, so it still needs a numeric
                                // AttachmentID header even though its branch ignores the value.
                                if (objType != "Document" && objType != "ReportType")
                                    Global.Throw("AttachmentID not specified", HttpStatusCode.BadRequest, context);
                            }
                            switch (objType)
                            {
                                // Occurrence and Incident go to the occurrence-based loaders;
                                // Audit, NonConformance and Document go to the loaders that share
                                // DownloadAttachment.
                                case "Occurrence":
                                    DownloadOccurrenceAttachment(context, objID, attachmentID);
                                    break;
                                case "Incident":
                                    DownloadIncidentAttachment(context, objID, attachmentID);
                                    break;
                                case "Audit":
                                    DownloadAuditAttachment(context, objID, attachmentID);
                                    break;
                                case "NonConformance":
                                    DownloadNonConformanceAttachment(context, objID, attachmentID);
                                    break;
                                case "Document":
                                    // Only this branch passes the optional file name header on.
                                    DownloadDocumentAttachment(context, objID, attachmentID, attachmentFileName);
                                    break;
                                case "ReportType":
                                    DownloadReportTypeImage(context, objID);
                                    break;
                                // CustomBranding uses neither objID nor attachmentID; it fetches
                                // one global image.
                                case "CustomBranding":
                                    DownloadCustomBrandingImage(context);
                                    break;
                                default:
                                    Global.Throw(string.Format("Requested operation not supported for {0}.", objType), HttpStatusCode.BadRequest, context);
                                    break;
                            }
                            break;
                        }
                    // Any Operation value other than Update, Upload or Download falls here; the
                    // comparison is case-sensitive.
                    default:
                        Global.Throw("Invalid Operation", HttpStatusCode.BadRequest, context);
                        break;
                }
            }
            catch (FaultException<IxteLin.Contracts.Fault.ServiceFault> faultException)
            {
                // Converts service faults raised by the session or business objects into a 400
                // response carrying the fault's own message text.
                Global.Throw(faultException.Detail.Message, HttpStatusCode.BadRequest, context);
            }
        }

        /// <summary>
        /// Stream an attachment from the attachment collection to the response.
        /// </summary>
        /// <param name="context">The context of the http request.</param>
        /// <param name="objName">The name of the object.</param>
        /// <param name="busObj">The object being retrieved.</param>
        /// <param name="attachments">The attachment collection.</param>
        /// <param name="attachmentID">The attachment to retrieve.</param>
        private static void DownloadAttachment(HttpContext context, string objName, BacchusBusinessBase busObj, AttachmentsCollection attachments, int attachmentID)
        {
            // Passing String.Empty as the file name means no name filter, so for a document this
            // overload falls through to the single-item or zip paths.
            DownloadAttachment(context, objName, busObj, attachments, attachmentID, String.Empty);
        }

        /// <summary>
        /// Stream an attachment from the attachment collection to the response.
        /// </summary>
        /// <param name="context">The context of the http request.</param>
        /// <param name="objName">The name of the object.</param>
        /// <param name="busObj">The object being retrieved.</param>
        /// <param name="attachments">The attachment collection.</param>
        /// <param name="attachmentID">The attachment to retrieve.</param>
        private static void DownloadAttachment(HttpContext context, string objName, 
            BacchusBusinessBase busObj, AttachmentsCollection attachments, int attachmentID, string attachmentFileName)
        {
            // Documents take their own path: they read the document's single DocumentAttachment
            // and ignore both the attachments collection and attachmentID. This is why
            // DownloadDocumentAttachment can pass null for the collection.
            if (objName == "Document")
            {
                var document = (DocumentBo)busObj;
                var docAttachment = document.DocumentAttachment;

                //handle use case if doc att attachment items count is 1, will use it as normal.
                //also handle specific attachment item name when it's supplied.
                //when att attachmentitems count = 1, download the file normally.
                //when att file name is supplied, search attachmentitems for it and throw http 404 exception if not found.
                //when none of the above, all attachment items will be zipped in response.
                if (docAttachment.AttachmentItems.Count == 1)
                {
                    // With exactly one item, any requested file name is ignored and that item is
                    // sent.
                    AttachmentItem ai = docAttachment.AttachmentItems[0];
                    SendSingleAttachment(context, ai, document);
                }
                else if (!String.IsNullOrEmpty(attachmentFileName))
                {
                    // The name match is exact and case-sensitive against DisplayFileName.
                    // SingleOrDefault throws InvalidOperationException if two items share that
                    // name, and that exception is not a FaultException, so ProcessRequest does not
                    // catch it.
                    AttachmentItem ai = docAttachment.AttachmentItems.Cast<AttachmentItem>().SingleOrDefault(p => p.DisplayFileName == attachmentFileName);
                    if (ai == null)
                    {
                        // A name that matches no item is reported as 404 with the ObjectNotFound
                        // fault code.
                        Global.Throw(String.Format("The supplied attachment item name '{0}' does not exist within document attachment", attachmentFileName),
                            HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
                    }
                    // The document is passed along so the embedded-file writer receives it for
                    // RevisionAttachmentItem rows.
                    SendSingleAttachment(context, ai, document);
                }
                else
                {
                    // With zero items or several and no name given, the whole attachment is
                    // written as one zip using the RevisionAttachmentItem table.
                    AttachmentHelper.WriteAttachmentAsZipToResponse(context, docAttachment, "RevisionAttachmentItem", document);
                }

                // The return keeps the document case from reaching the collection checks below,
                // which would dereference the null collection.
                return;
            }
            
            // An empty collection is reported as 404 before searching, so the message names the
            // object rather than the attachment.
            if (attachments.Count == 0)
            {
                Global.Throw(String.Format("This {0} has no Attachments", objName), HttpStatusCode.NotFound, context,
                    IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
            }

            OblaVo.Bacchus.BusinessObjects.Common.Attachment attachment = null;
            // Linear search for the first attachment whose ID equals attachmentID; later
            // duplicates are never reached.
            foreach (OblaVo.Bacchus.BusinessObjects.Common.Attachment atp in attachments)
            {
                if (atp.ID == attachmentID)
                {
                    attachment = atp;
                    break;
                }
            }
            if (attachment == null)
            {
                // NonConformance downloads arrive with objName "Incident", so the message maps
                // that name back to NonConformance for the caller.
                Global.Throw(String.Format("This {0} does not contain the requested attachment.", objName == "Incident" ? "NonConformance":objName),
                    HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
            }

            AttachmentItem attIt;
            // A single item is sent directly. Otherwise the attachment is zipped using the table
            // name built from objName, for example "Audit" gives "AuditAttachmentItem" and
            // "Incident" gives "IncidentAttachmentItem".
            if (attachment.AttachmentItems.Count == 1)
            {
                attIt = attachment.AttachmentItems[0];
            }
            else
            {
                AttachmentHelper.WriteAttachmentAsZipToResponse(context, attachment, String.Format("{0}AttachmentItem", objName));
                return;
            }

            // No document is passed here, so the doc parameter stays null for non-document items.
            SendSingleAttachment(context, attIt);
        }

        /// <summary>
        /// Writes single attachment item to response.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="ai"></param>
        private static void SendSingleAttachment(HttpContext context,
            AttachmentItem ai, DocumentBo doc = null)
        {
            // URL items are never streamed from storage; the client is either shown a link or
            // redirected.
            if (ai.IsURL)
            {
                if (ai.AbsolutePath.IndexOf("ftp://") == 0)
                {
                    // The path is attribute-encoded for the href and HTML-encoded for the visible
                    // text, so characters such as quotes or angle brackets in the stored path
                    // cannot break out of the markup.
                    context.Response.Write("<html><a href=\"" + HttpUtility.HtmlAttributeEncode(ai.AbsolutePath) + "\">Login to: " + context.Server.HtmlEncode(ai.AbsolutePath) + "</a></html>");
                    context.Response.End();
                }
                else
                {
                    context.Response.Redirect(ai.AbsolutePath);
                }
            }
            else if (ai.IsEmbedded)
            {
                // The embedded-row table is chosen by the item's runtime type, and only document
                // items pass the doc argument. An embedded item of any other type matches none of
                // these tests and nothing is written.
                if (ai is DocumentAttachmentItem)
                    AttachmentHelper.WriteEmbeddedFileToResponse(context, ai.ID, "RevisionAttachmentItem", doc);
                else if (ai is AuditAttachmentItem)
                    AttachmentHelper.WriteEmbeddedFileToResponse(context, ai.ID, "AuditAttachmentItem");
                else if (ai is IncidentAttachmentItem)
                    AttachmentHelper.WriteEmbeddedFileToResponse(context, ai.ID, "IncidentAttachmentItem");
            }
            else
                AttachmentHelper.WriteFileSystemFileToResponse(context, ai.AbsolutePath, ai.DisplayFileName, ai.Extension);
        }

        /// <summary>
        /// Embeds the data from a nonconformance attachment to the Response.
        /// </summary>
        /// <param name="context">The context of the http request.</param>
        /// <param name="objectID">The nonconformane's ID.</param>
        private void DownloadNonConformanceAttachment(HttpContext context, int objectID, int attID)
        {
            // The incident is loaded from the Incidents namespace and treated as a nonconformance,
            // unlike DownloadIncidentAttachment, which loads an occurrence incident.
            var incident = IncidentBo.GetIncident(objectID);

            // A negative ID on the loaded object is how these loaders detect that no matching row
            // exists.
            if (incident.ID < 0)
            {
                Global.Throw("Non conformance not found in database.", HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
            }

            // The "Incident" name selects the IncidentAttachmentItem table when several items are
            // zipped.
            DownloadAttachment(context, "Incident", incident, incident.IncidentAttachmentsCollection, attID);
        }

        /// <summary>
        /// Embeds the data from an audit attachment to the Response.
        /// </summary>
        /// <param name="context">The context of the http request.</param>
        /// <param name="objectID">The audit's ID.</param>
        private void DownloadAuditAttachment(HttpContext context, int objectID, int attID)
        {
            // Same load-then-check pattern as the nonconformance loader, using the audit's own
            // attachment collection.
            var audit = AuditBo.GetAudit(objectID);

            if (audit.ID < 0)
            {
                Global.Throw("Audit not found in database.", HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
            }

            DownloadAttachment(context, "Audit", audit, audit.AuditAttachmentsCollection, attID);
        }

        /// <summary>
        /// Embeds the data from a document attachment to the Response.
        /// </summary>
        /// <param name="context">The context of the http request.</param>
        /// <param name="objectID">The document's ID.</param>
        private void DownloadDocumentAttachment(HttpContext context, int objectID, int attID, string attachmentFileName)
        {
            // attID is passed on but unused for documents, because DownloadAttachment selects by
            // file name or item count instead.
            var document = DocumentBo.GetDocument(objectID);

            if (document.ID < 0)
            {
                Global.Throw("Document not found in database.", HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
            }

            DownloadAttachment(context, "Document", document, null, attID, attachmentFileName);
        }


        private void DownloadReportTypeImage(HttpContext context, int reportTypeID)
        {
            // Report types hold at most one image, so only the type ID is needed and no attachment
            // ID is read.
            var reportType = OblaVo.Bacchus.BusinessObjects.Occurrences.ReportType.GetReportType(reportTypeID);

            if (reportType.ID < 0)
            {
                Global.Throw(WebServicesResource.SReportTypeNotFound, HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
            }
            // A report type that exists but has no image file name is a separate 404 from a
            // missing report type.
            if (String.IsNullOrEmpty(reportType.ImageFileName))
            {
                Global.Throw(WebServicesResource.SReportTypeImageNotFound, HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
            }

            // The extension comes from the stored file name, for example "logo.png" gives ".png",
            // and is passed to the writer alongside the name.
            string extension = Path.GetExtension(reportType.ImageFileName);
            // The fetch query is a format string with the integer ID inserted; reportTypeID comes
            // from int.TryParse, so only digits and a sign can appear there.
            string sql = string.Format(AttachmentSQLConstants.ReportTypeImageFetchSQL, reportTypeID);
            AttachmentHelper.WriteEmbeddedFileToResponse(context, sql, extension, reportType.ImageFileName, null, String.Empty);
        }


        private void DownloadCustomBrandingImage(HttpContext context)
        {
            // The branding record is loaded with no ID and no existence check, unlike the other
            // loaders.
            var cBranding = OblaVo.Bacchus.BusinessObjects.Core.CustomBranding.GetCustomBranding();

            // Path.GetExtension returns null for a null name and an empty string for a name
            // without an extension; either value is passed to the writer as is.
            string extension = Path.GetExtension(cBranding.ImageFileName);
            AttachmentHelper.WriteEmbeddedFileToResponse(context, AttachmentSQLConstants.CustomBrandingImageFetchSQL, extension, cBranding.ImageFileName, null, String.Empty);
        }

        /// <summary>
        /// Embeds the data from an occurrence attachment to the Response.
        /// </summary>
        /// <param name="context">The context of the http request.</param>
        /// <param name="objectID">The occurrence's ID.</param>
        private void DownloadOccurrenceAttachment(HttpContext context, int objectID, int attID)
        {
            // The occurrence is not checked for a negative ID here; only an empty attachment list
            // is reported.
            var oci = OccurrenceBo.GetOccurrence(objectID);
            if (oci.Attachments.Count == 0)
            {
                Global.Throw("This occurrence has no Attachments", HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
            }

            // Occurrence attachments use the Core business object types, so they go through
            // DownloadCoreAttachment rather than DownloadAttachment.
            DownloadCoreAttachment(context, "Occurrence", "OccurrenceAttachmentItem", oci.Attachments, objectID, attID);
        }



        /// <summary>
        /// Embeds the data from an incident attachment to the Response.
        /// </summary>
        /// <param name="context">The context of the http request.</param>
        /// <param name="objectID">The incident's ID.</param>
        private void DownloadIncidentAttachment(HttpContext context, int objectID, int attID)
        {
            // This is the occurrence-side incident, distinct from the Incidents-namespace object
            // used for nonconformances.
            var incident = OccurrenceIncident.GetOccurrenceIncident(objectID);
            if (incident.Attachments.Count == 0)
            {
                Global.Throw("This Incident has no Attachments", HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
            }

            // The table name OccurrenceIncidentAttachmentItem is used for both zipping and
            // embedded single-item reads.
            DownloadCoreAttachment(context, "Incident", "OccurrenceIncidentAttachmentItem", incident.Attachments, objectID, attID);
        }

        /// <summary>
        /// Embeds the data from an attachment item to the Response.
        /// </summary>
        /// <param name="context">The context of the http request.</param>
        /// <param name="objName">The name of the object.</param>
        /// <param name="attachments">The collection of attachments to embed.</param>
        private void DownloadCoreAttachment(HttpContext context, string objName, string attItemTableName,
            OblaVo.Bacchus.BusinessObjects.Core.AttachmentsCollection attachments, int objectID, int attID)
        {
            // Mirrors DownloadAttachment for the Core attachment types, taking the item table name
            // from the caller instead of deriving it from objName.
            OblaVo.Bacchus.BusinessObjects.Core.Attachment attToDwnload = null;

            // The first attachment whose ID equals attID wins; an attID of 0 from a missing header
            // matches only if an attachment really has ID 0.
            foreach (OblaVo.Bacchus.BusinessObjects.Core.Attachment att in attachments)
            {
                if (att.ID == attID)
                {
                    attToDwnload = att;
                    break;
                }
            }

            if (attToDwnload == null)
            {
                Global.Throw(String.Format("This {0} does not contain the requested attachment", objName), HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
            }

            OblaVo.Bacchus.BusinessObjects.Core.AttachmentItem attItem;
            // Zero items or several items both take the zip path; only exactly one is sent inline.
            if (attToDwnload.AttachmentItems.Count == 1)
            {
                attItem = attToDwnload.AttachmentItems[0];
            }
            else
            {
                AttachmentHelper.WriteAttachmentAsZipToResponse(context, attToDwnload, attItemTableName);
                return;
            }

            if (attItem.IsURL)
            {
                if (attItem.AbsolutePath.IndexOf("ftp://") == 0)
                {
                    context.Response.Write("<html><a href=\"" + HttpUtility.HtmlAttributeEncode(attItem.AbsolutePath) + "\">Login to: " + context.Server.HtmlEncode(attItem.AbsolutePath) + "</a></html>");
                    context.Response.End();
                }
                else
                {
                    context.Response.Redirect(attItem.AbsolutePath);
                }
            }
            else if (attItem.IsEmbedded)
            {
                // Unlike SendSingleAttachment, the table here comes from the caller, so every
                // embedded Core item is read from that table whatever its runtime type.
                AttachmentHelper.WriteEmbeddedFileToResponse(context, attItem.ID, attItemTableName);
            }
            else
            {
                AttachmentHelper.WriteFileSystemFileToResponse(context, attItem.AbsolutePath, attItem.DisplayFileName, attItem.Extension);
            }
        }

        /// <summary>
        /// Upload an attachment for a document.
        /// </summary>
        /// <param name="id">The document's ID.</param>
        /// <param name="file">The file to upload.</param>
        /// <param name="context">The context of the http request.</param>
        private static void AddDocumentAttachment(int id, HttpPostedFile file, HttpContext context)
        {
            // An object that still reports IsNew after loading is treated as not found, along with
            // a negative ID.
            var document = DocumentBo.GetDocument(id);
            if (document.ID < 0 || document.IsNew)
            {
                Global.Throw("Document not found in database.", HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
            }

            // Documents reuse their one existing DocumentAttachment instead of adding a new
            // attachment. The upload therefore appends an item to it and AddAttachment overwrites
            // its Name with the uploaded file name.
            AddAttachment(id, file, document, document.DocumentAttachment, context);
        }

        /// <summary>
        /// Upload an attachment for a nonconformance.
        /// </summary>
        /// <param name="id">The nonconformance's ID.</param>
        /// <param name="file">The file to upload.</param>
        /// <param name="context">The context of the http request.</param>
        private static void AddNonConformanceAttachment(int id, HttpPostedFile file, HttpContext context)
        {
            var incident = IncidentBo.GetIncident(id);
            if (incident.ID < 0 || incident.IsNew)
            {
                Global.Throw("Non conformance not found in database.", HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
            }

            // AddNewAttachment creates the attachment inside the incident's collection, so saving
            // the incident below persists it.
            AddAttachment(id, file, incident, incident.IncidentAttachmentsCollection.AddNewAttachment(), context);
        }

        /// <summary>
        /// Upload an attachment for an audit.
        /// </summary>
        /// <param name="id">The audit's ID.</param>
        /// <param name="file">The file to upload.</param>
        /// <param name="context">The context of the http request.</param>
        private static void AddAuditAttachment(int id, HttpPostedFile file, HttpContext context)
        {
            var audit = AuditBo.GetAudit(id);
            if (audit.ID < 0 || audit.IsNew)
            {
                Global.Throw("Audit not found in database.", HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
            }

            // Same pattern as nonconformances: a new attachment is added to the audit's collection
            // before AddAttachment fills it in.
            AddAttachment(id, file, audit, audit.AuditAttachmentsCollection.AddNewAttachment(), context);
        }

        #region Helper functions

        /// <summary>
        /// Add an attachment to an attachment collection.
        /// </summary>
        /// <param name="id">The business object's ID.</param>
        /// <param name="file">The file being uploaded.</param>
        /// <param name="busObj">The business object being uploaded to.</param>
        /// <param name="attachments">The attachments associated with the object.</param>
        /// <param name="context">The context of the http request.</param>
        private static void AddAttachment(int id, HttpPostedFile file, BacchusBusinessBase busObj, OblaVo.Bacchus.BusinessObjects.Common.Attachment attachment, HttpContext context)
        {
            // A null file or a zero-length upload returns silently with nothing saved. For audits
            // and nonconformances the attachment just added to the collection is then left
            // unsaved.
            if (file != null)
            {
                // Only the part after the last backslash is kept, so a client path such as
                // "C:\\docs\\report.pdf" is stored as "report.pdf".
                string sFilename = ProcessFileName(file.FileName);
                int contentLength = file.ContentLength;
                if (contentLength <= 0) return;
                // The whole posted stream is read into memory before any metadata is touched.
                byte[] tmpBuffer = file.InputStream.ToByteArray();

                // BeginUpdate and EndUpdate bracket the metadata and data changes on the
                // attachment, and every change is made before Save is called.
                attachment.BeginUpdate();
                #region Metadata 
                attachment.Name = sFilename;
                // SystemManagedEmbed together with IsEmbedded means downloads read the bytes back
                // from the database row, not from a file path or URL.
                attachment.StorageType = FileStorageType.SystemManagedEmbed;
                
                var tempAttachment = attachment.AttachmentItems.AddNewAttachmentItem();
                // The new item is flagged as the index item and records the uploaded name as both
                // source and display name.
                tempAttachment.IsIndex = true;
                tempAttachment.SourceLocation = sFilename;
                tempAttachment.DisplayFileName = sFilename;
                tempAttachment.IsEmbedded = true;
                tempAttachment.FileSize = contentLength;
                #endregion

                #region Filedata 
                tempAttachment.FileData = tmpBuffer;
                #endregion
                attachment.EndUpdate();

                // Broken rules are read from the object Save returns, not from busObj, and
                // reported as a 400 with the collection's text.
                var retObj = busObj.Save();
                if (retObj.BrokenRulesCollection.Count > 0)
                {
                    Global.Throw(retObj.BrokenRulesCollection.ToString(), HttpStatusCode.BadRequest, context);
                }
            }

            
        }

        /// <summary>
        /// Upload an attachment to an occurrence.
        /// </summary>
        /// <param name="occID">The id of the occurrence.</param>
        /// <param name="file">The file to upload.</param>
        /// <param name="context">The context of the http request.</param>
        private static void AddOccurrenceAttachment(int occID, HttpPostedFile file, HttpContext context)
        {
            if (file != null)
            {
                string sFilename = ProcessFileName(file.FileName);
                int contentLength = file.ContentLength;
                // The length is checked before the occurrence is loaded, so an empty upload skips
                // the database read entirely.
                if (contentLength <= 0) return;

                var occurrence = OccurrenceBo.GetOccurrence(occID);
                // A negative ID or IsNew object is reported as 404 before any attachment is added
                // to it.
                if (occurrence.ID < 0 || occurrence.IsNew)
                {
                    Global.Throw("Occurrence not found in database.", HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
                }
                var att = occurrence.Attachments.AddNewAttachment();
                att.Name = sFilename;
                // This uses the Core FileStorageType, matching the Core attachment types that
                // occurrences carry.
                att.StorageType = OblaVo.Bacchus.BusinessObjects.Core.FileStorageType.SystemManagedEmbed;

                OblaVo.Bacchus.BusinessObjects.Core.AttachmentItem it = att.AttachmentItems.AddNewAttachmentItem();
                var tmpBuffer = file.InputStream.ToByteArray();
                // The input stream is closed once its bytes are copied, and the item below holds
                // only the buffer.
                file.InputStream.Close();
                {
                    {
                        // The nested braces are plain scope blocks and do not change when these
                        // assignments run.
                        it.IsIndex = true;
                        it.SourceLocation = sFilename;
                        it.DisplayFileName = sFilename;
                        it.IsEmbedded = true;
                        it.FileSize = contentLength;
                        #region Filedata 
                        it.FileData = tmpBuffer;
                        #endregion
                    }
                }

                // Broken rules are read from the occurrence itself after Save, not from a returned
                // object as AddAttachment does.
                occurrence.Save();
                if (occurrence.BrokenRulesCollection.Count > 0)
                {
                    Global.Throw(occurrence.BrokenRulesCollection.ToString(), HttpStatusCode.BadRequest, context);
                }
            }
        }

        /// <summary>
        /// Upload an attachment to an incident.
        /// </summary>
        /// <param name="incID">The ID of the incident.</param>
        /// <param name="file">The file to upload.</param>
        /// <param name="context">The context of the http request.</param>
        private static void AddIncidentAttachment(int incID, HttpPostedFile file, HttpContext context)
        {
            if (file != null)
            {
                // Same steps as AddOccurrenceAttachment, but against an occurrence incident loaded
                // by ID.
                string sFilename = ProcessFileName(file.FileName);
                int contentLength = file.ContentLength;
                if (contentLength <= 0) return;

                // Loaded only after the file passes its checks, so an empty upload costs no
                // database read.
                var incident = OccurrenceIncident.GetOccurrenceIncident(incID);
                if (incident.ID < 0 || incident.IsNew)
                {
                    Global.Throw("Incident not found in database.", HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
                }

                var att = incident.Attachments.AddNewAttachment();
                att.Name = sFilename;
                att.StorageType = OblaVo.Bacchus.BusinessObjects.Core.FileStorageType.SystemManagedEmbed;

                OblaVo.Bacchus.BusinessObjects.Core.AttachmentItem it = att.AttachmentItems.AddNewAttachmentItem();
                var tmpBuffer = file.InputStream.ToByteArray();
                // The stream is closed after copying, as in the occurrence upload.
                file.InputStream.Close();
                {
                    {
                        it.IsIndex = true;
                        it.SourceLocation = sFilename;
                        it.DisplayFileName = sFilename;
                        it.IsEmbedded = true;
                        it.FileSize = contentLength;
                        #region Filedata 
                        it.FileData = tmpBuffer;
                        #endregion
                    }
                }

                // Validation failures are read from the incident after Save and reported as a 400
                // with the broken-rules text.
                incident.Save();
                if (incident.BrokenRulesCollection.Count > 0)
                {
                    Global.Throw(incident.BrokenRulesCollection.ToString(), HttpStatusCode.BadRequest, context);
                }
            }
        }

        /// <summary>
        /// Upload a new revision of a given document attachment.
        /// </summary>
        /// <param name="revisionId">The revision id of the document to attach the file to.</param>
        /// <param name="attachmentItemId">The id of the attachment item to update.</param>
        /// <param name="context">The context of the http request.</param> 
        private void UpdateAttachment(int revisionId, int attachmentItemId, HttpContext context)
        {
            // The ObjectID header arrives here as revisionId and is used to load the document.
            DocumentBo doc = DocumentBo.GetDocument(revisionId);
            if (doc.ID < 0 || doc.IsNew)
            {
                // Each failed check is followed by return, so nothing further runs whether or not
                // Global.Throw returns.
                Global.Throw("Requested object is not valid", HttpStatusCode.NotFound, context, IxteLin.Contracts.Fault.ServiceFaultCode.ObjectNotFound);
                return;
            }

            // A document whose attachment has no items is reported as not found, with no fault
            // code unlike the first check.
            if (!doc.DocumentAttachment.HasAttachmentItems)
            {
                Global.Throw("Requested object is not valid", HttpStatusCode.NotFound, context);
                return;
            }

            // The item is matched by ID; SingleOrDefault throws InvalidOperationException if more
            // than one item has that ID.
            var att = doc.DocumentAttachment.AttachmentItems.Cast<AttachmentItem>().SingleOrDefault(a => a.ID == attachmentItemId);
            if (att == null)
            {
                Global.Throw("Requested object is not valid", HttpStatusCode.NotFound, context);
                return;
            }

            // ProcessRequest has already required exactly one posted file, so index 0 is that
            // file.
            HttpPostedFile file = context.Request.Files[0];
            if (file.ContentLength <= 0)
            {
                Global.Throw("File sent is not valid", HttpStatusCode.BadRequest, context);
                return;
            }

            int contentLength = file.ContentLength;
            // The replacement bytes are read fully into memory; the item's name and other metadata
            // keep their existing values.
            var tmpBuffer = file.InputStream.ToByteArray();


            // Only FileSize and FileData change, inside a BeginUpdate and EndUpdate pair on the
            // item itself.
            att.BeginUpdate();
            att.FileSize = contentLength;
            #region Filedata 
            att.FileData = tmpBuffer;
            #endregion
            att.EndUpdate();

            // The document is saved, not the item, so the change is persisted through its parent,
            // and broken rules come from the returned object.
            var retObj = doc.Save();
            if (retObj.BrokenRulesCollection.Count > 0)
            {
                Global.Throw(retObj.BrokenRulesCollection.ToString(), HttpStatusCode.BadRequest, context);
            }
        }

        /// <summary>
        /// Process the file name.
        /// </summary>
        /// <param name="name">The path of the file to process.</param>
        /// <returns>The file name.</returns>
        private static string ProcessFileName(string name)
        {
            // LastIndexOf returns -1 when there is no backslash, so +1 gives 0 and the whole name
            // is kept: "a.pdf" stays "a.pdf", while "C:\\x\\a.pdf" becomes "a.pdf". Forward
            // slashes are not treated as separators.
            return name.Substring(name.LastIndexOf("\\") + 1);
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether another request can use this handler instance.
        /// </summary>
        public bool IsReusable
        {
            // Returning false makes ASP.NET create a new handler instance for each request rather
            // than sharing one.
            get { return false; }
        }

        #endregion
    }
}
