namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	using System;

  using CSLA;
  using CSLA.Data;

  using OblaVo.Bacchus.BusinessObjects.Common;
  using OblaVo.CSLAUtils.Session;


  /// <summary>
	/// TrainingEventTemplateLocationsCollection (editable child list).<br/>
  /// This is a generated base class of <see cref="TrainingEventTemplateLocationsCollection"/> business object.
	/// </summary>
  /// <remarks>
  /// This is a collection of <see cref="TrainingEventTemplateLocation"/> objects.
  /// </remarks>
	[Serializable]
  public class TrainingEventTemplateLocationsCollection : BacchusBusinessCollectionBase2
	{
    #region Factory Methods

    // Why? New operator is more scalable for inheritance propsective, and also avoid static analysis security issue in some application framework

    private TrainingEventTemplateLocationsCollection()
    { /* require use of factory methods */ }


    #region List new item

    public TrainingEventTemplateLocation this[ int index ]
    {
      get { return List[ index ] as TrainingEventTemplateLocation; }
    }

    #endregion

    #region List	Create/access methods

    public void Add( ROTrainingEventLocation location )
    {
      // Wraps the read-only location in a new child item; nothing here stops the same location
      // being added twice.
      TrainingEventTemplateLocation newLocation = TrainingEventTemplateLocation.NewTrainingEventTemplateLocation( location );
      AddItem( newLocation );
    }


    /// <summary>
    /// Create a new <see cref="TrainingEventTemplateLocationsCollection"/> collection.
    /// </summary>
    /// <returns>A reference to the created <see cref="TrainingEventTemplateLocationsCollection"/> collection.</returns>
    internal static TrainingEventTemplateLocationsCollection NewTrainingEventTemplateLocationsCollection()
    {
      return new TrainingEventTemplateLocationsCollection();
    }

    /// <summary>
    /// Get a collection of <see cref="TrainingEventTemplateLocation"/> objects.
    /// </summary>
    /// <param name="parent">A reference to the <see cref="TrainingEventTemplate"/> owning the collection.</param>
    /// <returns>A reference to a collection of child objects.</returns>
    internal static TrainingEventTemplateLocationsCollection GetTrainingEventTemplateLocationsCollection( TrainingEventTemplate parent )
    {
      // Loads all locations linked to the parent template through its ID.
      return (Session2.Instance().GetList( new DefaultCriteria( parent.ID, typeof( TrainingEventTemplateLocationsCollection ) ) ) as TrainingEventTemplateLocationsCollection);
    }


    #endregion

    #endregion

    #region Object Auto Population

    protected override string FetchSprocName
    {
      get
      {
        // The procedure name must match the stored procedure exactly, including its spelling.
        return "SelectTrainingEventLocationByTrainingEventTempalteIDOnTrainingEventTempalteID";
      }
    }

    protected override BacchusBusinessBase2 PopulateChildObject( SafeDataReader reader )
    {
      return TrainingEventTemplateLocation.GetTrainingEventTemplateLocation( reader );
    }
    #endregion

  }
}
