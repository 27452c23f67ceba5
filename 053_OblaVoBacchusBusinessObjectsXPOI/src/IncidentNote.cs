/*
 * Holds a note on an incident: a subject of up to 200 characters, text of unlimited length, and
 * references to the incident and to the person who created the note.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    /// <summary>
    /// Note for incident
    /// </summary>
    public partial class IncidentNote : IncidentBaseObject
    {
	    public IncidentNote(Session session) : base (session)
        {
        }

		/// <summary>
		/// Property names differ from their columns here: Persistent maps Incident to the
		/// IncidentID column and CreatedByPerson below to the CreatedByPersonID column.
		/// </summary>
		[ReportBrowsable(false)]
		[Association("IncidentNoteReferencesIncident")]
		[Persistent("IncidentID")]
		public Incident Incident
		{
			get
			{
				return fIncident;
			}
			set
			{
				SetPropertyValue("Incident", ref fIncident, value);
			}
		}

		private Incident fIncident;
		[Association("IncidentNoteReferencesPerson")]
		[Persistent("CreatedByPersonID")]
		public Person CreatedByPerson
		{
			get
			{
				return fCreatedByPerson;
			}
			set
			{
				SetPropertyValue("CreatedByPerson", ref fCreatedByPerson, value);
			}
		}

		private Person fCreatedByPerson;
		/// <summary>
		/// Size(-1) makes XPO create an unlimited-length text column instead of the default string
		/// size.
		/// </summary>
		[Size(-1)]
		public string NoteText
		{
			get
			{
				return fNoteText;
			}
			set
			{
				SetPropertyValue("NoteText", ref fNoteText, value);
			}
		}

		private string fNoteText;
		[Size(200)]
		public string NoteSubject
		{
			get
			{
				return fNoteSubject;
			}
			set
			{
				SetPropertyValue("NoteSubject", ref fNoteSubject, value);
			}
		}

		private string fNoteSubject;

    }

}
