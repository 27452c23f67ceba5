/*
 * Holds the shared fields and data access for template classification links, plus the list type
 * that owns them. A link is always read by column name. The row gives the item ID as the object
 * ID, the template ID as the parent ID, and three display strings. On save, the link's parameters
 * are identified by the item ID and template ID pair. The list adds new links from an item or an
 * ID, skips duplicates, builds its children from a reader, and exposes the links removed since the
 * last save.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Csla.Data;
using Velnozo.SQL.Bacchus;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Classification;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents
{
	/// <summary>
	/// Child Object of StandardEventTemplateClassificationsCollection
	/// </summary>
	[Serializable]
	public abstract class StandardEventTemplateClassificationBase<T> : BacchusBusinessBase<T> where T : StandardEventTemplateClassificationBase<T>
	{
		protected StandardEventTemplateClassificationBase()
		{
		}

		/// <summary>
		/// These values are display copies of the classification item, filled by a fetch, by the
		/// `ClassificationItem` constructor, or by `CopyValuesFrom`.
		/// </summary>
		protected string mClassificationItemName = String.Empty;
		protected string mClassificationItemCode = String.Empty;
		protected string mClassificationItemListName = String.Empty;

		[Visibility(VisibilityTargets.Reporting)]
		[SystemKeyField("ClassificationItemID")]
		public virtual string ClassificationItemName
		{	
			get { return mClassificationItemName; }
		}

		[Visibility(VisibilityTargets.Reporting)]
		[SystemKeyField("ClassificationItemID")]
		public virtual string ClassificationItemCode
		{	
			get { return mClassificationItemCode; }
		}
		
		[Visibility(VisibilityTargets.Reporting)]
		[SystemKeyField("ClassificationItemID")]
		public virtual string ClassificationItemListName
		{
			get { return mClassificationItemListName; }
		}

		#region Data Access

       /// <summary>
       /// The `textBased` argument is ignored: columns are always read by name and `base.Fetch`
       /// always gets true. Child collections are reset after the base fetch.
       /// </summary>
       protected override void Fetch(SafeDataReader reader, bool textBased)
       {
          FetchViaColumnNames(reader);
          base.Fetch(reader, true);
          ResetChildCollections();
       }

		protected virtual void FetchViaColumnNames(SafeDataReader reader)
		{
			// The ID is the classification item's ID, not a separate link key. Together with the
			// parent ID it identifies the row.
			SetID(reader.GetInt32("ClassificationItemID"));
			SetParentID(reader.GetInt32("StandardEventTemplateID"));
			mClassificationItemName = reader.GetString("ClassificationItemName");
			mClassificationItemCode = reader.GetString("ClassificationItemCode");
			mClassificationItemListName = reader.GetString("ClassificationItemListName");
		}

		protected override void ReFetch()
		{
		}

        #region DoUpdate

        /// <summary>
        /// Insert is left entirely to the base class. For Delete, the two IDs are the only
        /// parameters. Any other update type gets an empty collection.
        /// </summary>
        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Insert)
                return base.GetParametersCollection(updateType);

            Collection<IDataParameter> paramCollection = new Collection<IDataParameter>();


            if (updateType == BusinessBaseUpdateType.Delete)
            {
                paramCollection.Add(ConnectionFactory.GetParameter("ClassificationItemID", ID, -1, "Sql"));
                paramCollection.Add(ConnectionFactory.GetParameter("StandardEventTemplateID", ParentID, -1, "Sql"));
            }
            return paramCollection;
        }

		/// <summary>
		/// Only the three display strings are copied. The IDs stay unchanged, and a null
		/// `refreshed` changes nothing.
		/// </summary>
		protected override void CopyValuesFrom(T refreshed)
		{
			if (refreshed != null)
			{
				mClassificationItemName = refreshed.ClassificationItemName;
				mClassificationItemCode = refreshed.ClassificationItemCode;
				mClassificationItemListName = refreshed.ClassificationItemListName;
			}
		}

		#endregion DoUpdate

		#endregion Data Access
	} // StandardEventTemplateClassificationBase

	/// <summary>
	/// The `RegisterNotify` attribute matches the one on the template's `mClassifications` field.
	/// The constructor calls `RegisterAndSubscribe`, so every instance, new or fetched, goes
	/// through it.
	/// </summary>
	[Serializable]
	[RegisterNotify("___ALL_EVENTS___")]
	public class StandardEventTemplateClassificationsCollection
		: BacchusBusinessListBase<StandardEventTemplateClassificationsCollection, StandardEventTemplateClassification>
	{
		private StandardEventTemplateClassificationsCollection()
		{
			RegisterAndSubscribe();
		}

		/// <summary>
		/// Both `AddNew` overloads create the child and then go through the duplicate-checking
		/// `Add` below, and return the created object either way.
		/// </summary>
		public StandardEventTemplateClassification AddNewStandardEventTemplateClassification(ClassificationItem classificationItem)
		{
			StandardEventTemplateClassification objStandardEventTemplateClassification =
  StandardEventTemplateClassification.NewStandardEventTemplateClassification(classificationItem);
			Add(objStandardEventTemplateClassification);
			return objStandardEventTemplateClassification;
		}

        public StandardEventTemplateClassification AddNewStandardEventTemplateClassification(int classificationItemID)
        {
            StandardEventTemplateClassification objStandardEventTemplateClassification =
                StandardEventTemplateClassification.NewStandardEventTemplateClassification(classificationItemID);
            Add(objStandardEventTemplateClassification);
            return objStandardEventTemplateClassification;
        }

		/// <summary>
		/// Starts from an empty, registered list and fills it from the reader's current result set.
		/// </summary>
		internal static StandardEventTemplateClassificationsCollection GetStandardEventTemplateClassificationsCollection(
			SafeDataReader reader)
		{
			StandardEventTemplateClassificationsCollection coll =
				NewStandardEventTemplateClassificationsCollection();
			coll.Fetch(reader);
			return coll;
		}

		internal static StandardEventTemplateClassificationsCollection NewStandardEventTemplateClassificationsCollection()
		{
			return new StandardEventTemplateClassificationsCollection();
		}

        /// <summary>
        /// Each child is built from the current row by column name.
        /// </summary>
        protected override StandardEventTemplateClassification PopulateChildObject(SafeDataReader reader)
		{
			return StandardEventTemplateClassification.GetStandardEventTemplateClassification(reader);
		}

		/// <summary>
		/// Returns the CSLA list of children removed from this collection and not yet saved.
		/// </summary>
		internal List<StandardEventTemplateClassification> GetDeletedClassifications()
		{
			return DeletedList;
		}

        /// <summary>
        /// The `new` keyword only hides the base `Add`. Calls made through a base-typed reference
        /// skip the `Contains` check. An item the list already contains is ignored, so adding it
        /// twice leaves one entry.
        /// </summary>
        public new void Add(StandardEventTemplateClassification classifier)
        {
            if (!this.Contains(classifier))
            {
                base.Add(classifier);
            }
        }
	} // StandardEventTemplateClassificationsCollection
}
