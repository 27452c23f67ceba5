/*
 * Holds the shared state of a location attached to a training event template: an ID, a parent
 * template ID, and a read-only Name and FullName. Fetch always reads these values by column name
 * and then calls AfterFetch. Inserts and updates send only the ID and parent ID, while deletes use
 * the base parameters. ReFetch does nothing, and CopyValuesTo copies only the two names.
 */
namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	using System;
  using System.Data;

  using CSLA;
  using CSLA.Data;

  using QueryBuilder;

  using OblaVo.Bacchus.BusinessObjects.Common;
  using OblaVo.Bacchus.DataAccess;
  using OblaVo.Bacchus.BusinessObjects.Attributes;
  using OblaVo.Bacchus.Security.Common;


	/// <summary>
	/// TrainingEventTemplateLocation (editable child object).<br/>
  /// This is a generated base class of <see cref="TrainingEventTemplateLocation"/> business object.
	/// </summary>
  /// <remarks>
  /// This is an editable child object.<br/>
  /// </remarks>
	[Serializable]
  public abstract class TrainingEventTemplateLocationBase : BacchusBusinessBase2
  {
    #region properties and fields


    protected string mName = string.Empty;
    /// <summary>
    /// Gets the location name.
    /// </summary>
    public virtual string Name
    {
      get
      {
        return mName;
      }
    }

    protected string mFullName = string.Empty;

    [ VisibilityAttribute( VisibilityTargets.MirrorFullFetchAllowed ) ]
    public virtual string FullName
    {
      get
      {
        return mFullName;
      }
    }

    #endregion

    #region Factory Methods

    protected TrainingEventTemplateLocationBase()
    {
    }

    #endregion

    #region BusinessBase methods


    protected virtual void Fetch( SafeDataReader reader )
    {
      // Reading is always by column name, never by position.
      FetchViaColumnNames( reader );
      AfterFetch();
    }

    protected virtual void FetchViaColumnNames( SafeDataReader reader )
    {
      SetID( reader.GetInt32( "ID" ) );
      // The parent ID comes from the EventTemplateID column, which ties the location to its
      // template.
      SetParentID( reader.GetInt32( "EventTemplateID" ) );
      mName = reader.GetString( "Name" );
      mFullName = reader.GetString( "FullName" );
    }

    #endregion

    #region BacchusBusinessBase methods

    #region Override for ManualFetch
    /// <summary>
    /// Left empty, so a saved location is not reloaded from the database.
    /// </summary>
    protected override void ReFetch()
    {
    }

    protected override IDataParameter [] GetParametersCollection( BusinessBaseUpdateType updateType )
    {
      if ( updateType == BusinessBaseUpdateType.Delete )
      {
        return base.GetParametersCollection( updateType );
      }
      else
      {
        // Only @ID and @EventTemplateID are sent, so Name and FullName are never written by this
        // save.
        System.Collections.ArrayList moreParameters = new System.Collections.ArrayList();
        // An insert or an update sends the ID and parent
        // ID.
        if ( updateType != BusinessBaseUpdateType.Delete )
        {
          moreParameters.Add( ConnectionFactory.GetParameter( "@ID", ID ) );
          moreParameters.Add( ConnectionFactory.GetParameter( "@EventTemplateID", ParentID ) );
        }
        return moreParameters.ToArray( typeof( IDataParameter ) ) as IDataParameter [];
      }

    }


    #endregion

    protected override void CopyValuesTo( BacchusBusinessBase dbObj )
    {
      // Only the two names are copied, and the base copy is not called. An argument that is not a
      // location base is ignored.
      TrainingEventTemplateLocationBase dbLocation = dbObj as TrainingEventTemplateLocationBase;
      if ( dbLocation != null )
      {
        mName = dbLocation.Name;
        mFullName = dbLocation.FullName;
      }
    }


    #endregion

  }
}
