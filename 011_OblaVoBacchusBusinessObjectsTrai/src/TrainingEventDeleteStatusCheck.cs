/*
 * Runs a delete-status check for a TrainingEvent, loaded through the session with the event's ID
 * as criteria. It turns off the base reference check and supplies the stored procedure name and
 * result-set count that the base class uses for its attachment check.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;

using OblaVo.CSLAUtils.Session;

using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
	[Serializable()] 
	public class TrainingEventDeleteStatusCheck : BaseDeleteStatusCheck
	{
		#region Constructors

		private TrainingEventDeleteStatusCheck()
		{
			// Turns off the base class's reference check for training events.
			mCheckForReferences = false;
		}
		#endregion		

		#region Factory Methods

		public static TrainingEventDeleteStatusCheck GetTrainingEventDeleteStatusCheck(TrainingEvent trainingEvent)
		{
			return Session2.Instance().GetObject(new DefaultCriteria(trainingEvent.ID, typeof(TrainingEventDeleteStatusCheck))) as TrainingEventDeleteStatusCheck;
		}
		#endregion
		
		protected override string ManagedAttachmentCheckSprocName				{get { return "SelectTrainingEventLinkedAttachmentPaths"; }}
		/// <summary>
		/// Number of result sets the base class reads from the procedure above.
		/// </summary>
		protected override int AttachmentResultSetCount							{get { return 3; }}

	}
}
