using System;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using CSLA.Data;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	/// <summary>
	/// Represents the list of<see cref="IncidentSourceType"/>.
	/// </summary>
	[Serializable()]
	public class IncidentSourceTypesList : ManagedListBase
	{
		#region Contructor(s)
		/// <summary>
		/// The constructor is private so that lists are only made through the factory methods,
		/// which handle channel registration.
		/// </summary>
		private IncidentSourceTypesList()
			: base()
		{}
		#endregion

		#region Factory Methods
		/// <summary>
		/// Gets<see cref="IncidentSourceType"/> at the specified index.
		/// </summary>
		/// <param name="index">Index of the<see cref="IncidentSourceType"/>. </param>
		public IncidentSourceType this[int index] { get { return List[index] as IncidentSourceType; } }
		/// <summary>
		/// Add<see cref="IncidentSourceType"/>.
		/// </summary>
		public void Add(IncidentSourceType source)
		{
			base.Add(source);
		}
		/// <summary>
		/// Remove<see cref="IncidentSourceType"/>.
		/// </summary>
		public void Remove(IncidentSourceType source)
		{
			base.Remove(source);
		}
		/// <summary>
		/// Determines whether the<see cref="IncidentSourceTypesList"/>
		/// contains the<see cref="IncidentSourceType"/>.
		/// </summary>
		/// <param name="item">
		///<see cref="IncidentSourceType"/> to find in
		///<see cref="IncidentSourceTypesList"/>.
		/// </param>
		/// <returns>
		/// True if the<see cref="IncidentSourceType"/> is found in
		///<see cref="IncidentSourceTypesList"/>,
		/// otherwise false.
		/// </returns>
		public bool Contains(IncidentSourceType item)
		{
			return base.Contains(item);
		}

		/// <summary>
		/// Gets a new<see cref="IncidentSourceTypesList"/>.
		/// </summary>
		public static IncidentSourceTypesList NewIncidentSourceTypesList()
		{
			var result = new IncidentSourceTypesList();
			// Registering on the "IncidentSourceType" channel lets this list receive change
			// notices for these categories; every factory path registers the same way.
			result.RegisterToChannel("IncidentSourceType");
			return result;
		}

		/// <summary>
		/// Gets a<see cref="IncidentSourceTypesList"/>.
		/// </summary>
		public static IncidentSourceTypesList GetIncidentSourceTypesList()
		{
			// A null condition means the list is loaded without filtering.
			return GetIncidentSourceTypesList(null);
		}

		/// <summary>
		/// Gets a filtered list of<see cref="IncidentSourceTypesList"/>.
		/// </summary>
		/// <param name="searchCondition">
		///<see cref="Condition"/> to filter the objects.
		/// </param>
		public static IncidentSourceTypesList GetIncidentSourceTypesList(Condition searchCondition)
		{
			var result = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(IncidentSourceTypesList))) as IncidentSourceTypesList;
			// Fetched lists register on the same channel as new ones, so loaded and created lists
			// get the same notices.
			result.RegisterToChannel("IncidentSourceType");
			return result;
		}


		/// <summary>
		/// Adds a new item to the end of the collection.
		/// </summary>
		/// <returns>The new item.</returns>
		public override ManagedListItemBase AddNew()
		{
		    return IncidentSourceType.NewIncidentSourceType();
		}

		protected override FieldCollection GetSelectFields()
		{
			return IncidentSourceType.GetSelectProperties();
		}

		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
		    return IncidentSourceType.GetIncidentSourceType(reader);
		}

	    protected override BacchusRootCollectionBase2 GetNewList()
	    {
	        // Going through the factory rather than the constructor keeps the channel registration
	        // on lists the base class creates.
	        return NewIncidentSourceTypesList();
	    }

	    protected override string GetFetchContext()
		{
			// This context key matches the channel name used at registration.
			return "IncidentSourceType";
		}

	    protected override IList DoFetchChildren(IReferenceItem parentItem)
	    {
	        // Children are the entries whose parent ID path equals the given item's ID.
	        return GetIncidentSourceTypesList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
	    }

	    protected override ManagedListBase DoFetchChildren(int parentID)
	    {
            // A parentID of -1 selects the entries that have no parent, by testing that the parent
            // ID path is absent instead of comparing it to a number.
            if (parentID == -1)
            {
		        return GetIncidentSourceTypesList(new SimpleCondition(GetParentIDPath(), Operator.Not));
            }
		    return GetIncidentSourceTypesList(new SimpleCondition(GetParentIDPath(), "=", parentID));
	    }

		#endregion
	}
}
