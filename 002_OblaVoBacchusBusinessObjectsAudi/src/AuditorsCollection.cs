using System;
using System.Data;
using System.Linq;

using System.Data.SqlClient;
using GotDotNet.ApplicationBlocks.Data;

using CSLA.Server;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	///		Collection Business Object for the Auditor business object
	/// </summary>
	[Serializable]
	public class AuditorsCollection : BacchusBusinessCollectionBase
	{
		/// <summary>
		/// Checksum of the lead flags taken at fetch; compared with the server list to find
		/// concurrent edits.
		/// </summary>
		private string mChecksum = String.Empty;

		#region Constructors and Destructors

		private AuditorsCollection() : base()
		{
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Creates a new AuditorsCollection business object.
		/// </summary>
		/// <returns>A reference to the newly created <see cref="AuditorsCollection"/> object.</returns>
		internal static AuditorsCollection NewAuditorsCollection()
		{
			return new AuditorsCollection();
		}

		internal static AuditorsCollection GetAuditorsCollection(Audit parent)
		{
			// Goes through the session list cache, so repeated calls for one audit may return the
			// same cached collection.
			return OblaVo.CSLAUtils.Session.Session2.Instance().GetList(new AuditorsCollection.Criteria(parent.ID)) as AuditorsCollection;
		}

		#endregion

		#region Overrides

		protected override void DataPortal_Fetch(object criteria)
		{
			Fetch((criteria as AuditorsCollection.Criteria).mParentID);
		}

		#endregion

		#region Data Access

		private void Fetch(int parentID)
		{
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectAuditorsByAuditIDOnAuditID", parentID)))
					{
						try
						{
							while (reader.Read())
								List.Add(Auditor.GetAuditor(reader));

							// Taken after every row is loaded so it covers the full list as
							// stored.
							CalculateChecksum();
						}
						finally
						{
							reader.Close();
						}
					}
				}
				finally
				{
					conn.Close();
				}
			}
		}

		protected override void CheckConcurrency(BacchusBusinessBase parentObject, BacchusBusinessCollectionBase serverCollection)
		{
			AuditorsCollection serverList = serverCollection as AuditorsCollection;
			if (serverList != null)
			{
				// A mismatch does not throw; it sets a concurrency rule on the parent audit, which
				// then blocks the save.
				if (serverList.mChecksum != mChecksum)
				{
					(parentObject as Audit).SetCollectionConcurrencyRule(true);
				}
			}
		}

		protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				return (parentServerObject as Audit).AuditorsCollection;
			}

			return null;
		}

		protected override void CopyChecksum(BacchusBusinessCollectionBase coll)
		{
			AuditorsCollection auditorsColl = coll as AuditorsCollection;
			mChecksum = auditorsColl.mChecksum;
		}

		#endregion

		#region Criteria

		[Serializable]
		private class Criteria : CriteriaBase
		{
			public int mParentID = -1;

			public Criteria(int parentID)
                : base(typeof(AuditorsCollection))
            {
				mParentID = parentID;
			}
		}

		#endregion

		public Auditor this[int index]
		{
			get
			{
				return List[index] as Auditor;
			}
		}

		public Auditor AuditorByID(int ID)
		{
			foreach (Auditor auditor in List)
			{
				if (auditor.ID == ID)
				{
					return auditor;
				}
			}

			return null;
		}

		/// <summary>
		/// Adds a range of auditors to the collection.
		/// </summary>
		/// <param name="existingAuditors">A reference to the <see cref="AuditorsCollection"/> business
		/// component containing the collection of auditors to add to the collection.</param>
		internal void Add(AuditorsCollection existingAuditors)
		{
			foreach (Auditor existingAuditor in existingAuditors)
			{
				Auditor newAuditor = existingAuditor.Clone() as Auditor;
				// Clones are marked new so saving the target audit inserts them instead of
				// updating the source rows.
				newAuditor.SetNew();

				Add(newAuditor);
			}
		}

		public void Add(Auditor item)
		{
			// Contains uses Auditor equality; an add of an object already present is ignored and
			// raises no lead check.
			if (!Contains(item))
			{
				List.Add(item);

				// Adding a lead auditor demotes any existing lead.
				if (item.IsLeadAuditor)
				{
					ValidateLeadAuditor(item);
				}
			}
		}

		/// <summary>
		/// Adds the specified auditor to the collection without validating.
		/// </summary>
		/// <param name="auditor">A reference to the auditor object
        /// to add.</param>
		private void AddWithoutValidating(Auditor auditor)
		{
			if (!this.Contains(auditor))
			{
				List.Add(auditor);
			}
		}

		public Auditor AddNewAuditor()
		{
			Auditor newObj = Auditor.NewAuditor();
			Add(newObj);
			return newObj;
		}

		public Auditor AddNewAuditor(int personID, bool isLeadAuditor)
		{
			Auditor newObj = Auditor.NewAuditor(personID, isLeadAuditor);
			Add(newObj);
			return newObj;
		}

		public Auditor AddNewAuditor(PersonBase person, bool isLeadAuditor)
		{
			Auditor newObj = Auditor.NewAuditor(person, isLeadAuditor);
			Add(newObj);
			return newObj;
		}

        public Auditor AddNewAuditor(ROPerson person, bool isLeadAuditor)
        {
            Auditor newObj = Auditor.NewAuditor(person, isLeadAuditor);
            Add(newObj);
            return newObj;
        }

		public Auditor AddNewAuditor(int personID, string personName, bool isLeadAuditor)
		{
			Auditor newObj = Auditor.NewAuditor(personID, isLeadAuditor);
			newObj.PersonName = personName;
			Add(newObj);
			return newObj;
		}

		public void Remove(Auditor item)
		{
			if (Contains(item))
			{
				List.Remove(item);

				// Removing the lead leaves the audit with none, so listeners are told the lead is
				// now invalid.
				if (item.IsLeadAuditor)
				{
					Notify();
				}
			}
		}

		public void Remove(int ID)
		{
			foreach (Auditor auditor in List)
			{
				if (auditor.ID.Equals(ID))
				{
					Remove(auditor);
					break;
				}
			}
		}

		/// <summary>
		/// Returns the live auditor marked as lead auditor
		/// </summary>
		/// <returns></returns>
		public Auditor GetLeadAuditor()
		{
			foreach (Auditor auditor in List)
			{
				if (auditor.IsLeadAuditor)
				{
					return auditor;
				}
			}

			return null;
		}

		/// <summary>
		/// Determines whether the passed ID occurs more than once
		/// in the auditors collection
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		internal bool IsAuditorDuplicate(int ID)
		{
			// Returns true only at the second match, so a single occurrence is never reported as a
			// duplicate.
			bool firstFound = false;
			foreach (Auditor auditor in List)
			{
				if (auditor.ID.Equals(ID)) 
				{
					if (firstFound)
					{
						return true;
					}
					else
					{
						firstFound = true;
						continue;
					}
				}
			}

			return false;
		}

		internal Audit GetParentAudit()
		{
			if (Parent != null)
			{
				return Parent as Audit;
			}

			return null;
		}

		internal void ValidateLeadAuditor(Auditor auditor)
		{
			foreach (Auditor child in List)
			{
				if (!child.Equals(auditor) && child.IsLeadAuditor == true)
				{
					// BeginUpdate/EndUpdate wrap the change; setting false never reaches this
					// method again, so there is no recursion.
					child.BeginUpdate();
					child.IsLeadAuditor = false;
					child.EndUpdate();
				}
			}

			// Raised even when no other lead was found, so listeners always re-check after a lead
			// is set.
			Notify();
		}

		private void Notify()
		{
			NotifyEvent("LeadAuditorInvalid", true);
		}

		private void CalculateChecksum()
		{
			// Only the IsLeadAuditor property feeds the checksum; note changes by others are not
			// detected here.
			mChecksum = ConcurrencyUtils.GenerateMD5Checksum(this, "IsLeadAuditor");
		}

		#region Containment Methods

		public bool Contains(Auditor item)
		{
			return List.Contains(item);
		}

		/// <summary>
		/// Determines whether the collection contains the specified auditor
		/// </summary>
		/// <param name="ID">The auditor ID.</param>
		/// <returns>
		/// 	<c>true</c> if the collection contains the specified auditor; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(int ID)
		{
			foreach (Auditor auditor in List)
			{
				if (auditor.ID.Equals(ID))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Determines whether the collection contains the specified deleted auditor.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>
		/// 	<c>true</c> if the collection contains the specified deleted auditor.; otherwise, <c>false</c>.
		/// </returns>
		public bool ContainsDeleted(Auditor item)
		{
			foreach (Auditor auditor in deletedList)
			{
				if (auditor.Equals(item))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Determines whether the collection contains the specified deleted auditor.
		/// </summary>
		/// <param name="ID">The auditor ID.</param>
		/// <returns>
		/// 	<c>true</c> if the collection contains the specified deleted auditor; otherwise, <c>false</c>.
		/// </returns>
		public bool ContainsDeleted(int ID)
		{
			foreach (Auditor auditor in deletedList)
			{
				if (auditor.ID.Equals(ID))
				{
					return true;
				}
			}

			return false;
		}

		public bool ContainsArchived()
		{
			return List.Cast<Auditor>().Any(child => child.IsArchived);
		}

		#endregion
	}
}
