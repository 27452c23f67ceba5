/*
 * Holds a team member's person ID, person name and note, with the stage ID as the parent link. The
 * values are read from a data reader by column name and turned into stored-procedure parameters
 * for insert and update. They can also be copied from a refreshed instance of the same type.
 * Validation caps the note's length.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using Csla.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using Csla.Validation;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences {
	
	[Serializable()] 
	public abstract class TeamMemberBase<T> : BacchusBusinessBase<T> where T : TeamMemberBase<T> {
		
		/// <summary>
		/// -1 marks no person; it is also passed as the third argument to
		/// ConnectionFactory.GetParameter.
		/// </summary>
		protected int mPersonID = -1;

		public virtual int PersonID {
			get { return mPersonID; }
			set {
				if (value != mPersonID) {
					mPersonID = value;
					PropertyHasChanged("PersonID");
				}
			}
		}

		protected string mPersonName = string.Empty;

		[VisibilityAttribute(VisibilityTargets.BrowseList)]
		[SystemKeyFieldAttribute("PersonID")]
		public virtual string PersonName {
			get { return mPersonName; }
		}

		protected string mNote = string.Empty;

		[VisibilityAttribute(VisibilityTargets.BrowseList)]
		public virtual string Note {
			get { return mNote; }
			set {
				if (value != mNote) {
					mNote = value;
					PropertyHasChanged("Note");
				}
			}
		}
		
		/// <summary>
		/// Own columns are read first, then base.Fetch is always called with true whatever
		/// textBased is, and child collections are reset last.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased) {
			FetchViaColumnNames(reader);
			base.Fetch(reader, true);
			
			this.ResetChildCollections();
		}
		
		protected virtual void FetchViaColumnNames(SafeDataReader reader) {
			// The StageID column becomes the parent ID, which the insert parameters later send
			// back as StageID.
			SetParentID(reader.GetInt32("StageID"));
			mPersonID = reader.GetInt32("PersonID");
			mPersonName = reader.GetString("PersonName");
			mNote = reader.GetString("Note");
		}
		
		protected override void ReFetch() {
		}
		
		protected override Collection<IDataParameter> GetParametersCollection(
			BusinessBaseUpdateType updateType) {
			// Delete uses only the base parameters; none of this class's fields are added.
			if (updateType == BusinessBaseUpdateType.Delete) {
				return base.GetParametersCollection(updateType);
			}
			
			Collection<IDataParameter> p = new Collection<IDataParameter>();
			p.Add(ConnectionFactory.GetParameter("PersonID", this.mPersonID, -1, "Sql"));
			p.Add(ConnectionFactory.GetParameter("Note", this.mNote, string.Empty, "Sql"));
			
			// Update sends only PersonID and Note; StageID, taken from ParentID, is added only on
			// insert.
			if (updateType == BusinessBaseUpdateType.Insert) {
				p.Add(ConnectionFactory.GetParameter("StageID", this.ParentID, -1, "Sql"));
			}
			
			return p;
		}

		protected override void CopyValuesFrom(T refreshed) {
			if (refreshed != null) {
				mPersonID = refreshed.PersonID;
				mPersonName = refreshed.PersonName;
				mNote = refreshed.Note;
			}
		}
		
		protected override void AddClientSideRules() {
			// Note may hold at most 2000 characters.
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Note", "", 2000));
		}
		
		#region constructors
		
		protected TeamMemberBase() {
		} 
		#endregion
	}
}
