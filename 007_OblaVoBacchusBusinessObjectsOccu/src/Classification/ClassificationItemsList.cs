/*
 * Holds a list of classification items that is loaded in one of two ways: by a search condition,
 * optionally narrowed to one list type, or by a keyword search run as a stored procedure. The
 * static factories wrap each request in one of two private criteria classes and pass it to the
 * session, and DataPortal_Fetch picks its branch by the criteria's runtime type. Each branch
 * stores the list type ID and the report-types flag in fields before reading rows. Those fields
 * are read later by PopulateObject, the notification filter and the tree-node child fetches. The
 * child fetches build fresh lists, restricted by parent ID, that keep this list's type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using Csla;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Observer;
using System.Transactions;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Classification
{
	/// <summary>
	/// ClassificationItemsList is a list of ClassificationItem objects. 
	/// </summary>
	[Serializable()]
	[Subscribe("ClassificationItem")]
	[Register("___ALL_EVENTS___")]
	public class ClassificationItemsList : ManagedListBase<ClassificationItemsList, ClassificationItem>
	{
		#region Event Handling

		/// <summary>
		/// Only items of the list type this list was fetched for, or of any type when it was
		/// fetched with -1, pass on to the base handler; other notifications are dropped here.
		/// </summary>
		protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
		{
			// The `as` cast yields null for any value that is not a ClassificationItem, including
			// a null value, so those notifications stop here.
			ClassificationItem classificationItem = e.Value as ClassificationItem;

			if (classificationItem == null)
				return;

			// Example: a list fetched for type 3 drops a notification about a type 5 item, while a
			// list fetched with -1 passes both on.
			if (mListTypeID != -1 && classificationItem.ListTypeID != mListTypeID)
				return;
			
			base.OnChannelNotification(sender, channelName, e);
		} 
		#endregion

		#region Class Data

		/// <summary>
		/// A value of -1 means no list-type filter, both in the SQL and in notifications. Only
		/// DataPortal_Fetch assigns it, so a list made by NewClassificationItemsList keeps 0 and
		/// then admits only items of type 0.
		/// </summary>
		int mListTypeID;
		/// <summary>
		/// Handed to every ClassificationItem built in PopulateObject. The keyword branch always
		/// resets it to false.
		/// </summary>
		bool mFetchReportTypes;

		#endregion

		#region Constructors

		/// <summary>
		/// The constructor is private, so outside code must use the static factory methods.
		/// </summary>
		private ClassificationItemsList() : base()
		{
			//Register TypedPropertyChangedHandler to recieve notification of property changes
			RegisterAndSubscribe();
		}

		#endregion

		#region Factory Methods

		public int ListTypeID
		{
			get { return mListTypeID; }
		}
		
		public static ClassificationItemsList NewClassificationItemsList()
		{
			return new ClassificationItemsList();	
		}
 
		public static ClassificationItemsList GetClassificationItemsList(int listTypeID)
		{
			// This overload has no extra condition and never fetches report types. With -1 it
			// therefore asks for every item with a null condition.
			return ClassificationItemsList.GetClassificationItemsList(null, listTypeID, false);
		}

		public static ClassificationItemsList GetClassificationItemsList(Condition searchCondition, int listTypeID, bool fetchReportTypes)
		{
			// The criteria class chosen here decides which branch of DataPortal_Fetch runs.
			return (ClassificationItemsList)Session.Instance().GetList(new ListCriteria(searchCondition, listTypeID, fetchReportTypes));
		}

		public static ClassificationItemsList GetClassificationItemsList(string keyword , int listTypeID, int occurrenceTypeID)
		{
			return (ClassificationItemsList)Session.Instance().GetList(new KeywordSearchCriteria(keyword, listTypeID, occurrenceTypeID));
		}

		#endregion

		#region Data Access
		protected override void DataPortal_Fetch(object criteria)
		{
			// The branch is chosen by the runtime criteria type. Anything other than the two
			// nested classes falls through to the base fetch.
			if (criteria is ClassificationItemsList.ListCriteria)
			{
				ListCriteria listCriteria = (ListCriteria)criteria;
				
				//set fields from the critera object
				mListTypeID = listCriteria.ListTypeID;
				mFetchReportTypes = listCriteria.FetchReportTypes;

				Condition condition = null;

				// Example: list type 4 with condition C becomes C AND
				// ClassificationItem.ListTypeID = 4. With -1, the caller's condition is used
				// alone.
				if (mListTypeID != -1)
				{
					condition = new Conjunction(
						listCriteria.SearchCondition, 
						new SimpleCondition("ClassificationItem.ListTypeID", Operator.Equal, listCriteria.ListTypeID));
				}
				else
				{
					condition = listCriteria.SearchCondition;
				}

				// The SQL is built from the "ClassificationItem" context, the combined condition
				// and the item select fields, so the rows match what PopulateObject reads.
				string sql = SQLBuilder.BuildSql(GetFetchContext(), condition, GetSelectFields());

				// The using block disposes the reader once Fetch returns, even if Fetch throws.
				using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(CommandType.Text, sql, ConnectionID)))
				{
					Fetch(reader);
				}
			}
			else if (criteria is ClassificationItemsList.KeywordSearchCriteria)
			{
				KeywordSearchCriteria keywordSearchCriteria = (KeywordSearchCriteria)criteria;
				
				// Keyword results never carry report types, whatever flag a previous fetch used.
				mFetchReportTypes = false;
				mListTypeID = keywordSearchCriteria.ListTypeID;

				Collection<IDataParameter> parameterCollection = new Collection<IDataParameter>();
				// The three stored-procedure parameters come from the criteria. Their third
				// arguments match the criteria defaults of -1 and string.Empty.
				parameterCollection.Add(ConnectionFactory.GetParameter("ListTypeID", mListTypeID, -1));
				parameterCollection.Add(ConnectionFactory.GetParameter("OccurrenceTypeID", keywordSearchCriteria.OccurrenceTypeID, -1));
				parameterCollection.Add(ConnectionFactory.GetParameter("KeywordText", keywordSearchCriteria.KeywordText, string.Empty));

				using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader("SelectClassificationItemsByKeyword", parameterCollection, ConnectionID)))
				{
					Fetch(reader);
				}
			}
			else
			{
				// The base class handles any other criteria. In that case this method leaves
				// mListTypeID and mFetchReportTypes untouched.
				base.DataPortal_Fetch(criteria);
			}
		}

		#region Parameter Objects

		/// <summary>
		/// Carries the search condition to the base criteria and adds the list type and
		/// report-types flag. The constructor always overwrites the -1 default.
		/// </summary>
		[Serializable()]
		class ListCriteria : DefaultCriteria
		{
			bool mFetchReportTypes;
			int mListTypeID = -1;

			public ListCriteria(Condition condition, int listTypeID, bool fetchReportTypes)
				: base(condition, typeof(ClassificationItemsList))
			{
				mListTypeID = listTypeID;
				mFetchReportTypes = fetchReportTypes;
			}

			public int ListTypeID
			{
				get { return mListTypeID; }
			}

			public bool FetchReportTypes
			{
				get { return mFetchReportTypes; }
			}
		}

		/// <summary>
		/// Passes a null condition to the base, because the stored procedure does the filtering
		/// from the keyword, list type and occurrence type.
		/// </summary>
		[Serializable()]
		class KeywordSearchCriteria : DefaultCriteria
		{
			int mListTypeID = -1;
			int mOccurrenceTypeID = -1;
			string mKeywordText = string.Empty;

			public KeywordSearchCriteria(string keywordText, int listTypeID, int occurrenceTypeID)
				: base(null, typeof(ClassificationItemsList))
			{
				mKeywordText = keywordText;
				mListTypeID = listTypeID;
				mOccurrenceTypeID = occurrenceTypeID;
			}

			public int ListTypeID
			{
				get { return mListTypeID; }
			}

			public int OccurrenceTypeID
			{
				get { return mOccurrenceTypeID; }
			}

			public string KeywordText
			{
				get { return mKeywordText; }
			}
		}

		#endregion

		#endregion

		#region Methods

		/// <summary>
		/// Only creates the item with the given list ID and flag. Nothing is inserted into this
		/// list here.
		/// </summary>
		public ClassificationItem AddNewClassificationItem(int listID, bool codifiedList)
		{
			return ClassificationItem.NewClassificationItem(listID, codifiedList);
		}

		public override ClassificationItem AddNewItem()
		{
			return ClassificationItem.NewClassificationItem();
		}

		#endregion

		#region AutoGenerated
		protected override FieldCollection GetSelectFields()
		{
			return ClassificationItem.GetSelectProperties();
		}

		protected override ClassificationItem PopulateObject(SafeDataReader reader)
		{
			// Called for each row read. It reuses the report-types flag recorded during the
			// current fetch.
			return ClassificationItem.GetClassificationItem(reader, mFetchReportTypes);
		}

		protected override ClassificationItemsList GetNewList()
		{
			return ClassificationItemsList.NewClassificationItemsList();
		}

		/// <summary>
		/// This context name is the same prefix as in the "ClassificationItem.ListTypeID" condition
		/// path built in DataPortal_Fetch.
		/// </summary>
		protected override string GetFetchContext()
		{
			return "ClassificationItem";
		}
		#endregion

		#region Tree Node Fetch

		/// <summary>
		/// Children of a tree node are the items whose parent-ID path equals the node's ID. They
		/// stay in this list's type and are fetched without report types.
		/// </summary>
		protected override IList<ClassificationItem> DoFetchChildren(IReferenceItem parentItem)
		{
			return GetClassificationItemsList(
				new SimpleCondition(GetParentIDPath(), "=", parentItem.ID), ListTypeID, false);
		}

		/// <summary>
		/// A parentID of -1 selects root items through an IS NULL test on the parent path. Example:
		/// 12 selects items whose parent is 12.
		/// </summary>
		protected override ClassificationItemsList DoFetchChildren(int parentID)
		{
			if (parentID == -1)
				return GetClassificationItemsList(
					new SimpleCondition(GetParentIDPath(), Operator.IsNull), ListTypeID, false);
			else
				return GetClassificationItemsList(
					new SimpleCondition(GetParentIDPath(), "=", parentID), ListTypeID, false);
		}
		#endregion
	}
}
