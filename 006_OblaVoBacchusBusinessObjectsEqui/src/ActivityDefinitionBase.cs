/*
 * Holds the editable state of one activity definition attached to an equipment item, loads it from
 * a data reader row and turns it back into stored procedure parameters. Most IDs have a paired
 * name or description field. Setters store a new value and call MarkDirtyNotify only when it
 * differs, while FetchViaColumnNames and CopyValuesTo write the fields directly, so loading or
 * copying raises no change notice. Fetch reads the row and then calls AfterFetch,
 * GetParametersCollection supplies values for insert and modify, and CheckSimpleRules requires an
 * activity type. Integer fields start at -1, which the validation rule and SourceName treat as not
 * set.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    /// <summary>
    /// Business base class for:
    ///		<see cref="Bacchus.Equipment.ActivityDefinition"/>
    /// </summary>
    [Serializable]
    public abstract class ActivityDefinitionBase : BacchusBusinessBase2
    {
        /// <summary>
        /// Setter pattern used by every editable property in this class: the incoming value is
        /// compared with the backing field first, so assigning the value already held leaves the
        /// object clean and raises nothing. A different value is stored and then passed, with the
        /// property name, to MarkDirtyNotify.
        /// </summary>
        public virtual int ActivityTypeID
        {
            get
            {
                return this.mActivityTypeID;
            }
            set
            {
                if (value != this.mActivityTypeID)
                {
                    this.mActivityTypeID = value;
                    MarkDirtyNotify("ActivityTypeID", this.mActivityTypeID);
                }
            }
        }

        /// <summary>
        /// Has no setter, so it changes only when FetchViaColumnNames or CopyValuesTo writes the
        /// field; setting ActivityTypeID on its own does not refresh this text. The SystemKeyField
        /// attribute ties it to ActivityTypeID.
        /// </summary>
        [OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.Everywhere)]
        [OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyField("ActivityTypeID")]
        public virtual string ActivityTypeDescription
        {
            get
            {
                return this.mActivityTypeDescription;
            }
        }

        public virtual int OwnerPersonID
        {
            get
            {
                return this.mOwnerPersonID;
            }
            set
            {
                if (value != this.mOwnerPersonID)
                {
                    this.mOwnerPersonID = value;
                    MarkDirtyNotify("OwnerPersonID", this.mOwnerPersonID);
                }
            }
        }

        /// <summary>
        /// Unlike the type description, this name has its own setter, and neither setter updates
        /// the other, so callers keep OwnerPersonID and OwnerPersonName matched themselves.
        /// </summary>
        [OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.Everywhere)]
        [OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyField("OwnerPersonID")]
        public virtual string OwnerPersonName
        {
            get
            {
                return this.mOwnerPersonName;
            }
            set
            {
                if (value != this.mOwnerPersonName)
                {
                    this.mOwnerPersonName = value;
                    MarkDirtyNotify("OwnerPersonName", this.mOwnerPersonName);
                }
            }
        }

        public virtual int SupplierID
        {
            get
            {
                return this.mSupplierID;
            }
            set
            {
                if (value != this.mSupplierID)
                {
                    this.mSupplierID = value;
                    MarkDirtyNotify("SupplierID", this.mSupplierID);
                }
            }
        }

        /// <summary>
        /// Set independently of SupplierID; SourceName returns this name only while SupplierID is
        /// above zero.
        /// </summary>
        [OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.Everywhere)]
        [OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyField("SupplierID")]
        public virtual string SupplierName
        {
            get
            {
                return this.mSupplierName;
            }
            set
            {
                if (value != this.mSupplierName)
                {
                    this.mSupplierName = value;
                    MarkDirtyNotify("SupplierName", this.mSupplierName);
                }
            }
        }

        //Activity Document
        [OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.Everywhere)]
        [OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyField("AssociatedDocumentID")]
        public virtual string AssociatedDocumentDescription
        {
            get
            {
                return this.mAssociatedDocumentDescription;
            }
            set
            {
                if (value != this.mAssociatedDocumentDescription)
                {
                    this.mAssociatedDocumentDescription = value;
                    MarkDirtyNotify("AssociatedDocumentDescription", this.mAssociatedDocumentDescription);
                }
            }
        }
        /// <summary>
        /// Pairs with AssociatedDocumentDescription above; only the ID goes into the parameter
        /// list, the description is not saved through this class.
        /// </summary>
        public virtual int AssociatedDocumentID
        {
            get
            {
                return this.mAssociatedDocumentID;
            }
            set
            {
                if (value != this.mAssociatedDocumentID)
                {
                    this.mAssociatedDocumentID = value;
                    MarkDirtyNotify("AssociatedDocumentID", this.mAssociatedDocumentID);
                }
            }
        }

        /// <summary>
        /// DepartmentName is what SourceName falls back to when no supplier is set.
        /// </summary>
        public virtual int DepartmentID
        {
            get
            {
                return this.mDepartmentID;
            }
            set
            {
                if (value != this.mDepartmentID)
                {
                    this.mDepartmentID = value;
                    MarkDirtyNotify("DepartmentID", this.mDepartmentID);
                }
            }
        }

        /// <summary>
        /// Chooses the supplier when SupplierID is positive, otherwise the department. For example,
        /// SupplierID 12 returns SupplierName, while the -1 default, or a 0 read from a null
        /// column, returns DepartmentName. It reads through the virtual properties, so overrides of
        /// them are honoured.
        /// </summary>
        public virtual string SourceName
        {
            get
            {
                return this.SupplierID > 0 ? this.SupplierName : this.DepartmentName;
            }
        }

        [OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.Everywhere)]
        [OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyField("DepartmentID")]
        public virtual string DepartmentName
        {
            get
            {
                return this.mDepartmentName;
            }
            set
            {
                if (value != this.mDepartmentName)
                {
                    this.mDepartmentName = value;
                    MarkDirtyNotify("DepartmentName", this.mDepartmentName);
                }
            }
        }

        /// <summary>
        /// The underscored integer properties carry CLSCompliant(false) because a public identifier
        /// starting with an underscore is not CLS-compliant.
        /// </summary>
        [CLSCompliant(false)]
        public virtual int _ActivityPeriodType
        {
            get
            {
                return this.m_ActivityPeriodType;
            }
            set
            {
                if (value != this.m_ActivityPeriodType)
                {
                    this.m_ActivityPeriodType = value;
                    MarkDirtyNotify("_ActivityPeriodType", this.m_ActivityPeriodType);
                }
            }
        }

        [CLSCompliant(false)]
        public virtual int _FixedMeasure
        {
            get
            {
                return this.m_FixedMeasure;
            }
            set
            {
                if (value != this.m_FixedMeasure)
                {
                    this.m_FixedMeasure = value;
                    MarkDirtyNotify("_FixedMeasure", this.m_FixedMeasure);
                }
            }
        }

        /// <summary>
        /// A plain integer saved as its own parameter; its measure is kept separately in
        /// _FixedMeasure and saved alongside it.
        /// </summary>
        public virtual int FixedValue
        {
            get
            {
                return this.mFixedValue;
            }
            set
            {
                if (value != this.mFixedValue)
                {
                    this.mFixedValue = value;
                    MarkDirtyNotify("FixedValue", this.mFixedValue);
                }
            }
        }

        /// <summary>
        /// Saved together with _FrequencyOfUsageMeasure, which holds the measure for this value.
        /// </summary>
        public virtual int FrequencyOfUsage
        {
            get
            {
                return this.mFrequencyOfUsage;
            }
            set
            {
                if (value != this.mFrequencyOfUsage)
                {
                    this.mFrequencyOfUsage = value;
                    MarkDirtyNotify("FrequencyOfUsage", this.mFrequencyOfUsage);
                }
            }
        }

        [CLSCompliant(false)]
        public virtual int _FrequencyOfUsageMeasure
        {
            get
            {
                return this.m_FrequencyOfUsageMeasure;
            }
            set
            {
                if (value != this.m_FrequencyOfUsageMeasure)
                {
                    this.m_FrequencyOfUsageMeasure = value;
                    MarkDirtyNotify("_FrequencyOfUsageMeasure", this.m_FrequencyOfUsageMeasure);
                }
            }
        }

        /// <summary>
        /// Saved together with _UtilisationMeasure, which holds the measure for this value.
        /// </summary>
        public virtual int Utilisation
        {
            get
            {
                return this.mUtilisation;
            }
            set
            {
                if (value != this.mUtilisation)
                {
                    this.mUtilisation = value;
                    MarkDirtyNotify("Utilisation", this.mUtilisation);
                }
            }
        }

        [CLSCompliant(false)]
        public virtual int _UtilisationMeasure
        {
            get
            {
                return this.m_UtilisationMeasure;
            }
            set
            {
                if (value != this.m_UtilisationMeasure)
                {
                    this.m_UtilisationMeasure = value;
                    MarkDirtyNotify("_UtilisationMeasure", this.m_UtilisationMeasure);
                }
            }
        }

        #region Data Access
        //**************************************
        //***********   DATA ACCESS  ***********
        //**************************************

        #region Fetch 

        //**************************************
        //******************** FETCH ***********
        //**************************************
        
        protected virtual void Fetch(SafeDataReader reader)
        {
            // All columns are read before AfterFetch runs, so AfterFetch sees the complete state.
            // A subclass can change the column mapping by overriding FetchViaColumnNames and still
            // keep this step.
            FetchViaColumnNames(reader);
            AfterFetch();
        }

        /// <summary>
        /// Writes straight to the backing fields rather than through the setters, so loading a row
        /// raises no MarkDirtyNotify calls. SafeDataReader returns 0 or an empty string for
        /// database nulls, so a null ID column arrives as 0 rather than the -1 default.
        /// </summary>
        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            this.SetID(reader.GetInt32("ID"));
            // The row's EquipmentItemID becomes the parent ID, which GetParametersCollection sends
            // back as @EquipmentItemID.
            this.SetParentID(reader.GetInt32("EquipmentItemID"));

            this.mActivityTypeID = reader.GetInt32("ActivityTypeID");
            this.mActivityTypeDescription = reader.GetString("ActivityTypeDescription");

            this.mOwnerPersonID = reader.GetInt32("OwnerPersonID");
            this.mOwnerPersonName = reader.GetString("OwnerPersonName");

            this.mSupplierID = reader.GetInt32("SupplierID");
            this.mSupplierName = reader.GetString("SupplierName");

            //Adding Activity Document 
            this.mAssociatedDocumentDescription = reader.GetString("AssociatedDocumentDescription");
            this.mAssociatedDocumentID = reader.GetInt32("AssociatedDocumentID");

            this.mDepartmentID = reader.GetInt32("DepartmentID");
            this.mDepartmentName = reader.GetString("DepartmentName");

            this.m_ActivityPeriodType = reader.GetInt32("ActivityPeriodType");

            this.m_FixedMeasure = reader.GetInt32("FixedMeasure");
            this.mFixedValue = reader.GetInt32("FixedValue");
            this.mFrequencyOfUsage = reader.GetInt32("FrequencyOfUsage");
            this.m_FrequencyOfUsageMeasure = reader.GetInt32("FrequencyOfUsageMeasure");
            this.mUtilisation = reader.GetInt32("Utilisation");
            this.m_UtilisationMeasure = reader.GetInt32("UtilisationMeasure");

            // Copies 8 bytes of the Version column, starting at offset 0, into the inherited
            // VersionString buffer.
            reader.GetBytes("Version", 0, this.VersionString, 0, 8);
        }
        /// <summary>
        /// Empty override, so a re-fetch call on this type does no work.
        /// </summary>
        protected override void ReFetch() { }

        #endregion

        #region Insert //**************************************


        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if(updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            ArrayList parameters = new ArrayList();
            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add(ConnectionFactory.GetParameter("@ID", ID));
            }
            parameters.Add(ConnectionFactory.GetParameter("@EquipmentItemID", this.ParentID));
            parameters.Add(ConnectionFactory.GetParameter("@ActivityTypeID", mActivityTypeID));
            parameters.Add(ConnectionFactory.GetParameter("@OwnerPersonID", mOwnerPersonID));
            parameters.Add(ConnectionFactory.GetParameter("@SupplierID", mSupplierID));
            parameters.Add(ConnectionFactory.GetParameter("@AssociatedDocumentID", mAssociatedDocumentID));
            parameters.Add(ConnectionFactory.GetParameter("@DepartmentID", mDepartmentID));
            parameters.Add(ConnectionFactory.GetParameter("@ActivityPeriodType", m_ActivityPeriodType));
            parameters.Add(ConnectionFactory.GetParameter("@FixedMeasure", m_FixedMeasure));
            parameters.Add(ConnectionFactory.GetParameter("@FixedValue", mFixedValue));
            parameters.Add(ConnectionFactory.GetParameter("@FrequencyOfUsage", mFrequencyOfUsage));
            parameters.Add(ConnectionFactory.GetParameter("@FrequencyOfUsageMeasure", m_FrequencyOfUsageMeasure));
            parameters.Add(ConnectionFactory.GetParameter("@Utilisation", mUtilisation));
            parameters.Add(ConnectionFactory.GetParameter("@UtilisationMeasure", m_UtilisationMeasure));
            // ToArray with the element type yields a typed IDataParameter[] rather than object[],
            // which the cast requires.
            return (System.Data.IDataParameter[])(parameters.ToArray(typeof(IDataParameter)));
        }



        /// <summary>
        /// Takes field values from another instance through its public getters; this method leaves
        /// the ID, parent ID and version alone. When dbObj is not an ActivityDefinitionBase, the as
        /// cast gives null and nothing changes. The fields are written directly, so the copy raises
        /// no dirty notification.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            ActivityDefinitionBase b = (dbObj as ActivityDefinitionBase);
            if (b != null)
            {
                this.mActivityTypeID = b.ActivityTypeID;
                // Copied through the field because ActivityTypeDescription has no setter.
                this.mActivityTypeDescription = b.ActivityTypeDescription;

                this.mOwnerPersonID = b.OwnerPersonID;
                this.mOwnerPersonName = b.OwnerPersonName;

                this.mSupplierID = b.SupplierID;
                this.mSupplierName = b.SupplierName;
                //Copy Document Values
                this.mAssociatedDocumentDescription = b.AssociatedDocumentDescription;
                this.mAssociatedDocumentID = b.AssociatedDocumentID;

                this.mDepartmentID = b.DepartmentID;
                this.mDepartmentName = b.DepartmentName;

                this.m_ActivityPeriodType = b._ActivityPeriodType;

                this.m_FixedMeasure = b._FixedMeasure;
                this.mFixedValue = b.FixedValue;
                this.mFrequencyOfUsage = b.FrequencyOfUsage;
                this.m_FrequencyOfUsageMeasure = b._FrequencyOfUsageMeasure;
                this.mUtilisation = b.Utilisation;
                this.m_UtilisationMeasure = b._UtilisationMeasure;
            }
        }



        #endregion // Insert Update Delete

        #endregion		// Data Access

        #region Validation Rules

        //**************************************
        //*********** VALIDATION RULES *********
        //**************************************
        protected override void CheckSimpleRules()
        {
            // Broken while ActivityTypeID is still -1, its field default, so a new definition
            // stays invalid until a type is set. A 0 read from a null column does not break it.
            // This rule is asserted before the base checks run.
            this.BrokenRules.Assert("NameMandatory", "An Activity Type must be specified", "ActivityTypeID", this.ActivityTypeID == -1);
            base.CheckSimpleRules();
        }
        #endregion		//	 Validation Rules

        #region Fields

        /// <summary>
        /// -1 marks a value not yet chosen; CheckSimpleRules tests ActivityTypeID for it, and
        /// SourceName falls back to the department while SupplierID is not above zero.
        /// </summary>
        protected int mActivityTypeID = -1;
        protected string mActivityTypeDescription = string.Empty;

        protected int mOwnerPersonID = -1;
        protected string mOwnerPersonName = string.Empty;

        protected int mSupplierID = -1;
        protected string mSupplierName = string.Empty;

        //Adding Associate documents
        protected string mAssociatedDocumentDescription = string.Empty;
        protected int mAssociatedDocumentID = -1;

        protected int mDepartmentID = -1;
        protected string mDepartmentName = string.Empty;

        //added Fields
        protected int m_ActivityPeriodType = -1;
        protected int m_FixedMeasure = -1;
        protected int mFixedValue = -1;
        protected int mFrequencyOfUsage = -1;
        protected int m_FrequencyOfUsageMeasure = -1;
        protected int mUtilisation = -1;
        protected int m_UtilisationMeasure = -1;
        #endregion

        /// <summary>
        /// The class is abstract and the constructor protected, so instances come only from derived
        /// classes.
        /// </summary>
        protected ActivityDefinitionBase() { }
    }
}
