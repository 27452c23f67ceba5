/*
 * Provides a read-only lookup list of OccurrenceIncidentUserDefinedField3 entries on top of
 * BacchusLookupListBase. The factories hand a criteria object to Session.Instance().GetList. The
 * overrides supply what the inherited fetch needs: the selected fields, the stored procedure name,
 * the fetch context and how to build each read-only item from a data reader row.
 * NewROFromRootObject turns an editable OccurrenceIncidentUserDefinedField3 into the read-only
 * item type held here.
 */
using System;

using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    [ActiveObjects.Register("___ALL_EVENTS___")]
    [ActiveObjects.Subscribe("OccurrenceIncidentUserDefinedField3")]
    public class OccurrenceIncidentUserDefinedField3LookupList : BacchusLookupListBase<OccurrenceIncidentUserDefinedField3LookupList, ROOccurrenceIncidentUserDefinedField3, OccurrenceIncidentUserDefinedField3>
	{
		#region	Factory Methods

        /// <summary>
        /// The private constructor limits creation to this class's factories and inherited code,
        /// and each instance runs RegisterAndSubscribe as it is built.
        /// </summary>
        private OccurrenceIncidentUserDefinedField3LookupList()
        {
            RegisterAndSubscribe();
        }

		/// <summary>
		/// Factory method. Creates a new <see cref="OccurrenceIncidentUserDefinedField3LookupList" /> collection.
		/// </summary>
		/// <returns>A new <see cref="OccurrenceIncidentUserDefinedField3LookupList" /> collection.</returns>
		public static OccurrenceIncidentUserDefinedField3LookupList NewOccurrenceIncidentUserDefinedField3LookupList()
		{
			// Returns a new list that has not been fetched.
			return new OccurrenceIncidentUserDefinedField3LookupList();
		}

		/// <summary>
		/// Factory method. Loads a <see cref="OccurrenceIncidentUserDefinedField3LookupList" /> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="OccurrenceIncidentUserDefinedField3LookupList" /> collection.</returns>
		public static OccurrenceIncidentUserDefinedField3LookupList GetOccurrenceIncidentUserDefinedField3LookupList()
		{
            // This is the unfiltered load: DefaultCriteria carries only the list type, whereas the
            // overload below wraps its condition in DynamicCriteria.
            return (OccurrenceIncidentUserDefinedField3LookupList)Session.Instance().GetList(new DefaultCriteria(typeof(OccurrenceIncidentUserDefinedField3LookupList)));
		}

		/// <summary>
		/// Factory method. Loads a <see cref="OccurrenceIncidentUserDefinedField3LookupList" /> collection.
		/// </summary>
		/// <param name="condition">Dynamic search criteria used to filter a collection.</param>
		/// <returns>A reference to the fetched <see cref="OccurrenceIncidentUserDefinedField3LookupList" /> collection.</returns>
		public static OccurrenceIncidentUserDefinedField3LookupList GetOccurrenceIncidentUserDefinedField3LookupList(Filters.Conditions.Condition condition)
		{
            return (OccurrenceIncidentUserDefinedField3LookupList)Session.Instance().GetList(new DynamicCriteria(condition, typeof(OccurrenceIncidentUserDefinedField3LookupList)));
		}

		#endregion //Factory Methods

        #region Data Access

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROOccurrenceIncidentUserDefinedField3.GetSelectProperties();
        }

        /// <summary>
        /// The textBased flag is passed straight through to the read-only item's reader factory.
        /// </summary>
        protected override ROOccurrenceIncidentUserDefinedField3 PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROOccurrenceIncidentUserDefinedField3.GetROOccurrenceIncidentUserDefinedField3(reader, textBased);
        }

        protected override string FetchContext
        {
            get
            {
                // This text matches the Subscribe attribute on the class.
                return "OccurrenceIncidentUserDefinedField3";
            }
        }

        protected override string FetchSprocName
        {
            get
            {
                // Name of the stored procedure that returns the rows for this lookup.
                return "SelectOccurrenceIncidentUserDefinedField3s";
            }
        }

        protected override ROOccurrenceIncidentUserDefinedField3 NewROFromRootObject(OccurrenceIncidentUserDefinedField3 quickAddedObject)
        {
            return ROOccurrenceIncidentUserDefinedField3.NewROOccurrenceIncidentUserDefinedField3(quickAddedObject);
        }
        #endregion //Data Access
    }
}
