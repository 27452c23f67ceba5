/*
 * Represents one link between a standard event template and a classification item, kept as a child
 * in the template's classification list. The object's ID is the classification item's ID, and the
 * parent ID is the template's ID. It can be built from a full `ClassificationItem`, from a bare
 * item ID, or from a reader row. It also supplies the item's code, name and list name for display
 * and for `IClassificationItem`.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using Csla.Data;
using Csla.Validation;
using Velnozo.SQL.Bacchus;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Classification;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents
{
	[Serializable()]
	public class StandardEventTemplateClassification
		: StandardEventTemplateClassificationBase<StandardEventTemplateClassification>, IClassificationItem
	{
		/// <summary>
		/// Every constructor chains here, so each instance is marked as a child object.
		/// </summary>
		protected StandardEventTemplateClassification()
		{
			MarkAsChild();
		}

		/// <summary>
		/// Only the ID is set here, so `FullName`, `Code`, `ListName` and `FriendlyName` stay empty
		/// until the object is fetched.
		/// </summary>
		private StandardEventTemplateClassification(int classificationItemID) : this()
		{
			SetID(classificationItemID);
		}

		/// <summary>
		/// Copies the item's `Code`, `FullName` and `ListName` so the new link can be shown before
		/// it is saved.
		/// </summary>
		private StandardEventTemplateClassification(ClassificationItem classificationItem) : this()
		{
			SetID(classificationItem.ID);
			this.mClassificationItemCode = classificationItem.Code;
			this.mClassificationItemName = classificationItem.FullName;
			this.mClassificationItemListName = classificationItem.ListName;
		}

		#region IClassificationItem Members

		public int ItemID
		{
			get { return ID; }
		}

		public string ListName
		{
			get { return mClassificationItemListName; }
		}

		#endregion

		internal static StandardEventTemplateClassification GetStandardEventTemplateClassification(
			SafeDataReader reader)
		{
			StandardEventTemplateClassification obj = new StandardEventTemplateClassification();
			obj.Fetch(reader, true);
			return obj;
		}

		public string Path
		{
			// Returns the stored full name with its last path segment removed by `PathUtilities`.
			get { return OblaVo.Utilities.PathUtilities.GetPathMinusLeaf(mClassificationItemName); }
		}

		public virtual string FullName
		{
			get { return mClassificationItemName; }
		}

		public virtual string Code
		{
			get { return mClassificationItemCode; }
		}

		public override string FriendlyName
		{
			get
			{
				// Builds the code followed by one space, then the leaf of the full name. With an
				// empty or null code, only the leaf is returned, with no leading space.
				return String.Format(
					"{0}{1}",
					String.IsNullOrEmpty(mClassificationItemCode)
						? String.Empty
						: String.Format("{0} ", mClassificationItemCode),
					OblaVo.Utilities.PathUtilities.GetPathLeaf(mClassificationItemName));
				}
		}

		internal static StandardEventTemplateClassification NewStandardEventTemplateClassification(
			ClassificationItem classificationItem)
		{
			return new StandardEventTemplateClassification(classificationItem);
		}

		internal static StandardEventTemplateClassification NewStandardEventTemplateClassification(int classificationItemID)
		{
			return new StandardEventTemplateClassification(classificationItemID);
		}

		protected override StandardEventTemplateClassification GetServerObject(
			IBacchusGenericBusinessBase parentServerObject)
		{
			// The cast assumes the parent is a `StandardEventTemplate`. The matching child is
			// found by this link's ID, which is the classification item ID. A null parent gives
			// null.
			if (parentServerObject != null)
			{
				return ((StandardEventTemplate) parentServerObject).Classifications.ItemByID(ID);
			}
			return null;
		}

		protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// An insert sends the pair of item ID and template ID. Every other update type goes to
			// the base class, which gives the same pair for Delete and an empty list otherwise.
			if (updateType == BusinessBaseUpdateType.Insert)
			{
				Collection<IDataParameter> paramCollection = new Collection<IDataParameter>();

				paramCollection.Add(ConnectionFactory.GetParameter("ClassificationItemID", ID, -1, "Sql"));
				paramCollection.Add(ConnectionFactory.GetParameter("StandardEventTemplateID", ParentID, -1, "Sql"));

				return paramCollection;

			}
			
			return base.GetParametersCollection(updateType);
		}

		#region DeleteProcedureName

		protected override string DeleteSProcName
		{
			get { return "DeleteStandardEventTemplateClassificationByStandardEventTemplateIDAndClassificationItemID"; }
		}

		#endregion DeleteProcedureName
	}
}
