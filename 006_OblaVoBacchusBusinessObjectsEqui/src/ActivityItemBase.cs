using System;
using System.Data;
using System.Collections;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	///Handling of activity items normaly done by login users
	///</summary>
	/// 
	///<created>2006-07-04</created>
	///
	/// <remarks>
	///The items represent both the need to perfom activities and the documentation of what has been done.
	/// </remarks>

	[Serializable]
	public abstract class ActivityItemBase : BacchusBusinessBase2
	{
		#region Business Methods
		/// <summary>
		/// Defaults to false for new items; Fetch overwrites it from the IsEstimate column.
		/// </summary>
		protected bool mIsEstimate = false;

        /// <summary>
        /// Gets or sets the certificate number
        /// </summary>
		[Visibility(VisibilityTargets.Guest)]
		public virtual string CertificateNumber
		{
			get { return mCertificateNumber; }
			set
			{
				// Assigning an equal value does nothing, so the object is only marked dirty and
				// observers only notified when the text really changes.
				if (value != mCertificateNumber)
				{
					mCertificateNumber = value;
					MarkDirtyNotify("CertificateNumber", mCertificateNumber, "");
				}
			}
		}

        /// <summary>
        /// Gets or sets the comment
        /// </summary>
		[Visibility(VisibilityTargets.Guest)]
		public virtual string Comment
		{
			get { return mComment; }
			set
			{
				if (value != mComment)
				{
					mComment = value;
					MarkDirtyNotify("Comment", mComment, "");
				}
			}
		}

        /// <summary>
        /// Gets or sets the due date
        /// </summary>
		public virtual string DueDate
		{
			get
			{
				// Formats the SmartDate before its text is read, so callers always get the
				// configured date format and not whatever text was last assigned.
				DateFormat.ApplyFormat(mDueDate);
				return mDueDate.Text;
			}
			set
			{
				// Compares text, not dates, so the same date typed in another format still counts
				// as a change and marks the object dirty.
				if (value != mDueDate.Text)
				{
					// The text is parsed by SmartDate. Because the field was built with
					// SmartDate(true), an empty string means "no date" rather than a parse error.
					mDueDate.Text = value;
					MarkDirtyNotify("DueDate", mDueDate, "");
				}
			}
		}
        /// <summary>
        /// Returns the due date as a datetime.
        /// </summary>
        /// 
		[Visibility(VisibilityTargets.Guest)]
		public virtual DateTime DueDateTime
		{
			// For an empty due date this returns the SmartDate's empty value, which is
			// DateTime.MinValue here because the field treats empty as min.
			get { return mDueDate.Date; }
		}

        /// <summary>
        /// Gets or sets if the value is an estimate.
        /// </summary>
		[Visibility(VisibilityTargets.Guest)]
		public virtual bool IsEstimate
		{
			get { return mIsEstimate; }
			set
			{
				if (value != mIsEstimate)
				{
					mIsEstimate = value;
					MarkDirtyNotify("IsEstimate", mIsEstimate, "");
				}
			}
		}

        /// <summary>
        /// Gets or sets the ID of the outcome
        /// </summary>
		public virtual int OutcomeID
		{
			// A value of -1 means "no outcome". GetParametersCollection passes -1 as the null
			// marker for this parameter.
			get { return mOutcomeID; }
			set
			{
				if (value != mOutcomeID)
				{
					mOutcomeID = value;
					MarkDirtyNotify("OutcomeID", mOutcomeID, "");
				}
			}
		}

        /// <summary>
        /// Gets or sets the description of the outcome
        /// </summary>
		[Visibility(VisibilityTargets.Guest)]
		[SystemKeyFieldAttribute("OutcomeID")]
		public virtual string OutcomeDescription
		{
			get { return mOutcomeDescription; }
			set
			{
				if (value != mOutcomeDescription)
				{
					mOutcomeDescription = value;
					MarkDirtyNotify("OutcomeDescription", mOutcomeDescription, "");
				}
			}
		}

        /// <summary>
        /// Gets or sets the id of the owner
        /// </summary>
		public virtual int OwnerPersonID
		{
			// A value of -1 means "no owner", matching the null marker used when saving.
			get { return mOwnerPersonID; }
			set
			{
				if (value != mOwnerPersonID)
				{
					mOwnerPersonID = value;
					MarkDirtyNotify("OwnerPersonID", mOwnerPersonID, "");
				}
			}
		}

        /// <summary>
        /// Gets or sets the name of the owner
        /// </summary>
		[Visibility(VisibilityTargets.Guest)]
		[SystemKeyFieldAttribute("OwnerPersonID")]
		public virtual string OwnerPersonName
		{
			get { return mOwnerPersonName; }
			set
			{
				if (value != mOwnerPersonName)
				{
					mOwnerPersonName = value;
					MarkDirtyNotify("OwnerPersonName", mOwnerPersonName, "");
				}
			}
		}

        /// <summary>
        /// Gets or sets the performed date
        /// </summary>
		public virtual string PerformedDate
		{
			get
			{
				DateFormat.ApplyFormat(mPerformedDate);
				return mPerformedDate.Text;
			}
			set
			{
				if (value != mPerformedDate.Text)
				{
                    // Flags only the first entry of a performed date on an item that had none.
                    // Changing an existing date, or clearing it, leaves the flag as it was.
                    if (mPerformedDate.IsEmpty)
                        PerformedWithinSession = true;
					// The flag is tested before the new text is assigned. After the assignment
					// IsEmpty would reflect the new value, not the old one.
					mPerformedDate.Text = value;
					MarkDirtyNotify("PerformedDate", mPerformedDate, "");
				}
			}
		}

        /// <summary>
        /// Returns the performed date as a datetime.
        /// </summary>
        /// 
		[Visibility(VisibilityTargets.Guest)]
		public virtual DateTime PerformedDateTime
		{
			// Returns DateTime.MinValue while no performed date is set, because of
			// SmartDate(true).
			get { return mPerformedDate.Date; }
		}

        /// <summary>
        /// Gets or sets the id of performed by(first handler)
        /// </summary>
		public virtual int PerformedByPersonID
		{
			get { return mPerformedByPersonID; }
			set
			{
				if (value != mPerformedByPersonID)
				{
					mPerformedByPersonID = value;
					MarkDirtyNotify("PerformedByPersonID", mPerformedByPersonID, "");
				}
			}
		}

        /// <summary>
        /// Gets or sets the name of performed by(first handler)
        /// </summary>
		[Visibility(VisibilityTargets.Guest)]
		[SystemKeyFieldAttribute("PerformedByPersonID")]
		public virtual string PerformedByPersonName
		{
			get { return mPerformedByPersonName; }
			set
			{
				if (value != mPerformedByPersonName)
				{
					mPerformedByPersonName = value;
					MarkDirtyNotify("PerformedByPersonName", mPerformedByPersonName, "");
				}
			}
		}

        /// <summary>
        /// Gets or sets the id of the supplier that performed the action
        /// </summary>
		public virtual int PerformedBySupplierID
		{
			// A value of -1 means "no supplier". The name below is display data only and is never
			// sent in the save parameters.
			get { return mPerformedBySupplierID; }
			set
			{
				if (value != mPerformedBySupplierID)
				{
					mPerformedBySupplierID = value;
					MarkDirtyNotify("PerformedBySupplierID", mPerformedBySupplierID, "");
				}
			}
		}

        /// <summary>
        /// Gets or sets the name of the supplier that performed the action
        /// </summary>
		[Visibility(VisibilityTargets.Guest)]
		public virtual string PerformedBySupplierName
		{
			get { return mPerformedBySupplierName; }
			set
			{
				if (value != mPerformedBySupplierName)
				{
					mPerformedBySupplierName = value;
					MarkDirtyNotify("PerformedBySupplierName", mPerformedBySupplierName, "");
				}
			}
		}

        /// <summary>
        /// Gets or sets the standard certificate number
        /// </summary>
		[Visibility(VisibilityTargets.Guest)]
		public virtual string StandardCertificateNumber
		{
			get { return mStandardCertificateNumber; }
			set
			{
				if (value != mStandardCertificateNumber)
				{
					mStandardCertificateNumber = value;
					MarkDirtyNotify("StandardCertificateNumber", mStandardCertificateNumber, "");
				}
			}
		}

        /// <summary>
        /// Gets or sets the description of the standard item
        /// </summary>
		[Visibility(VisibilityTargets.Guest)]
		[SystemKeyFieldAttribute("StandardItemID")]
		public virtual string StandardItemDescription
		{
			// Display text loaded with the item. It is not saved; only StandardItemID is written
			// back.
			get { return mStandardItemDescription; }
			set
			{
				if (value != mStandardItemDescription)
				{
					mStandardItemDescription = value;
					MarkDirtyNotify("StandardItemDescription", mStandardItemDescription, "");
				}
			}
		}

        /// <summary>
        /// Gets or sets the id of the standard item
        /// </summary>
		public virtual int StandardItemID
		{
			get { return mStandardItemID; }
			set
			{
				if (value != mStandardItemID)
				{
					mStandardItemID = value;
					MarkDirtyNotify("StandardItemID", mStandardItemID, "");
				}
			}
		}

        /// <summary>
        /// Gets a list of notes for this activity definition.
        /// </summary>
		[Visibility(VisibilityTargets.Guest)]
		public virtual ActivityItemNotesCollection Notes
		{
			get
			{
				// Loads the notes lazily on first access. FetchChildren sets the field to null so
				// that loading is deferred until the notes are actually needed.
				if (mNotes == null)
				{
					mNotes = ActivityItemNotesCollection.GetActivityItemNotesCollection(this);
					// Brings the freshly loaded collection up to this object's current edit level,
					// so a later undo or cancel stays consistent with the parent.
					LazyLoadManager.CompleteLazyLoad(this, mNotes, base.EditLevel);
				}

				return mNotes;
			}
		}

        /// <summary>
        /// Gets if the collection of notes have been loaded
        /// </summary>
		public bool NotesLoaded
		{
			get
			{
				// True before any fetch, because the field starts with a new empty collection.
				// After Fetch it stays false until Notes is first read.
				return mNotes != null;
			}
		}

        /// <summary>
        /// Flag to indicate if the entity has been saved within the session.
        /// Will be false either if its new, or has been fetched from the database.
        /// </summary>
        public bool PerformedWithinSession
        {
            // Only the PerformedDate setter sets this. It is never reset, and it stays false after
            // a fetch.
            get;
            private set;
        }
		#endregion // Business Methods

		#region Private Fields

		//FK object fields
		protected string mCertificateNumber = string.Empty;
		protected string mComment = string.Empty;
		/// <summary>
		/// SmartDate(true) makes an empty date compare as the minimum date. Fetch reuses that
		/// setting through EmptyIsMin.
		/// </summary>
		protected SmartDate mDueDate = new SmartDate(true);
		/// <summary>
		/// Integer keys default to -1, which GetParametersCollection treats as the null marker.
		/// </summary>
		protected int mOutcomeID = -1;
		protected string mOutcomeDescription = string.Empty;
		protected int mOwnerPersonID = -1;
		protected string mOwnerPersonName = string.Empty;
		protected SmartDate mPerformedDate = new SmartDate(true);
		protected int mPerformedByPersonID = -1;
		protected string mPerformedByPersonName = string.Empty;
		protected int mPerformedBySupplierID = -1;
		protected string mPerformedBySupplierName = string.Empty;
		protected string mStandardCertificateNumber = string.Empty;
		protected string mStandardItemDescription = string.Empty;
		protected int mStandardItemID = -1;

		//Collection object fields
        [AutoObserve]
        [AutoDispose]
        protected ActivityItemNotesCollection mNotes = ActivityItemNotesCollection.NewActivityItemNotesCollection();

        #endregion // Private Fields

		#region Constructors
		//No public constructors
        /// <summary>
        /// Default constructor
        /// </summary>
		protected ActivityItemBase() { }
		#endregion // Constructors

		#region Data Access

		/// <summary>
		/// Loads a <see cref="ActivityItemBase"/> object from the database.
		/// </summary>
		/// <param name="reader">The SafeDataReader used to initialize the object.</param>
		protected virtual void Fetch(SafeDataReader reader)
		{
			// Columns are read first, then AfterFetch runs on the loaded values, and only
			// afterwards are children prepared.
			FetchViaColumnNames(reader);
			AfterFetch();
			// Children are only prepared when the user may view the item. Without that, mNotes
			// keeps the empty collection it was created with.
			if (mCanView)
				FetchChildren();                
		}

		/// <summary>
		/// Loads a <see cref="ActivityItemBase"/> object from the database via a column name mapping from the data reader.
		/// </summary>
		/// <param name="reader">The SafeDataReader used to initialize the object.</param>
		protected virtual void FetchViaColumnNames(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("ActivityDefinitionID"));
			mCertificateNumber = reader.GetString("CertificateNumber");
			mComment = reader.GetString("Comment");
			// Passes the current EmptyIsMin setting, so a database null keeps meaning the minimum
			// date.
			mDueDate = reader.GetSmartDate("DueDate", mDueDate.EmptyIsMin);
			mIsEstimate = reader.GetBoolean("IsEstimate");
			mOutcomeID = reader.GetInt32("OutcomeID");
			mOutcomeDescription = reader.GetString("OutcomeDescription");
			mOwnerPersonID = reader.GetInt32("OwnerPersonID");
			mOwnerPersonName = reader.GetString("OwnerPersonName");
			mPerformedDate = reader.GetSmartDate("PerformedDate", mPerformedDate.EmptyIsMin);
			mPerformedByPersonID = reader.GetInt32("PerformedByPersonID");
			mPerformedByPersonName = reader.GetString("PerformedByPersonName");
			mPerformedBySupplierID = reader.GetInt32("PerformedBySupplierID");
			mPerformedBySupplierName = reader.GetString("PerformedBySupplierName");
			mStandardCertificateNumber = reader.GetString("StandardCertificateNumber");
			mStandardItemDescription = reader.GetString("StandardItemDescription");
			mStandardItemID = reader.GetInt32("StandardItemID");
			// Copies the 8-byte row version into VersionString. The column must therefore be at
			// least 8 bytes.
			reader.GetBytes("Version", 0, VersionString, 0, 8);
		}

		/// <summary>
		/// Loads child objects for the <see cref="ActivityItemBase" /> object.
		/// </summary>
		protected virtual void FetchChildren()
		{
			// load child object collections
		
			mNotes = null;

			//do this manually since the collection is selfsemcontained
			RegisterToObjects();

		}

		/// <summary>
		/// Mainly called via the observer-framework
		/// </summary>
		protected override void ReFetch()
		{
		}

		/// <summary>
		/// Update child objects.
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			// Notes that were never loaded cannot have been changed, so they are skipped rather
			// than fetched just to save them.
			if(mNotes != null)
					mNotes.Update(this, args);
		}
		#endregion // Data Access
		#region Created the parameter list for updates and inserts to sql

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// A delete needs only the base parameters, not the field values.
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			ArrayList paramCollection = new ArrayList();

			// @ID is only sent on update. For an insert the key is not passed in.
			if (updateType == BusinessBaseUpdateType.Modify)
				paramCollection.Add(ConnectionFactory.GetParameter("@ID", this.ID, -1, "Sql"));
            // Each default argument acts as the marker for a database null: -1 for keys, an empty
            // string for text, and null for dates and flags.
            paramCollection.Add(ConnectionFactory.GetParameter("@ActivityDefinitionID", this.ParentID, -1, "Sql"));
			paramCollection.Add(ConnectionFactory.GetParameter("@CertificateNumber", mCertificateNumber, string.Empty, "Sql"));
			paramCollection.Add(ConnectionFactory.GetParameter("@Comment", mComment, string.Empty, "Sql"));
			// DBValue gives the database form of the date, so an empty date reaches the parameter
			// as a null value rather than DateTime.MinValue.
			paramCollection.Add(ConnectionFactory.GetParameter("@DueDate", mDueDate.DBValue, null, "Sql"));
			paramCollection.Add(ConnectionFactory.GetParameter("@IsEstimate", mIsEstimate, null, "Sql"));
			paramCollection.Add(ConnectionFactory.GetParameter("@OutcomeID", mOutcomeID, -1, "Sql"));
			paramCollection.Add(ConnectionFactory.GetParameter("@OwnerPersonID", mOwnerPersonID, -1, "Sql"));
			paramCollection.Add(ConnectionFactory.GetParameter("@PerformedDate", mPerformedDate.DBValue, null, "Sql"));
			paramCollection.Add(ConnectionFactory.GetParameter("@PerformedByPersonID", mPerformedByPersonID, -1, "Sql"));
			paramCollection.Add(ConnectionFactory.GetParameter("@PerformedBySupplierID", mPerformedBySupplierID, -1, "Sql"));
			paramCollection.Add(ConnectionFactory.GetParameter("@StandardCertificateNumber", mStandardCertificateNumber, string.Empty, "Sql"));
			paramCollection.Add(ConnectionFactory.GetParameter("@StandardItemID", mStandardItemID, -1, "Sql"));

			// The ArrayList holds untyped objects, so it is converted to the typed parameter array
			// the base class expects.
			return (IDataParameter[])paramCollection.ToArray(typeof(IDataParameter));
		}

		#endregion // Created the parameter list for updates and inserts to sql

		#region Private methods

		/// <summary>
		/// Takes values from another instance of this type. If dbObj is any other type, the call
		/// does nothing.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			// A failed cast gives null, so an object of another type is ignored instead of
			// throwing.
			ActivityItemBase source = dbObj as ActivityItemBase;

			if (source != null)
			{
				// Fields are written directly, so no dirty marking and no change notification take
				// place while copying.
				mCertificateNumber = source.CertificateNumber;
				mComment = source.Comment;
				// Dates are copied as formatted text through the other object's getters, so the
				// date goes through a format-and-parse round trip.
				mDueDate.Text = source.DueDate;
				mIsEstimate = source.IsEstimate;
				mOutcomeID = source.OutcomeID;
				mOutcomeDescription = source.OutcomeDescription;
				mOwnerPersonID = source.OwnerPersonID;
				mOwnerPersonName = source.OwnerPersonName;
				mPerformedDate.Text = source.PerformedDate;
				mPerformedByPersonID = source.PerformedByPersonID;
				mPerformedByPersonName = source.PerformedByPersonName;
				mPerformedBySupplierID = source.PerformedBySupplierID;
				mPerformedBySupplierName = source.PerformedBySupplierName;
				mStandardCertificateNumber = source.StandardCertificateNumber;
				mStandardItemDescription = source.StandardItemDescription;
				mStandardItemID = source.StandardItemID;
			}

		}
		#endregion // Private methods

		#region Simple validation rules

		protected override void CheckSimpleRules()
		{
			// Comments are limited to 2000 characters. The base rules run afterwards.
			CheckStringLength(mComment, 2000, "Comment");
			base.CheckSimpleRules();
		}

		#endregion // Simple validation rules
	}
}
