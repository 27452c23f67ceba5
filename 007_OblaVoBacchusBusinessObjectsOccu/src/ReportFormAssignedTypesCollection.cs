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
  /// ReportFormAssignedTypesCollection business object collection class.
  /// </summary>
	/// <remarks>
	/// This is a collection of the child <see cref="ReportFormAssignedType"/> objects. This collection is part of the
	/// root framework class <see cref="ReportForm"/>.
	/// </remarks>
[Serializable]
	[Register("___ALL_EVENTS___")]
	public class ReportFormAssignedTypesCollection:BacchusBusinessListBase<ReportFormAssignedTypesCollection, ReportFormAssignedType>
		,IAssignedReferenceItemsCollection
    {
		#region Construction

		/// <summary>
		/// Private so the collection is only built through the factory methods below.
		/// </summary>
		private ReportFormAssignedTypesCollection(){}

		/// <summary>
		/// Add a new <see cref="ReportFormAssignedType"/> item to the <see cref="ReportFormAssignedTypesCollection"/>
		/// </summary>
		/// <param name="reportType">ReportType object that child item is assigned to.</param>
		/// <returns>New ReportFormAssignedType object</returns>
		public ReportFormAssignedType AddNewReportFormAssignedType(ROReportType reportType)
		{
			// A new item is added each time, even if the report type is already assigned; this
			// method does not call Contains first.
			ReportFormAssignedType t = ReportFormAssignedType.NewReportFormAssignedType(reportType);
			this.Add(t);
			return t;
		}

    #endregion

    #region IAssignedReferenceItemsCollection Members



    /// <summary>
    /// Returns the item at the given position; an index out of range is left to the list's indexer
    /// to reject.
    /// </summary>
    public IAssignedReferenceItem ItemAtIndex(int index)
    {
      return this[index];
    }

    #endregion
    #region Factory Methods

    /// <summary>
    /// Factory method. Creates an empty <see cref="ReportFormAssignedTypesCollection"/> object.
    /// </summary>
    /// <remarks>
    /// This does not create any children.
    /// </remarks>
    /// <returns>A reference to the created <see cref="ReportFormAssignedTypesCollection"/> object.</returns>
    internal static ReportFormAssignedTypesCollection NewReportFormAssignedTypesCollection()
		{
			return new ReportFormAssignedTypesCollection();
		}

		/// <summary>
		/// Factory method. Gets the root <see cref="ReportFormAssignedTypesCollection"/> collection object.
		/// </summary>
		/// <remarks>
		///	This creates all child objects as well, stored in the collection.
		/// A new object is created each time the method is called.
    /// This is done because the collection is a child to the <see cref="ReportForm"> ReportForm </see> object.
		/// </remarks>
		/// <returns>
		/// A reference to a populated <see cref="ReportFormAssignedTypesCollection"/> collection.
		/// </returns>
		internal static ReportFormAssignedTypesCollection GetReportFormAssignedTypesCollection(OblaVo.Bacchus.BusinessObjects.Core.IBacchusGenericBusinessBase parent)
		{
      // Goes through the session with the parent's ID as criteria, so the parent must already have
      // an ID.
      return (ReportFormAssignedTypesCollection)Bacchus.Core.Components.Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(ReportFormAssignedTypesCollection)));
    }

    /// <summary>
    /// Reads the current result set of a reader that the caller has already positioned, as
    /// ReportFormBase does after NextResult.
    /// </summary>
    internal static ReportFormAssignedTypesCollection GetReportFormAssignedTypesCollection(SafeDataReader reader)
    {
      ReportFormAssignedTypesCollection t = new ReportFormAssignedTypesCollection();
      t.Fetch(reader);

      return t;
    }

		#endregion

    #region Data Access

    /// <summary>
    /// Populates a new <see cref="ReportFormAssignedType"/> item.s
    /// </summary>
    /// <remarks>
    /// It uses a <see cref="SafeDataReader"/>. 
    /// </remarks>
    /// <param name="reader"><see cref="SafeDataReader"/> used to populate the object.</param>
    protected override ReportFormAssignedType PopulateChildObject(SafeDataReader reader)
		{
			return ReportFormAssignedType.GetReportFormAssignedType(reader);
		}

		/// <summary>
		/// Stored procedure used when the collection loads itself from a parent ID.
		/// </summary>
		protected override string FetchSprocName
		{
			get { return "SelectReportFormAssignedTypesByReportFormID"; }
		}
    #endregion

    #region IAssignedReferenceItemsCollection Members


    /// <summary>
    /// Only ROReportType items are added; any other reference item is ignored without an error.
    /// </summary>
    public void Add(IReferenceItem refItem)
    {
      if (refItem is ROReportType)
      {
        this.AddNewReportFormAssignedType((ROReportType)refItem);
      }
    }

    /// <summary>
    /// Compares against the item ID, which is the identity each child carries, not the position in
    /// the list.
    /// </summary>
    public bool Contains(int ID)
    {
      foreach (ReportFormAssignedType item in this)
      {
        if (item.ID == ID)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Only the first item with the given ID is removed; an ID that is not present leaves the
    /// collection unchanged.
    /// </summary>
    public void Remove(int ID)
    {
      ReportFormAssignedType itemToRemove = null;

      foreach (ReportFormAssignedType item in this)
      {
        if (item.ID == ID)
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
