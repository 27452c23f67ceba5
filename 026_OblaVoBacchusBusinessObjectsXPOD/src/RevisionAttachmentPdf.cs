/*
 * Holds a PDF rendition's bytes together with a separately stored size and a file-data state
 * value.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class RevisionAttachmentPdf : DocumentBaseObject
    {
        public RevisionAttachmentPdf(Session session) : base(session) { }

        RevisionAttachmentItemFileDataState fFileDataState;
        public RevisionAttachmentItemFileDataState FileDataState
        {
            get { return fFileDataState; }
            set { SetPropertyValue<RevisionAttachmentItemFileDataState>("FileDataState", ref fFileDataState, value); }
        }

        /// <summary>
        /// Delayed keeps the PDF bytes out of the normal object load; they are fetched on the first
        /// read of PDFFileData.
        /// </summary>
        [Delayed]
        public byte[] PDFFileData
        {
            get { return GetDelayedPropertyValue<byte[]>("PDFFileData"); }
            set { SetDelayedPropertyValue<byte[]>("PDFFileData", value); }
        }

        long fPDFFileSize;
        /// <summary>
        /// Stored apart from PDFFileData, so reading the size does not load the bytes; the caller
        /// must set both.
        /// </summary>
        public long PDFFileSize
        {
            get { return fPDFFileSize; }
            set { SetPropertyValue<long>("PDFFileSize", ref fPDFFileSize, value); }
        }

    }
}
