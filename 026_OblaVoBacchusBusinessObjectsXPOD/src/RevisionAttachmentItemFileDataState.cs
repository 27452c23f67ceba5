/*
 * Lifecycle states for uploading and converting file data, with Unknown as the default value 0.
 */
namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
	public enum RevisionAttachmentItemFileDataState
	{
		Unknown,
		NotUploaded,
		Uploading,
		ErrorUploading,
		QueuedForConversion,
		Converting,
		ErrorConverting,
		Converted,
		NotConverted,
	}
}
