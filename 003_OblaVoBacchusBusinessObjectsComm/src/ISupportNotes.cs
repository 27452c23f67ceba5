/*
 * An object that returns its notes collection on request.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface ISupportNotes
	{
		NotesCollection GetNotesCollection();
	}
}
