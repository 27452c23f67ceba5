using System;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
	/// <summary>
	/// True m:n relationship between incident stage and business object
	/// </summary>
	/// <remarks>
	/// Folder
	/// </remarks>
	[Persistent("xIncidentStageFolderIncidentStage")]
	public partial class IncidentStageFolder : XPLiteObject, IXpoBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="IncidentStageFolder"/> class.
		/// </summary>
		/// <param name="session">Session from which to create this object</param>
		public IncidentStageFolder(Session session) : base (session)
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
		public int IncidentStageFolderID { get; set; }
		
		/// <summary>
		/// Parent incident stage
		/// </summary>
		[Association("IncidentStage-StageFolders")]
		[Persistent("IncidentStageID")]
		public IncidentStage IncidentStage { get; set; }

		#endregion 

	}

}
