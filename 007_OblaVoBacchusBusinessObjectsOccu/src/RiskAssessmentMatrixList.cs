/*
 * Keeps a list of risk assessment matrices that loads through the session and stays current
 * through channel notifications. The factory methods pass Session criteria naming this list type.
 * The list then supplies GetSelectFields for the columns and PopulateObject for each row. Every
 * instance subscribes in its constructor, and an "Added" notification appends the published
 * matrix.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Core;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.ActiveObjects;
using OblaVo.Observer;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable]
  [Subscribe( "RiskAssessmentMatrix" )]
  [Register( "___ALL_EVENTS___" )]
  public class RiskAssessmentMatrixList : BacchusRootListBase<RiskAssessmentMatrixList, RiskAssessmentMatrix>
  {
    #region Ctor

    /// <summary>
    /// Private, so instances come only from the factory methods and GetNewList; each one registers
    /// and subscribes as soon as it is built.
    /// </summary>
    private RiskAssessmentMatrixList()
    {
      RegisterAndSubscribe();
    }

    #endregion

    #region Find methods

    /// <summary>
    /// A linear scan using case-sensitive string equality. When names repeat, the first match wins;
    /// -1 means no item matched.
    /// </summary>
    public int FindIDByName( string name )
    {
      foreach ( var item in this )
      {
        if ( item.Name == name )
        {
          return item.ID;
        }
      }
      return -1;
    }

    #endregion

    #region Factory Methods

    public static RiskAssessmentMatrixList NewRiskAssessmentMatrixList()
    {
      return new RiskAssessmentMatrixList();
    }

    public static RiskAssessmentMatrixList GetRiskAssessmentMatrixList()
    {
      return GetRiskAssessmentMatrixList( null );
    }

    public static RiskAssessmentMatrixList GetRiskAssessmentMatrixList( Condition searchCondition )
    {
      var list = Session.Instance().GetList( new DefaultCriteria( searchCondition, typeof( RiskAssessmentMatrixList ) ) );
      // The cast throws InvalidCastException if the session returns a list of another type.
      return ( RiskAssessmentMatrixList )list;
    }

    public static void PageRiskAssessmentMatrixList( Condition condition, ListPagedCallback listPaged, object state )
    {
      // Pages arrive through listPaged instead of a return value, with state handed on to Session.
      Session.Instance().PageList( new DefaultCriteria( condition, typeof( RiskAssessmentMatrixList ) ), listPaged, state );
    }

    #endregion

    #region Table strategy Methods

    protected override FieldCollection GetSelectFields()
    {
      return RiskAssessmentMatrix.GetSelectProperties();
    }

    protected override RiskAssessmentMatrix PopulateObject( SafeDataReader reader )
    {
      return RiskAssessmentMatrix.GetRiskAssessmentMatrix( reader );
    }

    #endregion

    #region Data Access Methods

    protected override RiskAssessmentMatrixList GetNewList()
    {
      return NewRiskAssessmentMatrixList();
    }

    protected override string GetFetchContext()
    {
      return "RiskAssessmentMatrix";
    }

    /// <summary>
    /// This method is invoked when a publication is received from the publisher(s)
    /// that the instance is currently subscribing to
    /// </summary>
    /// <param name="sender">The publisher</param>
    /// <param name="e">The parameter passed by the publisher</param>
    protected override void OnChannelNotification( IPublisher sender, string channelName, ObserverEventArgs e )
    {
      // Only "Added" is handled here, matched case-sensitively: AddingNew is raised with the
      // published value before the value is appended. Every notification, "Added" included, then
      // goes on to the base handler.
      if ( e.Name.Equals( "Added" ) )
      {
        OnAddingNew( new AddingNewEventArgs( e.Value ) );
        Add( e.Value as RiskAssessmentMatrix );
      }

      base.OnChannelNotification( sender, channelName, e );
    }

    #endregion
  }
}
