/*
 * Editable record of a bank auditor action, holding a reference, an action text and the ID of the
 * person who created it. Objects are created with client defaults, loaded by ID through Session2,
 * or read from a list row by column name or by column position. Before saving, the creator
 * defaults to the current user, simple rules limit lengths, and a delayed rule checks that the
 * reference is unique among other stored records. An insert adds an "Added" event under the
 * "BankAuditorAction" name, the channel BankAuditorActionsList registers to.
 */
using System;
using System.Data;
using System.Collections;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	[Serializable()]
	public class BankAuditorAction : BacchusAuditableBase
	{
		private BankAuditorAction() {}

		public static BankAuditorAction NewBankAuditorAction()
		{
			BankAuditorAction al = new BankAuditorAction();
			al.AssignClientDefaults();
			return (al);
		}

		public static BankAuditorAction GetBankAuditorAction(int ID)
		{
			return (BankAuditorAction) Session2.Instance().GetObject(new BacchusBusinessBase2.DefaultCriteria(ID, typeof(BankAuditorAction)));
		}

		internal static BankAuditorAction GetBankAuditorAction(SafeDataReader reader, bool textBased)
		{		
			BankAuditorAction Item = new BankAuditorAction();
			Item.Fetch(reader, textBased);
			return (Item);
		}
		
		public static OblaVo.QueryBuilder.FieldCollection GetSelectProperties()
		{
			return GetPropertiesForType("BankAuditorAction");
		}

		/// <summary>
		/// The fields are listed as ID, CreatedByPersonID, Reference, Action, Version. That is the
		/// column order the positional branch of Fetch reads, so the two must change together.
		/// </summary>
		protected static OblaVo.QueryBuilder.FieldCollection GetPropertiesForType(string typeName)
		{
			QueryBuilder.FieldCollection flds = new OblaVo.QueryBuilder.FieldCollection();
			flds.Add(new QueryBuilder.Field(string.Format("{0}.ID", typeName)));
			flds.Add(new QueryBuilder.Field(string.Format("{0}.CreatedByPersonID", typeName)));
			flds.Add(new QueryBuilder.Field(string.Format("{0}.Reference", typeName)));
			flds.Add(new QueryBuilder.Field(string.Format("{0}.Action", typeName)));
			flds.Add(new QueryBuilder.Field(string.Format("{0}.Version", typeName)));
			return flds;
		}

		#region DataAccess
		
		protected override void DataPortal_Fetch(object criteria)
		{
			DefaultCriteria pc = (DefaultCriteria) criteria;
			Fetch(pc.mID);
		}

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			// i walks the columns by ordinal and is used only when textBased is false.
			int i = 0;
			if(textBased)
			{
				SetID(reader.GetInt32("ID"));
				mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
				mReference = reader.GetString("Reference");
				mAction = reader.GetString("Action");
				// Eight bytes of the Version column are copied into VersionString.
				reader.GetBytes("Version", 0, VersionString, 0, 8);
			}
			else
			{			
				SetID(reader.GetInt32(i++));
				mCreatedByPersonID = reader.GetInt32(i++);
				mReference = reader.GetString(i++);
				mAction = reader.GetString(i++);
				reader.GetBytes(i++, 0, VersionString, 0, 8);
			}

			// mOID mirrors ID and security is applied. MarkOld then flags the object as already
			// stored.
			mOID = ID;
			ApplySecurity();
			MarkOld();
		}

		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			// Takes CreatedByPersonID, Reference and Action from the given object into this one
			// when it is a BankAuditorAction. Any other type leaves this object unchanged.
			BankAuditorAction item = dbObj as BankAuditorAction;
			if(item != null)
			{
				mCreatedByPersonID = item.CreatedByPersonID;
				mReference = item.mReference;
				mAction = item.mAction;
			}
		}

		protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
		{
			return true;
		}
		
		#endregion

		#region Validation

		protected override void CheckSimpleRules()
		{
			// Reference must be present and at most 200 characters; Action has the same rules with
			// a 2000-character limit.
			CheckStringLength(mReference, 200, "Reference");
			MandatoryCheck(mReference, "Reference");
			CheckStringLength(mAction, 2000, "Action");
			MandatoryCheck(mAction, "Action");
			base.CheckSimpleRules();
		}
		
		protected override void CheckDelayedRules()
		{
			// The rule is broken whenever another stored action already uses this reference.
			BrokenRules.Assert("ReferenceNotUnique", "The reference specified is not unique within the bank.", "Reference", IsReferenceDuplicate());
			base.CheckDelayedRules ();
		}

		/// <summary>
		/// Counts other records with the same reference, excluding this object's ID so a record
		/// never matches itself. For example, re-saving ID 5 with reference R1 counts 0 unless a
		/// different ID also uses R1.
		/// </summary>
		private bool IsReferenceDuplicate()
		{
			RecordsCount reader = RecordsCount.GetRecordsCount(
				new Filters.Conditions.CompoundCondition(
					new Filters.Conditions.SimpleCondition("BankAuditorAction.Reference", Filters.Conditions.Operator.Equals, mReference),
					new Filters.Conditions.SimpleCondition("BankAuditorAction.ID", Filters.Conditions.Operator.NotEqualTo, ID)),
						"BankAuditorAction");
			return (reader.Count > 0);
		}
		#endregion

		#region Defaults
		protected override void AssignServerDefaults()
		{
			// -1 means no creator has been assigned yet; an already assigned creator is kept.
			if(mCreatedByPersonID == -1)
			{
				mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
			}

			base.AssignServerDefaults ();
		}

		#endregion

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			base.DoInsertUpdate (helper, args);
			// The event is added after the base insert, under the same name the actions list
			// registers to.
			args.AddEvent("BankAuditorAction", "Added");
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if(updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection (updateType);

			// Modify starts with @ID and Insert starts with @CreatedByPersonID, so the creator is
			// written only on insert. Reference and Action follow in both cases.
			ArrayList paramCollection = new ArrayList();
			if(updateType == BusinessBaseUpdateType.Modify)
				paramCollection.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
			if(updateType == BusinessBaseUpdateType.Insert)
				paramCollection.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", this.mCreatedByPersonID, -1, "Sql"));
			paramCollection.Add(ConnectionFactory.GetParameter("@Reference", mReference, string.Empty, "Sql"));
			paramCollection.Add(ConnectionFactory.GetParameter("@Action", mAction, string.Empty, "Sql"));
			return (IDataParameter[])paramCollection.ToArray(typeof(System.Data.IDataParameter));
		}

		protected override void ReFetch()
		{
			// Reloads through the by-ID fetch using the current ID.
			Fetch(ID);
		}

		protected override void ApplySecurity()
		{
			// View permission is set before the base security runs.
			mCanView = true;
			base.ApplySecurity ();
		}

		#region Data

		/// <summary>
		/// -1 marks an unassigned creator until AssignServerDefaults fills it.
		/// </summary>
		private int		mCreatedByPersonID = -1;
		private string	mReference = string.Empty;
		private string	mAction = string.Empty;
		#endregion

		public override string FriendlyName
		{
			get { return ID.ToString(); }
		}

		protected override OblaVo.Bacchus.Security.Common.SecurableObjectType ObjectType
		{
			get {return OblaVo.Bacchus.Security.Common.SecurableObjectType.BankAuditorAction;}
		}

		protected override ModuleKey Module
		{
			get {return ModuleKey.Audits;}
		}

		#region Attributes
		[Visibility(VisibilityTargets.All)]
		public int CreatedByPersonID
		{
			get {return mCreatedByPersonID;}
		}

		[Visibility(VisibilityTargets.All)]
		public string Reference
		{
			get {return mReference;}
			set
			{
				// The object is marked dirty and the change notified only when the value actually
				// differs; Action follows the same rule.
				if(value != mReference)
				{
					mReference = value;
					MarkDirtyNotify("Reference", mReference);
				}
			}
		}

		[Visibility(VisibilityTargets.All)]
		public string Action
		{
			get {return mAction;}
			set
			{
				if(value != mAction)
				{
					mAction = value;
					MarkDirtyNotify("Action", mAction);
				}
			}
		}
		#endregion
		
	}
}
