/*
 * Models an editable training event template: it adds a document reference, renewal settings, an
 * archive flag, a relative course URL, a version stamp, one attachment and child collections of
 * locations and trainers to TrainingEventBase. Fetch reads the inherited columns, then reloads the
 * child collections when mCanView is set. The column-name and positional readers take this type's
 * columns in the order GetPropertiesForType lists them. Saving appends this type's and the
 * attachment's parameters to the base set, and DoUpdateChildCollections then saves locations,
 * trainers and the attachment. Validation checks the renewal settings and that the title is
 * unique, and delete eligibility can be checked synchronously or through an asynchronous delegate.
 */
namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	using System;
  using System.Reflection;
  using System.Resources;
  using System.Data;
  using System.Collections;
  using System.Runtime.Remoting.Messaging;

  using CSLA;
  using CSLA.Data;

  using QueryBuilder;
  using Filters.Conditions;
  using CSLAUtils.Session;

  using OblaVo.Bacchus.BusinessObjects.Common;
  using OblaVo.Bacchus.BusinessObjects.CommonTypes;
  using OblaVo.Bacchus.BusinessObjects.Attributes;
  using OblaVo.Bacchus.Security.Common;

  using GotDotNet.ApplicationBlocks.Data;

  using Bacchus.DataAccess;


  /// <summary>
  /// TrainingEventTemplate (editable root object).<br/>
  /// This is a generated base class of <see cref="TrainingEventTemplate"/> business object.
  /// </summary>
  /// <remarks>
  /// This is an read/write object with editable child collections of locations and trainers.
  /// </remarks>
  [Serializable()]
  public class TrainingEventTemplate : TrainingEventBase, ISupportSingleAttachment, ISupportDeleteStatusCheck, IArchiveable, IArchived
  {

    #region properties and fields

    /// <summary>
    /// These label arrays are static, so every instance shares one copy. DurationMeasureLabels and
    /// RenewMeasureLabels build them on first use.
    /// </summary>
    private static string[] mDurationMeasureLabels;
    private static string[] mRenewMeasureLabels;

    /// <summary>
    /// Only Archive, Reinstate, the fetch methods and CopyValuesTo change this flag, because
    /// IsArchived has no setter.
    /// </summary>
    protected bool mIsArchived = false;

    /// <summary>
    /// The constructor creates this, the fetch methods replace it from the reader row, and
    /// IsThisDirty and OnNotification read it.
    /// </summary>
    [ AutoObserve() ]
    [ AutoDispose() ]
    private SingleAttachment mAttachment;

    /// <summary>
    /// The Resources property creates this on first use.
    /// </summary>
    private static ResourceManager mResources;

    /// <summary>
    /// A new template starts with empty collections here. FetchChildren replaces both with the
    /// stored lists.
    /// </summary>
    [ AutoObserve() ]
    [ AutoDispose() ]
    protected TrainingEventTemplateLocationsCollection mLocations = TrainingEventTemplateLocationsCollection.NewTrainingEventTemplateLocationsCollection();
    [ AutoObserve() ]
    [ AutoDispose() ]
    protected TrainingEventTemplateTrainersCollection mTrainers = TrainingEventTemplateTrainersCollection.NewTrainingEventTemplateTrainersCollection();

    /// <summary>
    /// Starts as an empty string, and GetParametersCollection passes string.Empty as the extra
    /// argument for this parameter.
    /// </summary>
    protected string mAcademyCourseRelativeURL = string.Empty;

    #endregion

    #region Factory Methods

    /// <summary>
    /// A new template defaults to the Academy category with renewal measured in years.
    /// </summary>
    private TrainingEventTemplate()
    {
      mEventCategoryID = ( int ) SystemTrainingEventCategory.Academy;
      m_RenewMeasure = ( int ) TrainingEventRenewMeasure.Years;

      // The stored procedure names for the attachment are keyed on the runtime type name. A
      // derived type therefore gets its own names.
      mAttachment = SingleAttachment.NewSingleAttachment( new SingleAttachmentSProcNames( GetType().Name ) );
      // This runs after the attachment exists. FetchChildren calls it again once it has replaced
      // the child collections.
      RegisterToObjects();
    }

    private TrainingEventTemplate( int ID )
      : this()
    {
      // NewTrainingEventTemplate uses this constructor to give a new template the ID from
      // Session2.NewID.
      SetID( ID );
    }

    [ VisibilityAttribute( VisibilityTargets.MirrorFullFetchAllowed ) ]
    public virtual int DocumentID
    {
      get
      {
        return mDocumentID;
      }
      set
      {
        // Assigning the current value does nothing, so the object stays clean.
        if ( value != mDocumentID )
        {
          mDocumentID = value;
          MarkDirtyNotify( "DocumentID", mDocumentID );
        }
      }
    }

    [ VisibilityAttribute( VisibilityTargets.MirrorFullFetchAllowed ) ]
    public TrainingEventDurationMeasure DurationMeasure
    {
      get
      {
        // The stored integer is cast with no range check, so whatever value was fetched or set
        // comes back as is.
        return ( TrainingEventDurationMeasure ) _DurationMeasure;
      }
      set
      {
        _DurationMeasure = ( int ) value;
      }
    }

    [ VisibilityAttribute( VisibilityTargets.MirrorFullFetchAllowed ) ]
    public virtual bool IsArchived
    {
      get
      {
        return mIsArchived;
      }
    }

    /// <summary>
    /// Archive and Reinstate call MarkDirtyNotify even when the flag already holds that value.
    /// </summary>
    public void Archive()
    {
      mIsArchived = true;
      MarkDirtyNotify( "IsArchived", mIsArchived );
    }

    public void Reinstate()
    {
      mIsArchived = false;
      MarkDirtyNotify( "IsArchived", mIsArchived );
    }


    [ VisibilityAttribute( VisibilityTargets.MirrorFullFetchAllowed ) ]
    public TrainingEventRenewMeasure RenewMeasure
    {
      get
      {
        return ( TrainingEventRenewMeasure ) _RenewMeasure;
      }
      set
      {
        _RenewMeasure = ( int ) value;
      }
    }

    [ VisibilityAttribute( VisibilityTargets.MirrorFullFetchAllowed ) ]
    public virtual TrainingEventTemplateLocationsCollection Locations
    {
      get { return mLocations; }
    }

    [ VisibilityAttribute( VisibilityTargets.MirrorFullFetchAllowed ) ]
    public virtual TrainingEventTemplateTrainersCollection Trainers
    {
      get
      {
        return mTrainers;
      }
    }

    [ VisibilityAttribute( VisibilityTargets.MirrorFullFetchAllowed ) ]
    public override int RenewValue
    {
      get
      {
        // This override only passes through to the base value, so that the property can carry the
        // VisibilityAttribute.
        return base.RenewValue;
      }
      set
      {
        base.RenewValue = value;
      }
    }

    public virtual string AcademyCourseRelativeURL
    {
      get
      {
        return mAcademyCourseRelativeURL;
      }
      set
      {
        // As with DocumentID, the object is only marked dirty when the value actually changes.
        if ( value != mAcademyCourseRelativeURL )
        {
          mAcademyCourseRelativeURL = value;
          MarkDirtyNotify( "AcademyCourseRelativeURL", mAcademyCourseRelativeURL );
        }
      }
    }

    #endregion

    #region ValidationRules

    protected override void CheckDelayedRules()
    {
      // This is a delayed rule because IsTitleDuplicate runs a count query against the database.
      BrokenRules.Assert( "EventTemplateTitleNotUnique", Strings.GetResourceString( "SEventTemplateTitleNotUnique" ), "Title", IsTitleDuplicate );

      base.CheckDelayedRules();
    }

    protected override void CheckSimpleRules()
    {
      // Both rules apply only when IsRenewable is true. For example, a renewable template with
      // RenewValue 0 breaks the first rule, and one with _RenewMeasure 0 breaks the second.
      BrokenRules.Assert( "RenewValueNonPositive", Strings.GetResourceString( "SRenewValueZero" ), "RenewValue", IsRenewable && RenewValue < 1 );
      BrokenRules.Assert( "RenewMeasureUndefined", "Renew Measure must be defined", "RenewMeasure", IsRenewable && !( _RenewMeasure > 0 ) );

      base.CheckSimpleRules();
    }

    #endregion

    #region De-Duplicate validation logic

    private bool IsTitleDuplicate
    {
      get
      {
        // The condition matches rows with the same title and a different ID, so the template's own
        // saved row never counts. For example, template 7 titled "Safety" is a duplicate if
        // template 9 also has that title, because the count is 1.
        Condition condititon = new Conjunction(
          new SimpleCondition( "TrainingEventTemplate.Title", Operator.IsEqualTo, this.Title ),
          new SimpleCondition( "TrainingEventTemplate.ID", Operator.IsNotEqualTo, this.ID ) );

        RecordsCount dbRecordsCount = RecordsCount.GetRecordsCount( condititon, "TrainingEventTemplate" );

        return dbRecordsCount.Count > 0;
      }
    }

    #endregion

    #region Data Access

    protected override void Fetch( SafeDataReader reader, bool textBased )
    {      
      base.Fetch( reader, textBased );
      // Child collections are loaded only when viewing is allowed. ApplySecurity in this type sets
      // mCanView to true after the base call.
      if ( mCanView )
      {
        // The textBased flag is passed on as FetchChildren's load argument, which that method does
        // not read.
        FetchChildren( textBased );
      }
    }

    protected override void FetchViaColumnNames( SafeDataReader reader )
    {
      base.FetchViaColumnNames( reader );
      mIsArchived = reader.GetBoolean( "IsArchived" );
      mAcademyCourseRelativeURL = reader.GetString( "AcademyCourseRelativeURL" );
      // The Version column is copied as 8 bytes into VersionString.
      reader.GetBytes( "Version", 0, VersionString, 0, 8 );
      mAttachment = SingleAttachment.GetSingleAttachment( reader, new SingleAttachmentSProcNames( GetType().Name ) );
    }

    protected override void FetchViaIndex( SafeDataReader reader )
    {
      base.FetchViaIndex( reader );
      // Positions continue from where the base columns end, in the order GetPropertiesForType adds
      // them. For example, with 10 base fields, DocumentID is at 10, Version at 15 and the
      // attachment columns start at 16.
      int index = TrainingEventBase.GetSelectProperties().Count;

      mDocumentID = reader.GetInt32( index++ );
      mRenewValue = reader.GetInt32( index++ );
      m_RenewMeasure = reader.GetInt32( index++ );
      mIsArchived = reader.GetBoolean( index++ );
      mAcademyCourseRelativeURL = reader.GetString( index++ );
      reader.GetBytes( index++, 0, VersionString, 0, 8 );
      // The attachment reads its own columns starting at the index left after Version.
      mAttachment = SingleAttachment.GetSingleAttachment( reader, index, new SingleAttachmentSProcNames( GetType().Name ) );
    }

    protected virtual void FetchChildren( bool load )
    {
      // The locations are fetched through Session2 using this template's ID.
      mLocations = TrainingEventTemplateLocationsCollection.GetTrainingEventTemplateLocationsCollection( this );
      mTrainers = TrainingEventTemplateTrainersCollection.GetTrainingEventTemplateTrainersCollection( this );
      // The handler registration is repeated because both collection fields now hold new objects.
      RegisterToObjects();
    }

    protected override void DoUpdateChildCollections( UpdateEventArgs args )
    {
      // The collections are null-checked before update, but the attachment is always updated.
      if ( mLocations != null )
      {
        mLocations.Update( this, args );
      }
      if ( mTrainers != null )
      {
        mTrainers.Update( this, args );
      }
      mAttachment.Update( this, args );
    }

    protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType )
    {
      IDataParameter[] baseParameters = base.GetParametersCollection( updateType );
      // A delete sends only the base parameters. Inserts and updates append this type's values in
      // a fixed order, followed by the attachment's parameters.
      if ( updateType != BusinessBaseUpdateType.Delete )
      {
        ArrayList moreParameters = new ArrayList( baseParameters );

        moreParameters.Add( ConnectionFactory.GetParameter( "@DocumentID", DocumentID ) );
        moreParameters.Add( ConnectionFactory.GetParameter( "@RenewValue", mRenewValue ) );
        moreParameters.Add( ConnectionFactory.GetParameter( "@RenewMeasure", m_RenewMeasure ) );
        moreParameters.Add( ConnectionFactory.GetParameter( "@IsArchived", mIsArchived, null ) );
        moreParameters.Add( ConnectionFactory.GetParameter( "@AcademyCourseRelativeURL", mAcademyCourseRelativeURL, string.Empty ) );

        // Add Attachment related parameters 
        mAttachment.AddAttachmentParameters( moreParameters );

        // ToArray with the element type builds a typed array, so the cast to IDataParameter[]
        // succeeds.
        return moreParameters.ToArray( typeof( IDataParameter ) ) as IDataParameter[];
      }
      else
      {
        return baseParameters;
      }
    }

    /// <summary>
    /// return all the properties required to construct <see ref="TrainingEventTemplate" /> in query.
    /// </summary>
    public static FieldCollection GetSelectProperties()
    {
      return GetPropertiesForType( "TrainingEventTemplate" );
    }

    protected static FieldCollection GetPropertiesForType( string typeName )
    {
      // Taking the type name as an argument lets another type reuse this list under its own table
      // prefix. The order here must match FetchViaIndex.
      FieldCollection returnedCollection = TrainingEventBase.GetPropertiesForType( typeName );

      returnedCollection.Add( new Field( string.Format( "{0}.DocumentID", typeName ) ) );
      returnedCollection.Add( new Field( string.Format( "{0}.RenewValue", typeName ) ) );
      returnedCollection.Add( new Field( string.Format( "{0}.RenewMeasure", typeName ) ) );
      returnedCollection.Add( new Field( string.Format( "{0}.IsArchived", typeName ) ) );
      returnedCollection.Add( new Field( string.Format( "{0}.AcademyCourseRelativeURL", typeName ) ) );
      // Version is added by name rather than as a Field object, and it must stay directly before
      // the attachment columns.
      returnedCollection.Add( string.Format( "{0}.Version", typeName ) );

      // Add Attachment related properties
      SingleAttachment.AddToSelectProperties( typeName, returnedCollection );

      return returnedCollection;
    }

    /// <summary>
    /// Create a new <see cref="TrainingEventTemplate"/> object.
    /// </summary>
    /// <returns>A reference to the newly created <see cref="TrainingEventTemplate"/> object.</returns>
    public static TrainingEventTemplate NewTrainingEventTemplate()
    {
      // Each new template gets a fresh ID from Session2.NewID through the ID constructor.
      return new TrainingEventTemplate( Session2.NewID );
    }

    /// <summary>
    ///     This method only for event cloning
    /// </summary>
    /// <param name="fromEvent"></param>
    /// <returns></returns>
    public static TrainingEventTemplate NewTrainingEventTemplate( TrainingEventBase fromEvent )
    {
      TrainingEventTemplate thisEvent = NewTrainingEventTemplate();
      // CopyValuesTo reads from its argument into this object. The template-specific fields and
      // the attachment are copied only when fromEvent is itself a TrainingEventTemplate.
      thisEvent.CopyValuesTo( fromEvent );
      return thisEvent;
    }

    /// <summary>
    /// Get an existing <see cref="TrainingEventTemplate"/> object.
    /// </summary>
    /// <param name="ID">The primary key value.</param>
    /// <returns>A reference to the requested <see cref="TrainingEventTemplate"/> object.</returns>
    public static TrainingEventTemplate GetTrainingEventTemplate( int ID )
    {
      // The object comes from Session2 by ID. The as-cast gives null if the result is not a
      // TrainingEventTemplate.
      return ( Session2.Instance().GetObject( new DefaultCriteria( ID, typeof( TrainingEventTemplate ) ) ) as TrainingEventTemplate );
    }

    /// <summary>
    /// Get an existing <see cref="TrainingEventTemplate"/> object.
    /// </summary>
    /// <param name="reader">A populated <see cref="SafeDataReader"/>.</param>
    /// <returns>A reference to the requested <see cref="TrainingEventTemplate"/> object.</returns>
    public static TrainingEventTemplate GetTrainingEventTemplate( SafeDataReader reader )
    {
      // This overload uses the parameterless constructor, so the ID comes from the reader. Fetch
      // is called with textBased set to false.
      TrainingEventTemplate resultObj = new TrainingEventTemplate();
      resultObj.Fetch( reader, false );
      return resultObj;
    }


    protected override string FetchSProcName
    {
      get
      {
        return "SelectTrainingEventTemplateByPK";
      }
    }


    #endregion

    #region check user rights
    protected override void ApplySecurity()
    {
      base.ApplySecurity();

      // After the base security is applied, viewing is forced on, so Fetch always loads the
      // children.
      mCanView = true;

    }
    #endregion

    #region Helper methods

    /// <summary>
    /// helper property to get string value directlyu
    /// </summary>
    public string DurationMeasureName
    {
      get
      {
        return DurationMeasureLabel( DurationMeasure );
      }
    }

    /// <summary>
    /// helper property to get string value directlyu
    /// </summary>
    public string RenewMeasureName
    {
      get
      {
        return RenewMeasureLabel( RenewMeasure );
      }
    }

    public static string[] DurationMeasureLabels()
    {
      if ( mDurationMeasureLabels == null )
      {
        // Labels are cached on first use; index 0 holds Undefined, so each value is its own index.
        mDurationMeasureLabels = EnumUtils.GetLabels( Resources, typeof( TrainingEventDurationMeasure ), TrainingEventDurationMeasure.Undefined, "S{0}" );
      }
      return mDurationMeasureLabels;
    }


    private static string DurationMeasureLabel( TrainingEventDurationMeasure value )
    {
      // The enum value is used directly as the array index, which relies on the label layout
      // described above.
      return DurationMeasureLabels()[ ( int ) value ];
    }

    public static string[] RenewMeasureLabels()
    {
      if ( mRenewMeasureLabels == null )
      {
        mRenewMeasureLabels = EnumUtils.GetLabels( Resources, typeof( TrainingEventRenewMeasure ), TrainingEventRenewMeasure.Undefined, "S{0}" );
      }
      return mRenewMeasureLabels;
    }


    private static string RenewMeasureLabel( TrainingEventRenewMeasure value )
    {
      // Works the same way as DurationMeasureLabel, using the renew measure labels.
      return RenewMeasureLabels()[ ( int ) value ];
    }

    private static ResourceManager Resources
    {
      get
      {
        // Resolves the TrainingCommon.Strings resources from this assembly and caches the manager
        // for every later label lookup.
        if ( mResources == null )
          mResources = new ResourceManager( "OblaVo.Bacchus.BusinessObjects.TrainingCommon.Strings", Assembly.GetExecutingAssembly() );
        return mResources;
      }
    }

    // An attachment is proxied as "Name" readonly in form view 
    [ field: NonSerialized() ]
    [ field: NotUndoable() ]
    public event EventHandler AttachmentNameChanged;

    // Raise the event for anyone watching us
    public void OnAttachmentNameChanged()
    {
      // With no subscribers the event is null, so raising it does nothing.
      if ( AttachmentNameChanged != null )
        AttachmentNameChanged( this, EventArgs.Empty );
    }

    public string AttachmentName
    {
      get
      {
        return mAttachment.Name;
      }
    }

    /// <summary>
    /// Implementation of ISingleAttachmentOwner: Expose to UI image component for Download/Delete function
    /// </summary>
    [ VisibilityAttribute( VisibilityTargets.MirrorFullFetchAllowed ) ]
    [ Traverse() ]
    public SingleAttachment Attachment
    {
      get
      {
        return mAttachment;
      }
    }

    #endregion

    #region Misc

    public override bool IsThisDirty
    {
      get
      {
        // A change to the attachment alone still makes the template count as dirty.
        return base.IsThisDirty || mAttachment.IsThisDirty;
      }
    }

    protected override void OnNotification( global::Observer.EventBase evt )
    {
      global::Observer.SimpleEvent simpleEvt = evt as global::Observer.SimpleEvent;

      // Only an "EndUpdate" event from a SingleAttachment that is dirty at that moment triggers
      // the name change notice.
      if ( simpleEvt.Name.Equals( "EndUpdate" ) && simpleEvt.Source is SingleAttachment && ( simpleEvt.Source as SingleAttachment ).IsDirty )
      {
        MarkDirtyNotify( "AttachmentName", AttachmentName );
        OnAttachmentNameChanged();
      }
    }

    protected override void CopyValuesTo( BacchusBusinessBase dbObj )
    {
      base.CopyValuesTo( dbObj );
      TrainingEventTemplate dbTemplate = dbObj as TrainingEventTemplate;
      if ( dbTemplate != null )
      {
        // Only the template fields listed here are copied on top of what the base copy sets.
        mRenewValue = dbTemplate.RenewValue;
        m_RenewMeasure = dbTemplate._RenewMeasure;
        mIsArchived = dbTemplate.IsArchived;
        mAcademyCourseRelativeURL = dbTemplate.AcademyCourseRelativeURL;

        mAttachment.CopyValuesTo( dbTemplate.Attachment );
      }
    }

    #endregion

    #region ICheckCanDelete Members

    public IAsyncResult BeginStatusCheck( AsyncCallback callback, object state )
    {
      // StatusCheck runs through a delegate's BeginInvoke.
      DeleteStatusCheckAsynDelegate asynProcess = new DeleteStatusCheckAsynDelegate( StatusCheck );
      return asynProcess.BeginInvoke( callback, state );
    }

    public IDeleteStatusCheckResult StatusCheck()
    {
      // The check object is fetched by this template's ID. Its reference check reads up to four
      // result sets and stops at the first one whose Total is positive.
      return TrainingEventTemplateDeleteStatusCheck.GetTemplateDeleteStatusCheck( this );
    }

    public IDeleteStatusCheckResult EndStatusCheck( IAsyncResult ar )
    {
      AsyncResult result = ar as AsyncResult;
      // The delegate is recovered from the AsyncResult to call EndInvoke, so ar must be the value
      // BeginStatusCheck returned.
      DeleteStatusCheckAsynDelegate asynProcess = ( DeleteStatusCheckAsynDelegate ) result.AsyncDelegate;
      return asynProcess.EndInvoke( ar );
    }

    #endregion

    #region Abstracts

    protected override Bacchus.Security.Common.SecurableObjectType ObjectType
    {
      get
      {
        // Templates are secured as TrainingEventTemplates under the Admin module.
        return Bacchus.Security.Common.SecurableObjectType.TrainingEventTemplates;
      }
    }

    protected override ModuleKey Module
    {
      get
      {
        return ModuleKey.Admin;
      }
    }

    #endregion

    public override string FriendlyName
    {
      get
      {
        // The display name is the template's title.
        return this.Title;
      }
    }
  }
}
