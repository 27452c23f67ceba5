using System;
using System.Collections.Generic;

using Csla;
using Csla.Data;

using OblaVo.ActiveObjects;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  /// <summary>
  /// ReportTypeJobRolesCollection business object collection class.
  /// </summary>
	/// <remarks>
	/// This is a collection of the child <see cref="ReportTypeJobRole"/> objects. This collection is part of the
	/// root framework class <see cref="ReportType"/>.
	/// </remarks>
	[Serializable]
	[Register("___ALL_EVENTS___")]
	public class ReportTypeJobRolesCollection:BacchusBusinessListBase<ReportTypeJobRolesCollection, ReportTypeJobRole>
    ,IAssignedReferenceItemsCollection
  {
		#region Construction

		private ReportTypeJobRolesCollection(){}

		/// <summary>
    /// Add a new <see cref="ReportTypeJobRole"/> item to the <see cref="ReportTypeJobRolesCollection"/>
    /// unless the job role is already in the collection.
		/// </summary>
    /// <param name="jobRole">Job role to assign to the report type</param>
    public void AddReportTypeJobRole(ROJobRole jobRole)
		{
      // Duplicates are skipped by job role ID, unlike ReportFormAssignedTypesCollection, which
      // adds without checking.
      if (!Contains(jobRole.ID ))
      {
        Add(ReportTypeJobRole.NewReportTypeJobRole(jobRole));
      }
		}

    #endregion

    #region IAssignedReferenceItemsCollection Members


    public IAssignedReferenceItem ItemAtIndex(int index)
    {
      return this[index];
    }

    #endregion
    #region Factory Methods

    /// <summary>
    /// Factory method. Creates an empty <see cref="ReportTypeJobRolesCollection"/> object.
    /// </summary>
    /// <remarks>
    /// This does not create any children.
    /// </remarks>
    /// <returns>A reference to the created <see cref="ReportTypeJobRolesCollection"/> object.</returns>
    internal static ReportTypeJobRolesCollection NewReportTypeJobRolesCollection()
		{
			return new ReportTypeJobRolesCollection();
		}

		/// <summary>
		/// Factory method. Gets the root <see cref="ReportTypeJobRolesCollection"/> collection object.
		/// </summary>
		/// <remarks>
		///	This creates all child objects as well, stored in the collection.
		/// A new object is created each time the method is called.
    /// This is done because the collection is a child to the <see cref="ReportType"> ReportType </see> object.
		/// </remarks>
		/// <returns>
		/// A reference to a populated <see cref="ReportTypeJobRolesCollection"/> collection.
		/// </returns>
		internal static ReportTypeJobRolesCollection GetReportTypeJobRolesCollection(OblaVo.Bacchus.BusinessObjects.Core.IBacchusGenericBusinessBase parent)
		{
      // Goes through the session with the parent's ID as criteria, so the parent must already have
      // an ID.
      return (ReportTypeJobRolesCollection)Bacchus.Core.Components.Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(ReportTypeJobRolesCollection)));
    }

    /// <summary>
    /// Reads the current result set of a reader that the caller has already positioned.
    /// </summary>
    internal static ReportTypeJobRolesCollection GetReportTypeJobRolesCollection(SafeDataReader reader)
    {
      ReportTypeJobRolesCollection t = new ReportTypeJobRolesCollection();
      t.Fetch(reader);

      return t;
    }

		#endregion

    #region Data Access

    /// <summary>
    /// Populates a new <see cref="ReportTypeJobRole"/> item.s
    /// </summary>
    /// <remarks>
    /// It uses a <see cref="SafeDataReader"/>. 
    /// </remarks>
    /// <param name="reader"><see cref="SafeDataReader"/> used to populate the object.</param>
    protected override ReportTypeJobRole PopulateChildObject(SafeDataReader reader)
		{
			return ReportTypeJobRole.GetReportTypeJobRole(reader);
		}

		/// <summary>
		/// Stored procedure used when the collection loads itself from a parent ID.
		/// </summary>
		protected override string FetchSprocName
		{
			get { return "SelectReportTypeJobRolesByReportTypeID"; }
		}
    #endregion

    #region IAssignedReferenceItemsCollection Members


    /// <summary>
    /// Only ROJobRole items are added; any other reference item is ignored without an error.
    /// </summary>
    public void Add(IReferenceItem refItem)
    {
      if (refItem is ROJobRole)
      {
        this.AddReportTypeJobRole((ROJobRole)refItem);
      }
    }

    public bool Contains(int id)
    {
      foreach (ReportTypeJobRole item in this)
      {
        if (item.ID == id)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Only the first item with the given ID is removed; an ID that is not present leaves the
    /// collection unchanged.
    /// </summary>
    public void Remove(int id)
    {
      ReportTypeJobRole itemToRemove = null;

      foreach (ReportTypeJobRole item in this)
      {
        if (item.ID == id)
        {
          itemToRemove = item;
          break;
        }
      }

      if (itemToRemove != null)
      {
        // Calls the list's Remove with the item itself rather than this ID overload, so it does
        // not recurse.
        this.Remove(itemToRemove);
      }
    }

    #endregion
  }
}
