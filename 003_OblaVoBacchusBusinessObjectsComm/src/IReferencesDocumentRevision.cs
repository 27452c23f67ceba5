/*
 * Links an object to a document revision through a writable document ID, description and revision
 * status.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IReferencesDocumentRevision
	{
		 int                                           AssociatedDocumentID              { get; set; }
		 string                                        AssociatedDocumentDescription     { get; set; }
		 DocumentRevisionStatus                        DocumentStatus                    { get; set; }
	}
}
