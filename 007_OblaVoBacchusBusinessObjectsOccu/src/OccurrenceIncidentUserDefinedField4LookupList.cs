/*
 * Supplies a read-only lookup list of OccurrenceIncidentUserDefinedField4 entries through
 * BacchusLookupListBase. Loads go through Session.Instance().GetList, using DefaultCriteria for
 * the full list and DynamicCriteria when a filter condition is given. The inherited fetch relies
 * on the overrides here for the field list, the stored procedure name, the fetch context and the
 * conversion from reader row to item.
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
    [ActiveObjects.Subscribe("OccurrenceIncidentUserDefinedField4")]
    public class OccurrenceIncidentUserDefinedField4LookupList : BacchusLookupListBase<OccurrenceIncidentUserDefinedField4LookupList, ROOccurrenceIncidentUserDefinedField4, OccurrenceIncidentUserDefinedField4>
	{
		#region	Factory Methods

        /// <summary>
        /// Registration happens in the constructor, so every instance made here, including the
        /// unfetched one from the first factory, has run RegisterAndSubscribe.
        /// </summary>
        private OccurrenceIncidentUserDefinedField4LookupList()
        {
            RegisterAndSubscribe();
        }

		/// <summary>
		/// Factory method. Creates a new <see cref="OccurrenceIncidentUserDefinedField4LookupList" /> collection.
		/// </summary>
		/// <returns>A new <see cref="OccurrenceIncidentUserDefinedField4LookupList" /> collection.</returns>
		public static OccurrenceIncidentUserDefinedField4LookupList NewOccurrenceIncidentUserDefinedField4LookupList()
		{
			return new OccurrenceIncidentUserDefinedField4LookupList();
		}

		/// <summary>
		/// Factory method. Loads a <see cref="OccurrenceIncidentUserDefinedField4LookupList" /> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="OccurrenceIncidentUserDefinedField4LookupList" /> collection.</returns>
		public static OccurrenceIncidentUserDefinedField4LookupList GetOccurrenceIncidentUserDefinedField4LookupList()
		{
            return (OccurrenceIncidentUserDefinedField4LookupList)Session.Instance().GetList(new DefaultCriteria(typeof(OccurrenceIncidentUserDefinedField4LookupList)));
		}

		/// <summary>
		/// Factory method. Loads a <see cref="OccurrenceIncidentUserDefinedField4LookupList" /> collection.
		/// </summary>
		/// <param name="condition">Dynamic search criteria used to filter a collection.</param>
		/// <returns>A reference to the fetched <see cref="OccurrenceIncidentUserDefinedField4LookupList" /> collection.</returns>
		public static OccurrenceIncidentUserDefinedField4LookupList GetOccurrenceIncidentUserDefinedField4LookupList(Filters.Conditions.Condition condition)
		{
            // Unlike the editable list, which puts its filter in DefaultCriteria, this lookup
            // wraps the condition in DynamicCriteria.
            return (OccurrenceIncidentUserDefinedField4LookupList)Session.Instance().GetList(new DynamicCriteria(condition, typeof(OccurrenceIncidentUserDefinedField4LookupList)));
		}

		#endregion //Factory Methods

        #region Data Access

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROOccurrenceIncidentUserDefinedField4.GetSelectProperties();
        }

        /// <summary>
        /// Each row becomes a read-only item, and textBased is forwarded unchanged to its reader
        /// factory.
        /// </summary>
        protected override ROOccurrenceIncidentUserDefinedField4 PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROOccurrenceIncidentUserDefinedField4.GetROOccurrenceIncidentUserDefinedField4(reader, textBased);
        }

        protected override string FetchContext
        {
            get
            {
                // This text is kept equal to the Subscribe attribute text and to the name of the
                // editable item type.
                return "OccurrenceIncidentUserDefinedField4";
            }
        }

        protected override string FetchSprocName
        {
            get
            {
                // Name of the stored procedure that returns the rows for this lookup.
                return "SelectOccurrenceIncidentUserDefinedField4s";
            }
        }

        /// <summary>
        /// Converts an editable OccurrenceIncidentUserDefinedField4 into the read-only entry type
        /// this list holds.
        /// </summary>
        protected override ROOccurrenceIncidentUserDefinedField4 NewROFromRootObject(OccurrenceIncidentUserDefinedField4 quickAddedObject)
        {
            return ROOccurrenceIncidentUserDefinedField4.NewROOccurrenceIncidentUserDefinedField4(quickAddedObject);
        }
        #endregion //Data Access
    }
}
