/*
 * Maps a stored document note to a Note contract. ParentID is the ID of the document the note
 * belongs to, not a revision ID, so notes are linked to the document as a whole.
 */
using IxteLin.Contracts.Data;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.BusinessObjects.XPO.Incidents;
namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators {
	internal class NoteTranslator
	{
		internal static IxteLin.Contracts.Data.Note  ObjectToContract(OblaVo.Bacchus.BusinessObjects.XPO.Documents.DocumentNote from)
		{
			return new IxteLin.Contracts.Data.Note{
					 ID = from.ID
					, CreatedByPersonName = from.CreatedByPersonName
					, DateCreated = from.DateTimeCreated
					, NoteText = from.NoteText
                    , NoteSubject = from.NoteSubject
					, ParentID = from.Document.ID
            };
		}
	}
    
}
