/*
 * Holds the header fields and six child collections of a risk assessment matrix, and moves them to
 * and from the data layer. A fetch fills the fields from a reader, either by column name or by
 * position in the order GetPropertiesForType lists them. FetchChildCollectionsFromReader then
 * reads the six collections from the result sets that follow, in a fixed order.
 * ResetChildCollections sets the collections to null; each Load method then fetches its collection
 * on demand, and DoUpdateChildCollections saves only those that are not null.
 * GetParametersCollection turns the fields into save parameters, and the range properties work out
 * axis direction from the first and last axis value names.
 */
using System;
using System.Data;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Utilities;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.ActiveObjects;
using OblaVo.Observer;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  /// <summary>
  /// This is the base of all those that inherit from 
  /// <see cref="RiskAssessmentMatrix" />
  /// </summary>
  /// <typeparam name="T">The concrete <see cref="RiskAssessmentMatrix" /> Type</typeparam>
  [Serializable]
  public abstract class RiskAssessmentMatrixBase<T> : BacchusAuditableBase<T> where T : RiskAssessmentMatrixBase<T>
  {
    #region Static members

    private const string AlphaRange = "ABCDEFGHIJ";

    /// <summary>
    /// Gets the list of properties queried from the server during a FETCH
    /// </summary>
    /// <remarks>
    /// This list of properties would be combined with those of any derived types
    /// </remarks>
    /// <returns>A <see cref="FieldCollection" /></returns>
    public static FieldCollection GetSelectProperties()
    {
      // Uses the base type's name as the column prefix, so every entry starts with
      // "RiskAssessmentMatrix."; a derived type can call GetPropertiesForType with its own name.
      return GetPropertiesForType( "RiskAssessmentMatrix" );
    }

    /// <summary>
    /// Returns a collection of fields in the order they are in the select statement.
    /// </summary>
    /// <param name="typeName">The type of the object being fetched.</param>
    /// <returns>A Field collection.</returns>
    protected static FieldCollection GetPropertiesForType( string typeName )
    {
      // The order of the Add calls is the column order FetchViaIndex relies on: ID is index 0 and
      // YHighToLow is index 11. Inserting or moving a field here shifts every index read there.
      // With typeName "RiskAssessmentMatrix" the first entry is "RiskAssessmentMatrix.ID".
      FieldCollection fields = new FieldCollection();

      fields.Add( new Field( string.Format( "{0}.ID", typeName ) ) );

      fields.Add( new Field( string.Format( "{0}.Name", typeName ) ) );
      fields.Add( new Field( string.Format( "{0}.Description", typeName ) ) );
      fields.Add( new Field( string.Format( "{0}.XAxisTitle", typeName ) ) );
      fields.Add( new Field( string.Format( "{0}.YAxisTitle", typeName ) ) );
      fields.Add( new Field( string.Format( "{0}.CreatedByPersonID", typeName ) ) );
      // Index 6 goes through CreatedByPersonID to FullName; FetchViaIndex stores it in
      // mCreatedByPersonName.
      fields.Add( new Field( string.Format( "{0}.CreatedByPersonID.FullName", typeName ) ) );
      // Index 7 is read as raw bytes into the inherited VersionString buffer rather than into a
      // field of this class.
      fields.Add( new Field( string.Format( "{0}.Version", typeName ) ) );
      fields.Add( new Field( string.Format( "{0}.Status", typeName ) ) );
      fields.Add( new Field( string.Format( "{0}.Revision", typeName ) ) );
      fields.Add( new Field( string.Format( "{0}.XHighToLow", typeName ) ) );
      fields.Add( new Field( string.Format( "{0}.YHighToLow", typeName ) ) );

      return fields;
    }

    #endregion

    #region Protected fields

    /// <summary>
    /// -1 marks a matrix with no revision. IsV6Matrix reads this field, so a new object reports
    /// false until a revision of 0 or more is set or fetched.
    /// </summary>
    protected int mRevision = -1;
    protected string mName = string.Empty;
    protected string mDescription = string.Empty;
    protected string mXAxisTitle = string.Empty;
    protected string mYAxisTitle = string.Empty;
    /// <summary>
    /// Stays -1 until a creator is set or fetched; GetParametersCollection sends it to the database
    /// only on insert.
    /// </summary>
    protected int mCreatedByPersonID = -1;
    protected string mCreatedByPersonName = string.Empty;
    protected MatrixStatusEnum mStatus;
    protected bool mXHighToLow;
    protected bool mYHighToLow;

    /// <summary>
    /// The six child collections start as new empty collections, so a new matrix has them without
    /// loading. After ResetChildCollections sets them to null, the getters return null until the
    /// matching Load method runs.
    /// </summary>
    [RegisterNotify( "___ALL_EVENTS___" )]
    protected MatrixXValuesCollection mMatrixXValuesCollection =
      MatrixXValuesCollection.NewMatrixXValuesCollection();

    [RegisterNotify( "___ALL_EVENTS___" )]
    protected MatrixYValuesCollection mMatrixYValuesCollection =
      MatrixYValuesCollection.NewMatrixYValuesCollection();

    [RegisterNotify( "___ALL_EVENTS___" )]
    protected MatrixResultsCollection mMatrixResultsCollection =
      MatrixResultsCollection.NewMatrixResultsCollection();

    [RegisterNotify( "___ALL_EVENTS___" )]
    protected MatrixCellsCollection mMatrixCellsCollection =
      MatrixCellsCollection.NewMatrixCellsCollection();

    [RegisterNotify( "___ALL_EVENTS___" )]
    protected MatrixPerspectivesCollection mMatrixPerspectivesCollection =
      MatrixPerspectivesCollection.NewMatrixPerspectivesCollection();

    [RegisterNotify( "___ALL_EVENTS___" )]
    protected MatrixPerspectiveCellsCollection mMatrixPerspectiveCellsCollection =
      MatrixPerspectiveCellsCollection.NewMatrixPerspectiveCellsCollection();

    #endregion

    #region Public properties

    [Visibility( VisibilityTargets.All )]
    public virtual string Name
    {
      get { return mName; }
      set
      {
        // Assigning the current value does nothing, so PropertyHasChanged runs only on a real
        // change; the other setters follow the same pattern.
        if ( value != mName )
        {
          mName = value;
          PropertyHasChanged( "Name" );
        }
      }
    }

    [Visibility( VisibilityTargets.All )]
    public virtual string Description
    {
      get { return mDescription; }
      set
      {
        if ( value != mDescription )
        {
          mDescription = value;
          PropertyHasChanged( "Description" );
        }
      }
    }

    [Visibility( VisibilityTargets.All )]
    public virtual string XAxisTitle
    {
      get { return mXAxisTitle; }
      set
      {
        if ( value != mXAxisTitle )
        {
          mXAxisTitle = value;
          PropertyHasChanged( "XAxisTitle" );
        }
      }
    }

    [Visibility( VisibilityTargets.All )]
    public virtual string YAxisTitle
    {
      get { return mYAxisTitle; }
      set
      {
        if ( value != mYAxisTitle )
        {
          mYAxisTitle = value;
          PropertyHasChanged( "YAxisTitle" );
        }
      }
    }

    [ReferenceTypeName( "Person" )]
    public virtual int CreatedByPersonID
    {
      get { return mCreatedByPersonID; }
      set
      {
        if ( value != mCreatedByPersonID )
        {
          mCreatedByPersonID = value;
          PropertyHasChanged( "CreatedByPersonID" );
        }
      }
    }

    [Visibility( VisibilityTargets.All )]
    [SystemKeyField( "CreatedByPersonID" )]
    public virtual string CreatedByPersonName
    {
      // Has no setter; only the fetch methods and CopyValuesFrom fill it.
      get { return mCreatedByPersonName; }
    }

    [Visibility( VisibilityTargets.All )]
    public virtual MatrixStatusEnum Status
    {
      get { return mStatus; }
      set
      {
        if ( value != mStatus )
        {
          mStatus = value;
          PropertyHasChanged( "Status" );
        }
      }
    }

    [Visibility( VisibilityTargets.All )]
    public virtual int Revision
    {
      get { return mRevision; }
      set
      {
        if ( value != mRevision )
        {
          mRevision = value;
          PropertyHasChanged( "Revision" );
        }
      }
    }

    [Visibility( VisibilityTargets.All )]
    public virtual bool XHighToLow
    {
      get { return mXHighToLow; }
      set
      {
        if ( value != mXHighToLow )
        {
          mXHighToLow = value;
          PropertyHasChanged( "XHighToLow" );
        }
      }
    }

    [Visibility( VisibilityTargets.All )]
    public virtual bool YHighToLow
    {
      get { return mYHighToLow; }
      set
      {
        if ( value != mYHighToLow )
        {
          mYHighToLow = value;
          PropertyHasChanged( "YHighToLow" );
        }
      }
    }

    #endregion

    #region Child collections

    [Visibility( VisibilityTargets.All )]
    public virtual MatrixXValuesCollection MatrixXValuesCollection
    {
      get { return mMatrixXValuesCollection; }
    }

    public virtual void LoadMatrixXValuesCollection()
    {
      // Loads only when the field is null, as after ResetChildCollections; a collection already
      // present, even an empty one, is kept. The fetched collection gets this matrix passed to
      // CompleteLazyLoad right after the fetch. The other Load methods do the same for their own
      // collections.
      if ( mMatrixXValuesCollection == null )
      {
        mMatrixXValuesCollection = MatrixXValuesCollection.GetMatrixXValuesCollection( this );
        mMatrixXValuesCollection.CompleteLazyLoad( this );
      }
    }

    [Visibility( VisibilityTargets.All )]
    public virtual MatrixYValuesCollection MatrixYValuesCollection
    {
      get { return mMatrixYValuesCollection; }
    }

    public virtual void LoadMatrixYValuesCollection()
    {
      if ( mMatrixYValuesCollection == null )
      {
        mMatrixYValuesCollection = MatrixYValuesCollection.GetMatrixYValuesCollection( this );
        mMatrixYValuesCollection.CompleteLazyLoad( this );
      }
    }

    [Visibility( VisibilityTargets.All )]
    public virtual MatrixResultsCollection MatrixResultsCollection
    {
      get { return mMatrixResultsCollection; }
    }

    public virtual void LoadMatrixResultsCollection()
    {
      if ( mMatrixResultsCollection == null )
      {
        mMatrixResultsCollection = MatrixResultsCollection.GetMatrixResultsCollection( this );
        mMatrixResultsCollection.CompleteLazyLoad( this );
      }
    }

    [Visibility( VisibilityTargets.All )]
    public virtual MatrixCellsCollection MatrixCellsCollection
    {
      get { return mMatrixCellsCollection; }
    }

    public virtual void LoadMatrixCellsCollection()
    {
      if ( mMatrixCellsCollection == null )
      {
        mMatrixCellsCollection = MatrixCellsCollection.GetMatrixCellsCollection( this );
        mMatrixCellsCollection.CompleteLazyLoad( this );
      }
    }

    [Visibility( VisibilityTargets.All )]
    public virtual MatrixPerspectivesCollection MatrixPerspectivesCollection
    {
      get { return mMatrixPerspectivesCollection; }
    }

    public virtual void LoadMatrixPerspectivesCollection()
    {
      if ( mMatrixPerspectivesCollection == null )
      {
        mMatrixPerspectivesCollection = MatrixPerspectivesCollection.GetMatrixPerspectivesCollection( this );
        mMatrixPerspectivesCollection.CompleteLazyLoad( this );
      }
    }

    [Visibility( VisibilityTargets.All )]
    public virtual MatrixPerspectiveCellsCollection MatrixPerspectiveCellsCollection
    {
      get { return mMatrixPerspectiveCellsCollection; }
    }

    public virtual void LoadMatrixPerspectiveCellsCollection()
    {
      if ( mMatrixPerspectiveCellsCollection == null )
      {
        mMatrixPerspectiveCellsCollection = MatrixPerspectiveCellsCollection.GetMatrixPerspectiveCellsCollection( this );
        mMatrixPerspectiveCellsCollection.CompleteLazyLoad( this );
      }
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// This method takes the contents of the given reader and populates the members 
    /// of the object with their values, either by column name or by index
    /// </summary>
    /// <param name="reader"></param>
    protected override void Fetch( SafeDataReader reader, bool textBased )
    {
      // textBased chooses lookup by column name or by position; both fill the same fields. The
      // base Fetch runs only after this class's fields are set.
      if ( textBased )
        FetchViaColumnNames( reader );
      else
        FetchViaIndex( reader );
      base.Fetch( reader, textBased );
    }

    /// <summary>
    /// Copies the values of a refreshed instance into this object
    /// </summary>
    /// <param name="refreshed"></param>
    protected override void CopyValuesFrom( T refreshed )
    {
      // A null refresh leaves every field unchanged.
      if ( refreshed == null )
        return;

      // Fields are written directly, so the setters' PropertyHasChanged calls are not made. ID and
      // the child collections are not copied here.
      mName = refreshed.Name;
      mDescription = refreshed.Description;
      mXAxisTitle = refreshed.XAxisTitle;
      mYAxisTitle = refreshed.YAxisTitle;
      mCreatedByPersonID = refreshed.CreatedByPersonID;
      mCreatedByPersonName = refreshed.CreatedByPersonName;
      mStatus = refreshed.Status;
      mRevision = refreshed.Revision;
      mXHighToLow = refreshed.XHighToLow;
      mYHighToLow = refreshed.YHighToLow;
    }

    /// <summary>
    /// Name and both axis titles must be non-empty and at most 200 characters long. Description may
    /// be empty but is capped at 2000. The second argument of each rule's args is the friendly
    /// name; it is empty for Name and Description.
    /// </summary>
    protected override void AddClientSideRules()
    {
      // Add the MaxLength Rule to all string property rules here
      ValidationRules.AddRule( CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs( "Name", "", 200 ) );
      ValidationRules.AddRule( CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs( "Description", "", 2000 ) );
      ValidationRules.AddRule( CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs( "XAxisTitle", "X Axis Title", 200 ) );
      ValidationRules.AddRule( CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs( "YAxisTitle", "Y Axis Title", 200 ) );

      // StringRequired fails on an empty string. Because the string fields start as string.Empty,
      // a new matrix is invalid until Name and both axis titles are set.
      ValidationRules.AddRule( CommonRules.StringRequired, new RuleArgs( "Name", "" ) );
      ValidationRules.AddRule( CommonRules.StringRequired, new RuleArgs( "XAxisTitle", "X Axis Title" ) );
      ValidationRules.AddRule( CommonRules.StringRequired, new RuleArgs( "YAxisTitle", "Y Axis Title" ) );
    }

    #endregion

    #region Notification methods used by the Data Access Model

    /// <summary>
    /// Populates the members from the reader using column names
    /// </summary>
    /// <param name="reader"></param>
    protected virtual void FetchViaColumnNames( SafeDataReader reader )
    {
      // Values go straight into the fields, so loading does not call PropertyHasChanged.
      SetID( reader.GetInt32( "ID" ) );

      mName = reader.GetString( "Name" );
      mDescription = reader.GetString( "Description" );
      mXAxisTitle = reader.GetString( "XAxisTitle" );
      mYAxisTitle = reader.GetString( "YAxisTitle" );
      mCreatedByPersonID = reader.GetInt32( "CreatedByPersonID" );
      mCreatedByPersonName = reader.GetString( "CreatedByPersonName" );
      // Copies up to 8 bytes from the start of the Version column into the start of the inherited
      // VersionString buffer.
      reader.GetBytes( "Version", 0, VersionString, 0, 8 );
      // The int is cast without a check, so a number that matches no MatrixStatusEnum member is
      // kept as that number.
      mStatus = ( MatrixStatusEnum )reader.GetInt32( "Status" );
      mRevision = reader.GetInt32( "Revision" );
      mXHighToLow = reader.GetBoolean( "XHighToLow" );
      mYHighToLow = reader.GetBoolean( "YHighToLow" );
    }

    /// <summary>
    /// Populates the members from the reader using column indexes
    /// </summary>
    /// <param name="reader"></param>
    protected virtual void FetchViaIndex( SafeDataReader reader )
    {
      // Positions 0 to 11 match the order in GetPropertiesForType. A reader with another column
      // order would put values in the wrong fields, or fail where the types differ.
      SetID( reader.GetInt32( 0 ) );

      mName = reader.GetString( 1 );
      mDescription = reader.GetString( 2 );
      mXAxisTitle = reader.GetString( 3 );
      mYAxisTitle = reader.GetString( 4 );
      mCreatedByPersonID = reader.GetInt32( 5 );
      mCreatedByPersonName = reader.GetString( 6 );
      reader.GetBytes( 7, 0, VersionString, 0, 8 );
      mStatus = ( MatrixStatusEnum )reader.GetInt32( 8 );
      mRevision = reader.GetInt32( 9 );
      mXHighToLow = reader.GetBoolean( 10 );
      mYHighToLow = reader.GetBoolean( 11 );
    }

    protected override void FetchChildCollectionsFromReader( SafeDataReader reader )
    {
      // Each NextResult moves to the next result set, so after the matrix row the six sets must
      // arrive in exactly this order: X values, Y values, results, cells, perspectives,
      // perspective cells. Each collection read here replaces the one the field held before.
      reader.NextResult();
      mMatrixXValuesCollection = MatrixXValuesCollection.GetMatrixXValuesCollection( reader );

      reader.NextResult();
      mMatrixYValuesCollection = MatrixYValuesCollection.GetMatrixYValuesCollection( reader );

      reader.NextResult();
      mMatrixResultsCollection = MatrixResultsCollection.GetMatrixResultsCollection( reader );

      reader.NextResult();
      mMatrixCellsCollection = MatrixCellsCollection.GetMatrixCellsCollection( reader );

      reader.NextResult();
      mMatrixPerspectivesCollection = MatrixPerspectivesCollection.GetMatrixPerspectivesCollection( reader );

      reader.NextResult();
      mMatrixPerspectiveCellsCollection = MatrixPerspectiveCellsCollection.GetMatrixPerspectiveCellsCollection( reader );
    }

    protected override void ResetChildCollections()
    {
      // Null, unlike an empty collection, marks a collection as not loaded. The Load methods then
      // fetch it, and DoUpdateChildCollections skips it.
      mMatrixXValuesCollection = null;
      mMatrixYValuesCollection = null;
      mMatrixResultsCollection = null;
      mMatrixCellsCollection = null;
      mMatrixPerspectivesCollection = null;
      mMatrixPerspectiveCellsCollection = null;
    }

    protected override void ReFetch()
    {
      // Reloads this matrix by its current ID through the inherited Fetch overload.
      Fetch( this.ID );
    }

    protected override void DoUpdateChildCollections( UpdateEventArgs args )
    {
      // An unloaded (null) collection is skipped. Each loaded collection is updated with this
      // matrix as parent, in the same order the collections are read.
      if ( mMatrixXValuesCollection != null )
      {
        mMatrixXValuesCollection.Update( this, args );
      }

      if ( mMatrixYValuesCollection != null )
      {
        mMatrixYValuesCollection.Update( this, args );
      }

      if ( mMatrixResultsCollection != null )
      {
        mMatrixResultsCollection.Update( this, args );
      }

      if ( mMatrixCellsCollection != null )
      {
        mMatrixCellsCollection.Update( this, args );
      }

      if ( mMatrixPerspectivesCollection != null )
      {
        mMatrixPerspectivesCollection.Update( this, args );
      }

      if ( mMatrixPerspectiveCellsCollection != null )
      {
        mMatrixPerspectiveCellsCollection.Update( this, args );
      }
    }
    #endregion

    #region Parameter helper overrides

    protected override Collection<IDataParameter> GetParametersCollection( BusinessBaseUpdateType updateType )
    {
      // Delete takes the base parameters unchanged; every other update type gets the list built
      // below.
      if ( updateType == BusinessBaseUpdateType.Delete )
        return base.GetParametersCollection( updateType );

      var parameters = new Collection<IDataParameter>();

      // ID is sent only for Modify, and CreatedByPersonID only for Insert, so a later save cannot
      // change the creator. Each case yields nine parameters. Modify gives ID, Name, Description,
      // both titles, Status, Revision and both direction flags. Insert leaves out ID and adds
      // CreatedByPersonID after the titles.
      if ( updateType == BusinessBaseUpdateType.Modify )
        parameters.Add( ConnectionFactory.GetParameter( "ID", ID, -1 ) );

      parameters.Add( ConnectionFactory.GetParameter( "Name", mName, string.Empty ) );
      parameters.Add( ConnectionFactory.GetParameter( "Description", mDescription, string.Empty ) );
      parameters.Add( ConnectionFactory.GetParameter( "XAxisTitle", mXAxisTitle, string.Empty ) );
      parameters.Add( ConnectionFactory.GetParameter( "YAxisTitle", mYAxisTitle, string.Empty ) );

      if ( updateType == BusinessBaseUpdateType.Insert )
        parameters.Add( ConnectionFactory.GetParameter( "CreatedByPersonID", mCreatedByPersonID, -1 ) );

      // Status goes out as its underlying int value.
      parameters.Add( ConnectionFactory.GetParameter( "Status", (int)mStatus, string.Empty ) );
      parameters.Add( ConnectionFactory.GetParameter( "Revision", mRevision, -1 ) );
      parameters.Add( ConnectionFactory.GetParameter( "XHighToLow", mXHighToLow, false ) );
      parameters.Add( ConnectionFactory.GetParameter( "YHighToLow", mYHighToLow, false ) );

      return parameters;
    }

    #endregion

    #region V6 support

    /// <summary>
    /// True once a revision of 0 or more is set or fetched; the default of -1 gives false.
    /// </summary>
    public bool IsV6Matrix { get { return mRevision >= 0; } }

    public bool RangeXHighToLow
    {
      // Computed from the X value names alone; it does not read the stored XHighToLow flag.
      get
      {
        // A null collection or one with fewer than two values gives false, since a single value
        // has no direction.
        if ( mMatrixXValuesCollection == null || mMatrixXValuesCollection.Count < 2 )
          return false;

        var start = mMatrixXValuesCollection.First().Name;
        var end = mMatrixXValuesCollection.Last().Name;

        // Digit-only names compare as numbers, so "10" against "2" gives true. Other names compare
        // ordinally as strings, character by character.
        if ( IsDigitsOnly( start ) && IsDigitsOnly( end ) )
        {
          return int.Parse( start ) > int.Parse( end );
        }
        else
        {
          // Ordinal comparison goes by character codes. "B" against "A" gives true, and "1"
          // against "A" gives false because digits sort before capital letters. A pair such as "5"
          // and "10a" also lands here and gives true, because '5' sorts after '1'.
          return string.CompareOrdinal( start, end ) > 0;
        }
      }
    }

    public bool RangeYHighToLow
    {
      get
      {
        // Same test as RangeXHighToLow, applied to the first and last Y value names.
        if ( mMatrixYValuesCollection == null || mMatrixYValuesCollection.Count < 2 )
          return false;

        var start = mMatrixYValuesCollection.First().Name;
        var end = mMatrixYValuesCollection.Last().Name;

        if ( IsDigitsOnly( start ) && IsDigitsOnly( end ) )
        {
          return int.Parse( start ) > int.Parse( end );
        }
        else
        {
          return string.CompareOrdinal( start, end ) > 0;
        }
      }
    }

    /// <summary>
    /// Only the ASCII characters 0 to 9 count, so a sign or a space, as in "-1" or " 5", sends the
    /// pair to the ordinal comparison.
    /// </summary>
    private bool IsDigitsOnly( string str )
    {
      // An empty string does not count as digits only.
      return str.Length > 0 && str.All( c => c >= '0' && c <= '9' );
    }

    #endregion

  }
}
