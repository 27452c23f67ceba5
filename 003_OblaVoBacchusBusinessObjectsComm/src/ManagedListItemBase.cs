/*
 * Loads, validates and saves items of a managed list that is either flat or a tree. The stored
 * procedure names are built from DBAlias. Fetch fills the fields from a row found by ID or by
 * path, and the update hooks write them back. Inserts log an audit event. Modifies cascade
 * visibility when the parent or the visibility changes. Deletes either remove the whole subtree or
 * move the direct children up to this item's parent. Before a delete, CheckReferences asks a
 * ReferenceChecker whether the item is still in use, and if it is, the item is hidden instead. IDs
 * of touched rows collect in UpdatedList, and child paths feed the audit log text.
 */
using System;
using System.Data;
using System.Collections;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public abstract class ManagedListItemBase : BacchusAuditableBase, IReferenceItem
	{
		#region variables

		/// <summary>
		/// Set only by CopyValuesTo from another instance's HasChildren; no fetch in this class
		/// reads it.
		/// </summary>
		protected bool mHasChildren;
		
		/// <summary>
		/// Not serialized, so it does not cross the data portal. It stays null until a promoting
		/// delete fills it with the CalculatedPath of each promoted child. PopulateAuditLogEntry
		/// reads it.
		/// </summary>
		[NonSerialized]
		protected ArrayList mPromotedChildren;
		/// <summary>
		/// Not serialized. CheckReferences creates it only when mDeleteChildren is true, and
		/// ProcessChildren adds the FullName of each descendant it deletes or hides.
		/// </summary>
		[NonSerialized]
		protected ArrayList mDeletedChildren;
		
		/// <summary>
		/// Upper bound on the name length, enforced by CheckSimpleRules.
		/// </summary>
		protected  const int NameLength = 200;
		
		/// <summary>
		/// Fixed by the constructor. It decides whether ParentID and CalculatedPath are read, sent
		/// as parameters, and used to scope the name uniqueness check.
		/// </summary>
		protected bool mIsHierarchical = true;
		protected string mName = String.Empty;
		/// <summary>
		/// For flat items, Fetch overwrites this with the name, so FullName works the same way for
		/// both kinds.
		/// </summary>
		protected string mCalculatedPath = String.Empty;
        /// <summary>
        /// Starts empty; AssignServerDefaults puts today's date in on the first save. The flag
        /// given here is the EmptyIsMin value that Fetch passes back to GetSmartDate.
        /// </summary>
        protected SmartDate mDateCreated = new SmartDate(true);
		/// <summary>
		/// -1 means not yet assigned; AssignServerDefaults replaces it with the current user's ID.
		/// </summary>
		protected int mCreatedByPersonID = -1;
		protected bool mIsVisible = true;

		/// <summary>
		/// True means a delete also removes or hides every descendant. DeletePromoteChildren clears
		/// it so the direct children move to this item's parent instead.
		/// </summary>
		protected bool mDeleteChildren = true;

		#endregion
		
		#region constructors

		protected ManagedListItemBase( bool isHierarchical )
		{
			mIsHierarchical = isHierarchical;
		}

		protected ManagedListItemBase( int id, bool isHierarchical ) : this( isHierarchical )
		{
			SetID( id );
		}

		/// <summary>
		/// A parameterless construction makes a hierarchical item.
		/// </summary>
		protected ManagedListItemBase() : this( true ){}

		#endregion

		#region properties	
	
		public virtual string Name
		{
			get { return mName; }
			set 
			{
				// Only a real change marks the object dirty, so assigning the same name keeps it
				// clean.
				if( value != mName )
				{
					mName = value;
					MarkDirtyNotify( "Name", mName );
				}
			}
		}

		[Visibility(VisibilityTargets.GridsAndReports)]
		public virtual string FullName
		{
			get 
			{ 
				// For hierarchical items this returns the stored path, which is not recomputed
				// here when Name changes.
				if( IsHierarchical )
					return mCalculatedPath; 
				else
					return mName;
			}
		}

	    public string CalculatedPath
	    {
	        get { return mCalculatedPath; }
            // Unlike Name, this setter does not mark the object dirty.
            set { mCalculatedPath = value; }
	    }

		public string DateCreated
		{
			get { return mDateCreated.Text; }
		}

		[Visibility(VisibilityTargets.GridsAndReports)]
		public int CreatedByPersonID
		{
			get { return mCreatedByPersonID; }
		}

		[Visibility(VisibilityTargets.GridsAndReports)]
		public bool IsVisible
		{
			get { return mIsVisible; }
			set 
			{
				if( value != mIsVisible )
				{
					mIsVisible = value;
                    MarkDirtyNotify("IsVisible", mIsVisible);
				}
			}
		}

		public virtual bool IsHierarchical
		{
			get { return mIsHierarchical; }
		}

		public bool HasChildren
		{
			get { return mHasChildren; }
		}

		/// <summary>
		/// Takes the name, parent and path of another reference item.
		/// </summary>
		void IReferenceItem.ApplyValues(IReferenceItem fromItem)
		{
			// Fields are assigned directly, without MarkDirtyNotify, so taking another item's
			// values does not make this one dirty.
			mName = fromItem.Name;
			SetParentID(fromItem.ParentID);
			mCalculatedPath = fromItem.FullName;
		}

		#endregion

		#region public methods

		/// <summary>
		/// Leaves mDeleteChildren unchanged, so with its default of true the subtree goes with the
		/// item.
		/// </summary>
		public void DeleteWithChildren()
		{
			SetDeleted();
		}

		public void DeletePromoteChildren()
		{
			SetDeleted();
			// CheckReferences and DoDeleteUpdate read this flag later, during the save.
			mDeleteChildren = false;
		}

		#endregion

		#region protected methods

		/// <summary>
		/// Builds the column list in the same order the positional Fetch reads. For example,
		/// "Region" with isHierarchical true gives Region.ID, Name, CreatedByPersonID, DateCreated,
		/// IsVisible and Version, then ParentID and CalculatedPath, which are indexes 0 to 7.
		/// </summary>
		protected static OblaVo.QueryBuilder.FieldCollection GetSelectProperties( string listItemName, bool isHierarchical )
		{
			OblaVo.QueryBuilder.FieldCollection p = new OblaVo.QueryBuilder.FieldCollection();
			p.Add( String.Format( "{0}.{1}", listItemName, "ID" ) );
			p.Add( String.Format( "{0}.{1}", listItemName, "Name" ) );
			p.Add( String.Format( "{0}.{1}", listItemName, "CreatedByPersonID" ) );
			p.Add( String.Format( "{0}.{1}", listItemName, "DateCreated" ) );
			p.Add( String.Format( "{0}.{1}", listItemName, "IsVisible" ) );
			p.Add( String.Format( "{0}.{1}", listItemName, "Version" ) );

			if( isHierarchical )
			{
				p.Add( String.Format( "{0}.{1}", listItemName, "ParentID" ) );
				p.Add( String.Format( "{0}.{1}", listItemName, "CalculatedPath" ) );
			}

			return p;
		}

		/// <summary>
		/// Walks the tree post-order: every child's subtree is handled before the node itself, so
		/// descendants are removed before their ancestors.
		/// </summary>
		protected void ProcessChildren( HierarchicalItem item, IDbTransaction trans )
		{
			for( HierarchicalItem nextChild = item.FirstChild;
				nextChild != null;
				nextChild = nextChild.NextSibling )
			{
				ProcessChildren( nextChild, trans );
			}

			// The root node is this item. It is skipped because DoDeleteUpdate deletes it.
			if( item.ID != ID )
			{
				AdoHelper helper = AdoHelper.CreateHelper( Provider );

				// The node's CanDelete from the reference check picks between a hard delete and
				// hiding the row.
				if( item.CanDelete )
				{
					helper.ExecuteNonQuery( trans, DeleteSProcName, new object[] { item.ID } );
				}
				else
				{
					helper.ExecuteNonQuery( trans, HideSProcName, new object[] { item.ID });
				}

				// Recorded even when the node was only hidden, so the audit log lists it under
				// "Deleted".
				mDeletedChildren.Add( item.FullName );
				AddUpdatedObject( item.ID );
			}
		}

		#endregion

		#region DataPortal methods

		/// <summary>
		/// PathCriteria derives from DefaultCriteria, so it has to be tested first; any other
		/// criteria takes the ID path.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			if( criteria is PathCriteria )
				FetchByPath( (criteria as PathCriteria).mPath );
			else
				Fetch( (criteria as DefaultCriteria).ID );
		}

		protected virtual void FetchByPath( string path )
		{
            using (IDbConnection conn = CreateConnection() )
			{
				conn.Open();

				try
				{
					// The provider comes from the app settings here rather than from the Provider
					// property.
					AdoHelper helper = AdoHelper.CreateHelper( ConfigurationSettings.AppSettings["Provider"] );
                    // Calls Select{DBAlias}ByPath with the path as the only argument; only the
                    // first row is used.
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, String.Format("Select{0}ByPath", DBAlias), path)))
					{

						try
						{

							if( reader.Read() )
							{
								Fetch( reader, true );
							}
							else
							{
								// When no row matches, ID is set to -1 to mark "not found" instead
								// of throwing.
								SetID( -1 );
							}
						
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

		/// <summary>
		/// With textBased the columns are read by name; otherwise they are read by position in
		/// GetSelectProperties order (0 to 5, plus 6 and 7 for hierarchical items).
		/// </summary>
		protected override void Fetch( SafeDataReader reader, bool textBased )
		{
			if( textBased )
			{
				SetID		( reader.GetInt32("ID")					);
				mName					= reader.GetString( "Name"				);
				mCreatedByPersonID		= reader.GetInt32( "CreatedByPersonID" );
				mDateCreated			= reader.GetSmartDate( "DateCreated", mDateCreated.EmptyIsMin );
				mIsVisible				= reader.GetBoolean( "IsVisible" );

				// Copies eight bytes of the Version column into VersionString.
				reader.GetBytes( "Version", 0, VersionString, 0, 8 );

				if( IsHierarchical )
				{
					SetParentID		( reader.GetInt32("ParentID")		);
					mCalculatedPath			= reader.GetString( "CalculatedPath"	);
				}
			}
			else
			{
				SetID		( reader.GetInt32(0)		);
				mName					= reader.GetString( 1	);
				mCreatedByPersonID		= reader.GetInt32( 2 	);
				mDateCreated			= reader.GetSmartDate( 3, mDateCreated.EmptyIsMin );
				mIsVisible				= reader.GetBoolean( 4 );

				reader.GetBytes( 5, 0, VersionString, 0, 8 );

				if( IsHierarchical )
				{
					SetParentID		( reader.GetInt32( 6 ) );
					mCalculatedPath			= reader.GetString( 7 );
				}			
			}

			// Flat items get their name as the path and ParentID -1, which is the "no parent"
			// value the update hooks test with ParentID > -1.
			if( !IsHierarchical )
			{
				mCalculatedPath = mName;
				SetParentID( -1 );
			}

			AfterFetch();
		}

		/// <summary>
		/// Viewing is always allowed for list items.
		/// </summary>
		protected override void ApplySecurity()
		{
			// No security here
			mCanView			= true;
		}

		/// <summary>
		/// Takes over the saved copy's values. An object that is not a ManagedListItemBase is
		/// ignored.
		/// </summary>
		protected override void CopyValuesTo( BacchusBusinessBase dbObj )
		{
			ManagedListItemBase cObj = dbObj as ManagedListItemBase;
			
			if( cObj != null )
			{

				mName				= cObj.Name;

				SetParentID			( dbObj.ParentID );

				mCalculatedPath			= cObj.CalculatedPath;

				mIsVisible			= cObj.IsVisible;

				mHasChildren		= cObj.HasChildren;
			}
		}

		/// <summary>
		/// A delete runs the reference check first and skips server defaults and rule checks, since
		/// a row that is being removed does not need a valid name.
		/// </summary>
		protected override void DoBeforeUpdate( UpdateEventArgs args )
		{
			if( IsDeleted )
			{
				CheckReferences(	args );

				args.AssignServerDefaults = false;
				args.CheckRules			= false;
			}

			base.DoBeforeUpdate( args );
		}

		protected virtual void CheckReferences( UpdateEventArgs args )
		{
			if( IsDeleted )
			{
				ReferenceChecker checker = new ReferenceChecker();
				bool hasReferences;

				// If Hierarchical, get the tree and set up the object...
				// there is a check to see if the parent needs to be hidden too...
				if( IsHierarchical )
				{
					// Returns the tree rooted at this ID, with a CanDelete flag on each node.
					HierarchicalItem item = checker.CheckHierarchicalItem( DBAlias, ID );

					// The root's CanDelete decides whether this item itself can go.
					hasReferences = !item.CanDelete;

					// This is used for deleting/promoting children...
					if( mDeleteChildren )
					{
						mDeletedChildren = new ArrayList();
						// This runs inside the save transaction, and descendants are removed or
						// hidden even if this item turns out to be referenced.
						ProcessChildren( item, args.Transaction );
					}
				}
				else
				{
					hasReferences = checker.FlatItemHasReferences( DBAlias, ID );
				}
			
				// If the object has references, unDelete it,
				// set the visible flag to false

				if( hasReferences )
				{
					// A referenced item is kept but hidden: it is made invisible, undeleted, and
					// mUpdateChildren is cleared.
					mIsVisible			= false;

					SetUnDeleted();

					mUpdateChildren		= false;
				}		
			}
		}

		/// <summary>
		/// After the base insert, adds an "Added" audit event and records the parent, if there is
		/// one, so it is reported as updated.
		/// </summary>
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			base.DoInsertUpdate( helper, args );

			//Add the event to the AuditLogEntry...
			args.AddEvent( this.GetType().Name, "Added" );

			// Add the parent to the updated list if it is new...
			if( ParentID > -1 )
				AddUpdatedObject( ParentID );
		}

		/// <summary>
		/// Runs the update procedure with the Modify parameters, then cascades visibility for
		/// hierarchical items.
		/// </summary>
		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			helper.ExecuteScalar( args.Transaction, UpdateSProcName, GetParametersCollection( BusinessBaseUpdateType.Modify ) );

			if( IsHierarchical )
			{
                // The parent changed. A visible item calls the visibility update on the new parent
                // without forcing it, and the new parent is recorded as updated.
                if (ParentID > -1 && args.ServerObject.ParentID != ParentID)
				{
					if( mIsVisible )
						UpdateAndCascadeVisibility( args.Transaction, helper, ParentID, false );

					AddUpdatedObject( ParentID );
				}
				else if (((ManagedListItemBase)args.ServerObject).IsVisible != mIsVisible)
				{
					UpdateAndCascadeVisibility( args.Transaction, helper, ID, true );
				}
			}
		}

		/// <summary>
		/// When promoting, the direct children are read into a Hashtable first and that reader is
		/// closed. Only then is the promote procedure called for each child, because each call
		/// opens its own reader on the same transaction.
		/// </summary>
		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			if( IsHierarchical )
			{
				// Promote Children...
				if( !mDeleteChildren )
				{
					mPromotedChildren = new ArrayList();

                    // Selects ID and CalculatedPath from FetchContext where ParentID equals this
                    // item's ID.
                    string procedureCode = SQLBuilder.BuildSql(FetchContext, new OblaVo.Filters.Conditions.SimpleCondition(
                        FetchContext + ".ParentID", OblaVo.Filters.Conditions.Operator.EqualTo, ID), new string[]{
                                                                string.Format("{0}.ID", FetchContext), 
                                                                string.Format("{0}.CalculatedPath", FetchContext)});						

					SafeDataReader dr;
					Hashtable children = new Hashtable();

					dr = new SafeDataReader( helper.ExecuteReader( args.Transaction, CommandType.Text, procedureCode ) );

					try
					{
						while( dr.Read() )
						{
							// Keys are child IDs; Hashtable.Add throws on a duplicate key.
							children.Add( dr.GetInt32( 0 ), dr.GetString( 1 ) );
						}
					}
					finally
					{
						dr.Close();
					}

					foreach( DictionaryEntry de in children )
					{
						IDataParameter promoteID = ConnectionFactory.GetParameter( "@ID", de.Key, -1 );
						IDataParameter parentID = ConnectionFactory.GetParameter( "@ParentID", ParentID, -1 );

						// Promote{DBAlias}ByPK gets the child's ID and this item's parent. Every
						// ID it returns is recorded, and the child's old path is added once per
						// returned row.
						dr = new SafeDataReader( helper.ExecuteReader( args.Transaction, PromoteSProcName, new object[]{promoteID, parentID} ) );

						try
						{
							while( dr.Read() )
							{
								AddUpdatedObject( dr.GetInt32( "ID" ) );
								mPromotedChildren.Add( de.Value );
							}
						}
						finally
						{
							dr.Close();
						}
					}
				}
			}

			// The item itself is deleted only after its children were moved or removed, so nothing
			// still points at it.
			helper.ExecuteNonQuery( args.Transaction, DeleteSProcName, new object[]{ ID } );

			AddUpdatedObject( ParentID );
		}

		/// <summary>
		/// Calls Update{DBAlias}VisibilityByParentID with the starting ID and the force flag, and
		/// records every ID the procedure returns as updated.
		/// </summary>
		protected void UpdateAndCascadeVisibility( IDbTransaction trans, AdoHelper helper, int parentID, bool forceCascade )
		{
			IDataParameter pIDParam = ConnectionFactory.GetParameter( "@ParentID", parentID, -1 );
			IDataParameter forceParam = ConnectionFactory.GetParameter( "@Force", forceCascade, -1 );

			SafeDataReader dr = new SafeDataReader( helper.ExecuteReader( trans, UpdateVisibilitySProcName, new object[] { pIDParam, forceParam } ) );
			
			try
			{
				while( dr.Read() )
				{
					AddUpdatedObject( dr.GetInt32( "ID" ) );
				}
			}
			finally
			{
				dr.Close();
			}
		}

		/// <summary>
		/// Name is mandatory and at most NameLength (200) characters.
		/// </summary>
		protected override void CheckSimpleRules()
		{
			MandatoryCheck( mName, "Name" );
			CheckStringLength( mName, NameLength, "Name" );

			base.CheckSimpleRules ();
		}

		/// <summary>
		/// Counts other records of this type with the same trimmed name, excluding this ID.
		/// Hierarchical items are only compared with items under the same parent. Any match breaks
		/// the NameNotUnique rule.
		/// </summary>
		protected override void CheckDelayedRules()
        {
            Condition nameUniqueCC;
            string message;
            string thisType = this.GetType().Name;

            if (IsHierarchical)
            {
                message = "The Name specified is not unique at the level in which it is on";
                nameUniqueCC = ConditionUtils.GetUniqueNameAtLevelCondition(thisType, mName.Trim(), ID, ParentID);
            }
            else
            {
                nameUniqueCC = ConditionUtils.GetUniqueNameCondition(thisType, mName.Trim(), ID);
                message = "The Name specified is not unique within the system";
            }
            RecordsCount recordCount = RecordsCount.GetRecordsCount(nameUniqueCC , thisType);

            BrokenRules.Assert("NameNotUnique", message, "Name", recordCount.Count > 0);

			base.CheckDelayedRules ();
		}

		/// <summary>
		/// Each default is filled only when it is still unset, so values loaded from the database
		/// are kept.
		/// </summary>
		protected override void AssignServerDefaults()
		{
			if( mCreatedByPersonID == -1 )
				mCreatedByPersonID = IdentityUtils.GetCurrentUserID();

			if( mDateCreated.IsEmpty )
				mDateCreated.Text = DateTime.Today.ToString( "g" );

			base.AssignServerDefaults();
		}

		#endregion

		#region overridden methods

		public override string FriendlyName
		{
			get { return this.Name; }
		}

		protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType )		
		{
			// Delete
			if( updateType == BusinessBaseUpdateType.Delete )
				return base.GetParametersCollection( updateType );

			// Collect parameters
			ArrayList parameters = new ArrayList();
	
			if( updateType == BusinessBaseUpdateType.Modify )
				parameters.Add( ConnectionFactory.GetParameter( "@ID",					ID, -1 ) );

			// The name is trimmed here, matching the trimmed name used by the uniqueness check.
			parameters.Add( ConnectionFactory.GetParameter( "@Name",				mName.Trim(),   string.Empty ) );

			if( IsHierarchical )
				parameters.Add( ConnectionFactory.GetParameter( "@ParentID",			ParentID, -1 ) );

			if( updateType == BusinessBaseUpdateType.Insert )
			{
				parameters.Add( ConnectionFactory.GetParameter( "@CreatedByPersonID",	mCreatedByPersonID, -1 ) );
				parameters.Add( ConnectionFactory.GetParameter( "@DateCreated",			mDateCreated.DBValue ) );
			}

			parameters.Add( ConnectionFactory.GetParameter( "@IsVisible",				mIsVisible ) );

			// Convert collection to an array and return...
			return (IDataParameter[])parameters.ToArray( typeof( IDataParameter ) );
		}

		#endregion
		
		#region utility methods

		/// <summary>
		/// Skips this item's own ID and any ID already listed. Each entry is tagged with this
		/// object's runtime type.
		/// </summary>
		protected void AddUpdatedObject( int updateID )
		{
			if( !UpdatedListContains( updateID ) && updateID != ID)
			{
				UpdatedObject uo = new UpdatedObject();

				uo.Type = this.GetType();
				uo.ID	= updateID;

				this.UpdatedList.Add( uo );
			}
		}

		/// <summary>
		/// Linear scan over UpdatedList comparing IDs.
		/// </summary>
		private bool UpdatedListContains( int id )
		{
			foreach( UpdatedObject uo in UpdatedList )
			{
				if( uo.ID.Equals( id ) )
					return true;
			}

			return false;
		}

		protected override void ReFetch()
		{
			Fetch( ID );
		}

		/// <summary>
		/// Defaults to the runtime class name; it is the table name in the promotion query.
		/// </summary>
		protected virtual string FetchContext
		{
            get { return this.GetType().Name; }
		}

		protected virtual string PromoteSProcName
		{
			get{ return String.Format( "Promote{0}ByPK", DBAlias ); }
		}

		protected virtual string UpdateVisibilitySProcName
		{
			get{ return String.Format( "Update{0}VisibilityByParentID", DBAlias ); }
		}

		protected virtual string HideSProcName
		{
			get{ return String.Format( "Hide{0}ByPK", DBAlias ); }
		}

		/// <summary>
		/// Always true here; subclasses may override it.
		/// </summary>
		public virtual bool CanDelete()
		{
			return true;
		}

		#endregion

        /// <summary>
        /// For types without ListTypeAttribute, it writes the details and turns the action into
        /// Lookup. A delete's text uses the saved object's FullName, followed by one "Promoted:" or
        /// "Deleted:" line for each recorded child. Every entry gets the ListItem subtype flag.
        /// </summary>
        protected override void PopulateAuditLogEntry(UpdateEventArgs args, OblaVo.Bacchus.Traceability.AuditLogEntry logEntry)
        {
            base.PopulateAuditLogEntry(args, logEntry);

            bool isList = (this.GetType().GetCustomAttributes(typeof(ListTypeAttribute), true).Length > 0);

            if (!isList)
            {
                if (logEntry.ActionType == OblaVo.Bacchus.Traceability.ActionType.Delete)
                {
                    logEntry.Details = string.Format( BOStrings.GetResourceString("SManagedItemDeleted"), ((IReferenceItem)args.ServerObject).FullName );
 
                    // If childiren have been promoted...
                    if (mPromotedChildren != null)
                    {
                        foreach (string child in mPromotedChildren)
                        {
                            logEntry.Details += Environment.NewLine + "Promoted: " + child;
                        }
                    }

                    // If Children have been deleted
                    if (mDeletedChildren != null)
                    {
                        foreach( string child in mDeletedChildren )
                        {
                            logEntry.Details += Environment.NewLine + "Deleted: " + child;
                        }
                    }
                }
                else if (logEntry.ActionType == OblaVo.Bacchus.Traceability.ActionType.New)
                {
                    logEntry.Details = string.Format( BOStrings.GetResourceString("SManagedItemCreated"), FullName);
                }

                logEntry.ActionType = OblaVo.Bacchus.Traceability.ActionType.Lookup;
            }

            logEntry.ActionSubTypes |= (int)OblaVo.Bacchus.Traceability.MemberType.ListItem;
        }

        #region Internal classes

        /// <summary>
        /// Fetch criteria that looks up an item by path instead of by ID; the base ID is -1.
        /// </summary>
        [Serializable()]
		protected class PathCriteria : DefaultCriteria
		{
			public string mPath = string.Empty;

			public PathCriteria( string path, Type type ) : base(-1, type )
			{
				mPath = path;
			}
		}
		#endregion
	}
}
