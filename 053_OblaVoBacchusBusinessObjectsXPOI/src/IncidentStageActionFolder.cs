using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
	/// <summary>
	/// True m:n relation between incident stage action and business object
	/// </summary>
	/// <remarks>
	/// folder
	/// </remarks>
	[Persistent("xIncidentStageActionFolderIncidentStageAction")]
	public partial class IncidentStageActionFolder : XPLiteObject, IXpoBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="IncidentStageActionFolder"/> class.
		/// </summary>
		/// <param name="session">Session from which to create this object</param>
		public IncidentStageActionFolder(Session session) : base (session)
		{
		}


		#region public properties

		/// <summary>
		/// Gets or sets the ID
		/// </summary>
		/// <value>The ID.</value>
		[NonPersistent]
		public int ID {get; set;}
		
		/// <summary>
		/// Key
		/// </summary>
		[Key]
		public int Key { get; set; }

		/// <summary>
		/// Type of object
		/// </summary>
		/// <value>The I type id.</value>
		public int IncidentStageActionFolderID { get; set; }
		
		/// <summary>
		/// Parent Action
		/// </summary>
		[Association("IncidentStageAction-ActionFolders")]
		[Persistent("IncidentStageActionID")]
		public IncidentStageAction IncidentStageAction { get; set; }

		#endregion 

	}

}
