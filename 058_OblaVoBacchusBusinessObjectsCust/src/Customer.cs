/*
 * Models a customer record as an editable business object made of scalar fields, five child
 * collections, and counts cached from those collections. Most setters compare the new value with
 * the stored one and call MarkDirtyNotify only on a change, which feeds the base class's dirty
 * tracking. Each child collection field starts as an empty new collection. FetchChildren may set
 * it to null, and null means "not loaded": the matching property then fills it on its next read.
 * Counts are cached behind validity flags, which are cleared by lazy loads, by
 * ResetCalculatedValues and by the incident-count notification, and are copied across by
 * CopyValuesTo. Saving goes through GetParametersCollection for the row, DoUpdateChildCollections
 * for loaded children and DoDeleteUpdate for deletion.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Traceability;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.Xpo.Common;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using GotDotNet.ApplicationBlocks.Data;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	[Serializable()]
	[ListType(typeof(CustomersList))]
	public class Customer : ManagedListItemBase, ISupportAttachment, ICustomerSummary
	{

		#region constructors

		/// <summary>
		/// The constructors are private, so callers must use the factory methods. Field
		/// initializers run before this body, so the empty child collections already exist when
		/// RegisterToObjects is called.
		/// </summary>
		private Customer() : base(true) 
		{ 
			RegisterToObjects();
		}

		/// <summary>
		/// Takes the ID up front; NewCustomer calls it with a fresh session ID.
		/// </summary>
		private Customer(int ID) : base(ID, true) 
		{ 
			RegisterToObjects();
		}

		#endregion

		#region fields

		/// <summary>
		/// -1 marks an ID field with no selection. GetParametersCollection passes the same -1
		/// beside each ID.
		/// </summary>
		int mAccountManagerID = -1;
		/// <summary>
		/// Cache flag for CalculatedAddress; it stays false until CalcCalculatedAddress first runs.
		/// </summary>
		private bool mCalculatedAddressIsValid = false;
		int mSortOrder = -1;
		string mAddress = string.Empty;
		string mPostCode = string.Empty;
		string mTelephoneNumber = string.Empty;
		string mFax = string.Empty;
		string mWebsiteURL = string.Empty;
		string mReferenceNumber = string.Empty;
		int mUserDefinedField1ID = -1;
		string mUserDefinedField1Description = string.Empty;
		int mUserDefinedField2ID = -1;
		string mUserDefinedField2Description = string.Empty;
		int mUserDefinedField3ID = -1;
		string mUserDefinedField3Description = string.Empty;
		int mUserDefinedField4ID = -1;
		string mUserDefinedField4Description = string.Empty;
		int mUserDefinedField5ID = -1;
		string mUserDefinedField5Description = string.Empty;
		int mCountryID = -1;
		string mCountry = string.Empty;
		string mCity = string.Empty;
		/// <summary>
		/// Holds -1 until CalcIncidentsOpenCount first runs. The open count and the overdue count
		/// each have their own validity flag below.
		/// </summary>
		int mCountOfOpenIncidents = -1;
		string mIncidentWarning = string.Empty;
		string mCalculatedAddress = string.Empty;
		/// <summary>
		/// Selects which address PrimaryEmailAddress returns: 0, 1 or 2 pick Email1, Email2 or
		/// Email3.
		/// </summary>
		int mDefaultEmailIndex = 0;
		/// <summary>
		/// Each IsValid flag in this group guards a cached count or date. When a flag is false, the
		/// matching property recomputes its value on the next read.
		/// </summary>
		bool mCustomerIncidentSummaryIsValid = false;
		int mNumberOfIncidentSummariesCount = 0;
		int mNumberOfContacts = 0;
		int mNumberOfCompliments = 0;
		bool mComplimentsCountIsValid = false;
		bool mContactsCountIsValid = false;
		/// <summary>
		/// Display name for AccountManagerID. It is filled only by Fetch and CopyValuesTo, and has
		/// no property setter.
		/// </summary>
		public string mAccountManager = string.Empty;
		/// <summary>
		/// Constructed with true, so an empty date counts as the minimum. Fetch passes
		/// mSince.EmptyIsMin back into GetSmartDate to keep that setting.
		/// </summary>
		public SmartDate mSince = new SmartDate(true);
		string mEmail1 = string.Empty;
		string mEmail2 = string.Empty;
		string mEmail3 = string.Empty;
		string mCounty = string.Empty;
		bool mCustomerNoteIsValid = false;
		/// <summary>
		/// Starts at MinValue so any note date is later. FindLastDate only ever raises it.
		/// </summary>
		DateTime mLastNoteDate = DateTime.MinValue;
		string mCurrentFolderName = string.Empty;
		int mCountOfOverdueIncidents = 0;
		bool mCustomerIncidentSummaryOpenCountIsValid = false;
		bool mCustomerIncidentSummaryOverdueCountIsValid = false;

		/// <summary>
		/// Null in any of these five fields means the collection is not loaded. Its property then
		/// loads it on first read, and FullyLoaded is false until that happens.
		/// </summary>
		[AutoObserve()]
		[AutoDispose()]
		private CustomerContactsCollection mCustomerContactsCollection = CustomerContactsCollection.NewCustomerContactsCollection();

		[AutoObserve()]
		[AutoDispose()]
		private CustomerNotesCollection mCustomerNotesCollection = CustomerNotesCollection.NewCustomerNotesCollection();

		/// <summary>
		/// FetchChildren nulls this collection on every fetch, so after a fetch it is always filled
		/// lazily from a stored procedure.
		/// </summary>
		[AutoObserve()]
		[AutoDispose()]
		private CustomerIncidentSummaryCollection mCustomerIncidentSummaryCollection = CustomerIncidentSummaryCollection.NewCustomerIncidentSummaryCollection();

		[AutoObserve()]
		[AutoDispose()]
		private CustomerAttachmentsCollection mCustomerAttachmentsCollection = CustomerAttachmentsCollection.NewCustomerAttachmentsCollection();

		[AutoObserve()]
		[AutoDispose()]
		private CustomerComplimentsCollection mCustomerComplimentsCollection = CustomerComplimentsCollection.NewCustomerComplimentsCollection();

		#endregion

		#region properties

		/// <summary>
		/// True only when none of the five collection fields is null. After a fetch with textBased
		/// false, it stays false until every collection property has been read.
		/// </summary>
		public bool FullyLoaded
		{
			get{ return CustomerContactsCollectionLoaded
				   && CustomerNotesCollectionLoaded
				   && CustomerIncidentSummaryCollectionLoaded
				   && CustomerAttachmentsCollectionLoaded
				   && CustomerComplimentsCollectionLoaded;}
		}

		/// <summary>
		/// Recomputed by CalcIncidentOverdueCounts only while its flag is false. The recount
		/// enumerates the incident summaries, so reading this can trigger their stored-procedure
		/// load.
		/// </summary>
		public int CountOfOverdueIncidents
		{
			get
			{
				if (!mCustomerIncidentSummaryOverdueCountIsValid) { CalcIncidentOverdueCounts(); }
				return mCountOfOverdueIncidents;
			}
		}

		public int AccountManagerID
		{
			get{ return mAccountManagerID;}
			set
			{
				if (value != mAccountManagerID)
				{
					mAccountManagerID = value;
					MarkDirtyNotify("AccountManagerID", mAccountManagerID);
				}
			}
		}

		/// <summary>
		/// Changing AccountManagerID does not refresh this name; only a fetch or a copy sets it.
		/// </summary>
		[Visibility(VisibilityTargets.Display), SystemKeyField("AccountManagerID")]
		public string AccountManager
		{
			get{ return mAccountManager;}
		}

		[Visibility(VisibilityTargets.Display, Internal=true, Category="SortOrder")]
		public int SortOrder
		{
			get{ return mSortOrder;}
			set
			{
				if (value != mSortOrder)
				{
					mSortOrder = value;
					MarkDirtyNotify( "SortOrder", mSortOrder);
				}
			}
		}

		[Visibility(VisibilityTargets.Display)]
		public string Address
		{
			get{ return mAddress;}
			set
			{
				if (value != mAddress)
				{
					mAddress = value;
					MarkDirtyNotify("Address", mAddress);
				}
			}
		}

		[Visibility(VisibilityTargets.Display)]
		public string PostCode
		{
			get{ return mPostCode;}
			set
			{
				if (value != mPostCode)
				{
					mPostCode = value;
					MarkDirtyNotify("PostCode", mPostCode);
				}
			}
		}

		[Visibility(VisibilityTargets.Display)]
		public string TelephoneNumber
		{
			get{ return mTelephoneNumber;}
			set
			{
				if (value != mTelephoneNumber)
				{
					mTelephoneNumber = value;
					MarkDirtyNotify("TelephoneNumber", mTelephoneNumber);
				}
			}
		}

		[Visibility(VisibilityTargets.Display)]
		public string Fax
		{
			get{ return mFax;}
			set
			{
				if (value != mFax)
				{
					mFax = value;
					MarkDirtyNotify("Fax",mFax);
				}
			}
		}

		[Visibility(VisibilityTargets.Display)]
		public string WebsiteURL
		{
			get{ return mWebsiteURL;}
			set
			{
				if (value != mWebsiteURL)
				{
					mWebsiteURL = value;
					MarkDirtyNotify("WebsiteURL", mWebsiteURL);
				}
			}
		}

		[Visibility(VisibilityTargets.Display)]
		public string ReferenceNumber
		{
			get{ return mReferenceNumber;}
			set
			{
				if (value != mReferenceNumber)
				{
					mReferenceNumber = value;
					MarkDirtyNotify("ReferenceNumber", mReferenceNumber);
				}
			}
		}

		public int UserDefinedField1ID
		{
			get{ return mUserDefinedField1ID;}
			set
			{
				if (value != mUserDefinedField1ID)
				{
					mUserDefinedField1ID = value;
					MarkDirtyNotify("UserDefinedField1ID", mUserDefinedField1ID);
				}
			}
		}

		/// <summary>
		/// This setter neither marks the object dirty nor reaches the database.
		/// GetParametersCollection sends only the matching ID.
		/// </summary>
		[Visibility(VisibilityTargets.Display), SystemKeyField("UserDefinedField1ID")]
		public string UserDefinedField1Description
		{
			get{ return mUserDefinedField1Description;}
			set{ mUserDefinedField1Description = value;}
		}

		public int UserDefinedField2ID
		{
			get{ return mUserDefinedField2ID;}
			set
			{
				if (value != mUserDefinedField2ID)
				{
					mUserDefinedField2ID = value;
					MarkDirtyNotify("UserDefinedField2ID", mUserDefinedField2ID);
				}
			}
		}

		[Visibility(VisibilityTargets.Display), SystemKeyField("UserDefinedField2ID")]
		public string UserDefinedField2Description
		{
			get{ return mUserDefinedField2Description;}
			set{ mUserDefinedField2Description = value;}
		}

		public int UserDefinedField3ID
		{
			get{ return mUserDefinedField3ID;}
			set
			{
				if (value != mUserDefinedField3ID)
				{
					mUserDefinedField3ID = value;
					MarkDirtyNotify("UserDefinedField3ID", mUserDefinedField3ID);
				}
			}
		}

		[Visibility(VisibilityTargets.Display), SystemKeyField("UserDefinedField3ID")]
		public string UserDefinedField3Description
		{
			get{ return mUserDefinedField3Description;}
			set{ mUserDefinedField3Description = value;}
		}

		public int UserDefinedField4ID
		{
			get{ return mUserDefinedField4ID;}
			set
			{
				if (value != mUserDefinedField4ID)
				{
					mUserDefinedField4ID = value;
					MarkDirtyNotify("UserDefinedField4ID", mUserDefinedField4ID);
				}
			}
		}

		[Visibility(VisibilityTargets.Display), SystemKeyField("UserDefinedField4ID")]
		public string UserDefinedField4Description
		{
			get{ return mUserDefinedField4Description;}
			set{ mUserDefinedField4Description = value;}
		}

		public int UserDefinedField5ID
		{
			get{ return mUserDefinedField5ID;}
			set
			{
				if (value != mUserDefinedField5ID)
				{
					mUserDefinedField5ID = value;
					MarkDirtyNotify("UserDefinedField5ID", mUserDefinedField5ID);
				}
			}
		}

		[Visibility(VisibilityTargets.Display), SystemKeyField("UserDefinedField5ID")]
		public string UserDefinedField5Description
		{
			get{ return mUserDefinedField5Description;}
			set{ mUserDefinedField5Description = value;}
		}

		/// <summary>
		/// Marks the object dirty on every assignment, even when the value is unchanged. City and
		/// County behave the same way.
		/// </summary>
		public int CountryID
		{
			get{ return mCountryID;}
			set
			{
				mCountryID = value;
				MarkDirtyNotify("CountryID", mCountryID);
			}
		}

		/// <summary>
		/// Display text for CountryID. Setting it alone is not tracked or saved.
		/// </summary>
		[Visibility(VisibilityTargets.Display), SystemKeyField("CountryID")]
		public string Country
		{
			get{ return mCountry;}
			set{ mCountry = value;}
		}

		/// <summary>
		/// Reports whether the field is non-null; reading the property below loads the collection
		/// when it is null.
		/// </summary>
		public bool CustomerContactsCollectionLoaded
		{
			get{ return mCustomerContactsCollection != null;}
		}

		[Visibility(VisibilityTargets.Display)]
		public CustomerContactsCollection CustomerContactsCollection
		{
			get
			{
				// Loads the contacts for this customer and passes them to
				// LazyLoadManager.CompleteLazyLoad with the parent's current EditLevel. The
				// contacts count is then marked stale, so ContactsCount reads from the new
				// collection.
				if (mCustomerContactsCollection == null)
				{
					mCustomerContactsCollection = CustomerContactsCollection.GetCustomerContactsCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mCustomerContactsCollection, EditLevel);
					mContactsCountIsValid = false;
				}
				return mCustomerContactsCollection;
			}
		}

		public bool CustomerNotesCollectionLoaded
		{
			get{ return mCustomerNotesCollection != null;}
		}

		[Visibility(VisibilityTargets.Display)]
		public CustomerNotesCollection CustomerNotesCollection
		{
			get
			{
				if (mCustomerNotesCollection == null)
				{
					mCustomerNotesCollection = CustomerNotesCollection.GetCustomerNotesCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mCustomerNotesCollection, EditLevel);
					mCustomerNoteIsValid = false;
				}
				return mCustomerNotesCollection;
			}
		}

		public bool CustomerIncidentSummaryCollectionLoaded
		{
			get{ return mCustomerIncidentSummaryCollection != null;}
		}

		[Visibility(VisibilityTargets.Display)]
		public CustomerIncidentSummaryCollection CustomerIncidentSummaryCollection
		{
			get
			{
				if (mCustomerIncidentSummaryCollection == null)
				{
					// This collection is built from a stored procedure, not a Get factory. It
					// starts empty, then uses a client-side session when Session2.Location is
					// "Client" (case-insensitive), otherwise a server session on this object's
					// ConnectionID.
					mCustomerIncidentSummaryCollection = CustomerIncidentSummaryCollection.NewCustomerIncidentSummaryCollection();
					Session DbSession = null;
					if (OblaVo.CSLAUtils.Session.Session2.Location.Equals("Client", StringComparison.InvariantCultureIgnoreCase))
					{
						DbSession = XpoClientSession.CreateSession(null);
					}
					else
					{
						DbSession = XpoServerSession.CreateSession(this.ConnectionID);
					}

					// Disposes whichever session was created once the read is done.
					using (DbSession)
					{
						SelectedData selectedData = DbSession.ExecuteSproc("SelectCustomerIncidentSummarysByCustomerID",
							new OperandValue(this.ID));
						// Rows are used only when the procedure returns exactly two result sets
						// and the first one has rows. Otherwise the collection stays empty and no
						// error is raised. Only the first result set is read.
						if (selectedData.ResultSet.Length == 2)
						{
							if (selectedData.ResultSet[0].Rows.Length > 0)
							{
								SelectStatementResultRow[] rows = selectedData.ResultSet[0].Rows;
								// BeginUpdate and EndUpdate bracket the bulk add. Each row's raw
								// values array is handed to AddNonPersistentIncident.
								mCustomerIncidentSummaryCollection.BeginUpdate();
								foreach (SelectStatementResultRow row in rows)
								{
									mCustomerIncidentSummaryCollection.AddNonPersistentIncident(row.Values);
								}
								mCustomerIncidentSummaryCollection.EndUpdate();
							}
						}
					}
					// Invalidates the open and overdue counts so they are recomputed from the rows
					// just loaded. The flag behind IncidentSummariesCount is left as it was.
					mCustomerIncidentSummaryOpenCountIsValid = false;
					mCustomerIncidentSummaryOverdueCountIsValid = false;
				}
				return mCustomerIncidentSummaryCollection;
			}
		}

		public int CountOfOpenIncidents
		{
			get
			{
				// Counts incidents that are not Closed, recomputing only while the flag is false.
				// Reading it can trigger the incident summary load.
				if (!mCustomerIncidentSummaryOpenCountIsValid) { CalcIncidentsOpenCount(); }
				return mCountOfOpenIncidents;
			}
		}

		public string IncidentWarning
		{
			get{ return mIncidentWarning;}
			set{ mIncidentWarning = value;}
		}

		[Visibility(VisibilityTargets.Display)]
		public string City
		{
			get{ return mCity;}
			set
			{
				mCity = value;
				MarkDirtyNotify("City", mCity);
			}
		}

		/// <summary>
		/// Built once by CalcCalculatedAddress, then served from mCalculatedAddress while its flag
		/// stays true.
		/// </summary>
		public string CalculatedAddress
		{
			get
			{
				if (!mCalculatedAddressIsValid)
				{
					CalcCalculatedAddress();
				}
				return mCalculatedAddress;
			}
		}
	
		[Visibility(VisibilityTargets.Display)]
		public int DefaultEmailIndex
		{
			get{ return mDefaultEmailIndex;}
			set
			{ 
				if (value != mDefaultEmailIndex)
				{
					mDefaultEmailIndex = value;
					MarkDirtyNotify( "DefaultEmailIndex", mDefaultEmailIndex);
				}
			}
		} 

		[Visibility(VisibilityTargets.Display)]
		public string Since
		{
			// The value is compared and stored as the SmartDate's text. MarkDirtyNotify receives
			// the SmartDate itself, not the string.
			get{ return mSince.Text;}
			set
			{
				if (value != mSince.Text)
				{
					mSince.Text = value;
					MarkDirtyNotify("Since",mSince);
				}
			}
		}

		[Visibility(VisibilityTargets.Display)]
		public string Email1
		{
			get{ return mEmail1;}
			set
			{
				if (value != mEmail1)
				{
					mEmail1 = value;
					MarkDirtyNotify("Email1", mEmail1);
				}
			}
		}

		[Visibility(VisibilityTargets.Display)]
		public string Email2
		{
			get{ return mEmail2;}
			set
			{
				if (value != mEmail2)
				{
					mEmail2 = value;
					MarkDirtyNotify("Email2", mEmail2);
				}
			}
		}	

		[Visibility(VisibilityTargets.Display)]
		public string Email3
		{
			get{ return mEmail3;}
			set
			{
				if (value != mEmail3)
				{
					mEmail3 = value;
					MarkDirtyNotify("Email3", mEmail3);
				}
			}
		} 

		[Visibility(VisibilityTargets.Display)]
		public string County
		{
			get{ return mCounty;}
			set
			{
				mCounty = value;
				MarkDirtyNotify("County", mCounty);
			}
		} 

		/// <summary>
		/// Maps DefaultEmailIndex 0, 1 and 2 to Email1, Email2 and Email3. Any other index falls
		/// back to Email1, so an index of 3 or -1 returns Email1. The result is also saved as its
		/// own parameter.
		/// </summary>
		public string PrimaryEmailAddress
		{
			get
			{
				switch (DefaultEmailIndex)
				{
					case 0:
						return Email1;
					case 1:
						return Email2;
					case 2:
						return Email3;
					default:
						return Email1;
				}
			}
		}

		public bool CustomerAttachmentsCollectionLoaded
		{
			get{ return mCustomerAttachmentsCollection != null;}
		}

		[Visibility(VisibilityTargets.Display)]
		public CustomerAttachmentsCollection CustomerAttachmentsCollection
		{
			get
			{
				if (mCustomerAttachmentsCollection == null)
				{
					// There is no attachments count, so a lazy load here has no flag to clear.
					mCustomerAttachmentsCollection = CustomerAttachmentsCollection.GetCustomerAttachmentsCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mCustomerAttachmentsCollection, EditLevel);
				}
				return mCustomerAttachmentsCollection;
			}
		}

		public bool CustomerComplimentsCollectionLoaded
		{
			get{ return mCustomerComplimentsCollection != null;}
		}

		[Visibility(VisibilityTargets.Display)]
		public CustomerComplimentsCollection CustomerComplimentsCollection
		{
			get
			{
				if (mCustomerComplimentsCollection == null)
				{
					mCustomerComplimentsCollection = CustomerComplimentsCollection.GetCustomerComplimentsCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mCustomerComplimentsCollection, EditLevel);
					mComplimentsCountIsValid = false;
				}
				return mCustomerComplimentsCollection;
			}
		}

		/// <summary>
		/// When the flag is false, reading Count forces the stored-procedure load of incident
		/// summaries. FetchCounts and GetCommandUpdateLogic normally set the count from the
		/// database first, which avoids that load.
		/// </summary>
		public int IncidentSummariesCount
		{
			get
			{
				if (!mCustomerIncidentSummaryIsValid)
				{
					mNumberOfIncidentSummariesCount = CustomerIncidentSummaryCollection.Count;
					mCustomerIncidentSummaryIsValid = true;
				}
				return mNumberOfIncidentSummariesCount;
			}
		}

		public int ContactsCount
		{
			get
			{
				if (!mContactsCountIsValid)
				{
					// Caches the collection's FilteredContactCount rather than its Count.
					mNumberOfContacts = CustomerContactsCollection.FilteredContactCount;
					mContactsCountIsValid = true;
				}
				return mNumberOfContacts;
			}
		}

		public int ComplimentsCount
		{
			get
			{
				if (!mComplimentsCountIsValid)
				{
					mNumberOfCompliments = CustomerComplimentsCollection.Count;
					mComplimentsCountIsValid = true;
				}
				return mNumberOfCompliments;
			}
		}

		/// <summary>
		/// Formats the latest note date with the current culture's general short date/time pattern
		/// ("g"). When there are no notes, it formats DateTime.MinValue.
		/// </summary>
		public string LastNoteDate
		{
			get
			{
				if (!mCustomerNoteIsValid) { FindLastDate();}
				return mLastNoteDate.ToString("g");
			}
		}

		public string CurrentFolderName
		{
			get{ return mCurrentFolderName;}
			set{ mCurrentFolderName = value;}
		}

		#endregion

		#region methods

		/// <summary>
		/// Keeps the latest DateCreatedDateTime across all notes, starting from the stored value
		/// rather than from MinValue, so the result never moves earlier. For example, a stored day
		/// 5 with notes on day 1 and day 9 gives day 9. Enumerating CustomerNotesCollection may
		/// lazy-load it, which clears the flag before the loop; the flag is set again at the end.
		/// </summary>
		public void FindLastDate()
		{
			foreach (CustomerNote note in CustomerNotesCollection)
			{
				if (note.DateCreatedDateTime.CompareTo(mLastNoteDate) > 0)
				{
					mLastNoteDate = note.DateCreatedDateTime;
				}
			}
			mCustomerNoteIsValid = true;
		}

		/// <summary>
		/// Queues an UpdatedList entry of type "Person" with the given ID. UpdateAssociatedContacts
		/// calls it once per contact.
		/// </summary>
		internal void AddPersonUpdatedObject(int mID)
		{
			UpdatedObject updatedObject = default(UpdatedObject);
			updatedObject.TypeName = "Person";
			updatedObject.ID = mID;
			UpdatedList.Add(updatedObject);
		}

		/// <summary>
		/// Returns one more than the largest existing compliment number, or 1 when that largest
		/// value is negative: largest 4 gives 5, largest -1 gives 1. It reads the field directly,
		/// not the lazy property, so the compliments collection must already be loaded.
		/// </summary>
		internal int GetComplimentNumber()
		{
			int largestNum = mCustomerComplimentsCollection.GetLargestComplimentNumber();
			if (largestNum >= 0) { return largestNum + 1; }
			return 1;

		}

		/// <summary>
		/// Runs during the delete update using the caller's transaction. If this customer is marked
		/// deleted, each contact's person row is removed with DeletePersonByPK. If the customer is
		/// valid, each contact is also recorded through AddPersonUpdatedObject. Both checks test
		/// the customer, not the contact, and enumerating the contacts loads them if the field was
		/// null.
		/// </summary>
		private void UpdateAssociatedContacts(UpdateEventArgs args, AdoHelper helper)
		{
			foreach (CustomerContact contact in CustomerContactsCollection)
			{
				if (IsDeleted)
				{
					helper.ExecuteNonQuery(args.Transaction, "DeletePersonByPK", contact.ID);
				}
				if (IsValid) 
				{
					AddPersonUpdatedObject(contact.ID);
				}
			}
		}

		/// <summary>
		/// Satisfies ISupportAttachment through the lazy attachments property.
		/// </summary>
		public AttachmentsCollection GetAttachmentsCollection()
		{
			return CustomerAttachmentsCollection;
		}

		/// <summary>
		/// Counts incidents that are not Closed and whose target date, time stripped, falls before
		/// today; incidents with a blank TargetDate are skipped. With today as day 10: an open
		/// incident due day 9 at 23:00 counts, one due day 10 does not, and a Closed one due day 3
		/// does not.
		/// </summary>
		public void CalcIncidentOverdueCounts()
		{
			mCountOfOverdueIncidents = 0;
			foreach (CustomerIncidentSummary cis in CustomerIncidentSummaryCollection)
			{
				if (cis.TargetDate.Trim().Length > 0)
				{
					DateTime targetDateTimeNoTime = cis.TargetDateTime.Date;
					if (targetDateTimeNoTime.CompareTo(DateTime.Today) < 0 && cis.StatusID != (int)SystemIncidentStatus.Closed)
					{
						mCountOfOverdueIncidents++;
					}
				}
			}
			mCustomerIncidentSummaryOverdueCountIsValid = true;
		}

		/// <summary>
		/// Resets the count and tallies every incident whose status is not Closed, whatever its
		/// target date.
		/// </summary>
		private void CalcIncidentsOpenCount()
		{
			mCountOfOpenIncidents = 0;
			foreach (CustomerIncidentSummary cis in CustomerIncidentSummaryCollection)
			{
				if (cis.StatusID != (int)SystemIncidentStatus.Closed)
				{
					mCountOfOpenIncidents++;
				}
			}
			mCustomerIncidentSummaryOpenCountIsValid = true;
		}

		/// <summary>
		/// Merges the incident summaries of another instance with the same ID into this one. It
		/// returns early when the IDs differ or the other's summaries are not loaded. It also does
		/// nothing when this instance's summaries are null, so nothing is loaded just to merge.
		/// </summary>
		public void UpdateFromCustomer(Customer updatedCustomer)
		{
			if (updatedCustomer.ID != this.ID || !updatedCustomer.CustomerIncidentSummaryCollectionLoaded)
				return;

			if (mCustomerIncidentSummaryCollection != null)
			{
				mCustomerIncidentSummaryCollection.UpdateFromIncident(updatedCustomer.CustomerIncidentSummaryCollection);
			}
		}

		/// <summary>
		/// Joins Address, City, Country and PostCode in that order with Environment.NewLine, so
		/// parts A, B, C and D become four lines. An empty part still keeps its line break, leaving
		/// a blank line.
		/// </summary>
		private void CalcCalculatedAddress()
		{
			StringBuilder calcAdd = new StringBuilder();
			calcAdd.AppendFormat("{0}{1}{2}{3}{4}{5}{6}",this.Address, Environment.NewLine,this.City, Environment.NewLine,this.Country, Environment.NewLine,this.PostCode);
			mCalculatedAddress = calcAdd.ToString();
			mCalculatedAddressIsValid = true;
		}

		#endregion

		#region GetSelectProperties

		/// <summary>
		/// This method is used by administration to populate comboboxes that display the
		/// data from the customer class.  It is important to alter this method because
		/// when new fields are added to the table, this is where the GetCommand2
		/// method gets the values for populating an object to display.
		/// </summary>
		public static OblaVo.QueryBuilder.FieldCollection GetSelectProperties()
		{
			OblaVo.QueryBuilder.FieldCollection selectProps = ManagedListItemBase.GetSelectProperties(typeof(Customer).Name, true);
			selectProps.Add("Customer.AccountManagerID");
			selectProps.Add("Customer.AccountManagerID.FullName");
			selectProps.Add("Customer.SortOrder");
			selectProps.Add("Customer.Address");
			selectProps.Add("Customer.PostCode");
			selectProps.Add("Customer.TelephoneNumber");
			selectProps.Add("Customer.Fax");
			selectProps.Add("Customer.WebsiteURL");
			selectProps.Add("Customer.ReferenceNumber");
			selectProps.Add("Customer.CountryID");
			selectProps.Add("Customer.CountryID.Name");
			selectProps.Add("Customer.City");

			selectProps.Add("Customer.UserDefinedField1ID");
			selectProps.Add("Customer.UserDefinedField1ID.CalculatedPath");
			selectProps.Add("Customer.UserDefinedField2ID");
			selectProps.Add("Customer.UserDefinedField2ID.CalculatedPath");
			selectProps.Add("Customer.UserDefinedField3ID");
			selectProps.Add("Customer.UserDefinedField3ID.CalculatedPath");
			selectProps.Add("Customer.UserDefinedField4ID");
			selectProps.Add("Customer.UserDefinedField4ID.CalculatedPath");
			selectProps.Add("Customer.UserDefinedField5ID");
			selectProps.Add("Customer.UserDefinedField5ID.CalculatedPath");
			selectProps.Add("Customer.Since");
			selectProps.Add("Customer.Email1");
			selectProps.Add("Customer.Email2");
			selectProps.Add("Customer.Email3");
			selectProps.Add("Customer.DefaultEmailIndex");
			selectProps.Add("Customer.County");			
			return selectProps;
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Takes its ID from Session2.NewID; every child collection starts empty and loaded.
		/// </summary>
		public static Customer NewCustomer()
		{
			return new Customer(Session2.NewID);
		}

		/// <summary>
		/// Fetches through the session using DefaultCriteria. The as-cast yields null when the
		/// returned object is not a Customer.
		/// </summary>
		public static Customer GetCustomer(int ID)
		{
			return Session2.Instance().GetObject(
				new DefaultCriteria(ID, typeof (Customer))) as Customer;
		}

		/// <summary>
		/// Builds a customer from the reader's current row using ordinal reads (textBased false).
		/// Children stay unloaded and counts come from GetCommandUpdateLogic, provided the user can
		/// view the customer.
		/// </summary>
		internal static Customer GetCustomer(SafeDataReader reader) 
		{
			Customer res = new Customer();
			res.Fetch(reader, false);
			return res;
		}

		#endregion

		#region DataAccess

		/// <summary>
		/// After base.Fetch, textBased true reads the customer columns by name and false reads them
		/// by fixed ordinals 8 to 35. Both branches fill the same fields in the same order, so a
		/// new column must be added to both, at matching positions.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased) 
		{
			base.Fetch(reader, textBased);
			if (textBased)
			{
				mAccountManagerID = reader.GetInt32("AccountManagerID");
				mAccountManager = reader.GetString("FullName");
				mSortOrder = reader.GetInt32("SortOrder");
				mAddress= reader.GetString("Address");
				mPostCode = reader.GetString("PostCode");
				mTelephoneNumber = reader.GetString("TelephoneNumber");
				mFax = reader.GetString("Fax");
				mWebsiteURL = reader.GetString("WebsiteURL");
				mReferenceNumber = reader.GetString("ReferenceNumber");
				mCountryID = reader.GetInt32("CountryID");
				mCountry = reader.GetString("CountryName");
				mCity = reader.GetString("City");
				mUserDefinedField1ID = reader.GetInt32("UserDefinedField1ID");
				mUserDefinedField1Description = reader.GetString("UserDefinedField1Description");
				mUserDefinedField2ID = reader.GetInt32("UserDefinedField2ID");
				mUserDefinedField2Description = reader.GetString("UserDefinedField2Description");
				mUserDefinedField3ID = reader.GetInt32("UserDefinedField3ID");
				mUserDefinedField3Description = reader.GetString("UserDefinedField3Description");
				mUserDefinedField4ID = reader.GetInt32("UserDefinedField4ID");
				mUserDefinedField4Description = reader.GetString("UserDefinedField4Description");
				mUserDefinedField5ID = reader.GetInt32("UserDefinedField5ID");
				mUserDefinedField5Description = reader.GetString("UserDefinedField5Description");
				mSince = reader.GetSmartDate("Since", mSince.EmptyIsMin);
				mEmail1 = reader.GetString("Email1");
				mEmail2 = reader.GetString("Email2");
				mEmail3 = reader.GetString("Email3");
				mDefaultEmailIndex = reader.GetInt32("DefaultEmailIndex");
				mCounty = reader.GetString("County");
			}
			else 
			{
				mAccountManagerID = reader.GetInt32(8);
				mAccountManager = reader.GetString(9);
				mSortOrder = reader.GetInt32(10);
				mAddress= reader.GetString(11);
				mPostCode = reader.GetString(12);
				mTelephoneNumber = reader.GetString(13);
				mFax = reader.GetString(14);
				mWebsiteURL = reader.GetString(15);
				mReferenceNumber = reader.GetString(16);
				mCountryID = reader.GetInt32(17);
				mCountry = reader.GetString(18);
				mCity = reader.GetString(19);
				mUserDefinedField1ID = reader.GetInt32(20);
				mUserDefinedField1Description = reader.GetString(21);
				mUserDefinedField2ID = reader.GetInt32(22);
				mUserDefinedField2Description = reader.GetString(23);
				mUserDefinedField3ID = reader.GetInt32(24);
				mUserDefinedField3Description = reader.GetString(25);
				mUserDefinedField4ID = reader.GetInt32(26);
				mUserDefinedField4Description = reader.GetString(27);
				mUserDefinedField5ID = reader.GetInt32(28);
				mUserDefinedField5Description = reader.GetString(29);
				mSince = reader.GetSmartDate(30, mSince.EmptyIsMin);
				mEmail1 = reader.GetString(31);
				mEmail2 = reader.GetString(32);
				mEmail3 = reader.GetString(33);
				mDefaultEmailIndex = reader.GetInt32(34);
				mCounty = reader.GetString(35);
			}
			AfterFetch();
			// Children and counts are fetched only when mCanView is true at this point. Otherwise
			// the collections and counts keep whatever they held before.
			if (this.mCanView == true)
			{
				// FetchChildren runs first, so the incident count from FetchCounts overwrites any
				// incident count that GetCommandUpdateLogic read.
				FetchChildren(textBased);
				FetchCounts();
			}
		}

		/// <summary>
		/// With load true, every child except incident summaries is fetched now and
		/// RegisterToObjects is called again on the replaced fields; incident summaries stay null
		/// for the lazy stored-procedure load. With load false, every child is nulled and only the
		/// counts are read, so lists can show counts without loading any children.
		/// </summary>
		private void FetchChildren(bool load)
		{
			if (load)
			{
				mCustomerContactsCollection = CustomerContactsCollection.GetCustomerContactsCollection(this);
				mCustomerNotesCollection = CustomerNotesCollection.GetCustomerNotesCollection(this);
				mCustomerIncidentSummaryCollection = null;
				mCustomerAttachmentsCollection = CustomerAttachmentsCollection.GetCustomerAttachmentsCollection(this);
				mCustomerComplimentsCollection = CustomerComplimentsCollection.GetCustomerComplimentsCollection(this);
				RegisterToObjects();
			}
			else
			{
				mCustomerContactsCollection = null;
				mCustomerNotesCollection = null;
				mCustomerIncidentSummaryCollection = null;
				mCustomerAttachmentsCollection = null;
				mCustomerComplimentsCollection = null;
				GetCommandUpdateLogic();
			}
		}

		/// <summary>
		/// Counts the Incident rows raised by this customer using a parameterised query, then marks
		/// IncidentSummariesCount valid. If no row comes back, the count and its flag are left
		/// unchanged. The method opens its own connection, which the using block disposes.
		/// </summary>
		private void FetchCounts()
		{
			using (IDbConnection connection = CreateConnection())
			{
				connection.Open();
				string command = "SELECT Count(*) FROM Incident WHERE RaisingCustomerID = @CustomerID";
				AdoHelper helper = AdoHelper.CreateHelper( this.Provider);
				using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, CommandType.Text, command, helper.GetParameter("@CustomerID", this.ID))))
				{
					try
					{
						while(reader.Read())
						{
							mNumberOfIncidentSummariesCount = reader.GetInt32(0);
							mCustomerIncidentSummaryIsValid = true;
						}
					}
					finally
					{
						reader.Close();
					}
				}
			}
		}

		/// <summary>
		/// Calls SelectCustomerUpdateData with this ID. The first result set's first row gives the
		/// incident summary count. After NextResult, the first row gives the contacts count and the
		/// next row of that same result set gives the compliments count. Each flag is set only when
		/// its row exists; a missing row leaves that count to be computed lazily.
		/// </summary>
		private void GetCommandUpdateLogic()
		{
			using (IDbConnection connection = CreateConnection())
			{
				connection.Open();
				try
				{
                    AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectCustomerUpdateData", this.ID)))
					{
						try
						{
							if (reader.Read())
							{
								mNumberOfIncidentSummariesCount = reader.GetInt32(0);
								mCustomerIncidentSummaryIsValid = true;
							}
							reader.NextResult();
							if (reader.Read())
							{
								mNumberOfContacts = reader.GetInt32(0);
								mContactsCountIsValid = true;
							}
							if (reader.Read())
							{
								mNumberOfCompliments = reader.GetInt32(0);
								mComplimentsCountIsValid = true;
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


		#endregion

		#region security

		/// <summary>
		/// Apply security to the currently authenticated user and the business object with respect to its type and instance.
		/// </summary>
		protected override void ApplySecurity()
		{
			SecurityClient cli = SecurityClient.GetInstance();
			// The cast throws if the current principal's identity is not a BacchusIdentity.
			BacchusIdentity user = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
			this.ExtendedSecurityInfo = cli.GetInstanceSpecificPermissions( user.SessionID, this, SecurableObjectType.Customers, user.UserID, this.ID);
			mCanView = cli.CanView( user.SessionID, this, SecurableCommandID.GetProduct );
			// When the first CanView check fails, the notes are loaded and each note's permissions
			// are merged into ExtendedSecurityInfo. CanView is then asked again, so the second
			// check also sees the notes' permissions.
			if (!mCanView)
			{
				mCustomerNotesCollection = CustomerNotesCollection.GetCustomerNotesCollection(this);
				if (mCustomerNotesCollection != null)
				{
					foreach (CustomerNote note in mCustomerNotesCollection)
					{
						this.ExtendedSecurityInfo = cli.AddChildPermissions( this.ExtendedSecurityInfo, note.ExtendedSecurityInfo);
					}
					mCanView = cli.CanView( user.SessionID, this, SecurableCommandID.GetProduct );
				}
			}
		}

		#endregion

		#region data manipulation methods

		protected override void  DoUpdateChildCollections( UpdateEventArgs args)
		{
			// Saves only non-null, meaning created or loaded, collections, in this order:
			// contacts, notes, attachments, compliments, incident summaries. Each receives this
			// object and the same UpdateEventArgs.
			if (mCustomerContactsCollection != null) {mCustomerContactsCollection.Update(this, args);}
			if (mCustomerNotesCollection != null) {mCustomerNotesCollection.Update(this, args);}
			if (mCustomerAttachmentsCollection != null) {mCustomerAttachmentsCollection.Update(this, args);}
			if (mCustomerComplimentsCollection != null) {mCustomerComplimentsCollection.Update( this, args);}
			if (mCustomerIncidentSummaryCollection != null) {mCustomerIncidentSummaryCollection.Update( this, args);}
		}

		/// <summary>
		/// Copy the db object's cached values into this object.
		/// </summary>
		/// <param name="dbObj"></param>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			// Besides the editable fields, the cached counts and their validity flags are copied
			// as well, so counts computed for the db object arrive here. Reading
			// cast.CalculatedAddress may build that address on dbObj first. If dbObj is not a
			// Customer, only the base copy happens.
			base.CopyValuesTo (dbObj);
			Customer cast = dbObj as Customer;
			if (cast != null)
			{
				this.mAccountManagerID = cast.AccountManagerID;
				this.mDateCreated.Text = cast.DateCreated;
				this.mSortOrder = cast.SortOrder;
				this.mAddress = cast.Address;
				this.mPostCode = cast.PostCode;
				this.mTelephoneNumber = cast.TelephoneNumber;
				this.mFax = cast.Fax;
				this.mWebsiteURL = cast.WebsiteURL;
				this.mReferenceNumber = cast.ReferenceNumber;
				this.mUserDefinedField1ID = cast.UserDefinedField1ID;
				this.mUserDefinedField1Description = cast.UserDefinedField1Description;
				this.mUserDefinedField2ID = cast.UserDefinedField2ID;
				this.mUserDefinedField2Description = cast.UserDefinedField2Description;
				this.mUserDefinedField3ID = cast.UserDefinedField3ID;
				this.mUserDefinedField3Description = cast.UserDefinedField3Description;
				this.mUserDefinedField4ID = cast.UserDefinedField4ID;
				this.mUserDefinedField4Description = cast.UserDefinedField4Description;
				this.mUserDefinedField5ID = cast.UserDefinedField5ID;
				this.mUserDefinedField5Description = cast.UserDefinedField5Description;
				this.mCountryID = cast.CountryID;
				this.mCountry = cast.Country;
				this.mCity = cast.City;
				this.mIncidentWarning = cast.IncidentWarning;
				this.mCalculatedAddress = cast.CalculatedAddress;
				this.mAccountManager = cast.AccountManager;
				this.mSince.Text = cast.Since;
				this.mEmail1 = cast.Email1;
				this.mEmail2 = cast.Email2;
				this.mEmail3 = cast.Email3;
				this.mDefaultEmailIndex = cast.DefaultEmailIndex;
				this.mCounty = cast.County;
				this.mCountOfOpenIncidents = cast.mCountOfOpenIncidents;
				this.mCustomerIncidentSummaryIsValid = cast.mCustomerIncidentSummaryIsValid;
				this.mNumberOfIncidentSummariesCount = cast.mNumberOfIncidentSummariesCount;
				this.mContactsCountIsValid = cast.mContactsCountIsValid;
				this.mNumberOfContacts = cast.mNumberOfContacts;
				this.mComplimentsCountIsValid = cast.mComplimentsCountIsValid;
				this.mNumberOfCompliments = cast.mNumberOfCompliments;
				this.mCustomerIncidentSummaryOpenCountIsValid = cast.mCustomerIncidentSummaryOpenCountIsValid;
				this.mCountOfOverdueIncidents = cast.mCountOfOverdueIncidents;
				this.mCustomerIncidentSummaryOverdueCountIsValid = cast.mCustomerIncidentSummaryOverdueCountIsValid;
			}
		}

		/// <summary>
		/// Returns false when dbObj is not a Customer.
		/// </summary>
		protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
		{
			Customer cast = dbObj as Customer;
			// The db object is always copied into this one when any cached count or its validity
			// flag differs, even if no editable field changed, so counts worked out on the server
			// reach the client.
			return (cast != null && (this.mCustomerIncidentSummaryIsValid != cast.mCustomerIncidentSummaryIsValid
				|| this.mNumberOfIncidentSummariesCount != cast.mNumberOfIncidentSummariesCount
				|| this.mComplimentsCountIsValid != cast.mComplimentsCountIsValid
				|| this.mCustomerIncidentSummaryOpenCountIsValid != cast.mCustomerIncidentSummaryOpenCountIsValid
				|| this.mCustomerIncidentSummaryOverdueCountIsValid != cast.mCustomerIncidentSummaryOverdueCountIsValid));
		}

		protected override void CheckSimpleRules()
		{
			// Each rule compares the trimmed value with the length constants at the bottom, in
			// line with the trimmed values GetParametersCollection sends. A post code of 201
			// visible characters breaks PostCodeLengthExceeded; 200 characters with extra
			// surrounding spaces passes. Customer rules are asserted before base.CheckSimpleRules.
			base.BrokenRules.Assert("PostCodeLengthExceeded", 
				string.Format("The length of the post code field has exceeded the maximum length of {0}", PostCodeLength.ToString()), 
				"PostCode", mPostCode.Trim().Length > PostCodeLength);

			base.BrokenRules.Assert("TelephoneNumberLengthExceeded", 
				string.Format("The length of the telephone number field has exceeded the maximum length of {0}", TelephoneNumberLength.ToString()), 
				"TelephoneNumber", mTelephoneNumber.Trim().Length > TelephoneNumberLength);

			base.BrokenRules.Assert("FaxLengthExceeded", 
				string.Format("The length of the fax field has exceeded the maximum length of {0}", FaxLength.ToString()), 
				"Fax", mFax.Trim().Length > FaxLength);

			base.BrokenRules.Assert("WebsiteURLLengthExceeded", 
				string.Format("The length of the website field has exceeded the maximum length of {0}", WebsiteURLLength.ToString()), 
				"WebsiteURL", mWebsiteURL.Trim().Length > WebsiteURLLength);

			base.BrokenRules.Assert("ReferenceNumberLengthExceeded", 
				string.Format("The length of the reference number field has exceeded the maximum length of {0}", ReferenceNumberLength.ToString()), 
				"ReferenceNumber", mReferenceNumber.Trim().Length > ReferenceNumberLength);

			base.BrokenRules.Assert("CityLengthExceeded", 
				string.Format("The length of the City field has exceeded the maximum langth of {0}", CityLength.ToString()), 
				"City", mCity.Trim().Length > CityLength);

			base.BrokenRules.Assert("Email1LengthExceeded", 
				string.Format("The length of the first Email field has exceeded the maximum length of {0}", Email1Length.ToString()), 
				"Email1", mEmail1.Trim().Length > Email1Length);

			base.BrokenRules.Assert("Email2LengthExceeded", 
				string.Format("The length of the second Email field has exceeded the maximum length of {0}", Email2Length.ToString()), 
				"Email2", mEmail2.Trim().Length > Email2Length);

			base.BrokenRules.Assert("Email3LengthExceeded", 
				string.Format("The length of the third Email field has exceeded the maximum length of {0}", Email3Length.ToString()), 
				"Email3", mEmail3.Trim().Length > Email3Length);

			base.BrokenRules.Assert("CountyLengthExceeded", 
				string.Format("The length of the county field has exceeded the maximum length of {0}", CountyLength.ToString()), 
				"County", mCounty.Trim().Length > CountyLength);

			base.CheckSimpleRules();
		}

		protected override void CheckDelayedRules()
		{
			Condition condition;
			string typeName = this.GetType().Name;
			// Builds a condition from the type name, the trimmed name, this ID and ParentID, then
			// counts the matching records. Any count above zero breaks NameNotUnique.
			condition = ConditionUtils.GetUniqueNameAtLevelCondition(typeName, this.mName.Trim(), this.ID, this.ParentID);
			string msg = "Customer name already exists";
			RecordsCount count = RecordsCount.GetRecordsCount(condition, typeName);
			base.BrokenRules.Assert("NameNotUnique", msg, "Name", count.Count > 0);
			base.CheckDelayedRules();
		}

		protected override void CheckMyWarnings()
		{
			// Reading CountOfOverdueIncidents can load the incident summaries. A count of 3 raises
			// the warning "3 Complaint(s) Overdue", and 0 clears it.
			string mssg = string.Format("{0} Complaint(s) Overdue", this.CountOfOverdueIncidents);
			base.Warnings.Assert("CustomerOverdueIncidents", mssg, "IncidentWarnings", CountOfOverdueIncidents > 0);
			base.CheckMyWarnings();
		}

		protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType)
		{
			// Delete sends only the base parameters.
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}

			// Inserts and updates append the customer fields with their strings trimmed. Each
			// value is paired with the value its field starts with (-1, the empty string, or null
			// for Since). PrimaryEmailAddress is sent as a separate value derived from
			// DefaultEmailIndex.
			ArrayList al = new ArrayList(base.GetParametersCollection( updateType));
			al.Add(ConnectionFactory.GetParameter("@AccountManagerID", mAccountManagerID, -1, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@SortOrder", mSortOrder, -1, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@Address", mAddress.Trim(), string.Empty, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@PostCode", mPostCode.Trim(), string.Empty, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@TelephoneNumber", mTelephoneNumber.Trim(), string.Empty, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@Fax", mFax.Trim(), string.Empty, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@WebsiteURL", mWebsiteURL.Trim(), string.Empty, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@ReferenceNumber", ReferenceNumber.Trim(), string.Empty, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@CountryID", mCountryID, -1, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@City", mCity.Trim(), string.Empty, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@UserDefinedField1ID", mUserDefinedField1ID, -1, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@UserDefinedField2ID", mUserDefinedField2ID, -1, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@UserDefinedField3ID", mUserDefinedField3ID, -1, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@UserDefinedField4ID", mUserDefinedField4ID, -1, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@UserDefinedField5ID", mUserDefinedField5ID, -1, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@Since", mSince.DBValue, null, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@Email1", mEmail1.Trim(), string.Empty, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@Email2", mEmail2.Trim(), string.Empty, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@Email3", mEmail3.Trim(), string.Empty, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@DefaultEmailIndex", mDefaultEmailIndex, -1, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@PrimaryEmailAddress", PrimaryEmailAddress, string.Empty, "Sql") );
			al.Add(ConnectionFactory.GetParameter("@County", County.Trim(), string.Empty, "Sql") );
			return (IDataParameter[])al.ToArray(typeof(IDataParameter));
		}

		protected override void ResetCalculatedValues()
		{
			// Clears the count and note-date flags, so the next read of each property recomputes
			// from its collection.
			this.mComplimentsCountIsValid = false;
			this.mContactsCountIsValid = false;

			this.mCustomerIncidentSummaryIsValid = false;
			this.mCustomerNoteIsValid = false;
			this.mCustomerIncidentSummaryOpenCountIsValid = false;
			this.mCustomerIncidentSummaryOverdueCountIsValid = false;
		}

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// Contacts are handled first, inside the same transaction. The base delete runs only
			// when this object is valid.
			UpdateAssociatedContacts( args, helper);			
			if (this.IsValid)
			{
				base.DoDeleteUpdate(helper, args);
			}
		}

		protected override void OnNotification(EventBase evt)
		{	// intercept 'CustomerIncidentSummaryCountInvalid'
			// Acts only on the CustomerIncidentSummaryCountInvalid event and ignores every other
			// name. It clears all three incident flags so the counts are recomputed. When the
			// event's value, unboxed as an int, is above zero, it raises EndUpdate with this
			// object.
			SimpleEvent se = evt as SimpleEvent;
			switch (se.Name)
			{
				case "CustomerIncidentSummaryCountInvalid":
					mCustomerIncidentSummaryIsValid = false;
					mCustomerIncidentSummaryOpenCountIsValid = false;
					mCustomerIncidentSummaryOverdueCountIsValid = false;
					if ((int)se.Value > 0)
					{
						NotifyEvent("EndUpdate", this);
					}
					break;
			}
		}

		#endregion

		#region database fields and lengths

		/// <summary>
		/// Maximum trimmed lengths checked by CheckSimpleRules; a reference number, for example,
		/// may have at most 20 characters.
		/// </summary>
		private const int PostCodeLength = 200;
		private const int TelephoneNumberLength = 200;
		private const int FaxLength = 200;
		private const int WebsiteURLLength = 2000;
		private const int ReferenceNumberLength = 20;
		private const int CityLength = 200;
		private const int Email1Length = 200;
		private const int Email2Length = 200;
		private const int Email3Length = 200;
		private const int CountyLength = 200;
		#endregion

		#region People Update Logic

		protected override SecurableObjectType ObjectType
		{
			// The same value is passed to GetInstanceSpecificPermissions in ApplySecurity.
			get{ return SecurableObjectType.Customers;}
		}

		protected override ModuleKey Module => ModuleKey.Incidents;

		protected override void PopulateAuditLogEntry(UpdateEventArgs args, AuditLogEntry logEntry)
		{
			// Lets the base fill the entry first, then overrides its action type. A server object
			// with ID -1 is logged as a create; otherwise this object having ID -1 is logged as a
			// delete. The sub-type flags are always reset to 0.
			base.PopulateAuditLogEntry (args, logEntry);
			BacchusBusinessBase serverObject = args.ServerObject;
			if (serverObject != null && serverObject.ID == -1)
			{
				logEntry.ActionType = ActionType.DataCreate;
			}
			else if (this.ID == -1)
			{
				logEntry.ActionType = ActionType.DataDelete;
			}
			logEntry.ActionSubTypes = 0;
		}

		#endregion

		#region ICustomerSummary members

		/// <summary>
		/// Explicit interface member that gives ICustomerSummary callers the base CalculatedPath.
		/// </summary>
		string ICustomerSummary.CalculatedPath => base.CalculatedPath;

		#endregion
	}
}
