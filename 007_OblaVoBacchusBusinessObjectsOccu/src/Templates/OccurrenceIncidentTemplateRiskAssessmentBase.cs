/*
 * Holds the editable fields of a template risk assessment (title, matrix choice and X/Y values,
 * risk value, comment, owner, default action, axis titles, status and matrix ID) and moves them
 * between a SafeDataReader, an update parameter list and another instance of the same type. Fetch
 * fills the protected fields straight from named columns, then hands the reader to the base class
 * and resets child collections. GetParametersCollection turns the same fields back into named
 * parameters for saving. Each setter ignores an unchanged value, and otherwise stores it and
 * raises PropertyHasChanged with the property name. AddClientSideRules caps string lengths and
 * requires a title.
 */
using System;
using System.Collections.Generic;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using Csla.Data;
using System.Collections.ObjectModel;
using System.Data;
using Csla.Validation;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
	/// <summary>
    /// Base class for OccurrenceIncidentTemplateRiskAssessmentBase
	/// </summary>
	[System.Serializable]
    public abstract class OccurrenceIncidentTemplateRiskAssessmentBase<T> : BacchusBusinessBase<T> where T : OccurrenceIncidentTemplateRiskAssessmentBase<T>

    {
		#region Cloning
		#endregion

		#region Control Variables
		#endregion

		#region Business Properties

		//Properties
		//=================================
		//Strings
        protected string mTitle = string.Empty;
        [Visibility(VisibilityTargets.List)]
        public virtual string Title
        {
            get { return mTitle; }
            set
            {
                // The equality check stops a repeat assignment from marking the object changed;
                // string == compares contents, so an equal but separate string is also ignored.
                if (value == mTitle)
                    return;

                mTitle = value;
                PropertyHasChanged("Title");
            }
        }

        /// <summary>
        /// MatrixUsed, MatrixXValue, MatrixYValue and RiskValue follow the same pattern as Title,
        /// and AddClientSideRules caps each at 200 characters.
        /// </summary>
        protected string mMatrixUsed = string.Empty;
        [Visibility(VisibilityTargets.List)]
        public virtual string MatrixUsed
        {
            get { return mMatrixUsed; }
            set
            {
                if (value == mMatrixUsed)
                    return;

                mMatrixUsed = value;
                PropertyHasChanged("MatrixUsed");
            }
        }

        protected string mMatrixXValue = string.Empty;
        [Visibility(VisibilityTargets.List)]
        public virtual string MatrixXValue
        {
            get { return mMatrixXValue; }
            set
            {
                if (value == mMatrixXValue)
                    return;

                mMatrixXValue = value;
                PropertyHasChanged("MatrixXValue");
            }
        }

        protected string mMatrixYValue = string.Empty;
        [Visibility(VisibilityTargets.List)]
        public virtual string MatrixYValue
        {
            get { return mMatrixYValue; }
            set
            {
                if (value == mMatrixYValue)
                    return;

                mMatrixYValue = value;
                PropertyHasChanged("MatrixYValue");
            }
        }

        protected string mRiskValue = string.Empty;
        [Visibility(VisibilityTargets.List)]
        public virtual string RiskValue
        {
            get { return mRiskValue; }
            set
            {
                if (value == mRiskValue)
                    return;

                mRiskValue = value;
                PropertyHasChanged("RiskValue");
            }
        }

        protected string mComment = string.Empty;
        [Visibility(VisibilityTargets.List)]
        public virtual string Comment
        {
            get { return mComment; }
            set
            {
                if (value == mComment)
                    return;

                mComment = value;
                PropertyHasChanged("Comment");
            }
        }

        //Other Data Types
		//Integers
        protected int mOwnerPersonID = -1;
        /// <summary>
        /// Starts at -1, which is also the third argument handed to GetParameter for this column
        /// when saving; the attribute ties the ID to the Person reference type.
        /// </summary>
        [ReferenceTypeName("Person")]
        public virtual int OwnerPersonID
        {
            get { return mOwnerPersonID; }
            set
            {
                if (value == mOwnerPersonID)
                    return;

                mOwnerPersonID = value;
                PropertyHasChanged("OwnerPersonID");
            }
        }

        protected int mDefaultActionID = -1;
        [ReferenceTypeName("DefaultAction")]
        public virtual int DefaultActionID
        {
            get { return mDefaultActionID; }
            set
            {
                if (value == mDefaultActionID)
                    return;

                mDefaultActionID = value;
                PropertyHasChanged("DefaultActionID");
            }
        }

        /// <summary>
        /// The axis titles are plain text like the other strings and are also limited to 200
        /// characters.
        /// </summary>
        protected string mMatrixXAxisTitle = string.Empty;
        [Visibility(VisibilityTargets.List)]
        public virtual string MatrixXAxisTitle
        {
            get { return mMatrixXAxisTitle; }
            set
            {
                if (value == mMatrixXAxisTitle)
                    return;

                mMatrixXAxisTitle = value;
                PropertyHasChanged("MatrixXAxisTitle");
            }
        }

        protected string mMatrixYAxisTitle = string.Empty;
        [Visibility(VisibilityTargets.List)]
        public virtual string MatrixYAxisTitle
        {
            get { return mMatrixYAxisTitle; }
            set
            {
                if (value == mMatrixYAxisTitle)
                    return;

                mMatrixYAxisTitle = value;
                PropertyHasChanged("MatrixYAxisTitle");
            }
        }

        /// <summary>
        /// Defaults to MatrixStatusEnum.NA. It is stored as its integer value, read back by casting
        /// the Status column, and written as (int) in the parameter list.
        /// </summary>
        protected MatrixStatusEnum mStatus = MatrixStatusEnum.NA;
        [Visibility(VisibilityTargets.List)]
        public virtual MatrixStatusEnum Status
        {
            get { return mStatus; }
            set
            {
                if (this.mStatus == value)
                    return;

                mStatus = value;
                PropertyHasChanged("Status");
            }
        }


		/// <summary>
		/// Starts at -1, and IsV6Matrix is true only once this holds a positive ID, so both -1 and
		/// 0 count as having no matrix.
		/// </summary>
		protected int mRiskAssessmentMatrixID  = -1;
        /// <summary>
        /// The ID of the matrix this object refers to. 
        /// </summary>
        public virtual int RiskAssessmentMatrixID
        {
            get { return mRiskAssessmentMatrixID; }
            set
            {
                if (value == mRiskAssessmentMatrixID)
                    return;

                mRiskAssessmentMatrixID = value;
                PropertyHasChanged("RiskAssessmentMatrixID");
            }
        }

        public bool IsV6Matrix
        {
            get
            {
                // For example, an ID of 12 gives true, while the initial -1 gives false.
                return this.mRiskAssessmentMatrixID > 0;
            }
        }

        public bool IsV6RiskAssessment
        {
            get
            {
                // Gives the same answer as IsV6Matrix and keeps no state of its own.
                return IsV6Matrix;
            }
        }


		#endregion

		#region Saving

		#endregion

		#region Existence Test

		#endregion

		#region Retrieval

		/// <summary>
		/// Reads this class's columns before the base class reads its columns from the same reader,
		/// then calls ResetChildCollections once every field is set.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			FetchViaColumnNames(reader);
			base.Fetch(reader, true); //Fetch bases.
		    ResetChildCollections();
		}

		/// <summary>
		/// Assigns the fields directly rather than through the setters, so loading raises no
		/// PropertyHasChanged; each column name listed here must be present in the result set.
		/// </summary>
		protected virtual void FetchViaColumnNames(SafeDataReader reader)
		{
			mTitle           = reader.GetString("Title");
			mMatrixUsed      = reader.GetString("MatrixUsed");
			mMatrixXValue    = reader.GetString("MatrixXValue");
			mMatrixYValue    = reader.GetString("MatrixYValue");
			mRiskValue       = reader.GetString("RiskValue");
			mComment         = reader.GetString("Comment");
			mOwnerPersonID   = reader.GetInt32("OwnerPersonID");
			mDefaultActionID = reader.GetInt32("DefaultActionID");
			mMatrixXAxisTitle= reader.GetString("MatrixXAxisTitle");
			mMatrixYAxisTitle= reader.GetString("MatrixYAxisTitle");
		    // The stored integer is cast straight to MatrixStatusEnum.
		    mStatus = (MatrixStatusEnum) reader.GetInt32("Status");
			mRiskAssessmentMatrixID= reader.GetInt32("RiskAssessmentMatrixID");
		}

	    protected override void ReFetch()
		{
		}

		/// <summary>
		/// A delete uses only the base class parameters. For any other update type, a fresh list is
		/// built from every field in the same order FetchViaColumnNames reads them. The third
		/// argument is string.Empty for text and -1 for the ID fields, the same values those fields
		/// start with.
		/// </summary>
		protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			//Init
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			Collection<IDataParameter> pc = new Collection<IDataParameter>();

			//Strings
			pc.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("Title", mTitle, string.Empty, "Sql"));
			pc.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("MatrixUsed", mMatrixUsed, string.Empty, "Sql"));
			pc.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("MatrixXValue", mMatrixXValue, string.Empty, "Sql"));
			pc.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("MatrixYValue", mMatrixYValue, string.Empty, "Sql"));
			pc.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("RiskValue", mRiskValue, string.Empty, "Sql"));
			pc.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("Comment", mComment, string.Empty, "Sql"));

			//Other Data Types
			// Integers
			pc.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("OwnerPersonID", mOwnerPersonID, -1, "Sql"));
			pc.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("DefaultActionID", mDefaultActionID, -1, "Sql"));
			pc.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("MatrixXAxisTitle", mMatrixXAxisTitle, string.Empty, "Sql"));
			pc.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("MatrixYAxisTitle", mMatrixYAxisTitle, string.Empty, "Sql"));
			pc.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("Status", (int) mStatus, string.Empty, "Sql"));
			pc.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("RiskAssessmentMatrixID", mRiskAssessmentMatrixID, -1, "Sql"));
			return pc;
		}

		/// <summary>
		/// Pulls every field from another instance through its public properties, and a null
		/// argument leaves this object unchanged. Like the fetch, it writes the fields directly, so
		/// no PropertyHasChanged is raised.
		/// </summary>
		protected override void CopyValuesFrom(T refreshed)
		{
			if (refreshed == null)
				return;

			//Strings
			mTitle           = refreshed.Title;
			mMatrixUsed      = refreshed.MatrixUsed;
			mMatrixXValue    = refreshed.MatrixXValue;
			mMatrixYValue    = refreshed.MatrixYValue;
			mRiskValue       = refreshed.RiskValue;
			mComment         = refreshed.Comment;
			mOwnerPersonID   = refreshed.OwnerPersonID;
			mDefaultActionID = refreshed.DefaultActionID;
			mMatrixXAxisTitle= refreshed.MatrixXAxisTitle;
			mMatrixYAxisTitle= refreshed.MatrixYAxisTitle;
			mStatus = refreshed.Status;
            mRiskAssessmentMatrixID = refreshed.RiskAssessmentMatrixID;
        }

		#endregion

		#region Deletion

		#endregion

		#region Validation Rules

		/// <summary>
		/// Title and Comment are limited to 2000 characters and the other six text properties to
		/// 200; Status and the integer IDs get no rules here.
		/// </summary>
		protected override void AddClientSideRules()
		{
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Title", "", 2000));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MatrixUsed", "", 200));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MatrixXValue", "", 200));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MatrixYValue", "", 200));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("RiskValue", "", 200));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Comment", "", 2000));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MatrixXAxisTitle", "", 200));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MatrixYAxisTitle", "", 200));

            // An empty Title breaks this rule, and mTitle starts as string.Empty, so a new
            // instance is invalid until a title is set.
            ValidationRules.AddRule(CommonRules.StringRequired, new RuleArgs("Title", ""));
		}

		#endregion

		#region Object Authorization Rules

		#endregion

		#region Factory Methods
		/// <summary>
		/// Protected, so only derived types can create instances, and the fields keep their
		/// declared defaults.
		/// </summary>
		protected OccurrenceIncidentTemplateRiskAssessmentBase()
        {
            
        }	
		#endregion

    }

}
