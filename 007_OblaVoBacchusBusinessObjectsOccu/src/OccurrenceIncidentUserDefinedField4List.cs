/*
 * Holds an editable, hierarchical list of OccurrenceIncidentUserDefinedField4 items built on
 * ManagedListBase. Every load goes through Session.Instance().GetList with a DefaultCriteria that
 * carries an optional filter condition. The overrides tell the inherited code which fields to
 * select, how to turn a reader row into an item, how to make an empty list and new items, and how
 * to fetch the children of a parent. Child fetches are expressed as conditions on the parent ID
 * path and reuse the same filtered factory.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;

using OblaVo.Bacchus.BusinessObjects.Core;
using Csla;
using Csla.Data;
using OblaVo.QueryBuilder;

using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    [ActiveObjects.Register("___ALL_EVENTS___")]
    [ActiveObjects.Subscribe("OccurrenceIncidentUserDefinedField4")]
    public class OccurrenceIncidentUserDefinedField4List : ManagedListBase<OccurrenceIncidentUserDefinedField4List, OccurrenceIncidentUserDefinedField4>
	{
		#region	Factory Methods

        /// <summary>
        /// Each instance runs RegisterAndSubscribe when constructed, and the private constructor
        /// leaves the static factories and GetNewList as the only ways to create one.
        /// </summary>
        private OccurrenceIncidentUserDefinedField4List()
        {
            RegisterAndSubscribe();
        }

		/// <summary>
		/// Factory method. Creates a new <see cref="OccurrenceIncidentUserDefinedField4List" /> collection.
		/// </summary>
        public static OccurrenceIncidentUserDefinedField4List NewOccurrenceIncidentUserDefinedField4List()
		{
			return new OccurrenceIncidentUserDefinedField4List();
		}

        /// <summary>
        /// Factory method. Loads a <see cref="OccurrenceIncidentUserDefinedField4List" /> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="OccurrenceIncidentUserDefinedField4List" /> collection.</returns>
        public static OccurrenceIncidentUserDefinedField4List GetOccurrenceIncidentUserDefinedField4List()
        {
            // Passing a null condition lets the parameterless load share one path with the
            // filtered overload.
            return GetOccurrenceIncidentUserDefinedField4List(null);
        }

        /// <summary>
        /// Factory method. Loads a <see cref="OccurrenceIncidentUserDefinedField4List" /> collection.
        /// </summary>
        /// <param name="searchCondition">Dynamic search criteria used to filter a collection.</param>
        /// <returns>A reference to the fetched <see cref="OccurrenceIncidentUserDefinedField4List" /> collection.</returns>
        public static OccurrenceIncidentUserDefinedField4List GetOccurrenceIncidentUserDefinedField4List(Condition searchCondition)
        {
            return (OccurrenceIncidentUserDefinedField4List)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(OccurrenceIncidentUserDefinedField4List)));
        }

		#endregion // Factory Methods

        #region BusinessListBase Implementation

        public override OccurrenceIncidentUserDefinedField4 AddNewItem()
        {
            // Each new item gets a fresh ID from its own constructor.
            return OccurrenceIncidentUserDefinedField4.NewOccurrenceIncidentUserDefinedField4();
        }

        #endregion //BusinessListBase Implementation

        #region Data Access

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return OccurrenceIncidentUserDefinedField4.GetSelectProperties();
        }

        protected override OccurrenceIncidentUserDefinedField4 PopulateObject(SafeDataReader reader)
        {
            return OccurrenceIncidentUserDefinedField4.GetOccurrenceIncidentUserDefinedField4(reader);
        }

        protected override OccurrenceIncidentUserDefinedField4List GetNewList()
        {
            return OccurrenceIncidentUserDefinedField4List.NewOccurrenceIncidentUserDefinedField4List();
        }

        protected override string GetFetchContext()
        {
            // This text matches the Subscribe attribute on the class.
            return "OccurrenceIncidentUserDefinedField4";
        }

        protected override IList<OccurrenceIncidentUserDefinedField4> DoFetchChildren(IReferenceItem parentItem)
        {
            // Filters on the parent ID path being equal to the parent item's ID, so a parent with
            // ID 42 yields the items whose parent is 42.
            return GetOccurrenceIncidentUserDefinedField4List(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID)); 
        }

        protected override OccurrenceIncidentUserDefinedField4List DoFetchChildren(int parentID)
        {
            // A parentID of -1 asks for root items, which are found by a null parent path rather
            // than by matching -1. Any other value, such as 7, becomes a condition that the parent
            // path equals 7.
            if (parentID == -1)
            {
                return GetOccurrenceIncidentUserDefinedField4List(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
            }
            else
            {
                return GetOccurrenceIncidentUserDefinedField4List(new SimpleCondition(GetParentIDPath(), "=", parentID));
            }
        }

        #endregion //Data Access
	}
}
