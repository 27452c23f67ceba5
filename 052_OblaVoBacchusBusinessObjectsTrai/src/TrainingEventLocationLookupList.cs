namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	using System;
	using QueryBuilder;

	using OblaVo.Bacchus.BusinessObjects.Common;

	using CSLA;
  using CSLA.Data;

  using OblaVo.Filters.Conditions;
  using OblaVo.CSLAUtils.Session;


  /// <summary>
	/// TrainingEventLocationLookupList (read only list).<br/>
	/// This is a generated base class of <see cref="TrainingEventLocationLookupList"/> business object.
	/// </summary>
	/// <remarks>
	/// This is an ReadOnly Collection
	/// </remarks>
	[Serializable]
	public class TrainingEventLocationLookupList : BacchusLookupCollectionBase
	{
		#region Factory Methods

    // Why? New operator is more scalable for inheritance propsective, and also avoid static analysis security issue in some application framework
    private TrainingEventLocationLookupList()
    { /* require use of factory method */ }


    /// <summary>
    /// Typed indexer over the untyped list; an entry of any other type comes back as null instead
    /// of throwing.
    /// </summary>
    public ROTrainingEventLocation this[ int index ]
    {
      get
      {
        return this.List[ index ] as ROTrainingEventLocation;
      }
    }

    public static TrainingEventLocationLookupList NewTrainingEventLocationLookupList()
    {
      TrainingEventLocationLookupList resultObj = new TrainingEventLocationLookupList();
      // Registers on the "TrainingEventLocation" channel so the list can pick up locations added
      // elsewhere; every factory below does the same.
      resultObj.RegisterToChannel( "TrainingEventLocation" );
      return resultObj;
    }
   
    /// <summary>
    /// Get the full list of <see cref="TrainingEventLocationLookupList"/>.
		/// </summary>
		/// <returns>A <see cref="TrainingEventLocationLookupList"/> collection.</returns>
		public static TrainingEventLocationLookupList GetTrainingEventLocationLookupList()
		{
      // The "as" cast yields null if the session hands back another type, and the next line would
      // then throw.
      TrainingEventLocationLookupList resultObj = Session2.Instance().GetList( 
        new DefaultCriteria( typeof( TrainingEventLocationLookupList ) ) ) as TrainingEventLocationLookupList;
      resultObj.RegisterToChannel( "TrainingEventLocation" );
      return resultObj;;

    }


    /// <summary>
    /// Same as GetTrainingEventLocationLookupList
    /// </summary>
    /// <returns></returns>
    public static TrainingEventLocationLookupList GetTrainingEventLocationLookupListViaSession()
    {
      TrainingEventLocationLookupList resultObj = Session2.Instance().GetList( 
        new DefaultCriteria( typeof( TrainingEventLocationLookupList ) ) ) as TrainingEventLocationLookupList;
      resultObj.RegisterToChannel( "TrainingEventLocation" );
      return resultObj;
    }

    /// <summary>
    /// Same as the full fetch, but filtered by the given condition through a DynamicCriteria.
    /// </summary>
    public static TrainingEventLocationLookupList GetTrainingEventLocationLookupList( Condition searchCondition )
    {
      TrainingEventLocationLookupList resultObj = Session2.Instance().GetList( 
        new DynamicCriteria( searchCondition, typeof( TrainingEventLocationLookupList ) ) ) as TrainingEventLocationLookupList;
      resultObj.RegisterToChannel( "TrainingEventLocation" );
      return resultObj;
    }


		#endregion

    #region Data Access

    protected override FieldCollection GetSelectFields()
    {
      return ROTrainingEventLocation.GetSelectProperties();
    }


    protected override BacchusReadOnlyBase PopulateROObject( SafeDataReader reader, bool textBased )
    {
      return ROTrainingEventLocation.GetROTrainingEventLocation( reader, textBased );
    }


    /// <summary>
    /// Must match the channel name used in RegisterToChannel so fetch and notification refer to the
    /// same context.
    /// </summary>
    protected override string FetchContext
    {
      get
      {
        return "TrainingEventLocation";
      }
    }

    protected override string FetchSprocName
    {
      get
      {
        return "SelectTrainingEventLocations";
      }
    }

    /// <summary>
    /// Turns a quick-added TrainingEventLocation into its read-only form for this list; any other
    /// type gives null.
    /// </summary>
    protected override IReferenceItem NewROFromRootObject( BacchusBusinessBase quickAddedObject )
    {      
      if ( quickAddedObject is TrainingEventLocation )
        return ROTrainingEventLocation.NewROTrainingEventLocation( quickAddedObject as TrainingEventLocation );
      return null;
    }

    #endregion
  }
}
