using System;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  /// <summary>
  /// OccurrenceIncidentCostsCollection (editable list object).<br/>
  /// This is a generated base class.
  /// </summary>
  [Serializable]
  [Register]
  public class OccurrenceIncidentCostsCollection : BacchusBusinessListBase<OccurrenceIncidentCostsCollection, OccurrenceIncidentCost>
  {
    #region Constructors

    /// <summary>
    /// Creates a new <see cref="OccurrenceIncidentCostsCollection" /> object.
    /// </summary>
    private OccurrenceIncidentCostsCollection()
    {
      // The collection registers and subscribes as soon as it is built, so every factory path gets
      // notifications.
      RegisterAndSubscribe();
    }
      #endregion

    #region Factory Methods

    /// <summary>
    /// Factory method. Adds a new <see cref="OccurrenceIncidentCost"/> object to the list.
    /// </summary>
    /// <returns>A reference to the newly added <see cref="OccurrenceIncidentCost"/> object.</returns>
    public OccurrenceIncidentCost AddNewOccurrenceIncidentCost()
    {
      // The new cost is added before it is returned, so ParentCollection is already set and the
      // duplicate-category rule can see its siblings.
      OccurrenceIncidentCost lOccurrenceIncidentCost = OccurrenceIncidentCost.NewOccurrenceIncidentCost();
      Add(lOccurrenceIncidentCost);
      return lOccurrenceIncidentCost;
    }

    /// <summary>
    /// Factory method. Creates a new <see cref="OccurrenceIncidentCostsCollection" /> object.
    /// </summary>
    /// <returns>A reference to the created <see cref="OccurrenceIncidentCostsCollection" /> object.</returns>
    internal static OccurrenceIncidentCostsCollection NewOccurrenceIncidentCostsCollection()
    {
      return new OccurrenceIncidentCostsCollection();
    }


    //---- Get Method
		
    /// <summary>
    /// Factory method. Loads a <see cref="OccurrenceIncidentCostsCollection" /> object, based on given parameters.
    /// <para>
    ///   <newpara><term>Created</term><description>16/08/2006 8:57:51 AM</description></newpara>
    ///   <newpara><term>Revised</term><description>16/08/2006 8:57:51 AM</description></newpara>
    /// </para>
    /// </summary>
    /// <param name="parent">Owner of this list.</param>
    /// <returns>A reference to the fetched <see cref="OccurrenceIncidentCostsCollection" /> object.</returns>
    internal static OccurrenceIncidentCostsCollection GetOccurrenceIncidentCostsCollection(IBacchusGenericBusinessBase parent)
    {
      // The criteria key is the parent incident's ID, which FetchSprocName uses to select that
      // incident's costs.
      return (OccurrenceIncidentCostsCollection)Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(OccurrenceIncidentCostsCollection)));
    }

    /// <summary>
    /// Factory method. Loads a <see cref="OccurrenceIncidentCostsCollection" /> collection from the database.
    /// </summary>
    /// <param name="reader">A SafeDataReader positioned at the appropriate dataset record to fetch the object from.</param>
    internal static OccurrenceIncidentCostsCollection GetOccurrenceIncidentCostsCollection(Csla.Data.SafeDataReader reader)
    {
      var lOccurrenceIncidentCostsCollection = new OccurrenceIncidentCostsCollection();
      lOccurrenceIncidentCostsCollection.Fetch(reader);
      return lOccurrenceIncidentCostsCollection;
    }

    protected override OccurrenceIncidentCost PopulateChildObject(Csla.Data.SafeDataReader reader)
    {
      return OccurrenceIncidentCost.GetOccurrenceIncidentCost(reader);
    }

    #endregion

    protected override string FetchSprocName
    {
      get
      {
        // This stored procedure is keyed by the incident ID passed in the criteria.
        return "SelectOccurrenceIncidentCostsByOccurrenceIncidentID";
      }
    }
  }
}
