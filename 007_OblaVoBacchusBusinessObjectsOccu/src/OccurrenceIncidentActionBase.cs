/*
 * Holds the shared data of an occurrence incident action and moves it between a data reader,
 * stored-procedure parameters and a refreshed copy of the same type. Fetch reads every column by
 * name first, then hands the reader to the base class with textBased forced to true, then resets
 * child collections. Property setters call PropertyHasChanged only when the new value differs.
 * Dates live in SmartDate fields: string properties are used for editing, and read-only DateTime
 * properties are shown in grids. Display names and the creation date are read-only to callers and
 * change only through fetch or copy.
 */
using System;
using System.Data;
using System.Collections.ObjectModel;

using OblaVo.ActiveObjects;
using Csla;
using Csla.Data;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;

using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// The constraint T : OccurrenceIncidentActionBase&lt;T&gt; lets CopyValuesFrom take the
    /// concrete derived type and still read this base's members, including the protected
    /// mCanStartDate.
    /// </summary>
    [Serializable()]
    public abstract class OccurrenceIncidentActionBase<T> : BacchusBusinessBase<T> where T : OccurrenceIncidentActionBase<T>
    {
        #region Variables

        protected string mNumber = string.Empty;
        /// <summary>
        /// -1 means no person until a fetch or setter assigns one, and the same -1 is passed to
        /// GetParameter next to the value.
        /// </summary>
        protected int mOwnerPersonID = -1;
        protected string mOwnerPersonName = string.Empty;
        /// <summary>
        /// SmartDate(true) treats an empty date as the minimum date, and Fetch passes EmptyIsMin on
        /// so a reloaded date keeps that setting.
        /// </summary>
        protected SmartDate mTargetDate = new SmartDate(true);
        protected string mDescription = string.Empty;
        
        protected string mResponseDetails = string.Empty;
        protected SmartDate mClosedDate = new SmartDate(true);
        protected int mClosedByPersonID = -1;
        protected string mClosedByPersonName = string.Empty;

        protected int mCreatedByPersonID = -1;
        protected SmartDate mCanStartDate = new SmartDate(true);

        #endregion

        #region Properties


        [VisibilityAttribute(VisibilityTargets.Grid)]
		public virtual string Number
		{
			get { return mNumber; }
			set { if (value != mNumber) { mNumber = value; PropertyHasChanged("Number"); } }
		}

        [ReferenceTypeName("Person")]
        public virtual int OwnerPersonID
        {
            get { return mOwnerPersonID; }
            set { if (value != mOwnerPersonID) { mOwnerPersonID = value; PropertyHasChanged("OwnerPersonID"); } }
        }

        [VisibilityAttribute(VisibilityTargets.Grid)]
        [SystemKeyFieldAttribute("OwnerPersonID")]
        public virtual string OwnerPersonName
        {
            get { return mOwnerPersonName; }
            // No PropertyHasChanged here, so changing the name alone does not mark the object
            // changed, and the name is never sent in the save parameters.
            set { mOwnerPersonName = value; }
        }

        public virtual string TargetDate
        {
            // Formatting is applied before Text is read, while the setter compares against the raw
            // Text.
            get { mTargetDate.ApplyFormat(); return mTargetDate.Text; }
            set { if (value != mTargetDate.Text) { mTargetDate.Text = value; PropertyHasChanged("TargetDate"); } }
        }

        [VisibilityAttribute(VisibilityTargets.Grid)]
        public virtual DateTime TargetDateTime
        {
            // With empty-is-min, an unset target date reads as DateTime.MinValue here.
            get { return mTargetDate.Date; }
        }

		[VisibilityAttribute(VisibilityTargets.Grid)]
		public virtual string Description
		{
			get { return mDescription; }
			set { if (value != mDescription) { mDescription = value; PropertyHasChanged("Description"); } }
		}

		[VisibilityAttribute(VisibilityTargets.Grid)]
		public virtual string ResponseDetails
		{
			get { return mResponseDetails; }
			set { if (value != mResponseDetails) { mResponseDetails = value; PropertyHasChanged("ResponseDetails"); } }
		}

        public virtual string ClosedDate
        {
            get { mClosedDate.ApplyFormat(); return mClosedDate.Text; }
            set { if (value != mClosedDate.Text) { mClosedDate.Text = value; PropertyHasChanged("ClosedDate"); } }
        }

        [VisibilityAttribute(VisibilityTargets.Grid)]
        public virtual DateTime ClosedDateTime
        {
            get { return mClosedDate.Date; }
        }

		[ReferenceTypeName("Person")]
		public virtual int ClosedByPersonID
		{
			get { return mClosedByPersonID; }
			set { if (value != mClosedByPersonID) { mClosedByPersonID = value; PropertyHasChanged("ClosedByPersonID"); } }
		}

        [VisibilityAttribute(VisibilityTargets.Grid)]
        [SystemKeyFieldAttribute("ClosedByPersonID")]
		public virtual string ClosedByPersonName
		{
			// Has no setter, so it is filled only by FetchViaColumnNames or CopyValuesFrom.
			get { return mClosedByPersonName; }
		}

        [ReferenceTypeName("Person")]
        public virtual int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
            set { if (value != mCreatedByPersonID) { mCreatedByPersonID = value; PropertyHasChanged("CreatedByPersonID"); } }
        }

        [VisibilityAttribute(VisibilityTargets.Grid)]
        public virtual DateTime CanStartDateTime
        {
            // The can-start date has no editable string property, so it changes only by fetch or
            // copy.
            get { return mCanStartDate.Date; }
        }

        #endregion

        #region Fetch Logic

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // Own columns are read before base.Fetch runs, and child collections are reset last,
            // after all fields are in place.
            FetchViaColumnNames(reader);
            base.Fetch(reader, true);
            ResetChildCollections();
        }


        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            mNumber = reader.GetString("Number");
            mOwnerPersonID = reader.GetInt32("OwnerPersonID");
            mOwnerPersonName = reader.GetString("OwnerPersonName");
            mTargetDate = reader.GetSmartDate("TargetDate", mTargetDate.EmptyIsMin);
            mDescription = reader.GetString("Description");
            
            mResponseDetails = reader.GetString("ResponseDetails");
            mClosedDate = reader.GetSmartDate("ClosedDate", mClosedDate.EmptyIsMin);
            mClosedByPersonID = reader.GetInt32("ClosedByPersonID");
            mClosedByPersonName = reader.GetString("ClosedByPersonName");

            // The StageID column becomes the parent ID, which GetParametersCollection sends back
            // as StageID only on insert.
            SetParentID(reader.GetInt32("StageID"));
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mCanStartDate = reader.GetSmartDate("CanStartDate", mCanStartDate.EmptyIsMin);
            
            // Copies the first 8 bytes of the Version column into VersionString, starting at index
            // 0 of both.
            reader.GetBytes("Version", 0, VersionString, 0, 8);

        }

        protected override void ReFetch()
        {
            // Required Method
        }

        #endregion

        #region UpdateChildObject

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete uses the base parameters unchanged, with none of the fields below.
            if (updateType == BusinessBaseUpdateType.Delete)
            { return base.GetParametersCollection(updateType); }

            Collection<IDataParameter> aNameParams = new Collection<IDataParameter>();
            // ID is sent only on Modify, and StageID and CreatedByPersonID only on Insert. Modify
            // therefore yields 9 parameters and Insert 10, and a modify cannot change the stage or
            // creator this way.
            if (updateType == BusinessBaseUpdateType.Modify) aNameParams.Add(ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));
            aNameParams.Add(ConnectionFactory.GetParameter("Number", mNumber, string.Empty, "Sql"));
            aNameParams.Add(ConnectionFactory.GetParameter("OwnerPersonID", mOwnerPersonID, -1, "Sql"));
            aNameParams.Add(ConnectionFactory.GetParameter("TargetDate", mTargetDate.DBValue, null, "Sql"));
            // Only the parameter value is trimmed, so the field keeps any surrounding whitespace.
            aNameParams.Add(ConnectionFactory.GetParameter("Description", mDescription.Trim(), string.Empty, "Sql"));
            
            aNameParams.Add(ConnectionFactory.GetParameter("ResponseDetails", mResponseDetails.Trim(), string.Empty, "Sql"));
            aNameParams.Add(ConnectionFactory.GetParameter("ClosedDate", mClosedDate.DBValue, null, "Sql"));
            aNameParams.Add(ConnectionFactory.GetParameter("ClosedByPersonID", mClosedByPersonID, -1, "Sql"));
            aNameParams.Add(ConnectionFactory.GetParameter("CanStartDate", mCanStartDate.DBValue, string.Empty, "Sql"));

            if (updateType == BusinessBaseUpdateType.Insert)
            {
                aNameParams.Add(ConnectionFactory.GetParameter("StageID", ParentID, -1, "Sql"));
                aNameParams.Add(ConnectionFactory.GetParameter("CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
            }
            return aNameParams;
        }

        #endregion

        #region Copy

        protected override void CopyValuesFrom(T refreshed)
        {
            if (refreshed != null)
            {
                // Target and closed dates go through their formatted Text into this instance's
                // SmartDate fields, keeping this instance's own empty-date setting. ID, parent ID
                // and version are not copied, and a null refreshed leaves everything as it was.
                OccurrenceIncidentActionBase<T> anActionBase = refreshed;
                mNumber = anActionBase.Number;
                mOwnerPersonID = anActionBase.OwnerPersonID;
                mOwnerPersonName = anActionBase.OwnerPersonName;
                mTargetDate.Text = anActionBase.TargetDate;
                mDescription = anActionBase.Description;
                
                mResponseDetails = anActionBase.ResponseDetails;
                mClosedDate.Text = anActionBase.ClosedDate;
                mClosedByPersonID = anActionBase.ClosedByPersonID;
                mClosedByPersonName = anActionBase.ClosedByPersonName;
                
                mCreatedByPersonID = anActionBase.CreatedByPersonID;
                mCanStartDate = anActionBase.mCanStartDate;
            }

        }

        #endregion

        #region Client-side Validation

        protected override void AddClientSideRules()
        {
            // Limits Number to 200 characters.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength,
                    new Csla.Validation.CommonRules.MaxLengthRuleArgs("Number", "", 200));
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Protected, so instances exist only through derived types.
        /// </summary>
        protected OccurrenceIncidentActionBase() : base() {}

        #endregion
    }

}
