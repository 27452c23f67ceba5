using System;
using System.Collections;
using System.Data;

using OblaVo.CSLAUtils.Session;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	#region AuditNumberSequenceCalendar

	[Serializable]
	public class AuditNumberSequenceCalendar : NumberSequenceAssignedItem
	{

		#region Factory Methods

		/// <summary>
		/// Gets a fresh ID from Session2.NewID. ParentID is filled in at insert time from the
		/// parent.
		/// </summary>
		public static AuditNumberSequenceCalendar NewAuditNumberSequenceCalendar()
		{
			return new AuditNumberSequenceCalendar(Session2.NewID);
		}

		public static AuditNumberSequenceCalendar GetAuditNumberSequenceCalendar(int ID)
		{
			System.Object o = Session2.Instance().GetObject(new Criteria(ID));
			return o as AuditNumberSequenceCalendar;
		}

		/// <summary>
		/// Creates a new AuditNumberSequenceCalendar with the given parent.
		/// </summary>
		/// <param name="parentID">The Parent ID.</param>
		public static AuditNumberSequenceCalendar NewAuditNumberSequenceCalendar(int parentID)
		{
			AuditNumberSequenceCalendar calendar = new AuditNumberSequenceCalendar();
			calendar.ParentID = parentID;
			return calendar;
		}

		/// <summary>
		/// calculatedPath is accepted but not stored, so this gives the same result as the
		/// one-argument overload.
		/// </summary>
		public static AuditNumberSequenceCalendar NewAuditNumberSequenceCalendar(int parentID, string calculatedPath)
		{
			AuditNumberSequenceCalendar calendar = new AuditNumberSequenceCalendar();
			calendar.ParentID = parentID;
			return calendar;
		}

		/// <summary>
		/// The reader must have the columns "ID", "AuditNumberDefinitionID" and "CalculatedPath".
		/// </summary>
		internal static AuditNumberSequenceCalendar GetAuditNumberSequenceCalendar(SafeDataReader reader)
		{
			AuditNumberSequenceCalendar i = new AuditNumberSequenceCalendar();

			i.MarkAsChild();
			i.Fetch(reader);

			return i;
		}

		#endregion

		#region Constructor

		//Constructors are PRIVATE to encourage use of the factory methods.
		//  The factory methods ensure that the NewID is assigned and
		//  sends messages to the persistence layer (i.e. stored procedures)
		//  and all else that is required to create a business object.

		private AuditNumberSequenceCalendar()
		{
			// This is a child object and cannot be created by the client. We
			// signal that using MarkAsChild, which also causes the rest of the
			// UI infrastructure to ignore this object
			MarkAsChild();
		}

		private AuditNumberSequenceCalendar(int ID) : this()
		{
			SetID(ID);
		}


		#endregion

		#region Synchronous Data Access

		protected override void DataPortal_Create(object criteria)
		{
			Criteria i = (Criteria) criteria;

			SetID(i.mID);

		}
		/// <summary>
		/// Called by the server-side DataPortal to load a AuditNumberSequenceCalendar.
		/// The parent object has fetched the data, all the AuditNumberSequenceCalendar
		/// needs to do is to initialize its fields from the data
		/// (also in this region).
		/// </summary>
		/// <param name="reader">The SafeDataReader with the data for this object.</param>
		private void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			// The parent ID comes from the AuditNumberDefinitionID column.
			SetParentID(reader.GetInt32("AuditNumberDefinitionID"));
			// The calculated path is kept in the Description field of the base class.
			mDescription = reader.GetString("CalculatedPath");

			mOID = this.ID;
			// As we are creating from a safe datareader the object is not dirty
			MarkOld();
		}

		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
			base.DoBeforeUpdate (args);
		}

		protected override void DoUpdateThis(UpdateEventArgs args)
		{
			base.DoUpdateThis (args);
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// The parent's ID is taken just before insert, so a calendar added before its sequence
			// was saved still gets the right key.
			base.ParentID = args.Parent.ID;

			base.DoInsertUpdate (helper, args);
		}

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			base.DoDeleteUpdate (helper, args);
		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			base.DoModifyUpdate (helper, args);
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
		}
		protected override void DoAfterUpdate(UpdateEventArgs args)
		{
			base.DoAfterUpdate (args);
		}

		#endregion

		#region Remote Object Linking

		/// <summary>
		/// Finds the server copy among the parent AuditNumberSequence's AssignedItems. If the
		/// parent has another type, the cast gives null and the call fails.
		/// </summary>
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			return parentServerObject == null ? null : (parentServerObject as AuditNumberSequence).AssignedItems.ItemByID(this.ID);
		}

		#endregion

		#region Dependency Check Code

		protected override void CheckDelayedRules()
		{
			base.CheckDelayedRules ();
		}

		protected override void CheckSimpleRules()
		{
			base.CheckSimpleRules ();
		}

		#endregion

		#region Required overrides

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			var parameterCollection = new ArrayList();

			// On insert the calendar key is this object's own ID. On update it is ItemID instead.
			// For any other update type, only the parent key is sent.
			parameterCollection.Add(ConnectionFactory.GetParameter("@ParentNumberSequenceID", this.ParentID, -1));
			
			if (updateType == BusinessBaseUpdateType.Insert)
				parameterCollection.Add(ConnectionFactory.GetParameter("@AuditNumberCalendarID", this.ID, -1));

			if (updateType == BusinessBaseUpdateType.Modify)
				parameterCollection.Add(ConnectionFactory.GetParameter("@AuditNumberCalendarID", this.ItemID, -1));

			return (IDataParameter[])parameterCollection.ToArray(typeof(IDataParameter));
		}

		protected override CriteriaBase NewCriteria()
		{
			return new AuditNumberSequenceCalendar.Criteria(this.ID);
		}

		#endregion

		#region ReFetch


		protected override void ReFetch()
		{
			// Not applicable to this class - should never need to refetch data from DB
		}

		#endregion


		#region Criteria

		/// <summary>
		/// Used by CSLA.NET at the server to load a AuditNumberSequenceCalendar
		/// object from the datasource, based on ID.
		/// </summary>
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int mID = -1;

			public Criteria(int ID): base(typeof(AuditNumberSequenceCalendar))
			{
				this.mID = ID;
			}
		}

		#endregion

		#region Display Methods

		public override string FriendlyName
		{
			get
			{
				return this.ID.ToString();
			}
		}

		#endregion


	}
	#endregion
}
