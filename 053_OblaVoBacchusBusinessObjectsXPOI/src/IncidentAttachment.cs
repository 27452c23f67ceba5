/*
 * Stores an attachment record that holds a reference to its owning Incident and a name of up to
 * 200 characters. Both are set through SetPropertyValue, so the session tracks each change.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    public partial class IncidentAttachment : IncidentBaseObject
    {
        public IncidentAttachment(Session session) : base (session)
        {
        }

		/// <summary>
		/// This is one end of a named association, and it binds only to an Incident collection that
		/// declares the same association name.
		/// </summary>
		[ReportBrowsable(false)]
		[Association("IncidentAttachmentReferencesIncident")]
		public Incident IncidentID
		{
			get
			{
				return fIncidentID;
			}
			set
			{
				SetPropertyValue("IncidentID", ref fIncidentID, value);
			}
		}

		private Incident fIncidentID;
		[Size(200)]
		public string Name
		{
			get
			{
				return fName;
			}
			set
			{
				SetPropertyValue("Name", ref fName, value);
			}
		}

		private string fName;

	}
}
