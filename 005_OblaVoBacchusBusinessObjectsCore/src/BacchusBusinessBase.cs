using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Runtime.Serialization;
using System.Threading;
using System.Transactions;

using Csla;
using Csla.Data;
using CSLA = global::Csla;

using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Core.Exceptions;
using BacchusConcurrencyException = OblaVo.Bacchus.Core.Exceptions.BacchusConcurrencyException;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Messaging.ServerInterface;
using OblaVo.Bacchus.Messaging.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CommonInterfaces;
using OblaVo.Observer;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
//=============================================================================

	/// <summary>
	/// Bacchus extension of CSLA BusinessBase
	/// </summary>
	[Serializable]
	public abstract class BacchusBusinessBase<T> : ActiveBusinessBase<T>, ISelectionVisited, IBacchusGenericBusinessBase, ISecurable, Folders.IFolderRelatedObject where T: BacchusBusinessBase<T>
	{
		#region Class Variables

		// field lengths
		protected const int ShortTextLength = 200;
		protected const int LongTextLength  = 2000;

		private static int mNewID = -1;

        // ID of the object
		private int mID = -1;
        protected ArrayList mUpdated = new ArrayList();

		protected bool mCanView;

		[NonSerialized][NotUndoable] private UpdateSnapshotState mSnapshotState;

		[NonSerialized][NotUndoable]
		private ArrayList mTypedFields;

		// ID of its Parent.  This is here because Parent is not serialized.  So, after deserialization we need this ID to restore this 
		// child object's parent and therefore its grand parent etc.  -1 means no parent.
		private int mParentID = -1;
        
		// version number of object at database level
		[NotUndoable]
		private Byte[] mVersion = new byte[8];
		
		private SecurableCommandID[] mExtendedSecurityInfo = new SecurableCommandID[0];        

		private bool mDeserializing;
		private bool _allowAllowAllSecurity;

        protected bool mReFetching;
        protected bool mCascadeApply = true;

		[NonSerialized]
		[NotUndoable] private int mTempID = -1;

        protected bool mCheckRulesOnPropertySet;
        protected bool mUpdateChildren = true;

        private static readonly Type BizType = typeof(IBacchusGenericBusinessBase);
        private static readonly Type CollType = typeof(IBacchusBusinessListBase);
        private static readonly Type ReadOnlyCollType = typeof(IBacchusReadOnlyListBase);
		
        // this is for managed attachment support
		private ArrayList mManagedDeletePaths = new ArrayList();
		
		private SignatureData mSignatureData = new SignatureData();

        private bool mRaiseCopyEvents = true;

		#endregion
		#region Construction/Finalization/Destruction

		//=============================================================================
		protected BacchusBusinessBase()
		//=============================================================================
		{
            // CSLA's IEditableObject support is turned off, so data binding does not begin, end or
            // cancel edits on this object by itself.
            DisableIEditableObject = true;
        }

		#endregion Construction/Finalization/Destruction

		#region Unique Temporary ID counting, etc

        #region New ID Handling

        /// <summary>
        /// Decrements mNewID and returns the new value.  So the first call returns -1, second -2 etc etc
        /// </summary>
        protected static int NewID
        {

            get
            {
                // mNewID is static in a generic class, so each closed type T keeps its own
                // counter, and temporary IDs are unique only among objects of the same T. It
                // starts at -1 and is decremented before it is read, so the first call yields -2
                // and the second -3. -1 itself is never handed out, which keeps temporary IDs
                // apart from the -1 default of mID.
                Interlocked.Decrement(ref mNewID);
                return mNewID;
            }
        }

        protected internal void SetID(int value)
        {
            mID = value;
        }

		//=============================================================================
	    protected override object GetIdValue()
		//=============================================================================
		{
			return mID;
		}

		#endregion

        #region ID Access Properties

        //=============================================================================
        public virtual int ID
        //=============================================================================
        {
            get { return mID; }
        }
        #endregion
        #endregion

        #region Explicit Interface Members
        int IBacchusGenericBusinessBase.EditLevel { get { return EditLevel; } }


		IBacchusGenericBusinessBase IBacchusGenericBusinessBase.Clone()
		{
			return (IBacchusGenericBusinessBase)GetClone();
		}
        #endregion

        #region Properties

        /// <summary>
        /// updated at database level for concurrency checking
        /// </summary>
        public virtual long Version
        {
            get
            {
                // The eight version bytes are read in the machine's byte order. Versions are only
                // compared with each other, never with values produced elsewhere.
                return BitConverter.ToInt64(mVersion, 0);
            }
        }

        protected byte[] VersionString
        {
            get
            {
                return mVersion;
            }
            set
            {
                // The bytes are copied into the existing 8-byte array, so this object never shares
                // the caller's array. A null value or one longer than 8 bytes throws. A shorter
                // value overwrites only the leading bytes.
                value.CopyTo(mVersion, 0);
            }
        }

      #endregion
        #region Methods Called by the Data Portal

        public void AddUpdatedObject(UpdatedObject obj)
		{
            // An object inside a business list reports updated objects to that list instead of
            // keeping them itself.
            if (ParentCollection != null)
            {
                ParentCollection.AddUpdatedObject(obj);
                return;
            }
			mUpdated.Add(obj);
		}

		/// <summary>
		/// Get the object as defined in the server side class. This allows DB to DB copy work without the need for duplication.
		/// When overridden the implementing class should return a server side instance of the client object or null if
		/// none exists.
		/// </summary>
        internal protected virtual T GetServerObject(IBacchusGenericBusinessBase parentServerObject)
		{
			// A non-null parent server object yields null. CheckConcurrency treats a null server
			// state of an existing object as deleted from the database. A subclass saved as a
			// child of an existing parent must therefore supply its own server object here.
			if (parentServerObject == null)
				return DataPortal.Fetch<T>(NewCriteria());
			else
                return default(T);
		}
        
        /// <summary>
		/// Checks Version numbers in the database to see if this object is outdated or not.  
		/// Disables save if outdated.
		/// </summary>
        protected virtual void CheckConcurrency(IBacchusGenericBusinessBase parent, T serverState)
		//=============================================================================
		{
			// only check for existing objects
			if (IsNew == false)
			{
				// A missing server object or a negative ID means the row is no longer in the
				// database.
				if (serverState == null || serverState.ID < 0)
				{
                    if (IsDeleted == false)
					{
						ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("ObjectConcurrency", string.Format(Strings.SObjectDeletedError, FriendlyName)));
						// The object is not being deleted, so marking it new lets a later save
						// insert it again. The broken rule blocks the current save.
						SetNew();
					}
					else
					{
						SetID(-1);
						// It is already gone from the database. MarkOld clears the dirty flag, so
						// DoUpdateThis, which requires IsThisDirty, does not issue a delete for
						// the missing row.
						MarkOld();
					}
				}
				else
				{
					if (this.IsThisDirty && serverState.Version != this.Version)
					{
						ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("ObjectConcurrency", string.Format(Strings.SObjectUpdatedError, FriendlyName)));
						
						// The server version is copied so that, once the user resolves the
						// conflict, the next save passes this same version test.
						VersionString = serverState.VersionString; // need to update the version so that an update can be saved
					}
				}
			}
			// This throws for any invalid state, not only concurrency. Rules already broken on
			// this object or any owned child also abort the update here, before anything is
			// written.
			if (IsValid == false)
				throw new BacchusConcurrencyException();
		}

		#endregion

		#region Parent and Grandparent Handling

        //=============================================================================
        public IBacchusBusinessListBase ParentCollection
        //=============================================================================
		{
			get { return this.Parent as IBacchusBusinessListBase; }
		}

		//=============================================================================
		public void CompleteLazyLoad(IBacchusGenericBusinessBase parent)
		//=============================================================================
		{
			if (parent != null)
			{
				Register((IObserver)parent);
				// we are using lazy fetching so need to bring us to the parent's edit level
				for (int i = this.EditLevel; i < parent.EditLevel; i++)
					BeginEdit();
			}
		}

		//=============================================================================
		public int ParentID
		//=============================================================================
		{
			get {return mParentID;}
			set 
			{
				mParentID = value;
				// Setting ParentID through this property marks the object dirty. SetParentID,
				// which is used during updates, does not.
				PropertyHasChanged("ParentID");
			}
		}

		//=============================================================================
		protected void SetParentID(int value)
		//=============================================================================
		{
			mParentID = value;
		}

		#endregion

		#region Auditing

		//=============================================================================
		// can be used for auditing, logging etc
		public virtual string FriendlyName
		//=============================================================================
		{
			// For example, a type named Sample with ID -3 gives "Sample(-3)".
			get { return string.Format("{0}({1})", GetType().Name, ID);}
		}

		#endregion

		#region Properties Obtained From Parent

        //=============================================================================
        public bool IsReadOnly
        //=============================================================================
        {
            get { return false; }
        }

		#endregion

		#region managed attachments support

		//=============================================================================
		public ArrayList ManagedDeletePaths
		//=============================================================================
		{
			get {return mManagedDeletePaths;}
			set {mManagedDeletePaths = value;}
		}

		#endregion
        #region Owned Objects and Collections
        
		//=============================================================================
		private ArrayList TypedFields
		//=============================================================================
		{
			get
			{
				if (mTypedFields == null)
				{
					mTypedFields = new ArrayList();
					// Load a FieldInfo for each private field that is an owned 
					// IBacchusBusiness or IBacchusBusinessCollection in the changed object
					FieldInfo[] fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
					foreach (FieldInfo field in fields)
					{
						// The interface is looked up by name and then compared as a Type, so a
						// same-named interface from another namespace does not count.
						// IsCustomTypedField lets a subclass add fields of any other type. The
						// list is built once per instance and cached. It is NonSerialized, so
						// after deserialization it is rebuilt on first use.
						if (field.FieldType.GetInterface(BizType.Name) == BizType || field.FieldType.GetInterface(CollType.Name) == CollType || field.FieldType.GetInterface(ReadOnlyCollType.Name) == ReadOnlyCollType || IsCustomTypedField(field))
							mTypedFields.Add(field);
					}
				}
				return mTypedFields;
			}
		}

		//=============================================================================
		protected virtual bool IsCustomTypedField(FieldInfo field)
		//=============================================================================
		{
			return false;
		}

		//=============================================================================
		public Hashtable OwnedCollections
		//=============================================================================
		{
			get
			{
				Hashtable collections = new Hashtable();
				foreach (FieldInfo field in TypedFields)
				{
					if (field.FieldType.GetInterface(CollType.Name) == CollType || field.FieldType.GetInterface(ReadOnlyCollType.Name) == ReadOnlyCollType || IsCustomTypedField(field))
						collections.Add(field.Name, field.GetValue(this));
				}
				return collections;
			}
		}

		//=============================================================================
		public Hashtable OwnedObjects
		//=============================================================================
		{
			get
			{
				Hashtable objects = new Hashtable();
				foreach (FieldInfo field in TypedFields)
				{
					if (field.FieldType.GetInterface(BizType.Name) == BizType)
						objects.Add(field.Name, field.GetValue(this));
				}
				return objects;
			}
		}

        //=============================================================================
        public bool CopyFrom(IBacchusGenericBusinessBase dbObj, bool raiseEvents)
        //=============================================================================
        {
            mRaiseCopyEvents = raiseEvents;
            bool status = CopyFrom(dbObj);
            mRaiseCopyEvents = true;
            return status;
        }

        //=============================================================================
        public bool CopyFrom(IBacchusGenericBusinessBase dbObj)
		//=============================================================================
		{
			// Since this method operates only on objects that derive from BacchusBusinessBase (not List), 
			// need to check for match of type at top BO display
			if (!(dbObj is T))
				return false;

			T objectToCopyFrom = (T)dbObj;
			bool copiedValues = false;
			bool childrenCopied = false;
			// Values are copied only when the versions differ or a subclass forces it. Copying the
			// version as well makes a repeat call with the same server object a no-op for this
			// object.
			if (AlwaysCopyFrom(objectToCopyFrom) || this.Version != objectToCopyFrom.Version)
			{
				copiedValues = true;
				CopyValuesFrom(objectToCopyFrom);
				VersionString = objectToCopyFrom.VersionString;
			}

			if (mCascadeApply)
			{
				// now copy any children (any child who's parameter in the server side class is set to [IgnoreCopyFrom] does not copy!)
				foreach (DictionaryEntry de in OwnedCollections)
				{
					string key = de.Key as string;
					IList childList = de.Value as IList;
					FieldInfo serverField = objectToCopyFrom.GetType().GetField(key, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
					if (serverField != null && serverField.GetCustomAttributes(typeof(IgnoreCopyFromAttribute), true).Length == 0)
					{
						IList serverList = serverField.GetValue(objectToCopyFrom) as IList;
						if (serverList != null)
						{
							if (childList == null)
							{
								// The second argument allows non-public constructors. The new list
								// takes the server list's runtime type.
								childList = Activator.CreateInstance(serverList.GetType(), true) as IList;
								serverField.SetValue(this, childList);

								if (childList is IBacchusBusinessListBase)
								{
									((IBacchusBusinessListBase)childList).CompleteLazyLoad(this);

									// we need to attach the channels in this case ... they never get attached because the parent is new
									((IBacchusBusinessListBase)childList).UpdateChannels((IBacchusBusinessListBase)serverList);
								}

							}
							// A list that is not a business list must implement
							// IBacchusReadOnlyListBase to be copied here.
							childrenCopied |= (childList != null && childList is IBacchusBusinessListBase)
								? (childList as IBacchusBusinessListBase).CopyFrom(serverList as IBacchusBusinessListBase)
								: (childList as IBacchusReadOnlyListBase).CopyFrom(serverList as IBacchusReadOnlyListBase);
						}
						else if (childList != null)
							serverField.SetValue(this, null);
					}
				}
				foreach (DictionaryEntry de in OwnedObjects)
				{
					string key = de.Key as string;
					IBacchusGenericBusinessBase child = de.Value as IBacchusGenericBusinessBase;
					FieldInfo serverField = objectToCopyFrom.GetType().GetField(key, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
					if (serverField != null && serverField.GetCustomAttributes(typeof(IgnoreCopyFromAttribute), true).Length == 0)
					{
						IBacchusGenericBusinessBase serverObject = serverField.GetValue(objectToCopyFrom) as IBacchusGenericBusinessBase;
						if (child == null && serverObject != null)
						{
							child = Activator.CreateInstance(serverObject.GetType(), true) as IBacchusGenericBusinessBase;
							serverField.SetValue(this, child);
						}
						// For a child of this base class, a null server object fails the type test
						// in CopyFrom. The method returns false and the existing child is kept
						// unchanged.
						childrenCopied |= (child != null && child.CopyFrom(serverObject));
					}
				}
			}
			if (childrenCopied)
				ResetCalculatedValues();
            // Notifications are raised only when something actually changed, and only if the
            // caller did not suppress them.
            if (mRaiseCopyEvents && (copiedValues|| childrenCopied))
            {
                SafePublish(GetType().Name, "Updated", this);
                RaiseCopyFromEndUpdateEvent();
            }
			return (copiedValues || childrenCopied);
		}

        /// <summary>
        /// Child classes can override if needed
        /// </summary>
        protected virtual void RaiseCopyFromEndUpdateEvent()
        {
            Notify("EndUpdate", this);
        }

		//=============================================================================
		protected virtual bool AlwaysCopyFrom(T dbObj)
		//=============================================================================
		{
			return false;
		}

		//=============================================================================
		protected virtual void CopyValuesFrom(T dbObj)
		//=============================================================================
		{
		}

		//=============================================================================
		protected virtual void ResetCalculatedValues()
		//=============================================================================
		{
		}

		#endregion	//Owned Objects and Collections
		#region State and Validation Checking

		//=============================================================================
		// Validation
		public virtual bool IsThisDirty { get { return base.IsDirty;}}
		//=============================================================================

		//=============================================================================
		// Called by Csla
        public override bool IsDirty
		//=============================================================================
		{
			get 
			{
				if (base.IsDirty)
					return true;
				return CheckDirty();
			}
		}

		//=============================================================================
		// Called by Csla
        public override bool IsValid
		//=============================================================================
		{
			get
			{
				if (base.IsValid == false)
					return false;
				return CheckValid(this);
			}
		}

        //=============================================================================
        public bool ContainsWarnings
        //=============================================================================
        {
            get
            {
                if (BrokenRulesCollection.WarningCount > 0)
                    return true;
                return CheckWarnings(this);
            }
        }
	    //=============================================================================
	    public virtual void SetNew()
		//=============================================================================
		{
			// already marked dirty so will be saved.
			MarkNew();
			foreach (object t in OwnedCollections.Values)
			{
				IBacchusBusinessListBase child = t as IBacchusBusinessListBase;
				if (child != null)
					child.SetNew();
			}
			foreach (IBacchusGenericBusinessBase child in OwnedObjects.Values)
			{
				if (child != null)
					child.SetNew();
			}
		}

		//=============================================================================
	    public virtual void SetOld()
		//=============================================================================
		{
			MarkOld();			
			foreach (object t in OwnedCollections.Values)
			{
				IBacchusBusinessListBase child = t as IBacchusBusinessListBase;
				if (child != null)
					child.SetOld();
			}
			foreach (IBacchusGenericBusinessBase child in OwnedObjects.Values)
			{
				if (child != null)
					child.SetOld();
			}
		}

		//=============================================================================
	    public virtual void SetUnDeleted()
		//=============================================================================
		{
			UnDelete();			
			foreach (object t in OwnedCollections.Values)
			{
				IBacchusBusinessListBase child = t as IBacchusBusinessListBase;
				if (child != null)
					child.SetUnDeleted();
			}
			foreach (IBacchusGenericBusinessBase child in OwnedObjects.Values)
			{
				if (child != null)
					child.SetUnDeleted();
			}
		}

		//=============================================================================
		public void RemoveRule(Csla.Validation.BrokenRule rule)
		//=============================================================================
		{
			BrokenRulesCollection.RemoveRule(rule);
		}

		#region Validation Rules

		//=============================================================================
		/// <summary>
		/// returns the first Concurrency Rule it finds from the rule collection.  Null if not found.
		/// </summary>
		/// <returns></returns>
		public Csla.Validation.BrokenRule GetConcurrencyRule()
		//=============================================================================
		{
			Csla.Validation.BrokenRulesCollection brc = GetAllBrokenRules();

			// Object-level concurrency takes precedence over collection-level concurrency.
			Csla.Validation.BrokenRule rule = brc.GetFirstBrokenRule("ObjectConcurrency");
			if(rule != null) return rule;
			rule = brc.GetFirstBrokenRule("CollectionConcurrency");
			if(rule != null) return rule;

			return null;
		}

		//=============================================================================
		/// <summary>
		/// Checks brokenrule collection for a Signature Failure
		/// </summary>
		/// <returns>null if no signature rules exist</returns>
		public Csla.Validation.BrokenRule GetAllSignatureRules()
		//=============================================================================
		{
			Csla.Validation.BrokenRulesCollection brc = GetAllBrokenRules();

			Csla.Validation.BrokenRule rule = brc.GetFirstBrokenRule("Signature Failed");
			if (rule != null) return rule;
			
			rule = brc.GetFirstBrokenRule("Signature Required");
			if (rule != null) return rule;

			rule = brc.GetFirstBrokenRule("Signature Fail - User Logout");
			if(rule != null) return rule;
			
			return null;
		}

		//=============================================================================
		public Csla.Validation.BrokenRulesCollection GetAllBrokenRules()
		//=============================================================================
		{
			// get me and my owned objects and collections
			Csla.Validation.BrokenRulesCollection brokenRulesCollection = new Csla.Validation.BrokenRulesCollection();
			AddMyBrokenRules(brokenRulesCollection);
			return brokenRulesCollection;
		}

        ///returns only your broken rules, not the ones of previous validation types
        //=============================================================================
        public virtual void GetMyBrokenRules(Csla.Validation.BrokenRulesCollection rulesCollection)
        //=============================================================================
        {
            //only errors - not for warnings
            if (BrokenRulesCollection.ErrorCount > 0)
            {
                foreach (Csla.Validation.BrokenRule brokenRule in BrokenRulesCollection)
                {
                    // Only errors are collected. Warnings and other severities are reported by
                    // GetMyWarnings.
                    if (brokenRule.Severity == Csla.Validation.RuleSeverity.Error)
						rulesCollection.Add(brokenRule);
                }
            }
        }

        //=============================================================================
        /// <summary>
        /// executes validation rules returning all 
        /// </summary>
        /// <param name="rulesCollection"></param>
        public void AddMyBrokenRules(Csla.Validation.BrokenRulesCollection rulesCollection)
        //=============================================================================
        {
            GetMyBrokenRules(rulesCollection);

			foreach (object t in OwnedCollections.Values)
			{
				IBacchusBusinessListBase child = t as IBacchusBusinessListBase;
				if (child != null)
				{
					foreach (IBacchusGenericBusinessBase cs in child)
						cs.AddMyBrokenRules(rulesCollection);
				}
			}
			foreach (IBacchusGenericBusinessBase child in OwnedObjects.Values)
			{
				if (child != null)
					child.AddMyBrokenRules(rulesCollection);
			}
        }

		//==============================================================================
		public Csla.Validation.BrokenRulesCollection GetAllWarnings()
		//==============================================================================
		{
			// get me and my owned objects and collections
			Csla.Validation.BrokenRulesCollection warningsColl = new Csla.Validation.BrokenRulesCollection();
			AddMyWarnings(warningsColl);
			return warningsColl;
		}

        //=============================================================================
        public void AddMyWarnings(Csla.Validation.BrokenRulesCollection warningsColl)
        //=============================================================================
        {
            if (BrokenRulesCollection.WarningCount > 0)
            {
                foreach (Csla.Validation.BrokenRule brokenRule in BrokenRulesCollection)
                {
                    if (brokenRule.Severity == Csla.Validation.RuleSeverity.Warning)
                        warningsColl.Add(brokenRule);
                }
            }
            // add my owned objects warnings
			foreach (object t in OwnedCollections.Values)
			{
				IBacchusBusinessListBase child = t as IBacchusBusinessListBase;
				if (child != null)
				{
					foreach (IBacchusGenericBusinessBase cs in child)
						cs.AddMyWarnings(warningsColl);
				}
			}
			foreach (IBacchusGenericBusinessBase child in OwnedObjects.Values)
			{
				if (child != null)
					child.AddMyWarnings(warningsColl);
			}
        }

		#endregion Validation Rules

		//=============================================================================
		protected static string GetLastPathItem(string path)
		//=============================================================================
		{
			if (path.IndexOf('\\') != -1)
			{
				string[] items = path.Split(new char[] {'\\'});
				// For example, "a\\b\\c" gives "c". A trailing backslash gives an empty string,
				// and a path without a backslash is returned whole. A null path throws.
				return items[items.GetUpperBound(0)];
			}
			else
				return path;
		}

		//=============================================================================
		private bool CheckDirty()
		//=============================================================================
		{
			foreach (object t in OwnedCollections.Values)
			{
				IBacchusBusinessListBase child = t as IBacchusBusinessListBase;
				if ((child != null) && (child.IsDirty))
					return true;

			}
			foreach (IBacchusGenericBusinessBase child in OwnedObjects.Values)
			{
				if ((child != null) && (child.IsDirty))
					return true;
			}
			return false;
		}
		
		//=============================================================================
		private static bool CheckValid(IBacchusGenericBusinessBase busObject)
		//=============================================================================
		{
			foreach (object t in busObject.OwnedCollections.Values)
			{
				IBacchusBusinessListBase child = t as IBacchusBusinessListBase;
				if ((child != null) && (child.IsValid == false))
					return false;
			}
			foreach (IBacchusGenericBusinessBase child in busObject.OwnedObjects.Values)
			{
				if ((child != null) && (child.IsValid == false))
					return false;
			}
			return true;
		}

		//=============================================================================
        private static bool CheckWarnings(IBacchusGenericBusinessBase busObject)
		//=============================================================================
		{
			foreach (object t in busObject.OwnedCollections.Values)
			{
				IBacchusBusinessListBase child = t as IBacchusBusinessListBase;
                if ((child != null) && (child.ContainsWarnings))
					return true;
			}
			foreach (IBacchusGenericBusinessBase child in busObject.OwnedObjects.Values)
			{
                if ((child != null) && (child.ContainsWarnings))
					return true;
			}
			return false;
		}
		
		#endregion State and Validation Checking
		#region Upload to Database

		//=============================================================================
		protected virtual Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		//=============================================================================
		{
			// only base case implemented here

			switch (updateType)
			{
				// Only deletes are built in the base class. Insert and modify return null, so a
				// subclass that inserts or updates must supply its own parameters.
				case BusinessBaseUpdateType.Delete:
					Collection<IDataParameter> iParameters = new Collection<IDataParameter>();
					iParameters.Add(ConnectionFactory.GetParameter("ID", this.ID, -1));
					return iParameters;

				case BusinessBaseUpdateType.Insert:
				case BusinessBaseUpdateType.Modify:
				default:
					return null;
			}
		}

        protected virtual void PublishEvents(Collection<ChannelEventInfo> events)
        {
            foreach (ChannelEventInfo evt in events)
            {
                if (evt.EventValue == null)
                    SafePublish(evt.ChannelName, evt.EventName, this);
                else
                    SafePublish(evt.ChannelName, evt.EventName, evt.EventValue);
            }
        }

        protected Csla.Validation.BrokenRulesCollection AllWarnings
        {
            get { return GetAllWarnings(); }
        }

        //=============================================================================
        public virtual void GetMyWarnings(Csla.Validation.BrokenRulesCollection rulesCollection)
        //=============================================================================
        {
            //only warnings.
            if (BrokenRulesCollection.WarningCount > 0)
            {
                foreach (Csla.Validation.BrokenRule brokenRule in BrokenRulesCollection)
                {
                    if (brokenRule.Severity == Csla.Validation.RuleSeverity.Warning)
                        rulesCollection.Add(brokenRule);
                }
            }
        }

        public Csla.Validation.BrokenRulesCollection MyWarningsCollection
        {
            get
            {
                Csla.Validation.BrokenRulesCollection warningsColl = new Csla.Validation.BrokenRulesCollection();
                GetMyWarnings(warningsColl);
                return warningsColl;
            }
        }

        public Csla.Validation.BrokenRulesCollection ErrorCollection
        {
            get
            {
                Csla.Validation.BrokenRulesCollection errorCollection = new Csla.Validation.BrokenRulesCollection();
                GetMyBrokenRules(errorCollection);
                return errorCollection;
            }
        }

		//=============================================================================
        // Use this to add errors to data static errors - in case thrown.
        public bool CheckAllRules()
		//=============================================================================
		{
            try
            {
                // All rules in the whole tree are cleared first, including concurrency and
                // signature rules left by an earlier save. The result reflects only the current
                // state.
                ClearAllRules();

                CheckSimpleRules();

                //go one level only
                foreach (object t in OwnedCollections.Values)
                {
                    IBacchusBusinessListBase child = t as IBacchusBusinessListBase;
                    if (child != null)
                    {
                        foreach (IBacchusGenericBusinessBase cs in child)
                            // required to check complex rules
							cs.CheckAllRules();
                    }
                }
                foreach (IBacchusGenericBusinessBase child in OwnedObjects.Values)
                {
                    if (child != null)
						child.CheckAllRules();
                }
            }
            catch (IOException e)
            {
                // Only an IOException naming that resource file is swallowed. Any other
                // IOException propagates.
                if (!e.Message.Contains("Csla3.resources"))
                    throw e;
                // else don't throw... need to regenerate Csla3.resources
            }

			// IsValid includes owned children, so the result covers the whole tree.
			return IsValid;
		}

        public void ClearAllRules()
        {
            BrokenRulesCollection.Clear();

            foreach (object t in OwnedCollections.Values)
            {
                IBacchusBusinessListBase child = t as IBacchusBusinessListBase;
                if (child != null)
                {
                    child.ClearAllRules();
                }
            }
            foreach (IBacchusGenericBusinessBase child in OwnedObjects.Values)
            {
                if (child != null)
                    child.ClearAllRules();
            }
        }

        protected virtual void CheckDelayedRules()
        {
            ValidationRules.CheckServerRules();
        }

        protected virtual void CheckDelayedRules(T serverState, IBacchusGenericBusinessBase parentServerState)
        {
            // base case just calls CheckDelayedRules()
            CheckDelayedRules();
        }

        protected virtual void CheckSimpleRules()
        {
            ValidationRules.CheckRules();
        }

		//=============================================================================
		/// <summary>
		/// If there are warningsadds them to the rule collection
		/// Returns a BOOL indicating whether warnings were found
		/// </summary>
		/// <returns></returns>
		public bool CheckAllWarnings()
		//=============================================================================
		{
            ClearAllWarnings();     // clear all previous warnings

			CheckMyWarnings();

			//go each collection and object adding its brokenrules too
			foreach (object t in OwnedCollections.Values)
			{
				IBacchusBusinessListBase child = t as IBacchusBusinessListBase;
				if (child != null)
				{
					foreach (IBacchusGenericBusinessBase cs in child)
						cs.CheckAllWarnings();
				}
			}
			foreach (IBacchusGenericBusinessBase child in OwnedObjects.Values)
			{
				if (child != null)
					child.CheckAllWarnings();
			}

			return ContainsWarnings;
		}

		//=============================================================================
		protected virtual void CheckMyWarnings()
		//=============================================================================
		{
			// base case does nothing;
		}

        //=============================================================================
        /// <summary>
        /// Clears your warnings from the brokenrule collection
        /// </summary>
        private void ClearWarningBrokenRules()
        //=============================================================================
        {
            // This gathers warnings from the whole tree. The children's own warnings are then
            // cleared by the recursive calls in ClearAllWarnings.
            Csla.Validation.BrokenRulesCollection warningsColl = GetAllWarnings();
            foreach (Csla.Validation.BrokenRule warning in warningsColl)
            {
                BrokenRulesCollection.RemoveRule(warning);
            }
        }

        //=============================================================================
        /// <summary>
        /// Clear all previously loaded warnings
        /// </summary>
        public void ClearAllWarnings()
        //=============================================================================
        {
            ClearWarningBrokenRules();

            // clear all my owned objects warnings
            foreach (object t in OwnedCollections.Values)
            {
                IBacchusBusinessListBase child = t as IBacchusBusinessListBase;
                if (child != null)
                {
                    foreach (IBacchusGenericBusinessBase cs in child)
                        cs.ClearAllWarnings();
                }
            }
            foreach (IBacchusGenericBusinessBase child in OwnedObjects.Values)
            {
                if (child != null)
                    child.ClearAllWarnings();
            }


        }

		//=============================================================================
		protected virtual void AssignServerDefaults()
		//=============================================================================
		{
			// by default do the same as client defaults
			AssignClientDefaults();
		}

		//=============================================================================
		protected virtual void AssignClientDefaults()
		//=============================================================================
		{
			// base case does nothing
		}

		#endregion Upload to Database

		//=============================================================================
		public void Accept(ISelectionVisitor visitor)
		//=============================================================================
		{
			visitor.Visit(this);
		}

		//=============================================================================
		protected override void OnDeserialized(StreamingContext context)
		//=============================================================================
		{
			mDeserializing = true;
			// Parent is not serialized, so the references from owned collections back to this
			// object are rebuilt before the base class finishes its deserialization work.
			SetParentReferencesInChildren();
			base.OnDeserialized(context);
			mDeserializing = false;
		}

		//=============================================================================
		protected override void OnRegisterAndSubscribe()
		//=============================================================================
		{
			if (!mDeserializing)
			{
				SetParentReferencesInChildren();
			}
			base.OnRegisterAndSubscribe();
		}

		//=============================================================================
		private void SetParentReferencesInChildren()
		//=============================================================================
		{
			Type thisType = GetType();
			Type parentType = typeof(IBacchusBusinessListBase);
			PropertyInfo[] pis = thisType.GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			foreach (PropertyInfo pi in pis)
			{
				// ParentCollection is excluded because it points to this object's own parent.
				// Assigning that parent to this object would make the parent its own grandchild.
				// Only properties typed as business lists are re-parented here; single owned
				// objects are not.
				if (!pi.Name.Equals("ParentCollection") && parentType.IsAssignableFrom(pi.PropertyType))
				{
					object value = pi.GetValue(this, null);
					if (value != null && value is IBacchusBusinessListBase)
						((IBacchusBusinessListBase) value).Parent = this;
				}
			}
		}


		#region Confidential Field Processing
		/// <summary>
		/// This method will check the appropriate values on this object to enforce business rules about the person viewing this such that
		/// confidential information will only be available to those that should be privy to it.
		/// note 1: child classes need to override this for their particular instances of confidentiality and call base too if needed
		/// note 2: in override here make sure that CsaIdentiy.Name.Equals( fullname index value)
		/// </summary>
		//=============================================================================
		public virtual void ProcessConfidentialFields()
		//=============================================================================
		{
		}
		#endregion

		#region Security
        //=============================================================================
        public bool CanView
        //=============================================================================
        {
            get { return mCanView; }
        }
        
        //=============================================================================
        public SecurableCommandID[] ExtendedSecurityInfo
        //=============================================================================
        {
            get { return mExtendedSecurityInfo; }
            set { mExtendedSecurityInfo = value; }
        }

        //=============================================================================
        public void AllowAllSecurity()
        //=============================================================================
        {
            _allowAllowAllSecurity = true;
        }

        //=============================================================================
        public bool HasSecurableCommand(SecurableCommandID cmd)
        //=============================================================================
        {
            // New objects and objects switched to AllowAllSecurity pass every command check.
            if (IsNew || _allowAllowAllSecurity)
                return true;

            // If ExtendedSecurityInfo is set to null, this loop throws for saved objects that do
            // not allow all security.
            foreach (SecurableCommandID knownCmd in mExtendedSecurityInfo)
            {
                if (knownCmd == cmd)
                    return true;
            }

            // Rights are inherited from the chain of parents. An object with no securable parent
            // and no matching command is denied.
            if (Parent != null && Parent is ISecurable)
            {
                // if has security on parent then has on my child since if you can't have on parent can't see
                ISecurable parent = (ISecurable)Parent;
                return parent.HasSecurableCommand(cmd);
            }
            return false;
        }
		#endregion

		//=============================================================================
		public static void DisposeStatics()
		//=============================================================================
		{
            MessageTriggerClient.DisposeInstance();
		}

        protected string ConnectionID
        {
            get { return OblaVo.Bacchus.BusinessObjects.Common.IdentityUtils.GetCurrentUserConnectionID(); }
        }

		#region Server Side Stuff

		//=============================================================================
		protected virtual CriteriaBase NewCriteria()
		//=============================================================================
		{
			return new DefaultCriteria(ID, GetType());
		}

		//=============================================================================
		protected virtual void DataPortal_Create(object criteria)
		//=============================================================================
		{
			// Only DefaultCriteria is accepted. Null and any other criteria type throw.
			if (criteria is DefaultCriteria)
			{
				// This is just a default creation, default exists at all levels, child-objects also have default criteria that gets executed. 
				// Factories typically call dp.Fetch or dp.Create passing an Instance of DefaultCritera -> This call goes to DataPortal_Create or DataPortal_Fetch, depending on the context...
				DefaultCriteria defaultCriteria = (DefaultCriteria) criteria;
				SetID(defaultCriteria.mID);
			}
				// Is this check appropriate? Or Are there situations where, we want to create an object, and criteria is null?
				// can't think of one, but maybe.
			else if (criteria == null)
				throw new ArgumentNullException("criteria", Strings.SNullCriteriaNotSupported);
			else
				throw new ArgumentException(string.Format(Strings.SCriteriaNotSupported,criteria.GetType().Name), "criteria");
		}

		//=============================================================================
		protected override void DataPortal_Fetch(object criteria)
		//=============================================================================
		{
			if (criteria is DefaultCriteria)
			{
				DefaultCriteria defaultCriteria = (DefaultCriteria) criteria;
				Fetch(defaultCriteria.ID);
			}
			    // Is this check appropriate? Or Are there situations where, we want to fetch an object, and criteria is null?
			    // can't think of one, but maybe.
			else if (criteria == null)
				throw new ArgumentNullException("criteria",Strings.SNullCriteriaNotSupported);
			else
				throw new ArgumentException (string.Format(Strings.SCriteriaNotSupported,criteria.GetType().Name), "criteria");

		}
		//=============================================================================
		protected virtual void Fetch(int fetchID)
		//=============================================================================
		{
			SetID(fetchID);

			using (SafeDataReader reader = new SafeDataReader(
				DatabaseHelper.ExecuteReader(
					FetchSProcName,
					ConnectionFactory.GetParameter(IDParameterName, fetchID, -1), ConnectionID
				)
			))
			{
				if (reader.Read())
					Fetch(reader, true);
				else
					MarkNew();
			}
		}

		//=============================================================================
		protected virtual void Fetch(SafeDataReader reader, bool textBased)
		//=============================================================================
		{
			// perform database bases fetch
			AfterFetch();

			// Children are loaded only if security has granted view access or during the post-save
			// refetch. mCanView starts false.
			if (mCanView || mReFetching)
				FetchChildren(reader, textBased);
		}


		//=============================================================================
		protected virtual void FetchChildren(SafeDataReader reader, bool load)
		//=============================================================================
		{
			// allow lazy loading of collections so initialization of OID list doesn't require everything else!
			if (load)
				FetchChildCollectionsFromReader(reader);
			else
			{
				ResetChildCollections();
				DoGetLazyLoadData();
			}
			// Registration triggers OnRegisterAndSubscribe, which points the freshly fetched
			// collections back at this object.
			RegisterAndSubscribe();
		}


		//=============================================================================
		protected virtual void FetchChildCollectionsFromReader(SafeDataReader reader)
		//=============================================================================
		{
			// base case does nothing
		}


		//=============================================================================
		protected virtual void ResetChildCollections()
		//=============================================================================
		{
			// base case does nothing
		}
		//=============================================================================
		protected virtual void AfterFetch()
		//=============================================================================
		{
			MarkOld();
            // Security is applied with the ambient transaction suppressed, so its lookups do not
            // enlist in an update's transaction.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                ApplySecurity();
            }
		}

        //=============================================================================
        protected virtual void ApplySecurity()
        //=============================================================================
        {
            // default case does nothing
        }

        private void DoReFetch()
        {
            mReFetching = true;
            ReFetch();
            mReFetching = false;
        }


        //=============================================================================
        protected abstract void ReFetch();
        //=============================================================================

		//=============================================================================
		public override T Save()
		//=============================================================================
		{
			T retVal = null;
			// Children, objects in an edit and clean objects go through the standard CSLA save.
			// Only dirty top-level objects go through the session.
			if (IsChild || (EditLevel > 0) || !this.IsDirty)
				// Time for appserver to shine. equivalent to calling DataPortal.Update(obj), 
				// just returns the coded Csla based implementation                
				return base.Save();

			// A deleted object is saved without running rules, so an invalid object can still be
			// deleted. A dirty top-level object that fails its rules is returned unchanged, with
			// its broken rules filled in.
			if (IsDeleted || this.CheckAllRules())
			{
                retVal = (T)OblaVo.Bacchus.Core.Components.Session.Instance().SaveObject(this);
				OnSaved(retVal);
			}
			else
				retVal = (T)this;
			return retVal;
		}

		//=============================================================================
        protected override void DataPortal_OnDataPortalInvoke(Csla.DataPortalEventArgs args)
		//=============================================================================
		{
            // Every data portal call renews the current user's server session.
            ApplicationServerClientProxy.DefaultInstance().KeepSessionAlive(IdentityUtils.GetCurrentUserSessionID(), IdentityUtils.GetCurrentUserClientType());
		}

        //=============================================================================
        public virtual void Update(IBacchusGenericBusinessBase parent, UpdateEventArgs updateArgs)
        //=============================================================================
        {
            UpdateEventArgs args = new UpdateEventArgs();
            // The event list from the parent's arguments is carried over, so events queued by
            // children accumulate in the list the top-level object publishes.
            args.mUpdateEvents = updateArgs.mUpdateEvents;
            args.mParentObject = parent;
            args.mParentServerObject = updateArgs.ServerObject;
            args.mServerObject = null;
            DoDataPortalUpdate(args);
        }

		//=============================================================================
        protected override Exception DataPortal_OnDataPortalException(Csla.DataPortalEventArgs args, Exception ex)
		//=============================================================================
		{
			//Note that the garbage collector will finalize the unhandled exception objects - so no problem re: memory leak!
		    return PortalExceptionHandler.HandleException(ex);
		}

		//=============================================================================
		protected override void DataPortal_Update()
		//=============================================================================
		{
			if (IsChild)
			// the communication is child -> immediate parent (never to the top parent directly)
			// When a change occurs in a child -> the NOTIFICATION chain takes care of marking all parents to dirty
			// When the save method is called, the PARENT class ensures that all children are properly updated
				base.DataPortal_Update();
			else
			{
                UpdateEventArgs args = new UpdateEventArgs();

                DoDataPortalUpdate(args);
			}
		}

        protected virtual void DoBeforeUpdate(UpdateEventArgs args)
        {
            // The snapshot is taken for every object. Defaults and delayed rules apply only to
            // objects that are valid, dirty and not being deleted.
            SnapshotState();

            if (IsValid && IsThisDirty && !IsDeleted)
            {
                if (args.AssignServerDefaults)
                    AssignServerDefaults();

                if (args.CheckRules)
                    CheckDelayedRules(args.ServerObject as T, args.ParentServerObject);
            }
        }

        //=============================================================================
        protected internal virtual void DoDataPortalUpdate(UpdateEventArgs args)
		//=============================================================================
		{
			BacchusBusinessBaseUnitOfWork unitOfWork = null;

		    // An object is treated as a child either when CSLA marks it as one or when it is saved
		    // through Update with a parent. Children take no part in unit-of-work creation,
		    // transaction hooks, signature checks, rollback or event publishing; the top-level
		    // object does all of these.
		    bool updatingChild = IsChild || args.Parent != null;

            if (IsDirty)
			{
				TransactionOptions tsOptions = new TransactionOptions();
				tsOptions.IsolationLevel = UpdateTransactionIsolationLevel;

                // With Required, a child update joins the ambient transaction of its top-level
                // object. If an inner scope is not completed, the enclosing transaction is aborted
                // as well.
                using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Required, tsOptions))
				{
                    T serverObject = default(T);
					try
					{
                        // The server state is read and checked before any write. A concurrency
                        // failure therefore throws inside the scope and nothing is committed.
                        serverObject = GetServerObject(args.ParentServerObject);
                        CheckConcurrency(args.Parent, serverObject);
                        if (!updatingChild)
							unitOfWork = CreateUnitOfWork(serverObject);
                        args.mServerObject = serverObject;

                        if (!updatingChild)
                            // none of the following should be done if part of another transaction
                            // since the parent object will take care of difference determination to be closed first
                            OnBeginTransaction(args);
					
						// ensures proper parent object is assigned..see BacchusSession for setting the parent properly for newly saved parents first..
						if (args.Parent != null)
							AssignIDOfParentObject(args.Parent.ID);

                        // DoBeforeUpdate takes the rollback snapshot. It must run before
                        // DoUpdateThis changes the ID or the new and deleted flags.
                        DoBeforeUpdate(args);

						// Do Updates to This Object
						if (IsValid)
						{
							// Do Client Signature processing
		                    if (updatingChild == false)
		                            CheckSignatures(serverObject, args);

							if(IsValid)
							{
								if ((this).IsValid)
								{
									DoUpdateThis(args);
								}
								// Do Updates to the Children
								if ((this).IsValid && mUpdateChildren)
								{
									DoUpdateChildCollections(args);

									// Update signatures
									if ((this).IsValid && mSignatureData.HasSignatures)
										mSignatureData.UpdateSignatures(this, args);
								}
								else
									mUpdateChildren = true;
							}
						}
                        // If ts.Complete is not called, disposing the scope rolls back every write
                        // made within it, including those of the children.
                        if (IsValid)
                            ts.Complete();					// Commit the Changes Correctly

                        if (!updatingChild && IsValid == false)
                        {
                            // if not good transaction and not in another transaction and the save failed
                            // we reverted back to at least the database values for the top level object and any children down - need to ensure the parent knows to reload/"RollBackState" in future
                            RollbackObject(); // this is cool, it fixes the client side - but not sure if needed... probably will get refetched
                            OnRollbackTransaction(args);
                        }
					}
					catch (Exception ex)
					{
						// again not sure if the following is needed --- it probably should be put in the base reset
						// BUT put here for now
						if (!updatingChild)
						{
							RollbackObject(); // this is cool, it fixes the client side - but not sure if needed... probably will get refetched
							OnRollbackTransaction(args);
						}

						// Only the top-level object wraps the concurrency error, attaching the
						// server state it read. Children rethrow unchanged so the top level can
						// wrap it once.
						if (updatingChild == false && ex is BacchusConcurrencyException)
							throw new ConcurrencyException("Concurrency error occurred", ex, serverObject);
						else
							throw;
					}
				}
                // These steps run after the transaction scope is disposed, so refetching and
                // publishing see committed data. They only happen for a successful top-level save.
                if (IsValid && !updatingChild)
                {
                    // refetch data that needs to be in the client...
                    DoReFetch();
                    OnCommitTransaction(args);
                    if (args.PublishEvents)
                        PublishEvents(args.mUpdateEvents);
                }
                // DoAfterUpdate runs for every dirty object, including invalid ones and children.
                DoAfterUpdate(args);

                // unitOfWork is non-null here because it is created whenever updatingChild is
                // false and no exception escaped.
                if (IsValid && !updatingChild)
                {
                    // now fire all modified/NEW objects/collections...
                    RegisterUnitOfWorkModifiedStates(unitOfWork);

                    // Raise
                    ProcessUnitOfWork(unitOfWork);

                    // Process any fires for object access security changes
                    ProcessSecurityUnitOfWork(unitOfWork.InitialState(), this);
                }
            }
		}
        //=============================================================================
        protected virtual void OnRollbackTransaction(UpdateEventArgs args)
        {
            //nothing to do in the base case i think - maybe in the future there could be...
        }
        //=============================================================================
        protected virtual void OnCommitTransaction(UpdateEventArgs args)
        {
            //nothing to do in the base case i think - maybe in the future there could be...
        }
        //=============================================================================
        protected virtual void OnBeginTransaction(UpdateEventArgs args)
        {
            //nothing to do in the base case i think - maybe in the future there could be...
        }
        //=============================================================================
        protected virtual void AssignIDOfParentObject(int parentID)
        //=============================================================================
        {
            SetParentID(parentID);
        }
        //=============================================================================
        protected virtual void DoUpdateThis(UpdateEventArgs args)
        //=============================================================================
        {
            // don't write out any unchanged data to the database..why rewrite the same data. Ie. Dirty we should do it..
            // unless last in child-parent update scheme; in this case, the parent is always new..and if the only thing changed was the parent..
            // meaning we'd never re-update meaning the concurrency checking wouldn't happen.
            if (IsValid && IsThisDirty)
            {
                // First delete it
                if (IsDeleted)
                {
                    // no database objects to delete if new
                    if (IsNew == false)
                        DoDeleteUpdate(args);
                    // it has gone so the children are moot..(low probability due to database relations and the fact that deleted 
                    // instance shouldn't still exist in memory, unless manually forced but then inconsistent with database until refetch...)
                    mUpdateChildren = false;
                    // The row is gone, so the object becomes new and a later add of the same
                    // instance inserts it again. Returning here skips the MarkOld at the end.
                    MarkNew(); // NEW PARENT BO means when update is called another BackButton object is created so that an immediate add over a delete okay
                    return;
                }

                // Then add it
                else if (IsNew)
                {
                    // A fresh insert has no earlier version to compare against.
                    args.CheckConcurrency = false;
                    DoInsertUpdate(args);
                }
                    // Then modify it!
                else
                {
                    DoModifyUpdate(args);
                }
                MarkOld();
            }
        }

        //=============================================================================
        protected virtual void DoDeleteUpdate(UpdateEventArgs args)
		//=============================================================================
		{
            DatabaseHelper.ExecuteNonQuery(
                DeleteSProcName,
                GetParametersCollection(BusinessBaseUpdateType.Delete), ConnectionID
            );

		}


        //=============================================================================
        protected virtual void DoInsertUpdate(UpdateEventArgs args)
		//=============================================================================
		{
            object newID = DatabaseHelper.ExecuteScalar
            (
                InsertSProcName,
                GetParametersCollection(BusinessBaseUpdateType.Insert), ConnectionID
            );
			if (newID != null)
				SetID((int) newID); // for a new data added by the Insert procedure, this will get the new identity
		}

        //=============================================================================
        protected virtual void DoModifyUpdate(UpdateEventArgs args)
		//=============================================================================
		{
            DatabaseHelper.ExecuteNonQuery(
                UpdateSProcName,
                GetParametersCollection(BusinessBaseUpdateType.Modify), ConnectionID
            );
		}

		//=============================================================================
		protected virtual BacchusBusinessBaseUnitOfWork CreateUnitOfWork(T serverObject)
		//=============================================================================
		{
			return new BacchusBusinessBaseUnitOfWork(serverObject);
		}

		//=============================================================================
		protected virtual void RegisterUnitOfWorkModifiedStates(BacchusBusinessBaseUnitOfWork unitOfWork)
		//=============================================================================
		{
			unitOfWork.RegisterModifiedState(this);
		}

        
		#region connection info handling for server to server calls

        protected OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo GetMessagingConnectionInfo()
        {
            ServicedConnectionInfo connInfo = ServerConnectionRetriever.GetConnection(ConnectionID);
            return new OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo(ConnectionID, connInfo.ConnectionString, connInfo.Provider, connInfo.DBType, IdentityUtils.GetCurrentuserCulture());
        }
		#endregion

        //=============================================================================
        protected virtual void ProcessUnitOfWork(BacchusBusinessBaseUnitOfWork unitOfWork)
        //=============================================================================
        {
            MessageTriggerServerInterface messageTrigger = MessageTriggerClient.Instance();
            OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo connInfo = GetMessagingConnectionInfo();
            messageTrigger.ProcessUnitOfWork(Thread.CurrentPrincipal, connInfo, unitOfWork);
        }

        protected virtual void ProcessSecurityUnitOfWork(object initialState, object modifiedState)
        {
            // default case does nothing
        }

		//=============================================================================
        protected virtual void DoUpdateChildCollections(UpdateEventArgs args)
		//=============================================================================
		{
            // base case does nothing
		}

        //=============================================================================
        protected virtual void DoAfterUpdate(UpdateEventArgs args)
		//=============================================================================
		{
			// does nothing in the base case - useful to not duplicate code - put code where ugly parent or duplicate are created...
		}

		//=============================================================================
		protected virtual System.Transactions.IsolationLevel UpdateTransactionIsolationLevel
		//=============================================================================
		{
			get { return System.Transactions.IsolationLevel.ReadCommitted;}
		}

		//=============================================================================
		protected virtual void SnapshotState()
		//=============================================================================
		{

			if (this.IsThisDirty)
			{
				if (this.IsNew)
				{
					mSnapshotState = UpdateSnapshotState.New;
					// The temporary ID is kept because DoInsertUpdate replaces it with the
					// database identity. RollbackObject restores it if the transaction fails.
					mTempID = this.ID;
				}
				else if (this.IsDeleted)
					mSnapshotState = UpdateSnapshotState.Deleted;
				else
					mSnapshotState = UpdateSnapshotState.Dirty;
			}
			else
				mSnapshotState = UpdateSnapshotState.Clean;
		}

		//=============================================================================
		public virtual void RollbackObject()
		//=============================================================================
		{
			// first revert this objects values back the original value just in case
			// set it to the state of the snapshot
			switch (mSnapshotState)
			{
				// The flags are restored from the snapshot so that a failed save leaves the object
				// to be written again. An object that was clean at the snapshot is left as it is.
				case UpdateSnapshotState.New:
					SetID(mTempID);
					MarkNew();
					break;
				case UpdateSnapshotState.Deleted:
					MarkDeleted();
					break;
				case UpdateSnapshotState.Dirty:
					MarkDirty();
					break;
				case UpdateSnapshotState.Clean:
				default:
					break;
			}
			RollbackChildren();
		}

		/// <summary>
		/// since no data portal call is being done after an error condition there is no Complete call which does this, so you have to call it manually if
		/// you want to rollback children
		/// Do not assume that simply because a collection/child was not marked dirty, that it cannot be updated....
		/// A game of tag occurs where modification of same child occurs at the same time that it is being written out to the database 
		/// so if there is a failure and we do a save of just things that are dirty, we end up marking the object NEW giving the appearance 
		/// that everything was saved...
		/// </summary>
		//=============================================================================
		protected virtual void RollbackChildren()
		//=============================================================================
		{
			foreach (DictionaryEntry de in OwnedCollections)
			{
				if (de.Value is IBacchusBusinessListBase)
					((IBacchusBusinessListBase)de.Value).RollBack();
			}
			foreach (DictionaryEntry de in OwnedObjects)
			{
				if (de.Value is IBacchusGenericBusinessBase)
					((IBacchusGenericBusinessBase)de.Value).RollbackObject();
			}
		}

		//=============================================================================
		// CSLA.NET
        public override void Delete()
		//=============================================================================
		{

			// for managed attachments
			ISupportAttachment oa = this as ISupportAttachment;
			if (oa != null)
			{
				// The attachment paths are captured before MarkDeleted so they are still available
				// when the delete is saved.
				ArrayList list = oa.DeletableManagedAttachments;
				if (list != null && list.Count > 0)
					ManagedDeletePaths = list;
			}

			MarkDeleted();
			foreach (object t in OwnedCollections.Values)
			{
				IBacchusBusinessListBase child = t as IBacchusBusinessListBase;
				if (child != null)
					child.Delete();
			}
			foreach (IBacchusGenericBusinessBase child in OwnedObjects.Values)
			{
				if (child != null)
					child.Delete();
			}
		}

		#region database info

		protected virtual void DoGetLazyLoadData()
		{
			// base case does nothing
		}

		protected virtual string DBAlias
		{
			get { return GetType().Name; }
		}
		protected virtual string DeleteSProcName
		{
			// With the default DBAlias, a type named Sample uses "DeleteSampleByPK",
			// "SelectSampleByPK", "InsertNewSample" and "UpdateSampleByPK".
			get { return "Delete" + DBAlias + "ByPK"; }
		}
		protected virtual string FetchSProcName
		{
			get { return "Select" + DBAlias + "ByPK"; }
		}
		protected virtual string InsertSProcName
		{
			get { return "InsertNew" + DBAlias; }
		}
		protected virtual string UpdateSProcName
		{
			get { return "Update" + DBAlias + "ByPK"; }
		}

		protected virtual string IDParameterName
		{
			get { return "ID"; }
		}

		/// <summary>
		/// returns the signature data associated with this object and its children
		/// Mainly used to make a snapshot of the signature state in a hash
		/// </summary>
		public SignatureData SignatureData
		{
			get
			{
				return mSignatureData;
			}
		}

		private void CheckSignatures(T serverObject, UpdateEventArgs args)
		{
			// check to see if the object we are inserting/updating/deleting is a signable object
			IModuleSignatureBuilder sigBuilder = GetSignatureBuilder();
			if (sigBuilder != null)
			{
				// we snapshot the original signature information so that we can compare later to the client changed 
				// signature info - we use these values to ensure that they are still the same
				long oriHash = mSignatureData.SignatureHash;
				int oriSCount = mSignatureData.SignatureCount;
				
				// get the authentication mode for use in the check later
				AuthenticationMode authMode = IdentityUtils.GetCurrentAuthenticationMode();

				mSignatureData.ClearSignatures(); // reset the obj's collection

				// send in the signature points to the object put them into the signData where required
				ListDictionary signaturePoints = ApplicationServerClientProxy.DefaultInstance().GetSignaturePoints(
                    OblaVo.Bacchus.BusinessObjects.Common.IdentityUtils.GetCurrentUserConnectionID());
				if (signaturePoints == null)
					return; //nothing to do

				sigBuilder.BuildSignatures(this, serverObject, signaturePoints); // overload the static func for child objects

				try
				{
					// check to see if we need to send the signature to the server for processing
					if (mSignatureData.HasSignatures)
					{
						// make sure they have passed the appropriate signature authentication information otherwise its invalid
						if ((mSignatureData.HasAuthenticationInfo == false) 
							|| (mSignatureData.SignatureCount != oriSCount) 
							|| (mSignatureData.SignatureHash != oriHash))
						{
							// bad!
							ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("Signature Required", Strings.SSignatureRequired));
							return;
						}
						// Note that since we are using this object with ExtendedSecurityInfo, we need to get processed the IsValid for the entire BO

                        if (authMode == AuthenticationMode.ClientSideSSO && !ValidateJwtAccessToken(mSignatureData.AccessToken))
                        {
                            ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("Signature Failed - Invalid SSO Access Token", Strings.SSignatureFailedInvalidSSOAccessToken));
                            return;
                        }

                        // Under client-side SSO the access token is passed in place of the
                        // password.
                        var password = authMode == AuthenticationMode.ClientSideSSO ? mSignatureData.AccessToken : mSignatureData.Password;

						// HERE's THe MONEY SHOT - WHERE we authenticate the user in question
                        var authReturnVal = ApplicationServerClientProxy.DefaultInstance().AuthenticateSignature(OblaVo.Bacchus.BusinessObjects.Common.IdentityUtils.GetCurrentUserConnectionID(),
							mSignatureData.Username, password, OblaVo.Bacchus.BusinessObjects.Common.IdentityUtils.GetServiceCallerArgs(), true, false);

						// if not good login then throw an error
						if (authReturnVal.WasSuccessful == false)
						{
							mSignatureData.LogSignaturesAsInvalid(this, args);

							// When no failures remain, a logout unit of work is processed and the
							// logout rule is added instead of the failure rule.
							if(authReturnVal.FailuresRemaining == 0)
							{
								ProcessUnitOfWork(new BacchusBusinessBaseUnitOfWork(new UserLogOut(IdentityUtils.GetCurrentUserFullName())));
								ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("Signature Fail - User Logout", Strings.SSignatureFailedUserLoggedOut));
							}
							else
							{
								// respond back to the bo tier with error so the client can deal with it...
								var ruleMethod = authMode == AuthenticationMode.ClientSideSSO
									? CommonRuleFactory.GetAssertErrorRule("Signature Failed", BOStrings.GetResourceString("SSOSignatureFailedError"))
									: CommonRuleFactory.GetAssertErrorRule("Signature Failed", Strings.SSignatureFailedError);
                    
                        								
								var ruleMethodRemaining = authMode == AuthenticationMode.ClientSideSSO
									? CommonRuleFactory.GetAssertErrorRule("Signature Failed", BOStrings.GetResourceString("SSOSignatureFailedError"))
									: CommonRuleFactory.GetAssertErrorRule("Signature Failed", string.Format(Strings.SSignatureFailedErrorFailuresRemaining, authReturnVal.FailuresRemaining));

                        // A FailuresRemaining of int.MaxValue selects the message without a
                        // remaining count. Any other value selects the message that states the
                        // count.
                        ValidationRules.CheckRule(authReturnVal.FailuresRemaining == int.MaxValue ? ruleMethod : ruleMethodRemaining);
							}
						}
					}	
				}
				finally
				{
					// just to be safe we clear the auth info
					mSignatureData.ClearAuthentication();
				}
			}
		}

		/// <summary>
		/// returns a builder that this particular module reqieres, typically will be overriden in the subobjects
		/// in which signatures are appropriate. If none are appropriate, just return null
		/// </summary>
		/// <returns></returns>
		protected virtual IModuleSignatureBuilder GetSignatureBuilder()
		{
			return null;
		}

		/// <summary>
		/// The client side logs the user out 
		/// </summary>
		public bool WasSignatureFailureUserLoggedOut
		{
			get
			{
				Csla.Validation.BrokenRulesCollection signFailures = new Csla.Validation.BrokenRulesCollection();

				Csla.Validation.BrokenRule rule = GetAllSignatureRules();
				if(rule != null)
					signFailures.Add(rule);

				// GetAllSignatureRules returns "Signature Failed" and "Signature Required" before
				// the logout rule. This is therefore true only when neither of those rules is
				// broken anywhere in the tree.
				return signFailures.Count > 0 && signFailures[0].Property == "Signature Fail - User Logout"; // sometimes the desktop client is used to update the originating server which authenticaties them again since the original logout is not a full implementation of logout
			}
		}

        private bool ValidateJwtAccessToken(string accessToken)
        {
            var handler = new JwtSecurityTokenHandler();
            if (!handler.CanReadToken(accessToken))
                return false;

            var validationParameters = new Microsoft.IdentityModel.Tokens.TokenValidationParameters
            {
                ValidateIssuerSigningKey = false,
                SignatureValidator = (token, parameters) => new JwtSecurityToken(token),
                ValidateAudience = false,
                ValidateLifetime = true,
                ValidateIssuer = true,
                ValidIssuers = GetSSOIssuers()
            };

            try
            {
                Microsoft.IdentityModel.Tokens.SecurityToken dummy;
                handler.ValidateToken(accessToken, validationParameters, out dummy);
            }
            catch
            {
                return false;
            }

            return true;
        }

        private IEnumerable<string> GetSSOIssuers()
        {
            // Settings that are empty or whitespace yield no issuer. The settings are read only
            // when the issuers are enumerated.
            var settings = SSOSettings.GetSSOSettings();
            if(!string.IsNullOrWhiteSpace(settings.Authority))
                yield return settings.Authority;
            if(!string.IsNullOrWhiteSpace(settings.WinAuthority))
                yield return settings.WinAuthority;
            if (settings.IdentityClientType == IdentityClientType.AAD.ToString() && !string.IsNullOrWhiteSpace(settings.Authority))
            {
                var url = new Uri(settings.Authority);
                if (url.Segments.Length > 1)
                {
                    //bad hardcoding here needed as legacy systems don't store the full url
                    yield return string.Format("{0}{1}", "https://sts.windows.net/", url.Segments[1]);
                }
            }
        }

		#endregion database info
        #region Business Rules

        protected override void AddBusinessRules()
        {
            // Client-side rules are added before server-side rules.
            AddClientSideRules();
            AddServerSideRules();
        }

        protected virtual void AddClientSideRules()
        { }
        protected virtual void AddServerSideRules()
        { }

        #endregion Business Rules

        protected override void PropertyHasChanged(string propertyName)
        {
            if (mCheckRulesOnPropertySet)
            {
                this.ValidationRules.CheckRules(propertyName);
            }
            // The object is marked dirty before the change is announced, so listeners already see
            // the dirty state. The true argument suppresses the base's own change notification;
            // the named property is raised on the next line.
            base.MarkDirty(true);
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// The name of the property a lambda such as () => SortOrder reads.
        /// </summary>
        protected static string GetPropertyName<TProperty>(System.Linq.Expressions.Expression<Func<TProperty>> property)
        {
            // The cast throws for a lambda whose body is not a plain member access, such as () =>
            // a + b.
            return ((System.Linq.Expressions.MemberExpression)property.Body).Member.Name;
        }

        public virtual int UniqueObjectID
        {
            get { return ID; }
        }
		#endregion

		#region DefaultCriteria CriteriaBase Implementation

		[Serializable]
		protected class DefaultCriteria : CriteriaBase 
		{
			public int mID = -1;
			public DefaultCriteria(int ID, Type type)
				: base(type) 
			{
				mID = ID;
			}
			public int ID
			{
				get { return mID; }
			}
		}
		#endregion

    }
//=============================================================================
}
