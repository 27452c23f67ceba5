namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	using System;
  using System.Data;
  using System.Collections;

  using CSLA;
  using CSLA.Data;

  using OblaVo.Bacchus.BusinessObjects.Attributes;
  using OblaVo.Bacchus.BusinessObjects.Common;
  using OblaVo.Bacchus.DataAccess;


	/// <summary>
	/// TrainingEventTemplateLocation (editable child object).<br/>
  /// This is a generated base class of <see cref="TrainingEventTemplateLocation"/> business object.
	/// </summary>
  /// <remarks>
  /// This is an editable child object.<br/>
  /// </remarks>
	[Serializable]
  public class TrainingEventTemplateLocation : TrainingEventTemplateLocationBase
  {
    #region Factory Methods

    /// <summary>
    /// Copies only the ID and names; the new child holds the referenced location's own ID, not a
    /// fresh one.
    /// </summary>
    private TrainingEventTemplateLocation( IReferenceItem fromLocation )
      : this()
    {
      SetID( fromLocation.ID );
      mName = fromLocation.Name;
      mFullName = fromLocation.FullName;
    }

    private TrainingEventTemplateLocation()
    {
      // Marked as a child so it is saved through the parent template's collection and not on its
      // own.
      MarkAsChild();
      RegisterToObjects();
    }

    /// <summary>
    ///  no need to operate on server
    /// </summary>
    /// <param name="fromLocation"></param>
    /// <returns></returns>
    internal static TrainingEventTemplateLocation NewTrainingEventTemplateLocation( ROTrainingEventLocation fromLocation )
    {
      return new TrainingEventTemplateLocation( fromLocation );
    }


    /// <summary>
    /// Create a new <see cref="TrainingEventTemplateLocation"/> object from <see cref="TrainingEventLocation"/>
    /// </summary>
    /// <returns>A reference to the newly created <see cref="TrainingEventTemplateLocation"/> object.</returns>
    internal static TrainingEventTemplateLocation NewTrainingEventTemplateLocation( TrainingEventLocation fromLocation )
    {
      return new TrainingEventTemplateLocation( fromLocation );
    }

    /// <summary>
    /// Get an existing <see cref="TrainingEventTemplateLocation"/> object.
    /// </summary>
    /// <param name="reader">A populated <see cref="SafeDataReader"/>.</param>
    /// <returns>A reference to the requested <see cref="TrainingEventTemplateLocation"/> object.</returns>
    internal static TrainingEventTemplateLocation GetTrainingEventTemplateLocation( SafeDataReader reader )
    {
      TrainingEventTemplateLocation resultObj = new TrainingEventTemplateLocation();
      resultObj.Fetch( reader );
      return resultObj;
    }


    #endregion

    #region check user rights

    protected override void ApplySecurity()
    {
      base.ApplySecurity();

      mCanView = true;
    }

    #endregion

    #region BacchusBusinessBase methods

    #region Override for ManualFetch

    protected override IDataParameter [] GetParametersCollection( BusinessBaseUpdateType updateType )
    {
      if ( updateType == BusinessBaseUpdateType.Delete )
      {
        ArrayList moreParameters = new ArrayList();
        moreParameters.Add( ConnectionFactory.GetParameter( "@ID", ID ) );
        // A delete is keyed by both the location ID and the parent template ID, so a location
        // linked to several templates is unlinked only from this one.
        moreParameters.Add( ConnectionFactory.GetParameter( "@EventTemplateID", ParentID ) );
        return moreParameters.ToArray( typeof( IDataParameter ) ) as IDataParameter []; ;
      }
      else
      {
        return base.GetParametersCollection( updateType );
      }
    }

    #endregion

    #region Get Object On Server

    protected override BacchusBusinessBase GetServerObject( BacchusBusinessBase parentServerObject )
    {
      if ( parentServerObject != null )
      {
        // Finds the matching child on the server-side parent by ID; this assumes the parent is a
        // TrainingEventTemplate.
        return ( parentServerObject as TrainingEventTemplate ).Locations.ItemByID( ID );
      }
      else
      {
        return null;
      }
    }

    #endregion

    #endregion

    public override string FriendlyName
    {
      get
      {
        return this.FullName;
      }
    }

  }
}
