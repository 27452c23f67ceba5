/*
 * Read-only, sortable and searchable list of approval templates loaded with one query on the
 * ApprovalTemplate table. GetROApprovalTemplateList obtains the list through Session2 with an
 * empty Criteria. DataPortal_Fetch opens a connection, and Fetch then adds one item per row while
 * the list is unlocked. Add inserts a copy of a template unless an item with that ID is already
 * present.
 */
using System;

using CSLA;
using CSLA.Data;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Collections.Generic;

using OblaVo.Bacchus.BusinessObjects.Security;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
  [Serializable()]
  public class ROApprovalTemplateList : BacchusReadOnlyCollectionBase
  {
    #region Constructors

    private ROApprovalTemplateList() : base()
    {
        this.AllowSort = true;
        this.AllowFind = true;
    }

    #endregion

    #region Public Methods
    
    /// <summary>
    /// Because of the "as" cast, an element that is not an ROApprovalTemplate yields null instead
    /// of throwing.
    /// </summary>
    public ROApprovalTemplate this[int index]
    {
      get
      {
        return (this.List[index] as ROApprovalTemplate);
      }
    }

    public bool Contains(ROApprovalTemplate item)
    {
      foreach (ROApprovalTemplate x in this.List)
        if (x.Equals(item))
          return true;
      return false;
    }

    /// <summary>
    /// Linear scan by ID, so its cost grows with the length of the list.
    /// </summary>
    public bool Contains(int ID)
    {
      foreach (ROApprovalTemplate x in this.List)
        if (x.ID.Equals(ID))
          return true;
      return false;
    }

    #endregion
        
    #region Internal Methods

    public static ROApprovalTemplateList GetROApprovalTemplateList()
    {
        return Session2.Instance().GetList(new Criteria()) as ROApprovalTemplateList;
    }

    #endregion
        
    #region DataAccess Methods

    #region Criteria

    [Serializable()]
    private class Criteria : CriteriaBase
    {
      public Criteria() : base(typeof(ROApprovalTemplateList))
      { }

    }
    #endregion

    #region Data Access

    protected override void DataPortal_Fetch(object criteria)
    {
      // The cast throws if the portal passes any other criteria type.
      Criteria crit = (Criteria)criteria;
      using (IDbConnection conn = CreateConnection())
      {
        conn.Open();
        try
        {
          this.Fetch(conn, crit);
        }
        finally
        {
          conn.Close();
        }
      }
    }

    private void Fetch(IDbConnection conn, Criteria crit)
    {
      // The list is unlocked for loading and locked again in the finally block, even when a read
      // fails.
      Locked = false;
      AdoHelper ado = AdoHelper.CreateHelper(Provider);

      using (SafeDataReader dr = 
                new SafeDataReader(ado.ExecuteReader(conn, CommandType.Text,
                                         "SELECT ID, Name, Description from ApprovalTemplate")))
      {
        try
        {
          while (dr.Read())
          {
              // Positional reading relies on the SELECT listing ID, Name and Description in that
              // order.
              List.Add(ROApprovalTemplate.GetROApprovalTemplate(dr, false));
          }
        }
        finally
        {
          dr.Close();
          Locked = true;
        }
      }
    }

    #endregion

    #endregion

    #region Public Synchronized Methods

    /// <summary>
    /// Stores a copy rather than the caller's instance. An ID already in the list is skipped
    /// without notice, and Locked stays false afterwards.
    /// </summary>
    public void Add(ROApprovalTemplate item)
    {
        Locked = false;

        ROApprovalTemplate newItem = ROApprovalTemplate.NewApprovalTemplate(item);

        if (!Contains(newItem.ID))
            List.Add(newItem);
    }

    #endregion
  }
}
