/*
 * Sorted list of ROReportItem entries, loaded through the session in full or by a filter
 * condition. Fetch runs the SelectReports procedure and reads rows by column name, and Add inserts
 * a quick-added ReportItem in FullName order. The indexer and ROReportItemByID see every entry;
 * only foreach through GetEnumerator filters by ListType and DataContext.
 */
using System;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;
using Filters = OblaVo.Filters;
using QueryBuilder = OblaVo.QueryBuilder;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable]
	public class ReportItemLookupList : BacchusLookupCollectionBase
	{
		private ReportType mReportType;
		/// <summary>
		/// -1 means no context filter; ReportEnumerator treats any value of zero or less the same
		/// way.
		/// </summary>
		private	int mDataContext = -1;

		protected ReportItemLookupList()
		{

		}

		public int DataContext
		{
			get
			{
				return mDataContext;
			}
			set
			{
				mDataContext = value;
			}
		}

		public ReportType ListType
		{
			get
			{
				return mReportType;
			}
			set
			{
				mReportType = value;
			}
		}
		public ROReportItem this[int index]
		{
			get
			{
				return List[index] as ROReportItem;
			}
		}

		/// <summary>
		/// Linear scan that returns the first entry with the ID, or null when none matches.
		/// </summary>
		public ROReportItem ROReportItemByID(int ID)
		{
			foreach (ROReportItem report in List)
			{
				if (report.ID==ID)
				{
					return report;
				}
			}
			return null;
		}


		protected override void Add(BacchusBusinessBase quickAddedObject)
		{
			ROReportItem report = ROReportItem.NewROReportItem((ReportItem)quickAddedObject);
			
			// Finds the first entry whose FullName sorts after the new one and inserts before it,
			// or appends when none does. With Alpha and Gamma in the list, Beta gets index 1,
			// while Zeta leaves insertIndex at -1 and is appended. CompareTo is culture-sensitive.
			int insertIndex = -1;
			for (int i=0; i<List.Count; i++)
			{
				ROReportItem temp = List[i] as ROReportItem;
                if (report.FullName.CompareTo(temp.FullName) < 0)
				{
					insertIndex = i;
					break;
				}
			}
			Locked = false;
			List.Insert( insertIndex == -1 ? List.Count : insertIndex, report);
			Locked = true;
		}

		public static ReportItemLookupList NewReportItemLookupList()
		{
			return new ReportItemLookupList();
		}

		public static ReportItemLookupList GetReportItemLookupList()
		{
			return CSLAUtils.Session.Session2.Instance().GetList(new DefaultCriteria(typeof(ReportItemLookupList))) as ReportItemLookupList;
		}
		
		public static ReportItemLookupList GetReportItemLookupList(Filters.Conditions.Condition condition)
		{
			return CSLAUtils.Session.Session2.Instance().GetList(new DynamicCriteria(condition, typeof(ReportItemLookupList))) as ReportItemLookupList;
		}

		#region Data Access

		protected override void Fetch(IDbConnection conn)
		{
			AdoHelper helper = AdoHelper.CreateHelper(Provider);
			using(SafeDataReader datareader = new SafeDataReader(helper.ExecuteReader(conn, FetchSprocName,0)))
			{
				Fetch(datareader, true);
			}
		}

		#endregion

		public IEnumerator GetEnumerator() 
		{
			return new ReportEnumerator(this);
		}
		public override bool IsHierarchical
		{
			get
			{
				return false;
			}
		}
		protected override QueryBuilder.FieldCollection GetSelectFields()
		{
			return ROReportItem.GetSelectProperties();
		}

		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ROReportItem.GetROReportItem(reader, textBased);
		}
	
		protected override string FetchContext
		{
			get
			{
				return "ReportItem";
			}
		}

		protected override string FetchSprocName
		{
			get
			{
				return "SelectReports";
			}
		}

		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			throw new NotImplementedException("Method is not implemented in this class");
		}

		public override ArrayList DisplayableColumns
		{
			get
			{
				ArrayList list = new ArrayList();
				list.Add("FullName");
				return list;
			}
		}
	}

	public class ReportEnumerator : IEnumerator
	{
	
		private ReportItemLookupList list;
		private int position = -1;
	
		public ReportEnumerator(ReportItemLookupList list) 
		{
			this.list=list;
		}
	
		public bool MoveNext() 
		{
			// The filter values are read again on every MoveNext call, so changing ListType or
			// DataContext mid-iteration affects the entries that follow.
			ReportType listType = list.ListType;
			int dataContext = list.DataContext;
			position++;
			ROReportItem report;
			while(position<list.Count)
			{
				report = list[position];
				// A report passes when the list type is All or shares a flag bit with it, and when
				// the context filter is off or matches. With ListType List and DataContext 2, a
				// Base | List report in context 2 is returned, while one in context 3 is skipped.
				if (listType == Common.ReportType.All || (report.ReportType & listType) != 0)
				{
					if (dataContext <= 0 || report.DataContext == dataContext)
						return true;
				}
				position++;
			}
			return false;
		}
	
		public void Reset()
		{ 
			position = -1; 
		}
	
		public object Current 
		{
			get 
			{
				// Once MoveNext has returned false, position equals Count and Current returns
				// null.
				if (position < list.Count)
					return list[position];
				else
					return null;
			}
		}
	}
}
