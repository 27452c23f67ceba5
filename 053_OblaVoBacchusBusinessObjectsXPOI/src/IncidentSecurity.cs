using System.Linq;
using System.Xml.Serialization;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
	/// <summary>
	/// Rights assigned to person associated with this incident
	/// </summary>
	public partial class IncidentSecurity : XPLiteObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="IncidentSecurity"/> class.
		/// </summary>
		/// <param name="session">Session from which to create this object</param>
		public IncidentSecurity(Session session) : base (session)
		{
		}

		#region public properties

		/// <summary>
		/// ID
		/// </summary>
		[Key]
		public int ID { get; set; }

		/// <summary>
		/// PersonID
		/// </summary>
		public int PersonID { get; set; }
			
		/// <summary>
		/// Parent Incident
		/// </summary>
		[Association("Incident-Security")]
		[Persistent("RecordID")]
		public Incident Incident { get; set; }

		#endregion 

	}
}
