/*
 * Defines the concrete classification list type. A new instance gets a fresh ID and classification
 * sorting. An existing one is loaded by ID through the session, or from a reader row by column
 * position. Before saving, the server fills in a missing creation date and creator and rejects a
 * name used by another record. Deleting a list type that is still referenced archives it instead
 * of removing it, and each insert records an "Added" event.
 */
using System;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Filters.Conditions;
using Security = OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Classification
{
	/// <summary>
	/// ClassificationListType is business object.
	/// </summary>
	[Serializable()]
	public class ClassificationListType : ClassificationListTypeBase<ClassificationListType> 
	{
		#region Constants
		/// <summary>
		/// These are the column paths compared in NameNotUniqueRule.
		/// </summary>
		const string CNamePath = "ClassificationListType.Name";
		const string CIDPath = "ClassificationListType.ID";
		#endregion

		#region Constructors

		private ClassificationListType() : base()
		{
			this.SetID(NewID);
			// New list types start sorted by classification; the base default of -1 is replaced before the
			// object is used.
			mBaseSortType = (int)ClassificationListSortType.Classification;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gives a typed view over the integer BaseSortType. Setting it goes through the base
		/// setter, so change notification happens only when the value differs.
		/// </summary>
		public ClassificationListSortType SortType
		{
			get { return (ClassificationListSortType)(this.BaseSortType); }
			set { this.BaseSortType = (int)value; }
		}
		#endregion

        #region Factory Methods

        public static ClassificationListType NewClassificationListType()
		{
			return new ClassificationListType();
		}

		public static ClassificationListType GetClassificationListType(int id)
		{
			return (ClassificationListType)Session.Instance().GetObject(new DefaultCriteria(id, typeof(ClassificationListType)));
		}

		/// <summary>
		/// This overload reads by position (textBased false), so the row's columns must follow the
		/// order of GetSelectProperties.
		/// </summary>
		internal static ClassificationListType GetClassificationListType(SafeDataReader reader)
		{
			ClassificationListType classificationListType = new ClassificationListType();
			classificationListType.Fetch(reader, false);
			return classificationListType;
		}
		#endregion

        #region Business Rules

        protected override void ApplySecurity()
        {
	        // Only viewing is switched on here, and it is granted unconditionally.
	        mCanView = true;
        }
        
        protected override ModuleKey Module
        {
            get { return ModuleKey.Occurrences; }
        }

        protected override OblaVo.Bacchus.Security.Common.SecurableObjectType ObjectType
        {
            get { return OblaVo.Bacchus.Security.Common.SecurableObjectType.OccurrenceClassificationObject; }
        }

        protected override void AssignServerDefaults()
        {
            // Example: an empty creation date becomes today's short date text. A date that is
            // already set is kept.
            if (mDateCreated.IsEmpty)
                mDateCreated.Text = DateTime.Today.ToShortDateString();

            // -1 marks a creator not yet known, so it is filled in with the current user's ID.
            if (mCreatedByPersonID == -1)
                mCreatedByPersonID = OblaVo.Bacchus.BusinessObjects.Common.IdentityUtils.GetCurrentUserID();

            base.AssignServerDefaults();
        }
        #endregion

        #region Validation Rules

        protected override void AddServerSideRules()
        {
            ValidationRules.AddServerRule(NameNotUniqueRule, "Name");
        }

		public static bool NameNotUniqueRule(object target, RuleArgs e)
		{
			ClassificationListType listType = (ClassificationListType)target;

			// Example: a list type named "A" with ID 7 counts the other rows named "A" whose ID is
			// not 7. Excluding its own ID keeps a re-saved record from clashing with itself.
			Condition condition = new Conjunction(new SimpleCondition(CNamePath, Operator.Equal, listType.Name),
				new SimpleCondition(CIDPath, Operator.NotEqual, listType.ID));

			RecordsCount records = RecordsCount.GetRecordsCount(condition, "ClassificationListType");

			// Any match fails the rule and sets the message shown for a duplicate name.
			if (records.Count > 0)
			{
				e.Description = Strings.SClassificationListNameNotUnique;
				return false;
			}
			
			return true;
		}
        #endregion

        /// <summary>
        /// Runs only when an existing object is being deleted. If the stored procedure finds
        /// references, the object is archived and marked undeleted. The save then keeps the row
        /// with IsArchived set instead of removing it.
        /// </summary>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            if (this.IsNew == false && this.IsDeleted == true)
            {
                int references = (int)DatabaseHelper.ExecuteScalar(
                    "CountClassificationListReferences", ConnectionFactory.GetParameter("ListTypeID", this.ID, -1), ConnectionID);

                if (references > 0)
                {
                    // Setting the field directly skips PropertyHasChanged. The flag still reaches
                    // the save, because update parameters read mIsArchived.
                    mIsArchived = true;
                    this.SetUnDeleted();
                }
            }

            base.DoBeforeUpdate(args);
        }

        /// <summary>
        /// The "Added" event is recorded under the runtime type name, after the base insert or
        /// update has run.
        /// </summary>
        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            base.DoInsertUpdate(args);
            args.AddEvent(GetType().Name, "Added");
        }
    }
}
