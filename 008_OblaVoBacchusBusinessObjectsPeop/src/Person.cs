/*
 * Represents a person as a business object that adds personal, employment and user-defined fields
 * to PersonBase, plus seven child collections that are either loaded all at once or each on first
 * access. Fetching reads the Person columns after the base columns, either by name or by position,
 * in the order GetSelectProperties lists them. An index-based fetch defers the children and can
 * load just their counts with one stored procedure call. ApplySecurity decides whether the person
 * and its personal fields may be seen, widening access through permissions on notes, related
 * persons and reviews. Saving sends the scalar fields as parameters and then saves the loaded
 * child collections in a set order; an archived person also triggers an extra stored procedure
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;

using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;


// ReSharper disable RedundantNameQualifier
// ReSharper disable CheckNamespace

namespace OblaVo.Bacchus.BusinessObjects.People
{
	/// <summary>
	/// Person business class.
	/// </summary>
	/// <remarks>
	/// Person is a Business Object
	/// Refer to
	/// <see cref="BusinessBase">BusinessBase</see>
	/// Business Object base class for details
	/// </remarks>
	[Serializable]
	[ListType(typeof(PersonsList))]
	public class Person : PersonBase, ISupportAttachment, ICachable, ISupportEmployeeNumber, ISupportNotes
	{
		#region Lazy Load Person Data Flag

		/// <summary>
		/// The getters of these four fields, and of the date of birth, return an empty value when
		/// mCanViewPersonalInfo is false; the stored values are still fetched, copied and written
		/// back as they are.
		/// </summary>
		private string mNextOfKin = String.Empty;
		private string mHistory = String.Empty;
		private string mPreviousEmployment = String.Empty;
		private string mBanking = String.Empty;
		/// <summary>
		/// SmartDate(true) makes an empty date count as the minimum date; both fetch methods pass
		/// this EmptyIsMin setting back into GetSmartDate, so a fetched date keeps the same rule.
		/// </summary>
		private SmartDate mDateOfBirth = new SmartDate(true);
		private string mNumber = String.Empty;
		private string mOverallCompetencyStatement = String.Empty;
		private SmartDate mStartDate = new SmartDate(true);
		/// <summary>
		/// -1 means no value is selected, and it is also the null marker that
		/// GetParametersCollection hands to GetParameter for both IDs.
		/// </summary>
		private int mUserDefinedField1ID = -1;
		/// <summary>
		/// The description is filled only from the reader and by CopyValuesTo; it is not among the
		/// saved parameters, and its setter does not mark the object dirty.
		/// </summary>
		private string mUserDefinedField1Description = String.Empty;
		private int mUserDefinedField2ID = -1;
		private string mUserDefinedField2Description = String.Empty;
		private string mUserDefinedField3 = String.Empty;
		private string mUserDefinedField4 = String.Empty;
		/// <summary>
		/// Starts true, so a new person that was never fetched shows all personal fields;
		/// ApplySecurity recomputes it and sets it to false whenever the person itself cannot be
		/// viewed.
		/// </summary>
		private bool mCanViewPersonalInfo = true;

		#endregion

		#region Child Collections

		/// <summary>
		/// Each child collection starts as a new empty collection, so a new person can take
		/// children at once. A null field means the collection is deferred: FetchChildren(false)
		/// nulls these fields, and the matching property getter fetches the collection on first
		/// access.
		/// </summary>
		[AutoObserve()]
		[AutoDispose()]
		private PersonNotesCollection mPersonNotesCollection = PersonNotesCollection.NewPersonNotesCollection();
		[AutoObserve()]
		[AutoDispose()]
		private PersonAttachmentsCollection mPersonAttachmentsCollection = PersonAttachmentsCollection.NewPersonAttachmentsCollection();
		[AutoObserve()]
		[AutoDispose()]
		private PersonRelatedPersonsCollection mPersonRelatedPersonsCollection = PersonRelatedPersonsCollection.NewPersonRelatedPersonsCollection();
		[AutoObserve()]
		[AutoDispose()]
		private PersonTrainingEventsCollection mTrainingEvents = PersonTrainingEventsCollection.NewPersonTrainingEventsCollection();
		[AutoObserve()]
		[AutoDispose()]
		private PersonCompetenciesCollection mCompetencies = PersonCompetenciesCollection.NewPersonCompetenciesCollection();
		[AutoObserve()]
		[AutoDispose()]
		private PersonJobRolesCollection mJobRoles = PersonJobRolesCollection.NewPersonJobRolesCollection();
		[AutoObserve()]
		[AutoDispose()]
		private PersonReviewsCollection mReviews = PersonReviewsCollection.NewPersonReviewsCollection();

		#endregion

		/// <summary>
		/// Each count has a validity flag. A count property recomputes from its collection only
		/// while the flag is false, DoGetLazyLoadData fills counts straight from the database and
		/// sets the flags, and ResetCalculatedValues clears every flag.
		/// </summary>
		private int mDirectReportsCount;
		private bool mDirectReportsCountIsValid;
		/// <summary>
		/// True once the training events were fetched with loadAll. LoadTrainingEvents checks it
		/// before reloading, FetchChildren passes it to the collection fetch, and a
		/// ConcurrencyFetchCriteria fetch sets it beforehand.
		/// </summary>
		private bool mAllTrainingEventsLoaded;

		private int mRenewableTrainingEventsCount;
		private bool mRenewableTrainingEventsCountIsValid;

		private int mCompetenciesCount;
		private bool mCompetenciesCountIsValid;

		private int mJobRolesCount;
		private bool mJobRolesCountIsValid;

		private int mReviewsCount;
		private bool mReviewsCountIsValid;

		#region Constructor

		/// <summary>
		/// RegisterToObjects runs here for the initial child collections and again at the end of
		/// FetchChildren, after those fields have been replaced.
		/// </summary>
		private Person()
		{
			RegisterToObjects();
        }

		/// <summary>
		/// Used by NewPerson, which supplies the session's NewID.
		/// </summary>
		private Person(int newID) : this()
		{
			SetID(newID);
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Builds the select list: the PersonBase fields first, then the Person fields in a fixed
		/// order. FetchViaIndex reads columns by position right after the base columns, so any
		/// field added, removed or moved here needs the same change there.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			FieldCollection fields = PersonBase.GetPropertiesForType("Person");

			fields.Add(new Field("Person.NextOfKin"));
			fields.Add(new Field("Person.History"));
			fields.Add(new Field("Person.PreviousEmployment"));
			fields.Add(new Field("Person.Banking"));
			fields.Add(new Field("Person.DateOfBirth"));
			fields.Add(new Field("Person.Number"));
			fields.Add(new Field("Person.StartDate"));
            fields.Add(new Field("Person.UserDefinedField1ID"));
            // The CalculatedPath column fills the slot that FetchViaIndex reads into
            // UserDefinedField1Description; the same pairing applies to field 2 below.
            fields.Add(new Field("Person.UserDefinedField1ID.CalculatedPath"));
            fields.Add(new Field("Person.UserDefinedField2ID"));
            fields.Add(new Field("Person.UserDefinedField2ID.CalculatedPath"));
			fields.Add(new Field("Person.UserDefinedField3"));
			fields.Add(new Field("Person.UserDefinedField4"));
			fields.Add(new Field("Person.OverallCompetencyStatement"));

			return fields;
		}
		
		public static Person NewPerson()
		{
			return new Person(CSLAUtils.Session.Session2.NewID);
		}	

		static Person()
		{

		}

		#endregion

		#region Delete

		/// <summary>
		/// Stored procedure that DoAfterUpdate runs with the person ID when the saved person is
		/// archived.
		/// </summary>
		private string DeleteArchivedPersonReferencesSprocName => "DeleteArchivedPersonReferences";

		#endregion

		#region Public Fetch Methods

		// ReSharper disable once MemberCanBePrivate.Global
		public bool FullyLoaded => 
			PersonRelatedPersonsCollectionLoaded && 
			PersonNotesCollectionLoaded &&
			PersonAttachmentsCollectionLoaded &&
			TrainingEventsLoaded &&
			CompetenciesLoaded;

		public bool HasReferences
		{
			get
			{
				// Each read fetches a new PersonDeleteStatusCheck for the current ID; the result
				// is not cached, so every read repeats the lookup.
				PersonDeleteStatusCheck personDeleteStatusCheck = PersonDeleteStatusCheck.GetPersonDeleteStatusCheck(ID);
				return personDeleteStatusCheck.IsReferenced;
			}
		}

		#endregion

		#region Outstanding Workloads Count
		
		/// <summary>
		/// Returns the number of outstanding workload items to be updated once this person gets archived.
		/// (NOTE: This value should ONLY be inspected when going to __Archive__ this person, not when showing
		/// references e.g. in the references window.)
		/// </summary>
		public int OutstandingWorkloadCount
		{
			get;
			set;
		}

		#endregion

		#region Overridden Getters

		#region Overall Competency Status

		[Visibility(VisibilityTargets.Persons)]
		public string OverallCompetencyStatement
		{
			get
			{
				return mOverallCompetencyStatement;
			}
			set
			{
				// Like every setter below that calls MarkDirtyNotify, it only notifies when the
				// value actually changes, so assigning the current value leaves the object clean.
				if (value != OverallCompetencyStatement)
				{
					mOverallCompetencyStatement = value;
					MarkDirtyNotify("OverallCompetencyStatement", mOverallCompetencyStatement, "");
				}
			}
		}

		#endregion

		#region Next Of Kin

		[Visibility(VisibilityTargets.Persons)]
		public string NextOfKin
		{
			get
			{
				// A hidden value reads as an empty string rather than throwing, so bound controls
				// still get a value.
				if (mCanViewPersonalInfo)
					return mNextOfKin;
				else
					return String.Empty;
			}
			set
			{
				if (value != mNextOfKin)
				{
					mNextOfKin = value;
					MarkDirtyNotify("NextOfKin", mNextOfKin, "");
				}
			}
		}

		#endregion

		#region History

		[Visibility(VisibilityTargets.Persons)]
		public string History
		{
			get
			{
				// Hidden in the same way as NextOfKin.
				if (mCanViewPersonalInfo)
					return mHistory;
				else
					return String.Empty;
			}
			set
			{
				if (value != mHistory)
				{
					mHistory = value;
					MarkDirtyNotify("History", mHistory, "");
				}
			}
		}

		#endregion

		#region Previous Employment

		[Visibility(VisibilityTargets.Persons)]
		public string PreviousEmployment
		{
			get
			{
				// Hidden in the same way as NextOfKin.
				if (mCanViewPersonalInfo)
					return mPreviousEmployment;
				else
					return String.Empty;
			}
			set
			{
				if (value != mPreviousEmployment)
				{
					mPreviousEmployment = value;
					MarkDirtyNotify("PreviousEmployment", mPreviousEmployment, "");
				}
			}
		}

		#endregion

		#region Banking

		[Visibility(VisibilityTargets.Persons)]
		public string Banking
		{
			get
			{
				// Hidden in the same way as NextOfKin.
				if (mCanViewPersonalInfo)
					return mBanking;
				else
					return String.Empty;
			}
			set
			{
				if (value != mBanking)
				{
					mBanking = value;
					MarkDirtyNotify("Banking", mBanking, "");
				}
			}
		}

		#endregion

		#region Date of Birth

		public string DateOfBirth
		{
			get
			{
				// ApplyFormat runs before every read, so the text follows the current date format.
				if (mCanViewPersonalInfo)
				{
					DateFormat.ApplyFormat(mDateOfBirth);
					return mDateOfBirth.Text;
				}
				else
					return String.Empty;
			}
			set
			{
				// The comparison is against the formatted text. Setting Text parses the string
				// into the SmartDate, and the whole SmartDate is passed to MarkDirtyNotify.
				if (value != mDateOfBirth.Text)
				{
					mDateOfBirth.Text = value;
					MarkDirtyNotify("DateOfBirth", mDateOfBirth, "");
				}
			}
		}

		[Visibility(VisibilityTargets.Persons)]
		public System.DateTime DateOfBirthDateTime
		{
			get
			{
				// A hidden date returns DateTime.MinValue, which a caller cannot tell apart from
				// an empty date stored with EmptyIsMin.
				if (mCanViewPersonalInfo)
					return mDateOfBirth.Date;
				else
					return System.DateTime.MinValue;
			}
		}

		#endregion

		#region Number

		[Visibility(VisibilityTargets.Persons)]
		public string Number
		{
			get
			{
				return mNumber;
			}
			set
			{
				if (value != mNumber)
				{
					mNumber = value;
					MarkDirtyNotify("Number", mNumber, "");
				}
			}
		}

		#endregion

		#region Start Date

		public string StartDate
		{
			get
			{
				// The start date is not gated by mCanViewPersonalInfo, so it is returned for every
				// viewer.
				DateFormat.ApplyFormat(mStartDate);
				return mStartDate.Text;
			}
			set
			{
				if (value != mStartDate.Text)
				{
					mStartDate.Text = value;
					MarkDirtyNotify("StartDate", mStartDate, "");
				}
			}
		}

		[Visibility(VisibilityTargets.Persons)]
		public System.DateTime StartDateTime => mStartDate.Date;

		#endregion

		#region UserDefinedField1ID

		public int UserDefinedField1ID
		{
			get
			{
				return mUserDefinedField1ID;
			}
			set
			{
				// Changing the ID leaves UserDefinedField1Description as it was after the last
				// fetch or copy.
				if (mUserDefinedField1ID != value)
				{
					mUserDefinedField1ID = value;
					MarkDirtyNotify("UserDefinedField1ID", mUserDefinedField1ID, "");
				}
			}
		}

		[Visibility(VisibilityTargets.Persons), SystemKeyField(nameof(UserDefinedField1ID))]
		public string UserDefinedField1Description
		{
			get
			{
				return mUserDefinedField1Description;
			}
			// Setting the description neither marks the object dirty nor saves it.
			set
			{
				mUserDefinedField1Description = value;
			}
		}

		#endregion

		#region UserDefinedField2ID

		public int UserDefinedField2ID
		{
			get
			{
				return mUserDefinedField2ID;
			}
			set
			{
				// Changing the ID leaves UserDefinedField2Description as it was after the last
				// fetch or copy.
				if (mUserDefinedField2ID != value)
				{
					mUserDefinedField2ID = value;
					MarkDirtyNotify("UserDefinedField2ID", mUserDefinedField2ID, "");
				}
			}
		}

		[Visibility(VisibilityTargets.Persons), SystemKeyField(nameof(UserDefinedField2ID))]
		public string UserDefinedField2Description
		{
			get
			{
				return mUserDefinedField2Description;
			}
			set
			{
				mUserDefinedField2Description = value;
			}
		}

		#endregion

		#region UserDefinedField3

		[Visibility(VisibilityTargets.Persons)]
		public string UserDefinedField3
		{
			get
			{
				return mUserDefinedField3;
			}
			set
			{
				if (mUserDefinedField3 != value)
				{
					mUserDefinedField3 = value;
					MarkDirtyNotify("UserDefinedField3", mUserDefinedField3, "");
				}
			}
		}

		#endregion

		#region UserDefinedField4

		[Visibility(VisibilityTargets.Persons)]
		public string UserDefinedField4
		{
			get
			{
				return mUserDefinedField4;
			}
			set
			{
				if (mUserDefinedField4 != value)
				{
					mUserDefinedField4 = value;
					MarkDirtyNotify("UserDefinedField4", mUserDefinedField4, "");
				}
			}
		}

		#endregion

		#endregion

		#region Child Collection Getters

		#region Notes

		/// <summary>
		/// Property stating whether <see cref="PersonNotesCollection">PersonNotesCollection</see>
		/// has been loaded.
		/// </summary>
		public bool PersonNotesCollectionLoaded => mPersonNotesCollection != null;

		/// <summary>
		/// Gets the <see cref="PersonNotesCollection">PersonNotesCollection</see>
		/// containing all Person's related <see cref="PersonNote">PersonNotes</see>.
		/// </summary>
		[Visibility(VisibilityTargets.Persons)]
		public PersonNotesCollection PersonNotesCollection
		{
			get
			{
				// The collection is fetched for this person only while the field is null.
				// CompleteLazyLoad gets the parent's current EditLevel, so a collection loaded in
				// the middle of an edit is handed the same edit depth as the parent.
				if (mPersonNotesCollection == null)
				{
					mPersonNotesCollection = PersonNotesCollection.GetPersonNotesCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mPersonNotesCollection, EditLevel);
				}

				return mPersonNotesCollection;
			}
		}

		#endregion

		#region Reviews

		public int ReviewsCount
		{
			get
			{
				// While the count is invalid, reading it loads the whole Reviews collection; after
				// DoGetLazyLoadData has filled it, no load happens.
				if (!mReviewsCountIsValid)
				{
					mReviewsCount = Reviews.Count;
					mReviewsCountIsValid = true;
				}
				return mReviewsCount;
			}
		}

		public bool ReviewsLoaded => mReviews != null;

		[Visibility(VisibilityTargets.Persons)]
		public PersonReviewsCollection Reviews
		{
			get
			{
				if (mReviews == null)
				{
					// Fetched and passed to CompleteLazyLoad in the same way as the notes
					// collection.
					mReviews = PersonReviewsCollection.GetPersonReviewsCollection(this);

					LazyLoadManager.CompleteLazyLoad(this, mReviews, EditLevel);
				}

				return mReviews;
			}
		}

		#endregion

		#region Attachments

		/// <summary>
		/// Property stating whether <see cref="PersonAttachmentsCollection">PersonAttachmentsCollection</see>
		/// has been loaded.
		/// </summary>
		public bool PersonAttachmentsCollectionLoaded => mPersonAttachmentsCollection != null;

		/// <summary>
		/// Gets the <see cref="PersonAttachmentsCollection">PersonAttachmentsCollection</see>
		/// containing all Person's related <see cref="PersonAttachment">PersonAttachments</see>.
		/// </summary>
		[Visibility(VisibilityTargets.Persons)]
		public PersonAttachmentsCollection PersonAttachmentsCollection
		{
			get
			{
				if (mPersonAttachmentsCollection == null)
				{
					// Fetched and passed to CompleteLazyLoad in the same way as the notes
					// collection.
					mPersonAttachmentsCollection = PersonAttachmentsCollection.GetPersonAttachmentsCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mPersonAttachmentsCollection, EditLevel);
				}

				return mPersonAttachmentsCollection;
			}
		}

		#endregion

		#region Relationships
		
		#region Direct Reports

		public int DirectReportsCount
		{
			get
			{
				// Counts with the same filter as DirectReportsCollection (false selects direct
				// reports), and may first load PersonRelatedPersonsCollection if it is deferred.
				if (!mDirectReportsCountIsValid)
				{
					var filter = new RelatedPersonFilteredList(PersonRelatedPersonsCollection, false);
					filter.ApplyFilter();
					mDirectReportsCount = filter.Count;
					mDirectReportsCountIsValid = true;
				}
				return mDirectReportsCount;
			}
		}
		#endregion

		#region Reports To

		/// <summary>
		/// Property stating whether <see cref="PersonRelatedPersonsCollection">PersonRelatedPersonsCollection</see>
		/// has been loaded.
		/// </summary>
		public bool PersonRelatedPersonsCollectionLoaded => mPersonRelatedPersonsCollection != null;

		/// <summary>
		/// Gets the <see cref="PersonRelatedPersonsCollection">PersonRelatedPersonsCollection</see>
		/// containing all Person's related <see cref="PersonRelatedPerson">PersonRelatedPersons</see>.
		/// </summary>
		[Visibility(VisibilityTargets.Persons)]
		public PersonRelatedPersonsCollection PersonRelatedPersonsCollection
		{
			get
			{
				if (mPersonRelatedPersonsCollection == null)
				{
					mPersonRelatedPersonsCollection = PersonRelatedPersonsCollection.GetPersonRelatedPersonsCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mPersonRelatedPersonsCollection, EditLevel);

					// A count cached before this load, such as one from DoGetLazyLoadData, is
					// dropped, so the next read counts the collection just fetched.
					mDirectReportsCountIsValid = false;
				}

				return mPersonRelatedPersonsCollection;
			}
		}

		public RelatedPersonFilteredList DirectReportsCollection
		{
            get
            {
                // Each read builds and filters a new list over PersonRelatedPersonsCollection;
                // passing false here and true in ReportsToCollection selects the direction of the
                // relationship.
                var filter = new RelatedPersonFilteredList(PersonRelatedPersonsCollection, false);
                filter.ApplyFilter();
                return filter;
			}
		}

		public RelatedPersonFilteredList ReportsToCollection
		{
            get
            {
                var filter = new RelatedPersonFilteredList(PersonRelatedPersonsCollection, true);
                filter.ApplyFilter();
                return filter;
            }
		}
		#endregion
		#endregion
		#region Training Events

		public int RenewableTrainingEventsCount
		{
			get
			{
				// Goes through RenewableTrainingEvents, which uses AllTrainingEvents, so an
				// invalid count forces the full training events list to load.
				if (!mRenewableTrainingEventsCountIsValid)
				{
					mRenewableTrainingEventsCount = RenewableTrainingEvents.Count;
					mRenewableTrainingEventsCountIsValid = true;
				}
				return mRenewableTrainingEventsCount;
			}
		}

		/// <summary>
		/// Property stating whether <see cref="PersonTrainingEventsCollection">PersonTrainingEventsCollection</see>
		/// has been loaded.
		/// </summary>
		public bool TrainingEventsLoaded => mTrainingEvents != null;

		/// <summary>
		/// Gets the <see cref="PersonTrainingEventsCollection">PersonTrainingEventsCollection</see>
		/// containing all Person's related <see cref="PersonTrainingEvent">PersonTrainingEvent</see>s.
		/// </summary>
		[Visibility(VisibilityTargets.Persons)]
		public PersonTrainingEventsCollection TrainingEvents
		{
			get
			{
				// When nothing is loaded, this fetches only the default subset; once all events
				// are loaded, it returns the full collection.
				LoadTrainingEvents(false);
				return mTrainingEvents;
			}
		}
		
		/// <summary>
		/// Returns false unconditionally, unlike the other Loaded properties, which test their
		/// field.
		/// </summary>
		public bool RecentTrainingEventsLoaded => false;

		public TrainingEventsFilteredList RecentTrainingEvents
		{
			get
			{
				// Filters TrainingEvents, so it does not force the full list to load.
				var recentEvents = new TrainingEventsFilteredList(TrainingEvents);
				recentEvents.ApplyFilter();
				return recentEvents;
			}
		}

		public bool AllTrainingEventsLoaded => false;

		public PersonTrainingEventsCollection AllTrainingEvents
		{
			get
			{
				// For a saved person this upgrades a partial list to the full list; the same
				// collection field then serves TrainingEvents too.
				LoadTrainingEvents(true);
				return mTrainingEvents;
			}
		}

		public bool RenewableTrainingEventsLoaded => false;

		public RenewableTrainingEventsFilteredList RenewableTrainingEvents
		{
			get
			{
				var renewableEvents = new RenewableTrainingEventsFilteredList(AllTrainingEvents);
				renewableEvents.ApplyFilter();
				return renewableEvents;
			}
		}

		/// <summary>
		/// Keeps unsaved edits across a reload. For example, if the partial list holds one edited
		/// event and AllTrainingEvents is read, that event is captured, the full list is fetched,
		/// and the edit is put back with Replace because the fetched list already contains it.
		/// </summary>
		private void LoadTrainingEvents(bool loadAll)
		{
			ArrayList dirtyEventsToCopy = new ArrayList();
			// Reloads when nothing is loaded yet, or when a saved person needs the full list but
			// holds only the partial one. A new person is never reloaded once it has a collection.
			if (mTrainingEvents == null || (!IsNew && loadAll && !mAllTrainingEventsLoaded))
			{
				if (mTrainingEvents != null && mTrainingEvents.IsDirty)
				{
					foreach (PersonTrainingEvent evnt in mTrainingEvents)
					{
						if (evnt.IsDirty)
						{
							dirtyEventsToCopy.Add(evnt);
						}
					}
				}

				// The new collection replaces the old one, so only the events captured above carry
				// over their in-memory changes.
				mTrainingEvents = PersonTrainingEventsCollection.GetPersonTrainingEventsCollection(this, loadAll);
				LazyLoadManager.CompleteLazyLoad(this, mTrainingEvents, EditLevel);

				// The renewable count is invalidated because it was based on the list that was
				// just replaced.
				mRenewableTrainingEventsCountIsValid = false;
				mAllTrainingEventsLoaded = loadAll;
			}

			// The list is empty unless a dirty collection was replaced, so this loop does nothing
			// on a plain read.
			foreach (PersonTrainingEvent ev in dirtyEventsToCopy)
			{
				if (!mTrainingEvents.Contains(ev))
				{
					mTrainingEvents.Add(ev);
				}
				else
				{
					mTrainingEvents.Replace(ev);
				}
			}
		}
		#endregion

		#region Competencies

		/// <summary>
		/// Property stating whether <see cref="PersonCompetenciesCollection">PersonCompetenciesCollection</see>
		/// has been loaded.
		/// </summary>
		public bool CompetenciesLoaded => mCompetencies != null;

		[Visibility(VisibilityTargets.Persons)]
		public PersonCompetenciesCollection Competencies
		{
			get
			{
				if (mCompetencies == null)
				{
					// Fetched and passed to CompleteLazyLoad in the same way as the notes
					// collection; the cached count is then invalidated, as for related persons.
					mCompetencies = PersonCompetenciesCollection.GetPersonCompetenciesCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mCompetencies, EditLevel);
					mCompetenciesCountIsValid = false;
				}
				return mCompetencies;
			}
		}

		public int CompetenciesCount
		{
			get
			{
				if (!mCompetenciesCountIsValid)
				{
					mCompetenciesCount = Competencies.Count;
					mCompetenciesCountIsValid = true;
				}
				return mCompetenciesCount;
			}
		}

		/// <summary>
		/// Returns an aggregate PersonRequirementsList of all requirements of each competency of this person
		/// </summary>
		// ReSharper disable once UnusedMember.Global
		public PersonRequirementsList Requirements
		{
			get
			{
				// Builds a new list on every read by merging each competency's requirements, and
				// loads Competencies first if it is deferred.
				PersonRequirementsList reqs = new PersonRequirementsList();

				foreach (PersonCompetency comp in Competencies)
				{
					reqs.AddPersonRequirements(comp.Requirements);
				}

				return reqs;
			}
		}
		#endregion

		#region JobRoles

		/// <summary>
		/// Property stating whether <see cref="PersonJobRolesCollection">PersonJobRolesCollection</see>
		/// has been loaded.
		/// </summary>
		public bool JobRolesLoaded => mJobRoles != null;

		[Visibility(VisibilityTargets.Persons)]
		public PersonJobRolesCollection JobRoles
		{
			get
			{
				if (mJobRoles == null)
				{
					// Fetched and passed to CompleteLazyLoad in the same way as the notes
					// collection; the cached count is then invalidated.
					mJobRoles = PersonJobRolesCollection.GetPersonJobRolesCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mJobRoles, EditLevel);
					mJobRolesCountIsValid = false;
				}
				return mJobRoles;
			}
		}

		public int JobRolesCount
		{
			get
			{
				if (!mJobRolesCountIsValid)
				{
					mJobRolesCount = JobRoles.Count;
					mJobRolesCountIsValid = true;
				}
				return mJobRolesCount;
			}
		}

		#endregion
		#endregion

		#region Public Static Setters

        // ReSharper disable once InconsistentNaming
		private static bool mDisableLoadCalculatedField;

		#endregion

		#region	Factory Method

		/// <summary>
		/// When SessionCallRequired is true, the object comes from the session, which gets a
		/// CustomFetchCriteria only when calculated fields are disabled. Otherwise DataPortal.Fetch
		/// is called directly, and disableLoadCalculatedField is not passed on that path.
		/// </summary>
		public static Person GetPerson(int id, bool disableLoadCalculatedField = false)
		{
            // This object may be created in a single user environment too.
		    // ReSharper disable once ConditionIsAlwaysTrueOrFalse
			if (SessionCallRequired)
			{
			    if (disableLoadCalculatedField)
			        return CSLAUtils.Session.Session2.Instance().GetObject(new CustomFetchCriteria(disableLoadCalculatedField, id, typeof(Person))) as Person;
                return CSLAUtils.Session.Session2.Instance().GetObject(new DefaultCriteria(id, typeof(Person))) as Person;
			}
			else
			{
				return DataPortal.Fetch(new DefaultCriteria(id, typeof(Person))) as Person;
			}
		}

		/// <summary>
		/// Builds a person from the reader's current row using the index path, so the columns must
		/// follow GetSelectProperties. The static flag is set first because FetchChildren(false)
		/// reads it; since it is shared by all Person instances, it keeps this value until the next
		/// fetch sets it.
		/// </summary>
		internal static Person GetPerson(SafeDataReader reader, bool disableLoadCalculatedField)
		{
			// For efficiency, use this public static method if first asking for 
			// a list of people and having to load each
			// one afterwards using Fetch. Use properties to set fields of interest
			// (then only having to use constructor and FetchViaColumnNames)
			mDisableLoadCalculatedField = disableLoadCalculatedField;
			Person person = new Person();
			person.Fetch(reader, false);
			return person;
		}

        /// <summary>
        /// Adds nothing to DefaultCriteria; DataPortal_Fetch tests for this type and sets
        /// mAllTrainingEventsLoaded before loading.
        /// </summary>
        private class ConcurrencyFetchCriteria : DefaultCriteria
        {
            public ConcurrencyFetchCriteria(int ID, Type type) : base(ID, type)
            {
            }
        }

        /// <summary>
        /// Carries the disable flag from GetPerson through the session to DataPortal_Fetch.
        /// </summary>
        [Serializable]
        private class CustomFetchCriteria : DefaultCriteria
        {
            private bool mDisableLoadCalculatedField;
            public CustomFetchCriteria(bool disableLoadCalculatedField, int ID, Type type) : base(ID, type)
            {
                mDisableLoadCalculatedField = disableLoadCalculatedField;
            }

            public bool DisableLoadCalculatedField => mDisableLoadCalculatedField;
        }

        /// <summary>
        /// Both flags are set before base.DataPortal_Fetch runs, so FetchChildren sees them if the
        /// base fetch reaches it.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            var cFetchCriteria = criteria as ConcurrencyFetchCriteria;

            if (cFetchCriteria != null)
            {
                mAllTrainingEventsLoaded = true;
            }

            var customCriteria = criteria as CustomFetchCriteria;
            // Any other criteria type resets the static flag to false, so the counts are loaded by
            // default.
            mDisableLoadCalculatedField = customCriteria != null && customCriteria.DisableLoadCalculatedField;
            base.DataPortal_Fetch(criteria);
        }
        #endregion

        #region Fetching

        /// <summary>
        /// textBased selects how the columns are read and also how children are handled: a
        /// text-based fetch loads every child collection now, while an index-based fetch defers
        /// them. When mCanView is false, FetchChildren is skipped and the child fields stay as they
        /// were.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			if (textBased)
				FetchViaColumnNames(reader);
            else
                FetchViaIndex(reader);

            AfterFetch();

            if (mCanView)
				FetchChildren(textBased);
		}

		/// <summary>
		/// The base columns are read first; the two date reads reuse the current EmptyIsMin, so the
		/// empty-date rule survives the fetch.
		/// </summary>
		protected override void FetchViaColumnNames(SafeDataReader reader)
		{
			base.FetchViaColumnNames(reader);
			mNextOfKin = reader.GetString("NextOfKin");
			mHistory = reader.GetString("History");
			mPreviousEmployment = reader.GetString("PreviousEmployment");
			mBanking = reader.GetString("Banking");
			mDateOfBirth = reader.GetSmartDate("DateOfBirth", mDateOfBirth.EmptyIsMin);
			mNumber = reader.GetString("Number");
			mStartDate = reader.GetSmartDate("StartDate", mStartDate.EmptyIsMin);
			mUserDefinedField1ID = reader.GetInt32("UserDefinedField1ID");
			mUserDefinedField1Description = reader.GetString("UserDefinedField1Description");
			mUserDefinedField2ID = reader.GetInt32("UserDefinedField2ID");
			mUserDefinedField2Description = reader.GetString("UserDefinedField2Description");
			mUserDefinedField3 = reader.GetString("UserDefinedField3");
			mUserDefinedField4 = reader.GetString("UserDefinedField4");
			mOverallCompetencyStatement = reader.GetString("OverallCompetencyStatement");
		}
		
		protected override void FetchViaIndex(SafeDataReader reader)
		{
			base.FetchViaIndex(reader);
			// SelectPropertiesCount is used as the number of base columns, and ++i pre-increments.
			// With 10 base columns, for example, NextOfKin is read at index 10 and
			// OverallCompetencyStatement at index 23.
			int i = SelectPropertiesCount - 1;
			mNextOfKin = reader.GetString(++i);
			mHistory = reader.GetString(++i);
			mPreviousEmployment = reader.GetString(++i);
			mBanking = reader.GetString(++i);
			mDateOfBirth = reader.GetSmartDate(++i, mDateOfBirth.EmptyIsMin);
			mNumber = reader.GetString(++i);
			mStartDate = reader.GetSmartDate(++i, mStartDate.EmptyIsMin);
			mUserDefinedField1ID = reader.GetInt32(++i);
			mUserDefinedField1Description = reader.GetString(++i);
			mUserDefinedField2ID = reader.GetInt32(++i);
			mUserDefinedField2Description = reader.GetString(++i);
			mUserDefinedField3 = reader.GetString(++i);
			mUserDefinedField4 = reader.GetString(++i);
			mOverallCompetencyStatement = reader.GetString(++i);
		}

		/// <summary>
		/// Tries visibility on the person alone first, then widens it by merging child permissions
		/// from notes, related persons and reviews, in that order, rechecking after each. If the
		/// person is visible, personal information is checked the same way, but only for the
		/// sources not already merged. Every source consulted is fetched and assigned to its child
		/// field.
		/// </summary>
		protected override void ApplySecurity()
		{
			// get the extended security info:
			var securityClient = ServiceClient.SecurityClient.GetInstance();
			// The current principal's identity is cast to BacchusIdentity; its SessionID and
			// UserID feed every security call below.
			BacchusIdentity  identity = (BacchusIdentity) System.Threading.Thread.CurrentPrincipal.Identity;

			// Permissions specific to this person start the ExtendedSecurityInfo that child
			// permissions are merged into below.
			ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(identity.SessionID, this, SecurableObjectType.Person, identity.UserID,ID);

			mCanView = securityClient.CanView(identity.SessionID, this, SecurableCommandID.ViewPerson);
			bool checkedNotes = false;
			bool checkedRelated = false;
			bool checkedReviews = false;
			if (!mCanView)
			{
                //person notes are added to the view indirectly thru this person
                //namely throu person's note collection (ie if user can view atleast one note this person will be visible)
                mPersonNotesCollection = PersonNotesCollection.GetPersonNotesCollection(this);
				// checkedNotes is set only when the collection is non-null, so a null result lets
				// the personal-information step try the notes again.
				if (mPersonNotesCollection != null)
				{
					foreach (PersonNote note in mPersonNotesCollection)
					{
						ExtendedSecurityInfo = securityClient.AddChildPermissions(ExtendedSecurityInfo, note.ExtendedSecurityInfo);						
					}
					// Rechecked after merging, so one viewable note can be enough to grant
					// ViewPerson.
					mCanView = securityClient.CanView(identity.SessionID, this, SecurableCommandID.ViewPerson);
					checkedNotes = true;
				}
			}
			if (!mCanView)
			{
				//related persons are added to the view indirectly thru this person
				//namely throu person's related persons collection (ie if user can view atleast one related person this person will be visible)
				mPersonRelatedPersonsCollection = PersonRelatedPersonsCollection.GetPersonRelatedPersonsCollection(this);
				// Same pattern as the notes above, applied to related persons.
				if (mPersonRelatedPersonsCollection != null)
				{
					foreach (PersonRelatedPerson personRelated in mPersonRelatedPersonsCollection)
					{
						ExtendedSecurityInfo = securityClient.AddChildPermissions(ExtendedSecurityInfo, personRelated.ExtendedSecurityInfo);						
					}
					mCanView = securityClient.CanView(identity.SessionID, this, SecurableCommandID.ViewPerson);
					checkedRelated = true;
				}
			}			
			if (!mCanView)
			{
				//person reviews are added to the view indirectly thru this person
				//namely throu person's reviews collection (ie if user can view atleast one review this person will be visible)
				mReviews = PersonReviewsCollection.GetPersonReviewsCollection(this);
				// Same pattern again, applied to reviews.
				if (mReviews != null)
				{
					foreach (PersonReview review in mReviews)
					{
						ExtendedSecurityInfo = securityClient.AddChildPermissions(ExtendedSecurityInfo, review.ExtendedSecurityInfo);						
					}
					mCanView = securityClient.CanView(identity.SessionID, this, SecurableCommandID.ViewPerson);
					checkedReviews = true;
				}
			}	
			if (mCanView)
			{
				// Personal information is a separate command, checked against the permissions
				// merged so far.
				mCanViewPersonalInfo = securityClient.CanView(identity.SessionID, this, SecurableCommandID.ViewPersonalInformation);
				
				// In this step, related persons are tried before notes and reviews, an order that
				// differs from the visibility step.
				if (!mCanViewPersonalInfo && !checkedRelated)
				{
					mPersonRelatedPersonsCollection = PersonRelatedPersonsCollection.GetPersonRelatedPersonsCollection(this);
					if (mPersonRelatedPersonsCollection != null)
					{
						foreach (PersonRelatedPerson personRelated in mPersonRelatedPersonsCollection)
						{
							ExtendedSecurityInfo = securityClient.AddChildPermissions(ExtendedSecurityInfo, personRelated.ExtendedSecurityInfo);						
						}
						mCanViewPersonalInfo = securityClient.CanView(identity.SessionID, this, SecurableCommandID.ViewPersonalInformation);
					}
				}
				
				if (!mCanViewPersonalInfo && !checkedNotes)
				{
					mPersonNotesCollection = PersonNotesCollection.GetPersonNotesCollection(this);
					if (mPersonNotesCollection != null)
					{
						foreach (PersonNote note in mPersonNotesCollection)
						{
							ExtendedSecurityInfo = securityClient.AddChildPermissions(ExtendedSecurityInfo, note.ExtendedSecurityInfo);						
						}
						mCanViewPersonalInfo = securityClient.CanView(identity.SessionID, this, SecurableCommandID.ViewPersonalInformation);
					}
				}
				
				if (!mCanViewPersonalInfo && !checkedReviews)
				{
					mReviews = PersonReviewsCollection.GetPersonReviewsCollection(this);
					if (mReviews != null)
					{
						foreach (PersonReview review in mReviews)
						{
							ExtendedSecurityInfo = securityClient.AddChildPermissions(ExtendedSecurityInfo, review.ExtendedSecurityInfo);						
						}
						mCanViewPersonalInfo = securityClient.CanView(identity.SessionID, this, SecurableCommandID.ViewPersonalInformation);
					}
				}
			}
			else
				mCanViewPersonalInfo = false;
		}

		/// <summary>
		/// With load true, every child collection is fetched now, and the training events come as
		/// the full or partial list according to mAllTrainingEventsLoaded. With load false, every
		/// field is nulled so each property loads on first use, overwriting any collection already
		/// assigned.
		/// </summary>
		protected override void FetchChildren(bool load)
		{
			base.FetchChildren(load);

            if (load)
            {
                mPersonRelatedPersonsCollection = PersonRelatedPersonsCollection.GetPersonRelatedPersonsCollection(this);
                mPersonNotesCollection = PersonNotesCollection.GetPersonNotesCollection(this);
                mPersonAttachmentsCollection = PersonAttachmentsCollection.GetPersonAttachmentsCollection(this);
                mTrainingEvents = PersonTrainingEventsCollection.GetPersonTrainingEventsCollection(this,
                    mAllTrainingEventsLoaded);
                mCompetencies = PersonCompetenciesCollection.GetPersonCompetenciesCollection(this);
                mJobRoles = PersonJobRolesCollection.GetPersonJobRolesCollection(this);
                mReviews = PersonReviewsCollection.GetPersonReviewsCollection(this);
            }
            else
            {
                mPersonRelatedPersonsCollection = null;
                mPersonNotesCollection = null;
                mPersonAttachmentsCollection = null;
                mTrainingEvents = null;
                mCompetencies = null;
                mJobRoles = null;
                mReviews = null;

                // Unless the static flag disables it, the deferred path still fetches the five
                // counts in one call.
                if (!mDisableLoadCalculatedField)
                    DoGetLazyLoadData();
            }

			// Re-run after the child fields are replaced, so the registration covers the new
			// collection objects.
			RegisterToObjects();
		}

		#endregion

		#region Updating

		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
			// Forces the full training events list before saving, keeping unsaved edits through
			// LoadTrainingEvents. A dirty template event makes Competencies end its update, which
			// may load them, before the base update runs.
			LoadTrainingEvents(true);
			if (mTrainingEvents.HasDirtyTemplateEvent)
			{
				Competencies.EndUpdate();
			}

			base.DoBeforeUpdate(args);
		}

		protected override void DoAfterUpdate(UpdateEventArgs args)
		{
			if (IsPersonDeleted)
			{
				// Runs after the save of an archived person, on a new connection from
				// CreateConnection rather than on args.Transaction.
				AdoHelper helper = AdoHelper.CreateHelper(this.Provider);

				helper.ExecuteNonQuery(
					CreateConnection(),
					CommandType.StoredProcedure,
					DeleteArchivedPersonReferencesSprocName,
					DataAccess.ConnectionFactory.GetParameter("PersonID", 
								 ID, 
								 -1)
					);
			}

			base.DoAfterUpdate(args);
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			base.DoInsertUpdate(helper, args);
			// The event is recorded only after the base insert returns.
			args.AddEvent("Person", "Added");
		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			base.DoModifyUpdate(helper, args);
			args.AddEvent("Person", "Updated");
		}

		/// <summary>
		/// Only loaded (non-null) collections are saved. Training events are first saved one by one
		/// in UpdateNewTrainingEvents so their requirements can be remapped, then competencies and
		/// the training events collection are saved, and the IsRenewed flags are set last, once
		/// every event has its saved ID.
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			if (mPersonNotesCollection != null)
				mPersonNotesCollection.Update(this, args);

			if (mPersonRelatedPersonsCollection != null)
			{
				// Deleted referenced people are captured before Update runs; each is then added as
				// an UpdatedObject of type Person.
				var deletedReferencedPeople = mPersonRelatedPersonsCollection.GetDeletedReferencedPeople();
				
				mPersonRelatedPersonsCollection.Update(this, args);

				if (deletedReferencedPeople.Count > 0)
				{
					deletedReferencedPeople.ForEach(p => AddUpdatedObject(new UpdatedObject { ID = p.ID, Type = typeof(Person) }));
				}
			}

			if (mPersonAttachmentsCollection != null)
				mPersonAttachmentsCollection.Update(this, args);

			UpdateNewTrainingEvents(args);

			if (mCompetencies != null)
				mCompetencies.Update(this, args);

			if (mTrainingEvents != null)
				mTrainingEvents.Update(this, args);

			if (mJobRoles != null)
				mJobRoles.Update(this, args);

			if (mReviews != null)
				mReviews.Update(this, args);

			UpdateIsRenewedFlags(args);
		}

		/// <summary>
		/// Runs the stored procedure once for each distinct positive EventTemplateID, inside
		/// args.Transaction, passing the first event found for that template. With template IDs 5,
		/// 5, 0 and 7, for example, it makes one call for the first 5 and one for 7.
		/// </summary>
		private void UpdateIsRenewedFlags(UpdateEventArgs args)
		{
			if (mTrainingEvents == null)
			{
				return;
			}

			Hashtable updatedEvents = new Hashtable();
			AdoHelper helper = AdoHelper.CreateHelper(Provider);
			// mTrainingEvents is non-null here, so reading TrainingEvents does not fetch anything.
			foreach (PersonTrainingEvent tEvent in TrainingEvents)
			{
				if (tEvent.EventTemplateID > 0 && updatedEvents[tEvent.EventTemplateID] == null)
				{
					ArrayList parameters = new ArrayList();
					parameters.Add(DataAccess.ConnectionFactory.GetParameter("@EventTemplateID", tEvent.EventTemplateID, -1));
					parameters.Add(DataAccess.ConnectionFactory.GetParameter("@PersonTrainingEventID", tEvent.ID, -1));
					helper.ExecuteNonQuery(args.Transaction, "UpdateAttendeeIsRenewedFlag", (IDataParameter[])parameters.ToArray(typeof(IDataParameter)));	
					updatedEvents[tEvent.EventTemplateID] = true;
				}
			}
		}

		/// <summary>
		/// Records the list positions and IDs of new events before saving, because an ID read now
		/// may differ after Update. After saving, each of those events has its requirements updated
		/// with the old ID. Events marked deleted in the list are handled before their own update,
		/// and those in DeletedTrainingEvents afterwards.
		/// </summary>
		private void UpdateNewTrainingEvents(UpdateEventArgs args)
		{
			if (mTrainingEvents == null)
			{
				return;
			}

			Dictionary<int, int> tempIDList = GetNewTrainingEventsTempIDList();

			// update the training events
			foreach (PersonTrainingEvent evnt in mTrainingEvents)
			{
				if (evnt.IsDeleted)
				{
					UpdateRequirements(evnt, -1);
				}
				evnt.Update(this, args);
			}

			// update the requirements for any new training sessions
			foreach (KeyValuePair<int, int> keyValue in tempIDList)
			{
				// Looked up by the stored list position, so the positions must not change during
				// the updates above.
				PersonTrainingEvent tEvent = mTrainingEvents[keyValue.Key];
				UpdateRequirements(tEvent, keyValue.Value);
			}

			// Deal with deleted training sessions
			// We pass -1 as the original ID so that UpdateRequirements ignores it
			// This is safe because once deleted a training event cannot be re-added
			foreach (PersonTrainingEvent evnt  in mTrainingEvents.DeletedTrainingEvents)
			{
				UpdateRequirements(evnt, -1);
			}
		}

		/// <summary>
		/// Maps list index to the ID held before saving; new events at positions 2 and 4 with IDs
		/// 101 and 102, for example, give {2:101, 4:102}.
		/// </summary>
		private Dictionary<int, int> GetNewTrainingEventsTempIDList()
		{
			var result = new Dictionary<int, int>();
			// Get a list of previously new objects.
			for (int counter = 0; counter < mTrainingEvents.Count; counter++)
			{
				if (mTrainingEvents[counter].IsNew)
				{
					result.Add(counter, mTrainingEvents[counter].ID);
				}
			}
			return result;
		}

		/// <summary>
		/// Turns the index-to-old-ID map into an old-ID-to-current-ID map by reading each index
		/// again; {2:101} with the event at position 2 now holding ID 57, for example, gives
		/// {101:57}.
		/// </summary>
		private Dictionary<int, int> GetResolvedIDList(Dictionary<int, int> tempIDList)
		{
			var result = new Dictionary<int, int>();
			foreach (KeyValuePair<int, int>keyValue in tempIDList)
			{
				result.Add(keyValue.Value, mTrainingEvents[keyValue.Key].ID);
			}
			return result;
		}

		#endregion

		/// <summary>
		/// One stored procedure returns five result sets in a fixed order: direct reports,
		/// renewable training events, competencies, job roles and reviews, each a single integer in
		/// the first column. An empty set leaves that count invalid, so its property computes it
		/// later; NextResult runs regardless, keeping the later sets aligned.
		/// </summary>
		protected override void DoGetLazyLoadData()
		{
			using (IDbConnection connection = CreateConnection())
			{
                connection.Open();
                try
                {
					AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    // The person ID is the only parameter value passed to the procedure.
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectPersonLazyLoadData", ID)))
                    {
                        try
                        {
                            if (reader.Read())
                            {
                                mDirectReportsCount = reader.GetInt32(0);
                                mDirectReportsCountIsValid = true;
                            }
                            reader.NextResult();
                            if (reader.Read())
                            {
                                mRenewableTrainingEventsCount = reader.GetInt32(0);
                                mRenewableTrainingEventsCountIsValid = true;
                            }
                            reader.NextResult();
                            if (reader.Read())
                            {
                                mCompetenciesCount = reader.GetInt32(0);
                                mCompetenciesCountIsValid = true;
                            }
                            reader.NextResult();
                            if (reader.Read())
                            {
                                mJobRolesCount = reader.GetInt32(0);
                                mJobRolesCountIsValid = true;
                            }
                            reader.NextResult();
                            if (reader.Read())
                            {
                                mReviewsCount = reader.GetInt32(0);
                                mReviewsCountIsValid = true;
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
                    connection.Close();
                }
            }
		}

		internal void UpdateRequirements(PersonTrainingEvent tEvent, int originalTempID)
		{
			// Delegates to Competencies, loading it first if it is deferred.
			Competencies.UpdateRequirements(tEvent, originalTempID);
		}

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			// Fetches the stored copy with ConcurrencyFetchCriteria, so it arrives with
			// mAllTrainingEventsLoaded set and the full training events list.
			return DataPortal.Fetch(new ConcurrencyFetchCriteria(ID, typeof(Person))) as BacchusBusinessBase;
		}

		protected override void ResetCalculatedValues()
		{
			// Only the validity flags are cleared; each count property then recomputes from its
			// collection on the next read, loading the collection if needed.
			mDirectReportsCountIsValid = false;
			mRenewableTrainingEventsCountIsValid = false;
			mCompetenciesCountIsValid = false;
			mJobRolesCountIsValid = false;
			mReviewsCountIsValid = false;
		}

		/// <summary>
		/// Values flow from dbObj into this object. Each count is copied together with its flag, so
		/// a copied count is used only if it was valid on the source.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			base.CopyValuesTo(dbObj);

			var p = dbObj as Person;
			if (p != null)
			{
				this.mNextOfKin = p.mNextOfKin;
				this.mHistory = p.mHistory;
				this.mPreviousEmployment = p.mPreviousEmployment;
				this.mBanking = p.mBanking;
				this.mDateOfBirth = p.mDateOfBirth;
				this.mNumber = p.mNumber;
				this.mStartDate = p.mStartDate;

				this.mUserDefinedField1ID = p.UserDefinedField1ID;
				this.mUserDefinedField1Description = p.UserDefinedField1Description;
				this.mUserDefinedField2ID = p.UserDefinedField2ID;
				this.mUserDefinedField2Description = p.UserDefinedField2Description;
				this.mUserDefinedField3 = p.UserDefinedField3;
				this.mUserDefinedField4 = p.UserDefinedField4;
				this.mOverallCompetencyStatement = p.OverallCompetencyStatement;

				this.mAllTrainingEventsLoaded = p.mAllTrainingEventsLoaded;
				this.mDirectReportsCount = p.mDirectReportsCount;
				this.mDirectReportsCountIsValid = p.mDirectReportsCountIsValid;
				this.mRenewableTrainingEventsCount = p.mRenewableTrainingEventsCount;
				this.mRenewableTrainingEventsCountIsValid = p.mRenewableTrainingEventsCountIsValid;
				this.mCompetenciesCount = p.mCompetenciesCount;
				this.mCompetenciesCountIsValid = p.mCompetenciesCountIsValid;
				this.mJobRolesCount = p.mJobRolesCount;
				this.mJobRolesCountIsValid = p.mJobRolesCountIsValid;
				this.mReviewsCount = p.mReviewsCount;
				this.mReviewsCountIsValid = p.mReviewsCountIsValid;
			}
		}

		protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
		{
			// True when any load or validity flag differs between this object and dbObj, even if
			// every field value matches.
			var p = (Person)dbObj;
			return p != null &&
				 (mAllTrainingEventsLoaded != p.mAllTrainingEventsLoaded ||
						mDirectReportsCountIsValid != p.mDirectReportsCountIsValid ||
						mRenewableTrainingEventsCountIsValid != p.mRenewableTrainingEventsCountIsValid ||
						mCompetenciesCountIsValid != p.mCompetenciesCountIsValid ||
						mJobRolesCountIsValid != p.mJobRolesCountIsValid ||
						mReviewsCountIsValid != p.mReviewsCountIsValid);
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// A delete sends only the base parameters.
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}

			// The Person parameters are appended after the base parameters. The third argument is
			// each value's null marker, such as -1 for the two IDs and null for the dates'
			// DBValue.
			ArrayList parameters = new ArrayList(base.GetParametersCollection(updateType));
			
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@NextOfKin", mNextOfKin, String.Empty));
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@History", mHistory, String.Empty));
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@PreviousEmployment", mPreviousEmployment, String.Empty));
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@Banking", mBanking, String.Empty));
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@DateOfBirth", mDateOfBirth.DBValue, null));
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@Number", mNumber, String.Empty));
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@StartDate", mStartDate.DBValue, null));

			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@UserDefinedField1ID", mUserDefinedField1ID, -1));
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@UserDefinedField2ID", mUserDefinedField2ID, -1));
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@UserDefinedField3", mUserDefinedField3, String.Empty));
			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@UserDefinedField4", mUserDefinedField4, String.Empty));

			parameters.Add(DataAccess.ConnectionFactory.GetParameter("@OverallCompetencyStatement", mOverallCompetencyStatement, String.Empty));			

			return(IDataParameter[])parameters.ToArray(typeof(IDataParameter));			
		}

		public AttachmentsCollection GetAttachmentsCollection()
		{
			// Returns the property rather than the field, so a deferred collection is loaded
			// first.
			return PersonAttachmentsCollection;
		}

		public void ApplyValues(BusinessBase obj)
		{
			if (!(obj is Person))
				return;
						 
			var currentObj = obj as Person;
			// A negative ID on the incoming object is treated as a deletion and published on the
			// Person channel with this object; otherwise CopyTo is called with obj.
			if (currentObj.ID < 0)
			{
				PublishToChannel("Person", "Deleted", this);
			}
			else
			{
				// will copy everything (including the child collections)
				CopyTo(currentObj);
			}
		}
        public BusinessBase Refresh()
        {
            // Fetches a new instance through the session using NewCriteria; this object is left
            // unchanged.
            return CSLAUtils.Session.Session2.Instance().GetObject(NewCriteria()) as BusinessBase;
        }
        protected override void CheckMyWarnings() 
		{
			// The archived warning is asserted only while IsPersonDeleted is true.
			Warnings.Assert("PersonIsArchived", 
				String.Format(Strings.GetResourceString("SPersonIsArchived")), 
				"PersonWarnings",
				IsPersonDeleted);

			// Reading these three properties loads any of them that are deferred, so checking
			// warnings can fetch child data.
			Competencies.CheckWarnings(Warnings);
			TrainingEvents.CheckWarnings(Warnings);
			Reviews.CheckWarnings(Warnings);
		}

		public NotesCollection GetNotesCollection()
		{
			// Returns the property, so deferred notes are loaded first.
			return PersonNotesCollection;
		}
		#region ISecurity implementation

		protected override SecurableObjectType ObjectType => SecurableObjectType.Person;

		protected override ModuleKey Module => ModuleKey.People;
		#endregion

		/// <summary>
		/// A new SignaturesList is fetched on every read.
		/// </summary>
		public SignaturesList Signatures => SignaturesList.GetSignaturesList(SignatureRecordType.Person, ID);

		protected override IModuleSignatureBuilder GetSignatureBuilder()
		{
			return new PersonSignatureBuilder();
		}

	}
}
