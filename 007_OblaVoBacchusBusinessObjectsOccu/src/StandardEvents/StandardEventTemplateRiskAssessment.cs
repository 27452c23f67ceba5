/*
 * A template risk assessment, a child of a standard event template. It uses
 * `OwnerAsCreatorPersonID` in `OwnerPersonID` as a marker that the creator will own the
 * assessment. The `OwnerPersonID` and `CreatorIsOwner` overrides keep the marker and the flag in
 * step in memory. `AfterFetch` sets the marker from the stored flag, and `DoBeforeUpdate` replaces
 * it with -1 before saving. The class also maps `IRiskAssessment` onto the matrix fields and
 * requires those fields through validation.
 */
using System;
using System.Data;
using Csla;
using Csla.Validation;
using Csla.Data;
using IDataParameter = System.Data.IDataParameter;

using Velnozo.SQL.Bacchus;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents
{
	[Serializable()]
	public class StandardEventTemplateRiskAssessment
		: StandardEventTemplateRiskAssessmentBase<StandardEventTemplateRiskAssessment>, IRiskAssessment
	{
		/// <summary>
		/// `Int32.MinValue` is used here as the marker value that `OwnerPersonID` takes when
		/// `CreatorIsOwner` is true.
		/// </summary>
		public const int OwnerAsCreatorPersonID = Int32.MinValue;

		#region Factory Methods
		public static StandardEventTemplateRiskAssessment GetStandardEventTemplateRiskAssessment(
			SafeDataReader reader)
		{
			StandardEventTemplateRiskAssessment obj = new StandardEventTemplateRiskAssessment();
			obj.Fetch(reader, true);
			return obj;
		}

		/// <summary>
		/// New and fetched instances are both child objects and start with `NewID`. A fetch then
		/// replaces that ID with the stored one.
		/// </summary>
		protected StandardEventTemplateRiskAssessment()
		{
			MarkAsChild();
			SetID(NewID);
		}
		#endregion //Factory Methods

		#region Business Rules

		#region Overrides

		public override int OwnerPersonID
		{
			get { return base.OwnerPersonID; }
			set
			{
				// Setting the marker turns the flag on. Setting any other ID, say 42, turns it
				// off. Setting the current value changes nothing.
				if (value != this.OwnerPersonID)
				{
					base.OwnerPersonID = value;
					CreatorIsOwner = value == OwnerAsCreatorPersonID;
				}
			}
		}

		public override bool CreatorIsOwner
		{
			get { return base.CreatorIsOwner; }
			set
			{
				if (value == base.CreatorIsOwner)
				{
					return;
				}

				// Turning the flag on moves `OwnerPersonID` to the marker. Turning it off leaves
				// `OwnerPersonID` as it was.
				if (value)
				{
					base.OwnerPersonID = StandardEventTemplateRiskAssessment.OwnerAsCreatorPersonID;
				}
				base.CreatorIsOwner = value;
				PropertyHasChanged("CreatorIsOwner");
			}
		}

		#endregion // Overrides
		#endregion //Business Rules

		public static StandardEventTemplateRiskAssessment NewStandardEventTemplateRiskAssessment()
		{
			return new StandardEventTemplateRiskAssessment();
		}

		protected override StandardEventTemplateRiskAssessment GetServerObject(
			IBacchusGenericBusinessBase parentServerObject)
		{
			// With no parent, the lookup falls back to the base class instead of returning null.
			if (parentServerObject != null)
			{
				return ((StandardEventTemplate)parentServerObject).RiskAssessments.ItemByID(ID);
			}
			return base.GetServerObject(parentServerObject);
		}

		#region Overrides

		protected override void AfterFetch()
		{
			base.AfterFetch();
			// The stored row carries the flag, so the in-memory marker is rebuilt here after every
			// fetch.
			if (CreatorIsOwner)
			{
				mOwnerPersonID = OwnerAsCreatorPersonID;
			}
		}

		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
			if (CreatorIsOwner)
			{
				// The marker is replaced with -1 before `base.DoBeforeUpdate`, so the saved owner
				// ID is -1 whenever the creator is the owner.
				mOwnerPersonID = -1;
			}
			base.DoBeforeUpdate(args);
		}

		#endregion //Overrides

        #region IRiskAssessment Members

        // this gets mapped to the matrix version.
        public string XAxisTitle
        {
            get { return MatrixXAxisTitle; }
            set { MatrixXAxisTitle = value;  }
        }

        // this gets mapped to the matrix version.
        public string YAxisTitle
        {
            get{ return MatrixYAxisTitle; }
            set { MatrixYAxisTitle = value; }
        }

        public void ClearMatrixValues()
        {
            // Empties the four values that `AddClientSideRules` marks as required.
            MatrixUsed = "";
            MatrixXValue = "";
            MatrixYValue = "";
            RiskValue = "";
        }

        public bool HasPerformedDate
        {
            // Always false for a template.
            get { return false; }
        }
        #endregion

        #region Validation

        protected override void AddClientSideRules()
        {
          // Keeps the base rules and adds the same required-field rule to `MatrixUsed`,
          // `MatrixXValue`, `MatrixYValue` and `RiskValue`.
          base.AddClientSideRules();
          ValidationRules.AddRule(RiskAssessmentRules.RiskAssessmentFieldsRequiredRule,
              "MatrixUsed");
          ValidationRules.AddRule(RiskAssessmentRules.RiskAssessmentFieldsRequiredRule,
              "MatrixXValue");
          ValidationRules.AddRule(RiskAssessmentRules.RiskAssessmentFieldsRequiredRule,
              "MatrixYValue");
          ValidationRules.AddRule(RiskAssessmentRules.RiskAssessmentFieldsRequiredRule,
              "RiskValue");
        }

        #endregion // Validation
    } // StandardEventTemplateRiskAssessment
}
