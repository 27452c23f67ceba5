/*
 * Holds the editable fields of a report form and moves them between data readers, save parameters
 * and the object. The class is generic over its own derived type T, so CopyValuesFrom receives
 * that concrete type. Each property setter records a change only when the new value differs. A
 * fetch reads the form row either by column name or by ordinal position, in the same eleven-column
 * order that GetPropertiesForType lists, and then reads the assigned report types from the
 * reader's next result set. On save, GetParametersCollection builds the row parameters and
 * DoUpdateChildCollections saves the assigned types, if they are loaded.
 */
using System;
using System.Text;
using System.Collections.ObjectModel;
using System.Data;

using Csla;
using Csla.Data;
using Csla.Validation;

using OblaVo.ActiveObjects;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using Garnoro.BusinessObjects.OccurrencesCommon;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Core.Components;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  /// <summary>
  /// ReportFormBase business object base class.
  /// </summary>
  /// <remarks>
  /// This is a generated <see cref="ReportFormBase"/> business object.
  /// This class is an abstract <see cref="ReportFormBase"/> business base class.
  /// </remarks>
[Serializable]
	public abstract class ReportFormBase<T>:BacchusAuditableBase<T> where T:ReportFormBase<T>
	{
    #region Private Fields
    
		// member variables for attributes
		protected string mFormName = string.Empty;
		protected string mFormElementList = string.Empty;
		protected string mDescription = string.Empty;
    /// <summary>
    /// Height and Width start at 0 on a new object and are saved with -1 as the extra value passed
    /// to ConnectionFactory.GetParameter.
    /// </summary>
    protected int mHeight;
    protected int mWidth;
    protected string mFormLayoutXml = string.Empty;
    protected string mFormPropertiesXml = string.Empty;
    protected bool mIsActive;
    protected bool mArchived;

		// member variables for child collections
		[RegisterNotify("___ALL_EVENTS___")]
		protected ReportFormAssignedTypesCollection mAssignedTypes = ReportFormAssignedTypesCollection.NewReportFormAssignedTypesCollection();
    #endregion

    #region Attributes

    [VisibilityAttribute(VisibilityTargets.Any)]
    public virtual string FormName
    {
      get
      {
        return mFormName; 
      }
      set
      {
        // The equality check keeps PropertyHasChanged from running when the same value is assigned
        // again, so the object is not re-validated or marked changed for no reason; the same
        // pattern is used by every setter below.
        if (value != mFormName)
        {
          mFormName = value;
          PropertyHasChanged("FormName");
        } 
      }
    }

    [VisibilityAttribute(VisibilityTargets.Any)]
    public virtual string FormElementList
    {
      get
      {
        return mFormElementList; 
      }
      set
      {
        if (value != mFormElementList)
        {
          mFormElementList = value;
          PropertyHasChanged("FormElementList");
        } 
      }
    }

    [VisibilityAttribute(VisibilityTargets.Any)]
    public virtual string Description
    {
      get
      {
        return mDescription; 
      }
      set
      {
        if (value != mDescription)
        {
          mDescription = value;
          PropertyHasChanged("Description");
        } 
      }
    }

    [VisibilityAttribute(VisibilityTargets.Any)]
    public virtual int Height
    {
      get
      {
        return mHeight; 
      }
      set
      {
        if (value != mHeight)
        {
          mHeight = value;
          PropertyHasChanged("Height");
        } 
      }
    }

    [VisibilityAttribute(VisibilityTargets.Any)]
    public virtual int Width
    {
      get
      {
        return mWidth; 
      }
      set
      {
        if (value != mWidth)
        {
          mWidth = value;
          PropertyHasChanged("Width");
        } 
      }
    }

    [VisibilityAttribute(VisibilityTargets.Any)]
    public virtual string FormLayoutXml
    {
      get
      {
        return mFormLayoutXml; 
      }
      set
      {
        if (value != mFormLayoutXml)
        {
          mFormLayoutXml = value;
          PropertyHasChanged("FormLayoutXml");
        } 
      }
    }

    [VisibilityAttribute(VisibilityTargets.Any)]
    public virtual string FormPropertiesXml
    {
      get
      {
        return mFormPropertiesXml; 
      }
      set
      {
        if (value != mFormPropertiesXml)
        {
          mFormPropertiesXml = value;
          PropertyHasChanged("FormPropertiesXml");
        } 
      }
    }

    [VisibilityAttribute(VisibilityTargets.Any)]
    public virtual bool IsActive
    {
      get
      {
        return mIsActive; 
      }
      set
      {
        if (value != mIsActive)
        {
          mIsActive = value;
          PropertyHasChanged("IsActive");
        } 
      }
    }

    [VisibilityAttribute(VisibilityTargets.Any)]
    public virtual bool Archived
    {
      get
      {
        return mArchived; 
      }
      set
      {
        if (value != mArchived)
        {
          mArchived = value;
          PropertyHasChanged("Archived");
        } 
      }
    }
    #endregion

		#region Child Collections

    [VisibilityAttribute(VisibilityTargets.Any)]
    public virtual ReportFormAssignedTypesCollection AssignedTypes
		{
			// This can return null after ResetChildCollections until LoadAssignedTypes runs, so
			// callers that may follow a reset should call LoadAssignedTypes first.
			get { return mAssignedTypes; }
		}

    /// <summary>
    /// Loads the assigned report types when they have not been fetched yet.
    /// </summary>
    public virtual void LoadAssignedTypes()
    {
      // Only a null field triggers a load; a new object starts with an empty collection from the
      // field initializer, so this does nothing for it.
      if (mAssignedTypes == null)
      {
        // The collection is fetched through the session by this form's ID, and the form is then
        // passed to CompleteLazyLoad.
        mAssignedTypes = ReportFormAssignedTypesCollection.GetReportFormAssignedTypesCollection(this);
        mAssignedTypes.CompleteLazyLoad(this);
      }
    }
    #endregion

		#region Validation Rules

    #region Client Side
    /// <summary>
    /// Adds client side only rules.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This is where all client side, CSLA defined rules are applied with the exception of black box methods. With this
    /// in mind the values are hard coded due to the belief it makes it easier to see the full set of applied rules for any
    /// object.
    /// </para>
    /// <para>
    /// STRING DATA
    /// <code>
    /// 		::field FormName::
    ///  	{
    ///       Csla.Validation.CommonRules.StringMaxLength(FormName, 200);}
    ///    }
    /// 		::field Description::
    ///  	{
    ///       Csla.Validation.CommonRules.StringMaxLength(Description, 2000);}
    ///    }
    /// </code>
    /// </para>
    /// </remarks>
    protected override void AddClientSideRules()
    {
      // FormName is capped at 200 characters and Description at 2000; other string fields have no
      // length rule here.
      ValidationRules.AddRule(CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("FormName", "", 200));
      ValidationRules.AddRule(CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Description", "", 2000));    
    }

		#endregion

    #endregion

    #region Security

    #region Apply Security

    #endregion

    #endregion

    #region Selection Providers and Static Methods

    #region GetSelectProperties

    public static FieldCollection GetSelectProperties()
    {
      // Lists use "ReportForm" as the column prefix, e.g. "ReportForm.FormName".
      return GetPropertiesForType("ReportForm");
    }
        #region GetPropertiesForType

    /// <summary>
    /// The order of these fields must match the ordinals in FetchViaIndex (ID at 0 through Archived
    /// at 10, with Version at 9); inserting or moving a field here shifts every later index read.
    /// FormName is marked ascending, so list results come ordered by name.
    /// </summary>
    protected static FieldCollection GetPropertiesForType(string typeName)
    {
      FieldCollection fields = new FieldCollection();
            
      fields.Add(new Field($"{typeName}.ID"));
      fields.Add(new Field($"{typeName}.FormName") { Order = Order.Ascending });
      fields.Add(new Field($"{typeName}.FormElementList"));
      fields.Add(new Field($"{typeName}.Description"));
      fields.Add(new Field($"{typeName}.Height"));
      fields.Add(new Field($"{typeName}.Width"));
      fields.Add(new Field($"{typeName}.FormLayoutXml"));
      fields.Add(new Field($"{typeName}.FormPropertiesXml"));
      fields.Add(new Field($"{typeName}.IsActive"));
      fields.Add(new Field($"{typeName}.Version"));
      fields.Add(new Field($"{typeName}.Archived"));

      return fields;
    }

    #endregion
    #endregion
    #endregion

    #region Data Access - Fetch
    /// <summary>
    /// Sets the local fields from the SafeDataReader, by column name or by index.
    /// </summary>
    /// <param name="reader">SafeDataReader from which to make reads and set local values.</param>
    /// <param name="textBased">True to read the columns by name, false to read them by index.</param>
    protected override void Fetch(SafeDataReader reader, bool textBased)
    {
      // textBased picks name lookup, which tolerates any column order, or ordinal lookup, which
      // relies on the select order above.
      if (textBased)
      {
        FetchViaColumnNames(reader);
      }
      else
      {
        FetchViaIndex(reader);
      }
      
      // The base fetch runs after this type's fields are set.
      base.Fetch(reader, textBased);
    }

    protected virtual void FetchViaColumnNames(SafeDataReader reader)
    {
      SetID(reader.GetInt32("ID"));
      mFormName = reader.GetString("FormName");
      mFormElementList = reader.GetString("FormElementList");
      mDescription = reader.GetString("Description");
      mHeight = reader.GetInt32("Height");
      mWidth = reader.GetInt32("Width");
      mFormLayoutXml = reader.GetString("FormLayoutXml");
      mFormPropertiesXml = reader.GetString("FormPropertiesXml");
      mIsActive = reader.GetBoolean("IsActive");
      // Reads up to 8 bytes of the Version column into the VersionString buffer, starting at
      // offset 0 of both the column and the buffer.
      reader.GetBytes(("Version"),0,VersionString,0,8);
      mArchived = reader.GetBoolean("Archived");

    }

    protected virtual void FetchViaIndex(SafeDataReader reader)
    {
      // Positions 0 to 10 mirror GetPropertiesForType.
      SetID(reader.GetInt32(0));
      mFormName = reader.GetString(1);
      mFormElementList = reader.GetString(2);
      mDescription = reader.GetString(3);
      mHeight = reader.GetInt32(4);
      mWidth = reader.GetInt32(5);
      mFormLayoutXml = reader.GetString(6);
      mFormPropertiesXml = reader.GetString(7);
      mIsActive = reader.GetBoolean(8);
      reader.GetBytes(9,0,VersionString,0,8);
      mArchived = reader.GetBoolean(10);

    }

    protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
    {
        // The assigned types must be the second result set; NextResult moves past the form row, so
        // the form fields have to be read before this call.
        reader.NextResult();
        mAssignedTypes = ReportFormAssignedTypesCollection.GetReportFormAssignedTypesCollection(reader);
    }

    protected override void ResetChildCollections()
    {
      // Null marks the child collection as not loaded: LoadAssignedTypes then fetches it on demand
      // and DoUpdateChildCollections skips it.
      mAssignedTypes = null;
    }
    protected override void ReFetch()
    {
      // Reloads the whole object from the store by its current ID.
      Fetch(ID);
    }

    /// <summary>
    /// Gets the values used by the ConnectionFactory.CreateParameter
    /// to add the values to the saved object.
    /// </summary>
    protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
    {
      // A delete uses the base parameters unchanged; only inserts and updates send the form's
      // fields.
      if (updateType == BusinessBaseUpdateType.Delete)
        return base.GetParametersCollection(updateType);
      else
      {
        Collection<IDataParameter> parameters = new Collection<IDataParameter>();
      
        // An insert omits ID, while an update sends it ahead of the other fields.
        if (updateType != BusinessBaseUpdateType.Insert)
          parameters.Add(ConnectionFactory.GetParameter("ID",ID, -1, "Sql"));
	
        parameters.Add(ConnectionFactory.GetParameter("FormName",mFormName, string.Empty, "Sql"));
        parameters.Add(ConnectionFactory.GetParameter("FormElementList",mFormElementList, string.Empty, "Sql"));
        parameters.Add(ConnectionFactory.GetParameter("Description",mDescription, string.Empty, "Sql"));
        parameters.Add(ConnectionFactory.GetParameter("Height",mHeight, -1, "Sql"));
        parameters.Add(ConnectionFactory.GetParameter("Width",mWidth, -1, "Sql"));
        parameters.Add(ConnectionFactory.GetParameter("FormLayoutXml",mFormLayoutXml, string.Empty, "Sql"));
        parameters.Add(ConnectionFactory.GetParameter("FormPropertiesXml",mFormPropertiesXml, string.Empty, "Sql"));
        // The two flags are passed without the extra third value that the other parameters carry.
        parameters.Add(ConnectionFactory.GetParameter("IsActive",mIsActive));
        parameters.Add(ConnectionFactory.GetParameter("Archived", mArchived));
      
        return parameters;
      }
    }
    #region Insert and Update
    protected override void DoUpdateChildCollections(UpdateEventArgs args)
    {
      // Children are saved only if they were loaded or created, so a reset collection leaves the
      // stored assignments untouched.
      if (mAssignedTypes != null) mAssignedTypes.Update(this, args);
    }

    #endregion
    #endregion

    protected override void CopyValuesFrom(T refreshed)
    {
      // Assigns the nine attribute fields directly from the refreshed object's properties,
      // bypassing the setters, so no PropertyHasChanged runs; a null refreshed object leaves
      // everything as it was.
      if (refreshed != null)
      {
        mFormName = refreshed.FormName;
        mFormElementList = refreshed.FormElementList;
        mDescription = refreshed.Description;
        mHeight = refreshed.Height;
        mWidth = refreshed.Width;
        mFormLayoutXml = refreshed.FormLayoutXml;
        mFormPropertiesXml = refreshed.FormPropertiesXml;
        mIsActive = refreshed.IsActive;
        mArchived = refreshed.Archived;
      }
    }
  }
}
