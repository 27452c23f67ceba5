using System;
using System.Collections.Generic;

using OblaVo.Utilities;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// The collection class that holds a list of <see cref="ROCurrency"/> objects.
	/// </summary>
	[Serializable]
    public class CurrencyLookupList : BacchusLookupCollectionBase
	{
        #region Constructors and factory methods

		/// <summary>
		/// Private constructor.
		/// </summary>
        private CurrencyLookupList()
		{

		}

        #endregion // Constructors and factory methods

        #region Accessor Methods

        /// <summary>
		/// Indexer accessor for ChildItems collection.
		/// </summary>
		/// <param name="index"></param>
		/// <returns>An <see cref="ROCurrency"/> item</returns>
        public new ROCurrency this[ int index ]
		{
            get { return List[index] as ROCurrency; }
		}

		#endregion

        #region Data Access

		/// <summary>
		/// Factory method. Creates a new, empty <see cref="CurrencyLookupList"/> object.
		/// The objects are read-only.
		/// </summary>
        /// <returns>A reference to the new <see cref="CurrencyLookupList"/> object.</returns>
        public static CurrencyLookupList NewCurrencyLookupList()
        {
            // The empty lookup list is registered to the same "Currency" channel as the editable
            // CurrencyList.
            CurrencyLookupList curr = new CurrencyLookupList();
            curr.RegisterToChannel("Currency");
            return curr;
        }
        /// <summary>
        /// Factory method. Loads a <see cref="CurrencyLookupList"/> object from the database.
        /// The objects are read-only.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="CurrencyLookupList"/> object.</returns>
        public static CurrencyLookupList GetCurrencyLookupList()
        {
            // The parameterless overload uses DefaultCriteria while the filtered one uses
            // DynamicCriteria; a direct cast here throws on a wrong type instead of giving null.
            CurrencyLookupList curr = (CurrencyLookupList)Session2.Instance().GetList(
             new DefaultCriteria(typeof(CurrencyLookupList)));
            curr.RegisterToChannel("Currency");
            return curr;
        } 

		/// <summary>
		/// Factory method. Loads a <see cref="CurrencyLookupList"/> collection, based on given criteria.
		/// The objects are read-only.
		/// </summary>
		/// <param name="condition">A reference to the query condition.</param>
        /// <returns>A reference to the fetched <see cref="CurrencyLookupList"/> object.</returns>
        public static CurrencyLookupList GetCurrencyLookupList(Condition condition)
        {
            CurrencyLookupList curr = Session2.Instance().GetList(
              new DynamicCriteria(condition, typeof(CurrencyLookupList))) as CurrencyLookupList;
            curr.RegisterToChannel("Currency");
            return curr;
        }

        /// <summary>
        /// Gets the select fields required for the SelectAll query
        /// </summary>
        /// <returns></returns>
        protected override FieldCollection GetSelectFields()
        {
            return ROCurrency.GetSelectProperties();
        }

		/// <summary>
		/// Hydrates an object from the current member of the safe datareader.
		/// </summary>
		/// <param name="reader">Safe datareader</param>
		/// <param name="textBased"></param>
		/// <exception cref="DataException">A general error ocurred with populating the business object</exception>
        /// <returns></returns>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
            return ROCurrency.GetROCurrency(reader, textBased);
		}

        /// <summary>
        /// FetchContext
        /// </summary>
        protected override string FetchContext
        {
            get { return "Currency"; }
        }

        /// <summary>
        /// Stored Procedure
        /// </summary>
        protected override string FetchSprocName
        {
            // Name of the stored procedure used for the unfiltered fetch.
            get { return "SelectCurrencies"; }
        }
        /// <summary>
        /// Retrieve new readonly
        /// </summary>
        /// <param name="updatedObject"></param>
        /// <returns></returns>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Only a Currency yields a read-only copy; any other updated object gives null.
            if (updatedObject is Currency)
                return ROCurrency.NewROCurrency(updatedObject as Currency);
            return null;
        }

        /// <summary>
        /// Uses the private constructor directly, so the list is not registered to a channel.
        /// </summary>
        protected override BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            return new CurrencyLookupList();
        }
        #endregion
    }
}
