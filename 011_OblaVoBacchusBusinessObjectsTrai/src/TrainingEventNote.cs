/*
 * Note attached to a training event. New notes take a session-issued ID, and stored notes are
 * built from a reader row. GetServerObject finds the note with the same ID in the parent event's
 * Notes collection. ApplySecurity asks the security client for the current user's permissions on
 * this particular note and stores them on the note.
 */
using System;
using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.DataAccess;

using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;

using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
	[Serializable()] 
	public class TrainingEventNote : NoteBase
	{
		#region Constructors
		private TrainingEventNote() : base() { }
		private TrainingEventNote(int id) : base(id) { }
		#endregion

		#region Data Access

		internal static TrainingEventNote GetTrainingEventNote(SafeDataReader reader)
		{
			TrainingEventNote note = new TrainingEventNote();
			note.Fetch(reader);
			return note;
		}

		internal static TrainingEventNote NewTrainingEventNote()
		{
			return new TrainingEventNote(Session2.NewID);
		} 
		#endregion

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{	
			// With no parent there is nothing to look up, so null is returned; otherwise the
			// parent is treated as a TrainingEvent and searched by this note's ID.
			if (parentServerObject != null)
				return (parentServerObject as TrainingEvent).Notes.ItemByID(this.ID);
			else
				return null;
		}

		#region Security
		protected override void ApplySecurity()
		{
			SecurityClient securityClient = SecurityClient.GetInstance();
			// The cast expects the thread's current identity to be a BacchusIdentity; any other
			// identity type throws InvalidCastException.
			BacchusIdentity identity = (OblaVo.Bacchus.BusinessObjects.Common.BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
			// Permissions are asked for by session, object type, user and this note's ID, so they
			// can differ from note to note.
			this.ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(identity.SessionID, this, SecurableObjectType.TrainingEventNote, identity.UserID, this.ID);
		}
		#endregion
	}
}
