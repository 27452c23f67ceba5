/*
 * Holds one risk assessment belonging to a standard event template as a CSLA editable object whose
 * state lives in protected backing fields. A row is loaded by reading each column by name straight
 * into those fields. Edits go through setters that raise PropertyHasChanged only when the value
 * differs. Saving turns the fields back into a parameter set whose contents depend on whether the
 * row is inserted, modified or deleted. Two display names are read-only and change only on fetch
 * or through CopyValuesFrom.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq.Expressions;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents
{
	/// <summary>
	/// T is the concrete derived type itself, which lets CopyValuesFrom take a refreshed object
	/// typed as that subclass without a cast.
	/// </summary>
	[Serializable]
	public abstract class StandardEventTemplateRiskAssessmentBase<T> : BacchusBusinessBase<T> where T : StandardEventTemplateRiskAssessmentBase<T>
	{
														
		/// <summary>
		/// String fields start empty and ID fields start at -1; these are the same values passed to
		/// GetParameter beside each field in GetParametersCollection.
		/// </summary>
		protected string mTitle = string.Empty;
		/// <summary>
		/// Gets or sets the Title property.
		/// </summary>
		/// <value>The Title property.</value>
		[Visibility(VisibilityTargets.List)]
		public virtual string Title
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mTitle;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// An equal value is ignored, so PropertyHasChanged, which in CSLA marks the object
				// dirty and reruns its validation rules, fires only on a real change; the string
				// comparison is ordinal, so a change of letter case alone still counts.
				if (value != mTitle) {
					mTitle = value;
					PropertyHasChanged("Title");
				}
			}
		}
		
		protected string mMatrixUsed = string.Empty;
		/// <summary>
		/// Gets or sets the MatrixUsed property.
		/// </summary>
		/// <value>The MatrixUsed property.</value>
		[Visibility(VisibilityTargets.List)]
		public virtual string MatrixUsed
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mMatrixUsed;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != mMatrixUsed) {
					mMatrixUsed = value;
					PropertyHasChanged("MatrixUsed");
				}
			}
		}
		
		/// <summary>
		/// MatrixXValue, MatrixYValue and RiskValue are plain strings; nothing in this class checks
		/// them against each other or against the matrix.
		/// </summary>
		protected string mMatrixXValue = string.Empty;
		/// <summary>
		/// Gets or sets the MatrixXValue property.
		/// </summary>
		/// <value>The MatrixXValue property.</value>
		[Visibility(VisibilityTargets.List)]
		public virtual string MatrixXValue
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mMatrixXValue;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != mMatrixXValue) {
					mMatrixXValue = value;
					PropertyHasChanged("MatrixXValue");
				}
			}
		}
		
		protected string mMatrixYValue = string.Empty;
		/// <summary>
		/// Gets or sets the MatrixYValue property.
		/// </summary>
		/// <value>The MatrixYValue property.</value>
		[Visibility(VisibilityTargets.List)]
		public virtual string MatrixYValue
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mMatrixYValue;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != mMatrixYValue) {
					mMatrixYValue = value;
					PropertyHasChanged("MatrixYValue");
				}
			}
		}
		
		protected string mRiskValue = string.Empty;
		/// <summary>
		/// Gets or sets the RiskValue property.
		/// </summary>
		/// <value>The RiskValue property.</value>
		[Visibility(VisibilityTargets.List)]
		public virtual string RiskValue
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mRiskValue;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != mRiskValue) {
					mRiskValue = value;
					PropertyHasChanged("RiskValue");
				}
			}
		}
		
		/// <summary>
		/// -1 means no owner person is set, and it is also the value handed to GetParameter with
		/// this field when saving.
		/// </summary>
		protected int mOwnerPersonID = -1;
		/// <summary>
		/// Gets or sets the OwnerPersonID property.
		/// </summary>
		/// <value>The OwnerPersonID property.</value>
		[ReferenceTypeName("Person")]
		public virtual int OwnerPersonID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mOwnerPersonID;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != mOwnerPersonID) {
					mOwnerPersonID = value;
					PropertyHasChanged("OwnerPersonID");
				}
			}
		}
		
		/// <summary>
		/// The CreatorIsOwner property determines whether the CreatorID should be used instead of the OnwerPersonID
		/// </summary>
		protected bool mCreatorIsOwner;
		/// <summary>
		/// Gets or sets the CreatorIsOwner property.
		/// </summary>
		/// <value>The CreatorIsOwner property.</value>
		[Visibility(VisibilityTargets.List)]
		public virtual bool CreatorIsOwner
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mCreatorIsOwner;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != mCreatorIsOwner)
				{
					mCreatorIsOwner = value;
					PropertyHasChanged("CreatorIsOwner");
				}
			}
		}

		
		/// <summary>
		/// There is no setter: this name is filled only by FetchViaColumnNames and CopyValuesFrom
		/// and is never saved, so changing OwnerPersonID leaves it as it was until the object is
		/// fetched or refreshed again.
		/// </summary>
		protected string mOwnerPersonName = string.Empty;
		/// <summary>
		/// Gets the OwnerPersonName property.
		/// </summary>
		/// <value>The OwnerPersonName property.</value>
		[Visibility(VisibilityTargets.List)]
		[SystemKeyField("OwnerPersonID")]
		public virtual string OwnerPersonName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mOwnerPersonName;
			}
		}
		
		/// <summary>
		/// -1 means no default action is set; as with the owner, the matching name below is not
		/// updated when this ID changes.
		/// </summary>
		protected int mDefaultActionID = -1;
		/// <summary>
		/// Gets or sets the DefaultActionID property.
		/// </summary>
		/// <value>The DefaultActionID property.</value>
		[ReferenceTypeName("DefaultAction")]
		public virtual int DefaultActionID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mDefaultActionID;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != mDefaultActionID) {
					mDefaultActionID = value;
					PropertyHasChanged("DefaultActionID");
				}
			}
		}
		
		/// <summary>
		/// Like OwnerPersonName, this name is not saved and changes only on fetch or through
		/// CopyValuesFrom.
		/// </summary>
		protected string mDefaultActionName = string.Empty;
		/// <summary>
		/// Gets the DefaultActionName property.
		/// </summary>
		/// <value>The DefaultActionName property.</value>
		[Visibility(VisibilityTargets.List)]
		[SystemKeyField("DefaultActionID")]
		public virtual string DefaultActionName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mDefaultActionName;
			}
		}
		
		protected string mMatrixXAxisTitle = string.Empty;
		/// <summary>
		/// Gets or sets the MatrixXAxisTitle property.
		/// </summary>
		/// <value>The MatrixXAxisTitle property.</value>
		[Visibility(VisibilityTargets.List)]
		public virtual string MatrixXAxisTitle
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mMatrixXAxisTitle;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != mMatrixXAxisTitle) {
					mMatrixXAxisTitle = value;
					PropertyHasChanged("MatrixXAxisTitle");
				}
			}
		}
		
		protected string mMatrixYAxisTitle = string.Empty;
		/// <summary>
		/// Gets or sets the MatrixYAxisTitle property.
		/// </summary>
		/// <value>The MatrixYAxisTitle property.</value>
		[Visibility(VisibilityTargets.List)]
		public virtual string MatrixYAxisTitle
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mMatrixYAxisTitle;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != mMatrixYAxisTitle) {
					mMatrixYAxisTitle = value;
					PropertyHasChanged("MatrixYAxisTitle");
				}
			}
		}
		
		protected string mComment = string.Empty;
		/// <summary>
		/// Gets or sets the Comment property.
		/// </summary>
		/// <value>The Comment property.</value>
		[Visibility(VisibilityTargets.List)]
		public virtual string Comment
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mComment;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != mComment) {
					mComment = value;
					PropertyHasChanged("Comment");
				}
			}
		}

		/// <summary>
		/// True only for a matrix ID above zero: a new object (-1) and a fetched ID of 0 both give
		/// false.
		/// </summary>
		public bool IsV6Matrix { get { return mRiskAssessmentMatrixID > 0; } }
		/// <summary>
		/// The same test as IsV6Matrix under a second name.
		/// </summary>
		public bool IsV6RiskAssessment { get { return IsV6Matrix; } }

		/// <summary>
		/// -1 means no matrix is linked; IsV6Matrix tests this value.
		/// </summary>
		protected int mRiskAssessmentMatrixID = -1;
		public virtual int RiskAssessmentMatrixID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mRiskAssessmentMatrixID;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value != mRiskAssessmentMatrixID)
				{
					mRiskAssessmentMatrixID = value;
					PropertyHasChanged("RiskAssessmentMatrixID");
				}
			}
		}

		/// <summary>
		/// Unlike the other text fields, RiskPerspectives and Justification have no length rule in
		/// AddClientSideRules.
		/// </summary>
		protected string mRiskPerspectives = string.Empty;
		[Visibility(VisibilityTargets.List)]
		public virtual string RiskPerspectives
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mRiskPerspectives;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value == mRiskPerspectives) {
					return;
				}

				mRiskPerspectives = value;
				PropertyHasChanged("RiskPerspectives");
			}
		}

		protected string mJustification = string.Empty;
		[Visibility(VisibilityTargets.List)]
		public virtual string Justification
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mJustification;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value == mJustification) {
					return;
				}
				mJustification = value;
				PropertyHasChanged("Justification");
			}
		}

		/// <summary>
		/// Held as the packed int from Color.ToArgb so it loads and saves as a plain number; the
		/// default 0 reads back as Color.FromArgb(0), fully transparent black.
		/// </summary>
		protected int mRiskColour;
		public virtual Color RiskColour
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return Color.FromArgb(mRiskColour);
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				// ToArgb packs alpha, red, green and blue into one int; for example, opaque red is
				// 0xFFFF0000, which is -65536 as a signed int.
				mRiskColour = value.ToArgb();
				PropertyHasChanged("RiskColour");
			}
		}

		protected string mResultCell = string.Empty;
		public virtual string ResultCell
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return mResultCell;
			}
			[System.Diagnostics.DebuggerStepThrough()]
			set
			{
				if (value == mResultCell) {
					return;
				}
				mResultCell = value;
				PropertyHasChanged("ResultCell");
			}
		}
		
		#region Children Properties
		#endregion
	 		
		#region Business Methods

		/// <summary>
		/// Fields are filled by column name first, then the base fetch runs with textBased set to
		/// true whatever the caller passed, and child collections are reset last.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{								
			FetchViaColumnNames(reader);	
			base.Fetch(reader, true);
			
			ResetChildCollections();
		}
		
		#region ColumnName LoadProperties

		/// <summary>
		/// Reads each column by name straight into the backing fields, bypassing the setters, so
		/// loading raises no PropertyHasChanged. SafeDataReader turns database nulls into empty
		/// strings, 0 and false, so a null OwnerPersonID loads as 0 rather than the -1 a new object
		/// starts with.
		/// </summary>
		protected virtual void FetchViaColumnNames(SafeDataReader reader)
		{			
			// SetID and SetParentID fill the keys that GetParametersCollection later sends as ID
			// and StandardEventTemplateID.
			SetID(reader.GetInt32("ID"));			
			SetParentID(reader.GetInt32("StandardEventTemplateID"));
			
			mTitle = reader.GetString("Title");
			mMatrixUsed = reader.GetString("MatrixUsed");
			mMatrixXValue = reader.GetString("MatrixXValue");
			mMatrixYValue = reader.GetString("MatrixYValue");
			mRiskValue = reader.GetString("RiskValue");
			mOwnerPersonID = reader.GetInt32("OwnerPersonID");
			mCreatorIsOwner = reader.GetBoolean("CreatorIsOwner");
			mOwnerPersonName = reader.GetString("OwnerPersonName");
			mDefaultActionID = reader.GetInt32("DefaultActionID");
			mDefaultActionName = reader.GetString("DefaultActionName");
			mMatrixXAxisTitle = reader.GetString("MatrixXAxisTitle");
			mMatrixYAxisTitle = reader.GetString("MatrixYAxisTitle");
			mComment = reader.GetString("Comment");
			mRiskAssessmentMatrixID = reader.GetInt32("RiskAssessmentMatrixID");
			mRiskPerspectives = reader.GetString("RiskPerspectives");
			mJustification = reader.GetString("Justification");
			// The stored int is the packed ARGB value that the RiskColour getter unpacks on each
			// read.
			mRiskColour = reader.GetInt32("RiskColour");
			mResultCell = reader.GetString("ResultCell");
		}

		#endregion

		
		/// <summary>
		/// Left empty, so a refetch request changes nothing on this object.
		/// </summary>
		protected override void ReFetch()
		{	
		}

		/// <summary>
		/// Builds the save parameters. Delete uses only the base set. Modify puts ID first and
		/// Insert adds the parent StandardEventTemplateID last, and both send every editable field
		/// in between. The owner and default action names are never sent.
		/// </summary>
		protected override Collection<System.Data.IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{			
			if (updateType == BusinessBaseUpdateType.Delete) {
				return base.GetParametersCollection(updateType);	
			}
			
			Collection<System.Data.IDataParameter> parameters = new Collection<System.Data.IDataParameter>();
			if (updateType == BusinessBaseUpdateType.Modify) {
				parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));
			}
			
			parameters.Add(ConnectionFactory.GetParameter("Title", mTitle, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("MatrixUsed", mMatrixUsed, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("MatrixXValue", mMatrixXValue, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("MatrixYValue", mMatrixYValue, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("RiskValue", mRiskValue, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("OwnerPersonID", mOwnerPersonID, -1, "Sql"));
			// CreatorIsOwner, like RiskColour, goes without a null value, so false is sent as a
			// real choice.
			parameters.Add(ConnectionFactory.GetParameter("CreatorIsOwner", mCreatorIsOwner, null, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("DefaultActionID", mDefaultActionID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("MatrixXAxisTitle", mMatrixXAxisTitle, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("MatrixYAxisTitle", mMatrixYAxisTitle, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("Comment", mComment, string.Empty, "Sql"));
			// The matrix ID shares the -1 marker of the other IDs, matching its initial value.
			parameters.Add(ConnectionFactory.GetParameter("RiskAssessmentMatrixID", mRiskAssessmentMatrixID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("RiskPerspectives", mRiskPerspectives, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("Justification", mJustification, string.Empty, "Sql"));
			// The colour is passed as its packed int, with no null value, because -1 is itself a
			// valid ARGB value, opaque white.
			parameters.Add(ConnectionFactory.GetParameter("RiskColour", mRiskColour, null, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("ResultCell", mResultCell, string.Empty, "Sql"));

			if (updateType == BusinessBaseUpdateType.Insert)	{
				parameters.Add(ConnectionFactory.GetParameter("StandardEventTemplateID", ParentID, -1, "Sql"));
			}
			return parameters;			
		}

		/// <summary>
		/// Copies another instance's values into this one through its public getters; a null
		/// argument leaves this object unchanged. ID and parent ID are not copied, and the fields
		/// are set directly, so no PropertyHasChanged is raised.
		/// </summary>
		protected override void CopyValuesFrom(T refreshed)
		{
			if ((refreshed == null) == true) { return; }
		
			mTitle = refreshed.Title;
			mMatrixUsed = refreshed.MatrixUsed;
			mMatrixXValue = refreshed.MatrixXValue;
			mMatrixYValue = refreshed.MatrixYValue;
			mRiskValue = refreshed.RiskValue;
			mOwnerPersonID = refreshed.OwnerPersonID;
			mCreatorIsOwner = refreshed.CreatorIsOwner;
			mOwnerPersonName = refreshed.OwnerPersonName;
			mDefaultActionID = refreshed.DefaultActionID;
			mDefaultActionName = refreshed.DefaultActionName;
			mMatrixXAxisTitle = refreshed.MatrixXAxisTitle;
			mMatrixYAxisTitle = refreshed.MatrixYAxisTitle;
			mComment = refreshed.Comment;
			mRiskAssessmentMatrixID = refreshed.RiskAssessmentMatrixID;
			mRiskPerspectives = refreshed.RiskPerspectives;
			mJustification = refreshed.Justification;
			// RiskColour returns a Color, so it is packed back into the int form the field holds.
			mRiskColour = refreshed.RiskColour.ToArgb();
			mResultCell = refreshed.ResultCell;
		}
	//===========================
	//= Validation Rules
	//===========================
	protected override void AddClientSideRules()
	{
      // Title must be non-empty and at most 200 characters, and Comment at most 2000; a new object
      // fails the Title rule until Title is set, because mTitle starts empty.
      ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Title", "", 200));
      ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Comment", "", 2000));
      ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, new Csla.Validation.RuleArgs("Title", ""));
	}

		#endregion
		
		#region Constructor

		/// <summary>
		/// Protected, so instances exist only as derived types.
		/// </summary>
		protected StandardEventTemplateRiskAssessmentBase()
		{
		}

		#endregion
				
	}
}
