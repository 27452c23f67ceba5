/*
 * Holds one activity item as a child business object inside an activity definition's item
 * collection, with one attachment and a notes collection. The attachment is created empty at
 * construction or re-read from the same reader row during fetch. After that it is added to the
 * parameters of non-insert updates, saved after the base child collections, and its dirty
 * end-update events mark this item dirty. The item enforces a rule that at most one unperformed
 * (scheduled) item may exist in its collection. The rule is checked against the local collection
 * and again against the server's copy of the definition. Read-only text properties reach up
 * through the definition to its parent equipment item and return empty strings when that chain is
 * broken.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Threading;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;
using OblaVo.Utilities;
using CSLA;
using CSLA.Data;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    /// <summary>
    /// Summary description for ActivityItem.
    /// </summary>
    [Serializable()]
    public class ActivityItem : ActivityItemBase
        , ISupportNotes, ISupportSingleAttachment
    {
        #region Constructor / Factory methods
        /// <summary>
        /// Marks the object as a child and creates an empty attachment whose stored-procedure names
        /// come from the runtime type name. It then calls RegisterToObjects once mAttachment is
        /// set; FetchChildren calls it again after mNotes is replaced.
        /// </summary>
        private ActivityItem() : base()
        {
            MarkAsChild();
            mAttachment = SingleAttachment.NewSingleAttachment(new SingleAttachmentSProcNames(GetType().Name));
            RegisterToObjects();
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the attachment exists before the ID is
        /// assigned.
        /// </summary>
        private ActivityItem(int ID)
            : this()
        {
            SetID(ID);
        }
        /// <summary>
        /// New items take their ID from Session2.NewID; fetched items instead get theirs from the
        /// reader during Fetch.
        /// </summary>
        internal static ActivityItem NewActivityItem()
        {
            return new ActivityItem(Session2.NewID);
        }
        internal static ActivityItem GetActivityItem(SafeDataReader reader)
        {
            ActivityItem result = new ActivityItem();
            result.Fetch(reader);
            return result;
        }
        #endregion

		/// <summary>
		/// Finds this item's server-side counterpart by looking up the same ID in the parent
		/// definition's ActivityItems. A null parent gives null, and the parent is expected to be
		/// an ActivityDefinition.
		/// </summary>
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			return parentServerObject == null ? null 
				: ((parentServerObject as ActivityDefinition).ActivityItems.ItemByID(this.ID));
		}

        /// <summary>
        /// The base columns are read first, then the empty attachment from the constructor is
        /// replaced by one read from the same reader row.
        /// </summary>
        protected override void FetchViaColumnNames(SafeDataReader reader)
        {
            base.FetchViaColumnNames(reader);
            mAttachment = SingleAttachment.GetSingleAttachment(reader, new SingleAttachmentSProcNames(GetType().Name));
        }

        /// <summary>
        /// Notes are loaded only after the item's own columns are fetched, so they can be attached
        /// to this instance.
        /// </summary>
        protected override void FetchChildren()
        {
            mNotes = ActivityItemNotesCollection.GetActivityItemNotesCollection(this);
            RegisterToObjects();
        }

        /// <summary>
        /// The attachment is saved after the base child collections, receiving this item and the
        /// same update arguments.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            base.DoUpdateChildCollections(args);
            mAttachment.Update(this, args);
        }

        /// <summary>
        /// Inserts use the base parameters unchanged; every other update type copies them into an
        /// ArrayList, appends the attachment's parameters, and converts back to a typed
        /// IDataParameter array.
        /// </summary>
        protected override System.Data.IDataParameter[] GetParametersCollection(
			BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                return base.GetParametersCollection(updateType);
            }
            else
            {
                System.Collections.ArrayList collection = new System.Collections.ArrayList(
					base.GetParametersCollection(updateType));
                mAttachment.AddAttachmentParameters(collection);
                return (IDataParameter[])collection.ToArray(typeof(IDataParameter));
            }
        }

        protected override CriteriaBase NewCriteria()
        {
            return new DefaultCriteria(ID, typeof(ActivityItem));
        }

        /// <summary>
        /// Instance permissions are requested for the current identity's session and user and this
        /// item's ID, yet viewing is set to allowed regardless of them. The cast requires the
        /// thread's principal to carry a BacchusIdentity, otherwise it throws InvalidCastException.
        /// </summary>
        protected override void ApplySecurity()
        {
            SecurityClient securityClient = SecurityClient.GetInstance();

            BacchusIdentity identity = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
            ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(identity.SessionID, this
                , SecurableObjectType.ActivityItem, identity.UserID, ID);
            mCanView = true;
        }

        /// <summary>
        /// Applies the single-scheduled-item rule to the local sibling collection, taking Parent as
        /// an ActivityItemsCollection.
        /// </summary>
        protected override void CheckSimpleRules()
        {
            base.CheckSimpleRules();
            CheckOnlyOneScheduledRule(Parent as ActivityItemsCollection);
        }

        protected override void CheckDelayedRules(Common.BacchusBusinessBase serverState, Common.BacchusBusinessBase parentServerState)
        {
            base.CheckDelayedRules(serverState, parentServerState);
            // Checks the rule again against the server's copy of the definition, but only for a
            // saved parent (ID above -1) that is an activity definition.
            if (parentServerState != null && parentServerState is ActivityDefinition && parentServerState.ID > -1)
            {
                CheckOnlyOneScheduledRule(((ActivityDefinition)parentServerState).ActivityItems);            
            }
        }

        /// <summary>
        /// Performed items never trip this rule; an unperformed item that the collection's
        /// IsOnlyScheduled rejects gets a broken rule on PerformedDate, the last argument marking
        /// it broken.
        /// </summary>
        private void CheckOnlyOneScheduledRule(ActivityItemsCollection parentCollection)
        {
            if (!Performed && !parentCollection.IsOnlyScheduled(this))
            {
                BrokenRules.Assert("MultipleScheduledActivityItems", Strings.GetResourceString("SOnlyOneScheduledAllowed"), "PerformedDate", true);
            }
        }

        #region Definition and equipment item properties

        /// <summary>
        /// Climbs two levels, from this item to its collection and then to the collection's parent.
        /// It returns null when either step is not the expected type.
        /// </summary>
        public ActivityDefinition Definition
        {
            get
            {
                BacchusBusinessCollectionBase parentColl = Parent as BacchusBusinessCollectionBase;

                if (parentColl != null) return parentColl.Parent as ActivityDefinition;
                else return null;
            }
        }

        /// <summary>
        /// This and the other definition-based text properties return an empty string when no
        /// definition can be reached.
        /// </summary>
        public string ActivityTypeDescription
        {
            get
            {
                return Definition != null ? Definition.ActivityTypeDescription : string.Empty;
            }
        }

        public string AssociatedDocumentDescription
        {
            get
            {
                ActivityDefinition def = this.Definition;
                return def != null ? def.AssociatedDocumentDescription : string.Empty;
            }
        }

        public string DurationText
        {
            get { return Definition != null ? Definition.DurationText : string.Empty; }            
        }

        /// <summary>
        /// Joins the names only for IDs above zero. For example, person 5 named A and supplier 3
        /// named B give "A - B"; only a supplier gives "B"; IDs of zero or below give "".
        /// </summary>
        public string PerformedBy
        {
            get
            {
                StringBuilder builder = new StringBuilder();

                if (this.PerformedByPersonID > 0)
                {
                    builder.Append(this.PerformedByPersonName);
                }
                if (this.PerformedBySupplierID > 0)
                {
                    if (builder.Length > 0)
                        builder.Append(" - ");
                    builder.Append(this.PerformedBySupplierName);
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// Each equipment property reads the private EquipmentItem once and returns an empty string
        /// when it is null.
        /// </summary>
        public string EquipmentItemNumber
        {
            get 
            {
                EquipmentItem item = EquipmentItem;
                return item != null ? item.Number : string.Empty;
            }
        }

        public string EquipmentItemType
        {
            get 
            {
                EquipmentItem item = EquipmentItem;
                return item != null ? item.EquipmentItemTypeDescription : string.Empty;
            }
        }

        public string EquipmentItemDescription
        {
            get 
            {
                EquipmentItem item = EquipmentItem;
                return item != null ? item.Description : string.Empty;
            }
        }

        public string EquipmentItemSerialNumber
        {
            get 
            {
                EquipmentItem item = EquipmentItem;
                return item != null ? item.SerialNumber : string.Empty;
            }
        }

        public string EquipmentItemManufacturer
        {
            get 
            {
                EquipmentItem item = EquipmentItem;
                return item != null ? item.ManufacturerDescription : string.Empty;
            }
        }

        public string EquipmentItemLocation
        {
            get
            {
                EquipmentItem item = EquipmentItem;
                return item != null ? item.EquipmentItemLocationDescription : string.Empty;
            }
        }

        /// <summary>
        /// The availability flag is turned into text with bool.ToString, so it reads "True" or
        /// "False".
        /// </summary>
        public string EquipmentItemAvailable
        {
            get 
            {
                EquipmentItem item = EquipmentItem;
                return item != null ? item.IsAvailable.ToString() : string.Empty;
            }
        }

        public string EquipmentItemUnavailableReason
        {
            get 
            {
                EquipmentItem item = EquipmentItem;
                return item != null ? item.UnavailableReasonDescription : string.Empty;
            }
        }

        public string EquipmentItemOwner
        {
            get 
            {
                EquipmentItem item = EquipmentItem;
                return item != null ? item.OwnerPersonName : string.Empty;
            }
        }

        public string EquipmentItemDepartment
        {
            get 
            {
                EquipmentItem item = EquipmentItem;
                return item != null ? item.DepartmentDescription : string.Empty;
            }
        }

        public string EquipmentItemCost
        {
            get 
            {
                EquipmentItem item = EquipmentItem;
                return item != null ? item.Cost.ToString() : string.Empty;
            }
        }

        public string EquipmentItemCurrency
        {
            get
            {
                EquipmentItem item = EquipmentItem;
                return item != null ? item.CurrencyDescription : string.Empty;
            }
        }

		/// <summary>
		/// Resolves to the definition's ParentItem only when that parent is an EquipmentItem; any
		/// other parent, or no definition, yields null.
		/// </summary>
		private EquipmentItem EquipmentItem
		{
			get
			{
				ActivityDefinition def = Definition;
				return def != null ? def.ParentItem as EquipmentItem : null;
			}
		}

        #endregion

        #region Functional properties
        /// <summary>
        /// True only when the item is performed, has been through a user edit (mUserEdit), was
        /// performed within this session, and its equipment is not archived. Short-circuiting means
        /// EquipmentItem is dereferenced only after the first three conditions hold.
        /// </summary>
        public bool ScheduleNewItem
        {
            get
            {
                return Performed && mUserEdit && PerformedWithinSession && !EquipmentItem.IsArchived;
            }
        }

        /// <summary>
        /// Performance is judged by the date text alone: an empty PerformedDate means not
        /// performed.
        /// </summary>
        public bool Performed
        {
            get { return PerformedDate != string.Empty; }
        }
        /// <summary>
        /// An item counts as overdue only while it is unperformed and DateUtilities reports its due
        /// date as past.
        /// </summary>
        public bool IsOverdue
        {
            get { return !Performed && DateUtilities.DateIsOverdue(mDueDate.Date); }
        }
        #endregion

        #region ISupportNotes Members

        public NotesCollection GetNotesCollection()
        {
            return Notes;
        }

        #endregion

        #region Attachments handling
        /// <summary>
        /// Only an "EndUpdate" event whose source is a dirty SingleAttachment marks this item dirty
        /// and raises a change notification for AttachmentName; all other events are ignored.
        /// </summary>
        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent sEvt = evt as SimpleEvent;
            if (sEvt.Name.Equals("EndUpdate") && sEvt.Source is SingleAttachment
                && ((SingleAttachment)sEvt.Source).IsDirty)
            {
                MarkDirtyNotify("AttachmentName", AttachmentName);
            }
        }

        public bool HasAttachmentFiles { get { return mAttachment.HasFiles; } }

        /// <summary>
        /// The field attributes keep the event's handler list out of undo snapshots and out of
        /// serialization.
        /// </summary>
        [field: NotUndoable()]
        [field: NonSerialized()]
        public event EventHandler AttachmentNameChanged;
        /// <summary>
        /// Raises the event only when at least one handler is attached.
        /// </summary>
        public void OnAttachmentNameChanged()
        {
            if (AttachmentNameChanged != null)
                AttachmentNameChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The attributes mark the attachment for automatic observation and disposal, which is how
        /// its EndUpdate events reach OnNotification.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        private SingleAttachment mAttachment;
        public SingleAttachment Attachment
        {
            get { return mAttachment; }
        }
        public string AttachmentName
        {
            get { return mAttachment.Name; }
        }
        #endregion

        #region Copy support
        /// <summary>
        /// Base values are always copied; the attachment values are copied only when the target is
        /// also an ActivityItem.
        /// </summary>
        protected override void CopyValuesTo(Common.BacchusBusinessBase dbObj)
        {
            base.CopyValuesTo(dbObj);

            ActivityItem typedObj = dbObj as ActivityItem;
            if (typedObj != null)
            {
                mAttachment.CopyValuesTo(typedObj.Attachment);
            }
        }
        #endregion

        /// <summary>
        /// Starts false and becomes true on the first BeforeEndUpdate; nothing in this class resets
        /// it, and ScheduleNewItem depends on it.
        /// </summary>
        internal bool mUserEdit = false;
        /// <summary>
        /// Sets the flag before the base end-update logic runs, so anything that base step triggers
        /// already sees it as true.
        /// </summary>
        protected override void BeforeEndUpdate()
        {
            mUserEdit = true;

            base.BeforeEndUpdate();
        }

    }
}
