/*
 * A read-only lookup list of ROIncidentUserDefinedField1 items that registers to the
 * "IncidentUserDefinedField1" channel. The factories either create it empty or load it through the
 * session layer with a DefaultCriteria or a DynamicCriteria. The overrides give the base lookup
 * collection what it needs to load and build items: the field list, the row-to-item conversion,
 * the context name and the stored procedure name. NewROFromRootObject turns an editable field 1
 * object into its read-only form.
 */
using System;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CommonInterfaces;
using OblaVo.CSLAUtils.Session;



namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable()]
	public class IncidentUserDefinedField1LookupList : BacchusLookupCollectionBase
	{
		#region Constructors

		private IncidentUserDefinedField1LookupList()
			: base()
		{
            // Prevent direct creation
            
        }

		#endregion



		public new ROIncidentUserDefinedField1 this[int index]
		{
			get
			{
				return List[index] as ROIncidentUserDefinedField1;
			}
		}


		#region Factory Methods

		public static IncidentUserDefinedField1LookupList NewIncidentUserDefinedField1LookupList()
		{
			IncidentUserDefinedField1LookupList list = new IncidentUserDefinedField1LookupList();
			// Registering to the channel is what lets the list hear about changes to field 1
			// objects.
			list.RegisterToChannel("IncidentUserDefinedField1");

			return list;
		}


		public static IncidentUserDefinedField1LookupList GetIncidentUserDefinedField1LookupList()
		{
			DefaultCriteria crit = new DefaultCriteria(typeof(IncidentUserDefinedField1LookupList));

			// If GetList returns some other type, the 'as' cast gives null and the registration
			// line throws.
			IncidentUserDefinedField1LookupList lst = Session2.Instance().GetList(crit) as IncidentUserDefinedField1LookupList;
			lst.RegisterToChannel("IncidentUserDefinedField1");

            return lst;
		}

		public static IncidentUserDefinedField1LookupList GetIncidentUserDefinedField1LookupList(Condition searchCondition)
		{   
			// The search condition is wrapped in a DynamicCriteria for this type.
			DynamicCriteria crit = new DynamicCriteria(searchCondition,typeof(IncidentUserDefinedField1LookupList));

			IncidentUserDefinedField1LookupList lst = Session2.Instance().GetList(crit) as IncidentUserDefinedField1LookupList;
			lst.RegisterToChannel("IncidentUserDefinedField1");

            return lst;
        }



   

   


		#endregion


		#region Mandatory Stored Procedure Overrides


		protected override QueryBuilder.FieldCollection GetSelectFields()
		{
			// The fields come from the read-only type.
			return ROIncidentUserDefinedField1.GetSelectProperties();
		}


		protected override BacchusReadOnlyBase PopulateROObject(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			// textBased is passed through to the read-only type's reader factory unchanged.
			return ROIncidentUserDefinedField1.GetROIncidentUserDefinedField1(reader, textBased);
		}


        protected override string FetchContext
        {
            // Gives the context name "IncidentUserDefinedField1".
            get { return "IncidentUserDefinedField1"; }
        }


		protected override String FetchSprocName
		{
			// Names the stored procedure used to load the list.
			get
			{ return "SelectIncidentUserDefinedField1s"; }
		}




	
		/// <summary>
		/// Creates a new ReadOnly version of the object
		/// </summary>
		/// <param name="updatedObject"></param>
		/// <returns></returns>
		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
            // Returns null for any object that is not an IncidentUserDefinedField1.
            if (updatedObject is IncidentUserDefinedField1)
                return ROIncidentUserDefinedField1.NewROIncidentUserDefinedField1(updatedObject as IncidentUserDefinedField1);

            return null;
        }

		#endregion 
	}
}
