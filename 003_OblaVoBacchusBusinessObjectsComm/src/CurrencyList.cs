using System;
using System.Collections;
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
	/// The collection class that holds a list of Currency(ies) objects.
    /// <para>See: <see cref="IReferenceItem"/> for more information on links in this library.</para>
    /// </summary>
    [Serializable]
	public class CurrencyList : ManagedListBase
	{
        #region Constructors and factory methods

		/// <summary>
		/// Private constructor.
		/// </summary>
        private CurrencyList()
        {

        }

        #endregion // Constructors and factory methods

        #region Accessor Methods

        /// <summary>
		/// Indexer accessor for ChildItems collection.
		/// </summary>
		/// <param name="index"></param>
		/// <returns>An ChildItem item</returns>
        public new Currency this[ int index ]
		{
            get { return List[index] as Currency; }
		}

		#endregion

        #region Manage object

        /// <summary>
		/// Adds a new Currency item to the collection.
		/// </summary>
		/// <param name="currency">The Currency to add.</param>
        public void Add(Currency currency)
        { 
            base.Add(currency);
        }

		/// <summary> 
		/// Removes a Currency from the collection. 
		/// </summary>
		/// <param name="currency">The Currency to remove.</param>
        public void Remove(Currency currency)
        {
            base.Remove(currency);
        }

		/// <summary>
		/// Determines whether a <see cref="Currency"/> is in the collection.
		/// </summary>
		/// <param name="item">The Currency to search for.</param>
		/// <returns>True if the Currency is a member of the collection.</returns>
        public bool Contains(Currency item)
        {
            return base.Contains(item);
        }
        #endregion // Manage objects

        #region Data Access

        /// <summary>
        /// Creates a new <see cref="CurrencyList"/> Object
        /// The object is read-write.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="CurrencyList"/> object.</returns>
        public static CurrencyList NewCurrencyList()
        {
            // The list is registered to the "Currency" channel both when created empty and when
            // fetched, so every instance handed out is registered.
            CurrencyList curr = new CurrencyList();
            curr.RegisterToChannel("Currency");
            return curr;
        }
        
        /// <summary>
        /// Factory method. Loads a <see cref="CurrencyList"/> object from the database.
        /// The objects are read-write.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="CurrencyList"/> object.</returns>
        public static CurrencyList GetCurrencyList()
        {
            return GetCurrencyList(null);
        }

		/// <summary>
		/// Factory method. Loads a <see cref="CurrencyList"/> object, based on given criteria.
		/// The object is read-write.
		/// </summary>
		/// <param name="searchCondition">A reference to the search dataFilter.</param>
        /// <returns>A reference to the fetched <see cref="CurrencyList"/> object.</returns>
        public static CurrencyList GetCurrencyList(Condition searchCondition)
        {
            // The result is cast with "as", so a session result of another type gives null and the
            // next line throws a NullReferenceException.
            CurrencyList curr = Session2.Instance().GetList(
                new DefaultCriteria(searchCondition, typeof(CurrencyList))) as CurrencyList;
            curr.RegisterToChannel("Currency");
            return curr;
        }

        /// <summary>
        /// Create a new object
        /// </summary>
        /// <returns></returns>
        public override ManagedListItemBase AddNew()
        {
            // Returns a new Currency without adding it to this list; callers add it themselves.
            return Currency.NewCurrency();
        }

        /// <summary>
        /// Gets the select fields required for the SelectAll query
        /// </summary>
        /// <returns>Collection of required properties</returns>
        protected override FieldCollection GetSelectFields()
        {
            return Currency.GetSelectProperties();
        }

        /// <summary>
        /// Hydrates an object from the current item on the safe datareader
        /// </summary>
        /// <param name="reader">Safe datareader</param>
        /// <exception cref="DataException">A general error ocurred with populating the business object</exception>
        /// <returns>A hydrated, read-write persistent object</returns>
        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            // Called once per reader row while the list is filled.
            return Currency.GetCurrency(reader);
        }

        /// <summary>
        /// Create a new readwrite list
        /// </summary>
        /// <returns>New readwrite list</returns>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            // Goes through the factory so the new list is also registered to the "Currency"
            // channel.
            return NewCurrencyList();
        }

        /// <summary>
        /// Fetch context
        /// </summary>
        /// <returns></returns>
        protected override string GetFetchContext()
        {
            // Must match the channel name passed to RegisterToChannel.
            return "Currency";
        }

        /// <summary>
        /// Fetch children
        /// </summary>
        /// <param name="parentItem"></param>
        /// <returns></returns>
        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            // no children
            return GetCurrencyList();
        }

        /// <summary>
        /// Fetch by parentID
        /// </summary>
        /// <param name="parentID"></param>
        /// <returns></returns>
        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // The parent ID is ignored; the full currency list is always returned.
            return GetCurrencyList();
        }

        #endregion
    }
}
