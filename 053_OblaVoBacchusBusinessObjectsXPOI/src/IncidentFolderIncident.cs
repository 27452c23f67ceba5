/*
 * Maps the xIncidentFolderIncident link table, which joins incidents to folders by a composite key
 * built from the IncidentID and IncidentFolderID columns held in a struct.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
	public struct IncidentFolderIncidentKey {

		[Association("Incident-IncidentFolders")]
		[Persistent("IncidentID")]
		[ReportBrowsable(false)]
		public Incident Incident { get; set; }


		[Persistent("IncidentFolderID")]
		[ReportBrowsable(false)]

		public IncidentFolder IncidentFolder { get; set; }
	}

	[Persistent("xIncidentFolderIncident")]
	public partial class IncidentFolderIncident : XPLiteObject
	{
		/// <summary>
		/// The two references in this struct form the primary key, so each incident and folder pair
		/// can be stored only once. The Incident and IncidentFolder properties below read their
		/// values back through this key by alias.
		/// </summary>
		[Key]
		[Persistent]
		[XmlIgnore]
		[ReportBrowsable(false)]
		public IncidentFolderIncidentKey Key;

		[PersistentAlias("Key.Incident")]
		[ReportBrowsable(false)]
		public Incident Incident
		{
			get { return (Incident)(EvaluateAlias("Incident")); }
		}

		[PersistentAlias("Key.IncidentFolder")]
    [DisplayName("CA/PA Folders")]
		public IncidentFolder IncidentFolder
		{
			get { return (IncidentFolder)(EvaluateAlias("IncidentFolder")); }
		}

		public IncidentFolderIncident(Session session) : base(session) { }
	}
}
