/*
 * Defines an editable assessment-body item, an editable list of those items and a read-only lookup
 * list, all loaded through the Session2 session object. A new item takes its ID from
 * Session2.NewID. A saved item is loaded either by ID through Session2.GetObject or from a data
 * reader row while a list is filled. Every list factory gets its list from Session2.GetList with a
 * criteria object, then registers it on the "AssessmentBody" channel. The two list classes hand
 * their base classes hooks for query columns, turning reader rows into objects, creating empty
 * lists, the fetch context and fetching children by parent.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using CSLA;
using CSLA.Data;
using System.Collections.Generic;
using OblaVo.Filters.Conditions;


namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	[System.Serializable]
	public class AssessmentBody : ManagedListItemBase
	{
		#region "Private Data"
		#endregion

		#region Factory Methods

		/// <summary>
		/// The private constructors force callers through the factories; this one is used for rows
		/// read from a reader, where Fetch supplies the state.
		/// </summary>
		private AssessmentBody()
			: base(true) { /* require use of factory method */ }

		private AssessmentBody(int ID)
			: base(ID, true) { /* require use of factory method */ }

		/// <summary>
		/// A fresh item gets the next ID from Session2.NewID, not one from a database row.
		/// </summary>
		public static AssessmentBody NewAssessmentBody()
		{
			return new AssessmentBody(OblaVo.CSLAUtils.Session.Session2.NewID);
		}

		public static AssessmentBody GetAssessmentBody(int ID)
		{
			// Loading by ID goes through the session with DefaultCriteria; if the returned object
			// is not an AssessmentBody, the as-cast yields null.
			return OblaVo.CSLAUtils.Session.Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(AssessmentBody))) as AssessmentBody;
		}

		/// <summary>
		/// Fetch is called with false here, whereas the lookup list's read-only items pass the
		/// caller's textBased flag on unchanged.
		/// </summary>
		internal static AssessmentBody GetAssessmentBody(SafeDataReader reader)
		{
			AssessmentBody aAssessmentBody = new AssessmentBody();
			aAssessmentBody.Fetch(reader, false);
			return aAssessmentBody;
		}

		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			// typeof(AssessmentBody).Name evaluates to "AssessmentBody", the same literal
			// ROAssessmentBody passes, so both classes select columns for the same name with the
			// same true flag.
			return GetSelectProperties(typeof(AssessmentBody).Name, true);
		}

		#endregion

		#region "Protected Properties"
		/// <summary>
		/// Ties this item to the AssessmentAgency securable type, not a type named after assessment
		/// bodies.
		/// </summary>
		protected override SecurableObjectType ObjectType
		{
			get
			{
				return OblaVo.Bacchus.Security.Common.SecurableObjectType.AssessmentAgency;
			}
		}

		protected override CommonTypes.ModuleKey Module
		{
			get { return CommonTypes.ModuleKey.CompanyProperties; }
		}

		#endregion
	}

	[Serializable()]
	public class AssessmentBodyList : ManagedListBase
	{
		#region "Properties"

		/// <summary>
		/// The indexer casts with as, so an element that is not an AssessmentBody reads as null.
		/// </summary>
		public AssessmentBody this[int index]
		{
			get { return this.List[index] as AssessmentBody; }
		}
		#endregion


		#region "Factory Methods"

		private AssessmentBodyList()
		{
		}

		public void Add(AssessmentBody assessmentBody)
		{
			base.Add(assessmentBody);
		}

		public void Remove(AssessmentBody assessmentBody)
		{
			base.Remove(assessmentBody);
		}

		public bool Contains(AssessmentBody item)
		{
			return base.Contains(item);
		}

		/// <summary>
		/// An empty list is registered on the same channel as fetched lists.
		/// </summary>
		public static AssessmentBodyList NewAssessmentBodyList()
		{
			AssessmentBodyList aAssessmentBodyList = new AssessmentBodyList();
			aAssessmentBodyList.RegisterToChannel("AssessmentBody");
			return aAssessmentBodyList;
		}

		public static AssessmentBodyList GetAssessmentBodyList()
		{
			// Passing null means no search condition is supplied to DefaultCriteria.
			return GetAssessmentBodyList(null);
		}

		public static AssessmentBodyList GetAssessmentBodyList(Condition searchCondition)
		{
			AssessmentBodyList aAssessmentBodyList = OblaVo.CSLAUtils.Session.Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(AssessmentBodyList))) as AssessmentBodyList;
			aAssessmentBodyList.RegisterToChannel("AssessmentBody");
			return aAssessmentBodyList;
		}

		/// <summary>
		/// Returns a new item with a session-issued ID; this method does not itself put the item
		/// into the list.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
			return AssessmentBody.NewAssessmentBody();
		}

		protected override QueryBuilder.FieldCollection GetSelectFields()
		{
			return AssessmentBody.GetSelectProperties();
		}

		/// <summary>
		/// The base class calls this once per reader row to turn the row into an item.
		/// </summary>
		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return AssessmentBody.GetAssessmentBody(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return AssessmentBodyList.NewAssessmentBodyList();
		}

		protected override string GetFetchContext()
		{
			return "AssessmentBody";
		}

		/// <summary>
		/// Filters on the parent path equal to parentItem.ID as given; unlike the int overload,
		/// there is no -1 case here.
		/// </summary>
		protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
		{
			return AssessmentBodyList.GetAssessmentBodyList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
		}

		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			// -1 stands for "no parent" and becomes an IS NULL test on the parent path, so
			// top-level items are returned. For example, parentID 7 gives parent path = 7, and
			// parentID -1 gives parent path IS NULL.
			if (parentID == -1)
			{
				return GetAssessmentBodyList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
			}
			return GetAssessmentBodyList(new SimpleCondition(GetParentIDPath(), "=", parentID));
		}

		#endregion
	}

	/// <summary>
	/// Read-only lookup counterpart of AssessmentBodyList, holding ROAssessmentBody items.
	/// </summary>
	[Serializable()]
	public class AssessmentBodyLookupList : BacchusLookupCollectionBase
	{

		#region "Properties"
		#region "inherited properties"
		#endregion

		public ROAssessmentBody this[int index]
		{
			get { return this.List[index] as ROAssessmentBody; }
		}

		#endregion

		#region "Factory Methods"

		private AssessmentBodyLookupList()
		{ /* require use of factory method */ }
		public static AssessmentBodyLookupList NewAssessmentBodyLookupList()
		{
			AssessmentBodyLookupList aAssessmentBodyLookupList = new AssessmentBodyLookupList();
			aAssessmentBodyLookupList.RegisterToChannel("AssessmentBody");
			return aAssessmentBodyLookupList;
		}

		public static AssessmentBodyLookupList GetAssessmentBodyLookupList()
		{
			// With no condition, DefaultCriteria carries only the list type.
			AssessmentBodyLookupList aAssessmentBodyLookupList = OblaVo.CSLAUtils.Session.Session2.Instance().GetList(new DefaultCriteria(typeof(AssessmentBodyLookupList))) as AssessmentBodyLookupList;
			aAssessmentBodyLookupList.RegisterToChannel("AssessmentBody");
			return aAssessmentBodyLookupList;
		}

		public static AssessmentBodyLookupList GetAssessmentBodyLookupList(OblaVo.Filters.Conditions.Condition condition)
		{
			// A supplied condition goes into DynamicCriteria rather than DefaultCriteria.
			AssessmentBodyLookupList aAssessmentBodyLookupList = OblaVo.CSLAUtils.Session.Session2.Instance().GetList(new DynamicCriteria(condition, typeof(AssessmentBodyLookupList))) as AssessmentBodyLookupList;
			aAssessmentBodyLookupList.RegisterToChannel("AssessmentBody");
			return aAssessmentBodyLookupList;
		}

		protected override QueryBuilder.FieldCollection GetSelectFields()
		{
			return ROAssessmentBody.GetSelectProperties();
		}

		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			// textBased is forwarded to ROAssessmentBody, which passes it to Fetch.
			return ROAssessmentBody.GetROAssessmentBody(reader, textBased);
		}

		#endregion

		#region "Protected Properties"
		protected override string FetchContext
		{
			get { return "AssessmentBody"; }
		}

		protected override string FetchSprocName
		{
			get { return "SelectAssessmentBodies"; }
		}

		/// <summary>
		/// Builds a read-only copy of an updated AssessmentBody so the lookup list can reflect it;
		/// any other object type yields null.
		/// </summary>
		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			if (updatedObject is AssessmentBody)
			{
				return ROAssessmentBody.NewROAssessmentBody((updatedObject as AssessmentBody));
			}
			return null;
		}
		#endregion
	}
}
