/*
 * An editable managed list of IncidentUserDefinedField1 objects that registers to the
 * "IncidentUserDefinedField1" channel. The factories create it empty or load it through the
 * session layer with a DefaultCriteria holding an optional search condition. The overrides give
 * the managed base list its field list, its row-to-object conversion, a way to make a new empty
 * list and its context name. The DoFetchChildren methods load the items under a parent by building
 * a condition on the parent ID path.
 */
using System;
using System.Collections;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.CSLAUtils.Session;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable()]
	public class IncidentUserDefinedField1sList : ManagedListBase
	{
		#region Constructors

		private IncidentUserDefinedField1sList()
		{ /* Require use of factory methods. */ }

		#endregion



        public new IncidentUserDefinedField1 this[int index]
		{
			get
			{
                return List[index] as IncidentUserDefinedField1;
			}
		}

		public void Add (IncidentUserDefinedField1 item)
		{
			// The typed Add, Remove and Contains only delegate to the base list. They exist to
			// narrow the parameter type.
			base.Add(item);
		}

        public void Remove (IncidentUserDefinedField1 item)
		{
			base.Remove(item);
		}

		public bool Contains(IncidentUserDefinedField1 item)
		{
			return base.Contains(item);
		}

		#region Factory Methods



		public static IncidentUserDefinedField1sList NewIncidentUserDefinedField1sList()
		{
			IncidentUserDefinedField1sList list = new IncidentUserDefinedField1sList();
			list.RegisterToChannel("IncidentUserDefinedField1");

			return list;
		}


		public static IncidentUserDefinedField1sList GetIncidentUserDefinedField1sList()
		{
            // The no-argument factory passes a null condition to the conditional one.
            return GetIncidentUserDefinedField1sList(null);
		}



		public static IncidentUserDefinedField1sList GetIncidentUserDefinedField1sList(Condition searchCondition)
		{   
			// Unlike the lookup lists, this list uses a DefaultCriteria even when a condition is
			// given.
			DefaultCriteria crit = new DefaultCriteria(searchCondition, typeof(IncidentUserDefinedField1sList));

			IncidentUserDefinedField1sList lst = Session2.Instance().GetList(crit) as IncidentUserDefinedField1sList;
			lst.RegisterToChannel("IncidentUserDefinedField1");

            return lst;
        }





       


		/// <summary>
		/// Creates a new item with a fresh session ID and returns it. It does not add the item to
		/// this list.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
            return IncidentUserDefinedField1.NewIncidentUserDefinedField1();
		}


		#endregion

		#region Mandatory Stored Procedure Overrides


		protected override FieldCollection GetSelectFields()
		{
            return IncidentUserDefinedField1.GetSelectProperties();
		}


		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
            return IncidentUserDefinedField1.GetIncidentUserDefinedField1(reader);
		}


		protected override BacchusRootCollectionBase2 GetNewList()
		{
            // The new empty list is already registered to the channel.
            return NewIncidentUserDefinedField1sList();
		}


		protected override String GetFetchContext()
		{
			return "IncidentUserDefinedField1";
		}



        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Loads a separate list of the items whose parent ID path equals the parent item's ID.
            return GetIncidentUserDefinedField1sList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }


        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // A parentID of -1 means there is no parent, so the condition matches rows whose
            // parent ID is null. Any other value, such as 5, becomes "parent ID = 5".
            if (parentID == -1)
                return GetIncidentUserDefinedField1sList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));

            return GetIncidentUserDefinedField1sList(new SimpleCondition(GetParentIDPath(), "=", parentID));
        }


        #endregion


        }
}
