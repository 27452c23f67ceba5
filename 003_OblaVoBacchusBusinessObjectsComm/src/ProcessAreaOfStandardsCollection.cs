/*
 * Holds the area-of-standard links of one process and loads them from the database.
 * GetProcessAreaOfStandardsCollection asks the Session2 singleton for a list keyed by the parent
 * process ID; DataPortal_Fetch then takes that ID from the criteria, and Fetch turns each returned
 * row into a child. The Add and AddNew methods refuse items that Contains already finds, and
 * lookups by ID walk the list in order and return the first match.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;
using System.Data;
using OblaVo.CSLAUtils.Session;
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class ProcessAreaOfStandardsCollection : BacchusBusinessCollectionBase
	{
		/// <summary>
		/// The as cast yields null when the item at that index is not a ProcessAreaOfStandard.
		/// </summary>
		public ProcessAreaOfStandard this[int index] { get { return List[index] as ProcessAreaOfStandard; } }

		public ProcessAreaOfStandard ProcessAreaOfStandardtByID(int ID)
		{
			foreach(ProcessAreaOfStandard item in List)
			{
				if(item.ID.Equals(ID)) return item;
			}
			return null;
		}	

		#region Public Methods

		public void Add(ProcessAreaOfStandard item)
		{ 
			// Duplicates are judged by each item's Equals, so an item equal to one already held is
			// dropped without notice.
			if(!Contains(item)) List.Add(item); 
		}
		public ProcessAreaOfStandard AddNewProcessAreaOfStandard()
		{
			ProcessAreaOfStandard child = ProcessAreaOfStandard.NewProcessAreaOfStandard();
			Add(child);
			return child;
		}
		public ProcessAreaOfStandard AddNewProcessAreaOfStandard(int areaOfStandardID)
		{
			ProcessAreaOfStandard child = ProcessAreaOfStandard.NewProcessAreaOfStandard(areaOfStandardID);
			Add(child);
			return child;
		}
		public ProcessAreaOfStandard AddNewProcessAreaOfStandard(int areaOfStandardID, string description)
		{
			ProcessAreaOfStandard child = ProcessAreaOfStandard.NewProcessAreaOfStandard(areaOfStandardID, description);
			Add(child);
			return child;
		}

		public void Remove(ProcessAreaOfStandard item)
		{ 
			if(Contains(item)) List.Remove(item); 
		}
		/// <summary>
		/// Removes only the first item with this ID; returning at once keeps the loop from
		/// continuing over a list it has just changed.
		/// </summary>
		public void Remove(int ID)
		{
			foreach(ProcessAreaOfStandard child in List)
			{
				if(child.ID.Equals(ID))
				{
					Remove(child);
					return;
				}
			}
		}

		public bool Contains(ProcessAreaOfStandard item)
		{
			foreach(ProcessAreaOfStandard child in List)
			{
				if(child.Equals(item)) return true;
			}
			return false;
		}
		public bool Contains(int ID)
		{
			foreach(ProcessAreaOfStandard child in List)
			{
				if(child.ID.Equals(ID)) return true;
			}
			return false;
		}
		
		/// <summary>
		/// Searches the base-class deletedList rather than the live List.
		/// </summary>
		public bool ContainsDeleted(ProcessAreaOfStandard item)
		{
			foreach(ProcessAreaOfStandard child in deletedList)
			{
				if(child.Equals(item)) return true;
			}
			return false;
		}
		public bool ContainsDeleted(int ID)
		{
			foreach(ProcessAreaOfStandard child in deletedList)
			{
				if(child.ID.Equals(ID)) return true;
			}
			return false;
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Sorting and finding are enabled, and the collection is marked as a child of its process.
		/// </summary>
		ProcessAreaOfStandardsCollection()
		{ 
			AllowSort = true;
			AllowFind = true;
			MarkAsChild(); 
		}

		#endregion

		#region Factory Methods

		internal static ProcessAreaOfStandardsCollection NewProcessAreaOfStandardsCollection()
		{
			return new ProcessAreaOfStandardsCollection(); 
		}

		internal static ProcessAreaOfStandardsCollection GetProcessAreaOfStandardsCollection(Process parent)
		{
			return Session2.Instance().GetList(new Criteria(parent.ID)) as ProcessAreaOfStandardsCollection;
		}

		#endregion

		#region DataPortal

		protected override void DataPortal_Fetch(object criteria)
		{	
			Criteria crit = criteria as Criteria;
			Fetch(crit.mParentID); 
		}	

		private void Fetch(int parentID)
		{
			using(IDbConnection connection = CreateConnection())
			{
				connection.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					// Every row becomes a child added straight to List, skipping Add's duplicate
					// scan; the finally blocks close reader and connection even if a row fails.
					using(SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectProcessAreaOfStandardsByProcessIDOnProcessID", parentID)))
					{
						try
						{	
							while(reader.Read())
							{
								List.Add(ProcessAreaOfStandard.GetProcessAreaOfStandard(reader));
							}
						}
						finally {reader.Close();}
					}
				}
				finally {connection.Close();}
			}
		}
		#endregion

		[Serializable()]
		private class Criteria : CriteriaBase
		{		
			public int mParentID = -1;
			public Criteria(int parentID) : base(typeof(ProcessAreaOfStandardsCollection)) {mParentID = parentID;}
		}
	}
}
