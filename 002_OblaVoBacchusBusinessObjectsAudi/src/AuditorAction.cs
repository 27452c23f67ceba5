/*
 * An abstract child business object that holds a reference, an action text and the ID of the
 * person who created it. It is loaded from a data reader and saved through SQL parameters. Every
 * constructor first takes a new session ID and marks the object as a child; the copy and metadata
 * constructors then copy only the reference and action. The setters mark the object dirty when a
 * value changes. Validation checks length, presence and whether the reference is unique within the
 * parent AuditorActionsCollection.
 */
using System;
using System.Collections;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	[Serializable()]
	public abstract class AuditorAction : BacchusBusinessBase2
	{
		// Class members
		protected int mCreatedByPersonID = -1;
		protected string	mReference = String.Empty;
		protected string	mAction = String.Empty;

		#region Types

		protected AuditorAction() : base()
		{
			// The copy and metadata constructors chain through here, so a copied object still gets
			// its own new ID rather than its source's.
			SetID( Session2.NewID );
			MarkAsChild();
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		protected AuditorAction( AuditorAction auditorAction ) : this()
		{
			if( auditorAction != null )
			{
				mReference = auditorAction.Reference;
				mAction = auditorAction.Action;
			}
		}

		/// <summary>
		/// Metadata constructor.
		/// </summary>
		protected AuditorAction( BankAuditorAction auditorAction ) : this()
		{
			if( auditorAction != null )
			{
				mReference = auditorAction.Reference;
				mAction = auditorAction.Action;
			}
		}
		#endregion
		#region Properties
		public int ObjectParentID
		{
			get { return base.ParentID; }
		}

		[VisibilityAttribute (VisibilityTargets.Copy)]
		public int CreatedByPersonID
		{
			get { return mCreatedByPersonID; }
		}

		[VisibilityAttribute (VisibilityTargets.Copy)]
		public string Reference
		{
			get { return mReference; }
			set
			{
				if ( value != mReference )
				{
					mReference = value;
					MarkDirtyNotify("Reference", mReference, "");
				}
			}
		}
		[VisibilityAttribute (VisibilityTargets.Copy)]
		public string Action
		{
			get { return mAction; }
			set
			{
				if ( value != mAction )
				{
					mAction = value;
					MarkDirtyNotify("Action", mAction, "");
				}
			}
		}
		#endregion
		#region CRUD
		public override string FriendlyName
		{
			get { return Reference; }
		}
		
		protected virtual void Fetch( SafeDataReader reader )
		{
			SetID( reader.GetInt32("ID") );
			SetParentID( reader.GetInt32( "ObjectParentID" ) );
			mCreatedByPersonID = reader.GetInt32( "CreatedByPersonID" );
			mReference = reader.GetString( "Reference" );
			mAction = reader.GetString( "Action" );
			// Reads the first 8 bytes of the Version column into VersionString.
			reader.GetBytes( "Version", 0, VersionString, 0, 8 );
			// In CSLA, MarkOld flags the loaded object as existing and not dirty, so the
			// assignments above do not count as edits.
			MarkOld();
		}
		
		protected override void AssignServerDefaults()
		{
			if(mCreatedByPersonID == -1)
			{
				mCreatedByPersonID = OblaVo.Bacchus.BusinessObjects.Common.IdentityUtils.GetCurrentUserID();
			}
			base.AssignServerDefaults();
		}

		protected override void CopyValuesTo( BacchusBusinessBase dbObj )
		{
			AuditorAction auditorAction = dbObj as AuditorAction;
			if( auditorAction != null )
			{
				// Values flow from dbObj into this instance, including the creator ID, which the
				// constructors leave out.
				mCreatedByPersonID = auditorAction.CreatedByPersonID;
				mReference = auditorAction.Reference;
				mAction = auditorAction.Action;
			}
		}

		// Always copy.
		protected override bool AlwaysCopyTo( BacchusBusinessBase dbObj )
		{
			return true;
		}

		// Apply simple validation rules to the object.
		protected override void CheckSimpleRules()
		{
			// Apply string length checks
			CheckStringLength(mReference, 200, "Reference");
			MandatoryCheck(mReference, "Reference");
			CheckStringLength(mAction, 2000, "Action");
			MandatoryCheck(mAction, "Action");

			// check if we have duplicates within whole collection...
			BrokenRules.Assert("ReferenceNotUnique", "The reference specified is not unique within the collection", "Reference", IsReferenceDuplicate());

			// Call the base rule checking
			base.CheckSimpleRules();
		}
		protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{

			// Delete uses only the base parameters. Modify adds @ID, and Insert adds
			// @CreatedByPersonID, so an update never resends the creator. Both send the parent,
			// reference and action.
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			ArrayList parameters = new ArrayList();
			// when update assign ID parameter
			if (updateType == BusinessBaseUpdateType.Modify)
				parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));

			// parent
			parameters.Add(ConnectionFactory.GetParameter("@ObjectParentID", ObjectParentID, -1, "Sql"));

			// on create send created by ID parameter
			if (updateType == BusinessBaseUpdateType.Insert)
				parameters.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));

			// common
			parameters.Add(ConnectionFactory.GetParameter("@Reference", mReference, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@Action", mAction, string.Empty, "Sql"));

			// return collection of parameters
			return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
		}

		private bool IsReferenceDuplicate()
		{
			// A blank or whitespace-only reference is never reported as a duplicate.
			if(mReference.Trim().Length == 0)
				return false;

			// If the parent is not an AuditorActionsCollection, for example when the object is
			// detached, the check returns false.
			AuditorActionsCollection components = this.Parent as AuditorActionsCollection;
			return ((components != null) &&
				(components.IsReferenceDuplicate(this)));
		}
		#endregion CRUD
	}
}
