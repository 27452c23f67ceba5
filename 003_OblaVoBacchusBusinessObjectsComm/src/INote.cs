/*
 * A note with ID, subject, text, creator ID and name, and a creation date held as a string rather
 * than a DateTime.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface INote
	{
		int     ID						{ get; }
		string  NoteSubject				                        { get; set; }
		string  NoteText		 		                            { get; set; }
		int     CreatedByPersonID		                                    { get; set; }
		string  CreatedByPersonName		                                    { get; set; }
		string	DateCreated				                            { get; set; }
	}
}
