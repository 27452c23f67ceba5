/*
 * Models one activity definition that sits, as a child, in the activity definitions collection of
 * a parent object. It owns a collection of activity items and works out due dates from the last
 * performed item, using either a fixed period or a usage rate. Instances are built through the
 * factory methods or read from a data reader. When an item is added, OnNotification stamps it with
 * a due date. Validation checks that the activity type is unique, first against the client-side
 * parent collection and then against the server state of the parent. Display labels come from
 * resource strings and are cached in static arrays that every instance shares.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.CSLAUtils.Session;
using CSLA;
using CSLA.Data;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	[Serializable]
	public class ActivityDefinition : ActivityDefinitionBase, IReferencesDocumentRevision
	{
		#region Business Methods

		/// <summary>
		/// Fetch loads this only when an associated document ID is set. RevisionDescription reads
		/// it, and CopyValuesTo fills it from another instance.
		/// </summary>
		private DocumentRevisionStatus mDocumentStatus;

		/// <summary>
		/// Every constructor chain ends here, so each instance starts with an empty item collection
		/// and with client defaults applied. Fetch and the load methods may replace that collection
		/// later.
		/// </summary>
		private ActivityDefinition() /* require use of factory methods */
		{
			mActivityItems = ActivityItemsCollection.NewActivityItemsCollection();

			MarkAsChild();
			RegisterToObjects();
			// This fills any period or measure field that still holds -1 (see the override below).
			AssignClientDefaults();
		}
		
		[AutoObserve]
        [AutoDispose]
        protected ActivityItemsCollection mActivityItems;
		
		private ActivityDefinition(int ID)
			: this()
		{
			SetID(ID);
		}

		/// <summary>
		/// Chains through the ID constructor, so the copy gets a fresh session ID. CopyValuesFrom
		/// copies only the definition settings, so the activity item collection stays empty.
		/// </summary>
		private ActivityDefinition(ActivityDefinition existing)
			: this(Session2.NewID)
		{
			CopyValuesFrom(existing);
		}

		public DocumentRevisionStatus DocumentStatus
		{
			get { return mDocumentStatus; }
			set { mDocumentStatus = value; }
		}

		public string RevisionDescription
		{
			get
			{
				// The revision reference is appended only when a document is linked and its status
				// has been loaded. For example, "Manual" with reference "B" gives "Manual - B".
				// Otherwise the bare description is returned.
				if (mAssociatedDocumentID > -1 && mDocumentStatus != null)
				{
					return string.Format("{0} - {1}", mAssociatedDocumentDescription,
						(mDocumentStatus).CurrentRevisionReference);
				}
				return mAssociatedDocumentDescription;
			}
		}

		#region New and Load

		internal static ActivityDefinition NewActivityDefinition()
		{
			return new ActivityDefinition(Session2.NewID);
		}

		internal static ActivityDefinition NewActivityDefinitionFromExisting(ActivityDefinition existing)
		{
			return new ActivityDefinition(existing);
		}

		internal static ActivityDefinition GetActivityDefinition(SafeDataReader reader)
		{
			// Uses the parameterless constructor, so no new ID is issued; Fetch sets the ID and
			// the other fields from the reader.
			ActivityDefinition item = new ActivityDefinition();
			item.Fetch(reader);
			return item;
		}
		
		#endregion

		#region Common Overrides

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			// Looks up the definition with the same ID in the server-side parent's collection.
			// When the parent does not support activity definitions, the result is null.
			if (parentServerObject is ISupportActivityDefinitions)
			{
				return parentServerObject == null
					? null
					: (parentServerObject as ISupportActivityDefinitions).ActivityDefinitions.ItemByID(ID);
			}

			return null;
		}

		protected override void ApplySecurity()
		{
			SecurityClient securityClient = SecurityClient.GetInstance();
			// The cast requires the current principal's identity to be a BacchusIdentity; any
			// other identity type throws InvalidCastException.
			BacchusIdentity identity = (BacchusIdentity) System.Threading.Thread.CurrentPrincipal.Identity;
			ExtendedSecurityInfo =
				securityClient.GetInstanceSpecificPermissions(identity.SessionID, this,
					SecurableObjectType.ActivityDefinition, identity.UserID, ID);
			mCanView = securityClient.CanView(identity.SessionID, this, SecurableCommandID.CriticalActivities);
			
			// If the command check refuses viewing, the full item history is loaded. Each item's
			// permissions are merged into ExtendedSecurityInfo, and viewing is re-checked after
			// every merge, so the final mCanView reflects all merged permissions.
			if(!mCanView)
			{
				// Load History to determine whether or not we can view it
				mActivityItems = ActivityItemsCollection.GetActivityItemsCollection(this, true);
				// This goes through the ActivityItems getter, which also asks the parent item to
				// load its history.
				foreach(ActivityItem aItem in ActivityItems)
				{
					ExtendedSecurityInfo = securityClient.AddChildPermissions(ExtendedSecurityInfo, 
						aItem.ExtendedSecurityInfo);
					mCanView = securityClient.CanView(identity.SessionID, this, SecurableCommandID.CriticalActivities);
				}
			}
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			// Item changes are saved before the base class updates its own child collections.
			mActivityItems.Update(this, args);
			base.DoUpdateChildCollections(args);
		}

		#endregion

		protected override void Fetch(SafeDataReader reader)
		{
			// The base call runs first because the lines below depend on the fields it reads, such
			// as mAssociatedDocumentID.
			base.Fetch(reader);

			// The constructor's empty collection is replaced here. Document status is read only
			// when a document is linked.
			mActivityItems = ActivityItemsCollection.GetActivityItemsCollection(this, false);
			if (mAssociatedDocumentID != -1)
				mDocumentStatus = DocumentRevisionStatus.GetDocumentRevisionStatus(mAssociatedDocumentID);

			// Registration runs again because mActivityItems has just been replaced.
			RegisterToObjects();
		}

		protected override CriteriaBase  NewCriteria()
		{
			return new DefaultCriteria(ID, typeof(ActivityDefinition));
		}

		/// <summary>
		/// Department and supplier exclude each other: a positive value on one resets the other to
		/// -1. Because -1 is not greater than 0, the chained setter stops there. For example,
		/// DepartmentID = 5 sets SupplierID = -1, and that setter does nothing further.
		/// </summary>
		public override int DepartmentID {
			get { return base.DepartmentID; } 
			set {
				base.DepartmentID = value;
				if (value > 0)
					SupplierID = -1;
			}
		}

		public override int SupplierID {
			get { return base.SupplierID; } 
			set {
				base.SupplierID = value;
				if(value > 0)
					DepartmentID = -1;
			}
		}

		public void SetSupplier(ROSupplier supplier)
		{
			// The name is set together with the ID; setting the ID also clears the department.
			mSupplierName = supplier.CalculatedPath;
			SupplierID = supplier.ID;
		}
		#endregion

		#region Validation Rules

		protected override void CheckSimpleRules()
		{
			base.CheckSimpleRules();

			// Compares against the collection that holds this instance on the client.
			CheckUniqueActivityTypeRule(this.Parent as ActivityDefinitionsCollection);
		}

		protected override void CheckDelayedRules(BacchusBusinessBase serverState, BacchusBusinessBase parentServerState)
		{
			base.CheckDelayedRules(serverState, parentServerState);
			// The server-side check runs only when the parent exists on the server (ID > -1) and
			// exposes activity definitions.
			if(parentServerState != null && parentServerState is ISupportActivityDefinitions && parentServerState.ID > -1)
			{
				CheckUniqueActivityTypeRule(((ISupportActivityDefinitions) parentServerState).ActivityDefinitions);
			}
		}

		private void CheckUniqueActivityTypeRule(ActivityDefinitionsCollection parentServerCollection)
		{
			if (!parentServerCollection.IsUniqueActivityDefinition(this))
			{
                // The broken rule is tied to the ActivityTypeID property, so it is reported
                // against that field.
                BrokenRules.Assert("ActivityTypeNotUnique",
				   Strings.GetResourceString("SDuplicateActivityType"),
				   "ActivityTypeID", true);
			}
		}

		#endregion

		#region Warnings

		protected override void CheckMyWarnings()
		{
			// Both warnings depend on the last unperformed item. The first fires when there is
			// none, and the second fires when that item is overdue.
			Warnings.Assert("NoScheduledActivityWarning",
				string.Format(Strings.GetResourceString("SNoScheduledActivity"), mActivityTypeDescription),
				"ActivityDefinitionWarning", NextScheduledActivityItem==null);
			Warnings.Assert("OverdueActivityWarning",
				string.Format(Strings.GetResourceString("SOverdueActivity"), mActivityTypeDescription),
				"ActivityDefinitionWarning", NextScheduledActivityItem != null && NextScheduledActivityItem.IsOverdue);
			base.CheckMyWarnings();
		}

		#endregion

		/// <summary>
		/// Assigns an <see cref="ActivityType"/> to this <see cref="ActivityDefinition"/>. This should only be
		/// invoked during the deserialisation process or where an unsaved <see cref="ActivityType"/> is selected.
		/// </summary>
		/// <param name="type"></param>
		public void SetActivityType(ActivityType type)
		{
			// Unlike the read-only overload, this one takes CalculatedPath as the description and
			// raises no ActivityTypeChanged.
			ActivityTypeID = type.ID;
			mActivityTypeDescription = type.CalculatedPath;
		}

		/// <summary>
		/// Assigns a read-only <see cref="ActivityType"/> to this <see cref="ActivityDefinition"/>.
		/// </summary>
		/// <param name="type"></param>
		public void SetActivityType(ROActivityType type)
		{
			ActivityTypeID = type.ID;
			mActivityTypeDescription = type.FullName;
			// The event is null when nothing has subscribed, hence the check.
			if (ActivityTypeChanged != null)
				ActivityTypeChanged(this, new EventArgs());
		}

		/// <summary>
		/// Handlers are kept out of serialization and out of CSLA undo snapshots, so subscribers do
		/// not travel with serialized copies.
		/// </summary>
		[field: NonSerialized]
		[field: NotUndoable]
		public event EventHandler ActivityTypeChanged;

		protected override void AssignClientDefaults()
		{
			// A value of -1 marks an unset field. The defaults are: usage-based period, days,
			// uses, a fixed value of 0 and per-day frequency.
			if (m_ActivityPeriodType == -1)
				m_ActivityPeriodType = (int) ActivityPeriodType.Usage;
			if (m_FixedMeasure == -1)
				m_FixedMeasure = (int) FixedDurationMeasure.Days;
			if (m_UtilisationMeasure == -1)
				m_UtilisationMeasure = (int) UtilisationMeasure.Uses;
			if (mFixedValue == -1)
				mFixedValue = 0;
			if (m_FrequencyOfUsageMeasure == -1)
				m_FrequencyOfUsageMeasure = (int) FrequencyOfUseMeasure.PerDay;
			base.AssignClientDefaults();
		}

		protected override void OnNotification(EventBase evt)
		{
			base.OnNotification(evt);
			// The cast throws if a notification is not a SimpleEvent.
			SimpleEvent se = (SimpleEvent) evt;

			if (se.Name == "ActivityItemAdded")
			{
				ActivityItem item = (ActivityItem) se.Value;
				// Only new items are stamped, so items loaded from storage keep their stored due
				// date and owner.
				if (item.IsNew)
				{
					// The due date counts from the last performed item, or from now if none has
					// been performed. It is stored as a string formatted in the current culture.
					item.DueDate = CalculateNewDueDate().ToString();
					item.OwnerPersonID = OwnerPersonID;
				}
			}
		}

		#region Public Properties, Methods and Events

		public ISupportActivityDefinitions ParentItem
		{
			get
			{
				// Parent is the collection; the owning object is that collection's parent.
				BacchusBusinessCollectionBase parentCollection = this.Parent as BacchusBusinessCollectionBase;
				if (parentCollection != null)
					return parentCollection.Parent as ISupportActivityDefinitions;
				else
					return null;
			}
		}

		/// <summary>
		/// only use to expose to user list of activity items
		/// </summary>
		public ActivityItemsFilteredList CurrentActivityItems
		{
			get
			{
				// Each call builds and filters a new list, and so does every read of
				// CurrentActivityItemsCount.
				ActivityItemsFilteredList val = new ActivityItemsFilteredList(mActivityItems);
				val.ApplyFilter();
				return val;
			}
		}

		internal int CurrentActivityItemsCount { get { return CurrentActivityItems.Count; } }

		public ActivityItemsCollection ActivityItems
		{
			get
			{
				// Each access asks the parent to load its history before the collection is
				// returned. AllCurrentlyLoadedActivityItems skips this step.
				if (ParentItem != null)
				{
					ParentItem.LoadHistory();
				}
				return mActivityItems;
			}
		}

		[Visibility(VisibilityTargets.XMLDataContract)]
		public ActivityItemsCollection AllCurrentlyLoadedActivityItems
		{
			get { return mActivityItems; }
		}


		public ActivityItem LastPerformedActivityItem
		{
			get
			{
                DateTime lastDate = DateTime.MinValue;
                ActivityItem relActivityItem = null;
                // Scans from the end. The first performed item found is kept and is replaced only
                // by a strictly later date. If index 0 and index 1 both have the same date, index
                // 1 wins. The result is null when no item has been performed.
                for (int i = mActivityItems.Count - 1; i >= 0; --i)
                {
                    if (mActivityItems[i].Performed)
                    {
                        if (relActivityItem == null)
                        {
                            relActivityItem = mActivityItems[i];
                            lastDate = relActivityItem.PerformedDateTime;
                        }
                        else if (mActivityItems[i].PerformedDateTime > lastDate)
                        {
                            relActivityItem = mActivityItems[i];
                            lastDate = relActivityItem.PerformedDateTime;
                        }
                    }
                }
                return relActivityItem;
			}
		}

		public ActivityItem NextScheduledActivityItem
		{
			get
			{
                // Returns the unperformed item with the highest position, not the one with the
                // earliest due date.
                for (int i = mActivityItems.Count - 1; i >= 0; --i)
                {
                    if(!mActivityItems[i].Performed)
                    {
                        return mActivityItems[i];
                    }
                }
                return null;
			}

		}

        public bool HasOutstandingActivities
        {
            get
            {
                foreach (ActivityItem item in mActivityItems)
                {
                    if (!item.Performed)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void RemoveOutstandingActivityItems()
        {
            // Removals are gathered first because removing from mActivityItems while enumerating
            // it would invalidate the enumerator.
            List<ActivityItem> removals = new List<ActivityItem>();
            foreach (ActivityItem item in mActivityItems)
            {
                if(!item.Performed)
                {
                    removals.Add(item);
                }    
            }
            foreach (ActivityItem item in removals)
            {
                mActivityItems.Remove(item);
            }
            // The event is raised only when at least one item was removed.
            if (removals.Count > 0)
                NotifyEvent("OutstandingActivityItemsRemoved", this);
        }

		private DateTime LastPerformedDateTime
		{
			get 
			{
				ActivityItem item = LastPerformedActivityItem;
				// Falls back to the current time, so a definition with no performed items is
				// scheduled from now.
				return item != null ? item.PerformedDateTime : DateTime.Now;
			}
		}

		public string LastPerformedDate
		{
			get
			{
				ActivityItem item = LastPerformedActivityItem;
				if(item == null)
				{
					return string.Empty;
				}
                DateTime value = item.PerformedDateTime;
				// Uses the general format (date and time) when the time is not midnight, and a
				// short date otherwise. For example, 14:30 shows the time, while 00:00 shows the
				// date only.
				return value.ToString(value.TimeOfDay > TimeSpan.Zero ? "g" : "d");
			}
		}

		public DateTime NextDueDateTime
		{
			get
			{
                ActivityItem item = NextScheduledActivityItem;
                // Returns DateTime.MinValue when no item is scheduled; NextDueDate turns that
                // value into an empty string.
                return item != null ? item.DueDateTime : DateTime.MinValue;
			}
		}

		public string NextDueDate
		{
			get
			{
				ActivityItem item = NextScheduledActivityItem;
				if(item == null)
				{
					return string.Empty;
				}
                DateTime value = item.DueDateTime;
                if (value != DateTime.MinValue)
                {
                    string format = value.TimeOfDay > TimeSpan.Zero ? "g" : "d";
                    return value.ToString(format);
                }
                else
                    return string.Empty;
			}
		}

        public ActivityPeriodType PeriodType
        {
            get { return (ActivityPeriodType)_ActivityPeriodType; }
            set { _ActivityPeriodType = (int)value; }
        }

        public FixedDurationMeasure FixedMeasure
        {
            get { return (FixedDurationMeasure)_FixedMeasure; }
            set { _FixedMeasure = (int)value; }
        }

        public FrequencyOfUseMeasure FrequencyOfUsageMeasure
        {
            get { return (FrequencyOfUseMeasure)_FrequencyOfUsageMeasure; }
            // Rejects the hours-per-hour pairing by throwing ArgumentException.
            set 
            { 
                // Must confirm per hour validity
                if (value == FrequencyOfUseMeasure.PerHour && UtilisationMeasure == UtilisationMeasure.Hours)
                    throw new ArgumentException(Strings.GetResourceString("SCannotSelectHoursPerHour"));

                _FrequencyOfUsageMeasure = (int)value; 
            }
        }

        public UtilisationMeasure UtilisationMeasure
        {
            get { return (UtilisationMeasure)_UtilisationMeasure; }
            set 
            { 
                // The value is stored first. If it is Hours, frequency is forced to PerDay, so an
                // existing PerHour pairing is replaced rather than rejected.
                _UtilisationMeasure = (int)value;
                if(UtilisationMeasure == UtilisationMeasure.Hours)
                {
                    FrequencyOfUsageMeasure = FrequencyOfUseMeasure.PerDay;
                }
            }
        }

		private DateTime CalculateDueDate(DateTime startDate) 
		{
			// An unknown period type fails a Trace assertion and yields DateTime.MinValue.
			switch (PeriodType) 
			{
				case ActivityPeriodType.Fixed:
					return CalculateFixedDueDate(startDate);
				case ActivityPeriodType.Usage:
					return CalculateUsageDueDate(startDate);
				default:
					Trace.Assert(false, string.Format("Unknown ActivityPeriodType {0}", _ActivityPeriodType));
					return DateTime.MinValue;
			}
		}

		public DateTime CalculateNewDueDate()
		{
			DateTime lastPerformedDate = LastPerformedDateTime;
			return CalculateDueDate(lastPerformedDate);
		}

		/// <summary>
		/// Returns the number of days until the activity is due, dividing in floating point. With
		/// Utilisation 100 and FrequencyOfUsage 5: Hours or Uses per day gives 20 days, and Uses
		/// per hour gives 100 / 5 / 24 ≈ 0.83 days (20 hours). Any other pairing fails an assertion
		/// and returns 0, so the due date equals the start date.
		/// </summary>
		private double CalculateUsageDuration()
		{
            if (UtilisationMeasure == UtilisationMeasure.Hours)
            {
                return (double) Utilisation / FrequencyOfUsage;
            }
            else if (UtilisationMeasure == UtilisationMeasure.Uses)
            {
                switch (FrequencyOfUsageMeasure)
                {
					case FrequencyOfUseMeasure.PerDay:
                        return (double) Utilisation / (double) FrequencyOfUsage;
					case FrequencyOfUseMeasure.PerHour:
                        return (double) Utilisation / FrequencyOfUsage / (double) 24;
                }
            }
            Trace.Assert(false);
			return 0;
		}

		private DateTime CalculateUsageDueDate(DateTime startDate)
		{
			return startDate.AddDays(CalculateUsageDuration());
		}

		/// <summary>
		/// The value is added in the chosen unit; weeks become FixedValue * 7 days, so 3 weeks adds
		/// 21 days. An unknown measure asserts and returns the start date unchanged.
		/// </summary>
		private DateTime CalculateFixedDueDate(DateTime startDate)
		{
			switch (FixedMeasure)
			{
                // Note - AddMonths ensures that if the day overflows the month end, it gets adjusted, eg 31 Jan + 1 month = 29 Feb.
				case FixedDurationMeasure.Days:
					return startDate.AddDays(FixedValue);
				case FixedDurationMeasure.Hours:
					return startDate.AddHours(FixedValue);
				case FixedDurationMeasure.Months:
					return startDate.AddMonths(FixedValue);
				case FixedDurationMeasure.Weeks:
                    return startDate.AddDays((double)(FixedValue * 7));
				case FixedDurationMeasure.Years:
					return startDate.AddYears(FixedValue);
				default:
					Trace.Assert(false, string.Format("Unknown FixedDurationMeasure {0}", FixedMeasure));
					return startDate;
			}
		}

        /// <summary>
        /// These labels are looked up by enum value in the static label arrays.
        /// </summary>
        public string PeriodTypeName { get { return ActivityPeriodLabel(PeriodType); } }
        public string FixedMeasureName { get { return FixedDurationMeasureLabel(FixedMeasure); } }
        public string FrequencyOfUsageMeasureName { get { return FrequencyOfUseMeasureLabel(FrequencyOfUsageMeasure); } }
        public string UtilisationMeasureName { get { return UtilisationMeasureLabel(UtilisationMeasure); } }

        public string DurationText
        {
            get 
            {
                switch (PeriodType)
                {
                    case ActivityPeriodType.Fixed:
                        return GetFixedDurationText();
                    case ActivityPeriodType.Usage:
                        return GetUsageDurationText();
                    default:
                        return string.Empty;
                }
            }
        }
        /// <summary>
        /// These label arrays are filled on first access and shared by all instances.
        /// </summary>
        private static string[] mFixedDurationLabels;
        private static string[] mFixedDurationFormatLabels;
        private static string[] mUtilisationLabels;
        private static string[] mFrequencyLabels;
        private static string[] mActivityPeriodLabels;

        /// <summary>
        /// The loop starts at 1, skipping the first field that GetFields returns. Each remaining
        /// field's value is formatted into a resource key; for example, a member Days with "S{0}"
        /// looks up "SDays". Element i-1 holds that field's label.
        /// </summary>
        private static string[] LoadEnumLabels(Type enumType, Enum instance, string resStringFormat)
        {
            FieldInfo[] fieldValues = enumType.GetFields();
            string[] labels = new string[(fieldValues.Length - 1)];
            for (int i = 1, loopTo = fieldValues.Length - 1; i <= loopTo; i++)
            {
                string resString = string.Format(resStringFormat, fieldValues[i].GetValue(instance));
                labels[i - 1] = Strings.GetResourceString(resString);
            }
            return labels;
        }

        public static string[] FixedDurationMeasureLabels
        {
            get
            {
                if (mFixedDurationLabels == null)
                {
                    mFixedDurationLabels = LoadEnumLabels(typeof(FixedDurationMeasure),
                        FixedDurationMeasure.Undefined, "S{0}");
                }
                return mFixedDurationLabels;
            }
        }

        public static string FixedDurationMeasureLabel(FixedDurationMeasure value)
        {
            // The array is indexed by the numeric enum value, which matches the label position
            // only if members are declared in value order starting at 0.
            return FixedDurationMeasureLabels[(int)value];
        }
        /// <summary>
        /// These resources are composite format strings, so callers pass the value for {0}; the key
        /// pattern turns Days into "SDaysLabel".
        /// </summary>
        private static string[] FixedDurationMeasureFormatLabels()
        {
            if (mFixedDurationFormatLabels == null)
            {
                mFixedDurationFormatLabels = LoadEnumLabels(typeof(FixedDurationMeasure),
                    FixedDurationMeasure.Undefined, "S{0}Label");
            }
            return mFixedDurationFormatLabels;
        }

        public static string[] UtilisationMeasureLabels
        {
            get
            {
                if (mUtilisationLabels == null)
                {
                    mUtilisationLabels = LoadEnumLabels(typeof(UtilisationMeasure),
                        UtilisationMeasure.Undefined, "SUtilisation{0}");
                }
                return mUtilisationLabels;
            }
        }

        public static string UtilisationMeasureLabel(UtilisationMeasure value)
        {
            return UtilisationMeasureLabels[(int)value];
        }

        public static string[] FrequencyOfUseMeasureLabels
        {
            get
            {
                if (mFrequencyLabels == null)
                {
                    mFrequencyLabels = LoadEnumLabels(typeof(FrequencyOfUseMeasure),
                        FrequencyOfUseMeasure.Undefined, "SFrequency{0}");
                }
                return mFrequencyLabels;
            }
        }

        public static string FrequencyOfUseMeasureLabel(FrequencyOfUseMeasure value)
        {
            return FrequencyOfUseMeasureLabels[(int)value];
        }

        public static string[] ActivityPeriodLabels
        {
            get
            {
                if (mActivityPeriodLabels == null)
                {
                    mActivityPeriodLabels = LoadEnumLabels(typeof(ActivityPeriodType),
                        ActivityPeriodType.Undefined, "SActivityPeriod{0}");
                }
                return mActivityPeriodLabels;
            }
        }

        public static string ActivityPeriodLabel(ActivityPeriodType value)
        {
            return ActivityPeriodLabels[(int)value];
        }

        private string GetFixedDurationText()
        {
            // A FixedValue of -1 means no period has been set, so the no-data resource text is
            // shown instead.
            if(FixedValue > -1)
                return string.Format(FixedDurationMeasureFormatLabels()[(int)FixedMeasure], FixedValue);
            else 
                return Strings.GetResourceString("SActivityDefinitionUsageNoData");
        }

        private string GetUsageDurationText()
        {
            // A usage duration is always shown in days, using the Days format label. Math.Round
            // rounds half to even, so 20.8 becomes 21 and 2.5 becomes 2.
            return string.Format(FixedDurationMeasureFormatLabels()[(int)FixedDurationMeasure.Days], 
                Math.Round(CalculateUsageDuration()));
        }
		#endregion

        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // After the base copy, DocumentStatus is taken from dbObj when dbObj is an
            // ActivityDefinition.
            base.CopyValuesTo(dbObj);
            ActivityDefinition source = dbObj as ActivityDefinition;
            if(source != null)
            {
                DocumentStatus = source.DocumentStatus;
            }
        }

        protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
        {
            ActivityDefinition dest = dbObj as ActivityDefinition;
            // Returns true only when the destination has a linked document.
            if (dest.AssociatedDocumentID > -1)
                return true;
            else
                return false;
        }

        private void CopyValuesFrom(ActivityDefinition existing)
        {
            // Copies settings only; ID, items, document status, department and supplier are left
            // as they are. UtilisationMeasure is set before FrequencyOfUsageMeasure, so the copied
            // frequency overrides the PerDay that the Hours setter forces. A source that pairs
            // Hours with PerHour still throws.
            ActivityTypeID = existing.ActivityTypeID;
            mActivityTypeDescription = existing.ActivityTypeDescription;
            OwnerPersonID = existing.OwnerPersonID;
            OwnerPersonName = existing.OwnerPersonName;
            AssociatedDocumentID = existing.AssociatedDocumentID;
            AssociatedDocumentDescription = existing.AssociatedDocumentDescription;
            PeriodType = existing.PeriodType;
            FixedValue = existing.FixedValue;
            FixedMeasure = existing.FixedMeasure;
            Utilisation = existing.Utilisation;
            UtilisationMeasure = existing.UtilisationMeasure;
            FrequencyOfUsage = existing.FrequencyOfUsage;
            FrequencyOfUsageMeasure = existing.FrequencyOfUsageMeasure;
        }

        public override string FriendlyName { get { return mActivityTypeDescription; } }

        public void EnsureActivityItemsCollection()
        {
            // Replaces any loaded items with a new empty collection.
            mActivityItems = ActivityItemsCollection.NewActivityItemsCollection();
        }
        public void LoadActivityItemsCollection()
        {
            // Loads with the same flag that ApplySecurity uses, replacing the current collection.
            mActivityItems = ActivityItemsCollection.GetActivityItemsCollection(this, true);
        }
	}
}
